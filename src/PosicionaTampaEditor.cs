public class PosicionaTampaEditor : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Shifts the overlay horizontally by screen aspect ratio. The first matching branch wins, and
    /// a ratio that matches none leaves x unchanged.
    /// </summary>
    private void Start()
    {
        UnityEngine.Vector3 v = base.transform.localPosition;
        float num = (float) UnityEngine.Screen.width / (float) UnityEngine.Screen.height;
        // Every ratio up to about 1.34 lands here. For example, 1024x768 gives 1.333, so x becomes
        // -18.
        if (num - 1.33f <= 0.0099f)
        {
            v.x = -18f;
        }
        else if (num == 1.5f)
        {
            v.x = -19.5f;
        }
        else if ((num == 1.6f) || ((num - 1.66f) <= 0.0099f))
        {
            v.x = -21f;
        }
        else if ((num - 1.7f) <= 0.0099f)
        {
            v.x = -21.4f;
        }
        else if ((num - 1.77f) <= 0.0099f)
        {
            v.x = -22f;
        }
        else if (num == 1.8f)
        {
            v.x = -22f;
        }
        else if (num == 2f)
        {
            v.x = -24f;
        }
        base.transform.localPosition = v;
    }
}
