/*
 * Sets this object's local X once at start from the screen aspect ratio, trying known ratios in
 * order; if none match, X stays unchanged.
 */
using UnityEngine;

public class PosicionaTampaEditor : MonoBehaviour
{
    private void Start()
    {
        Vector3 v = transform.localPosition;
        float aspect = (float) Screen.width / Screen.height;
        // The difference tests are one-sided, so 16:9 (about 1.778) fails the earlier tests and
        // gets -22 at 1.77.
        if (aspect - 1.33f <= 0.0099f)
        {
            v.x = -18f;
        }
        else if (aspect == 1.5f)
        {
            v.x = -19.5f;
        }
        else if ((aspect == 1.6f) || ((aspect - 1.66f) <= 0.0099f))
        {
            v.x = -21f;
        }
        else if ((aspect - 1.7f) <= 0.0099f)
        {
            v.x = -21.4f;
        }
        else if ((aspect - 1.77f) <= 0.0099f)
        {
            v.x = -22f;
        }
        else if (aspect == 1.8f)
        {
            v.x = -22f;
        }
        else if (aspect == 2f)
        {
            v.x = -24f;
        }
        transform.localPosition = v;
    }
}
