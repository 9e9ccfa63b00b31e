// Stand-in for Unity's Behaviour (engine stand-in): a component that can be switched off; a
// disabled script gets no Update, FixedUpdate, LateUpdate or OnGUI.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (this is MonoBehaviour mb) EngineHost.RefreshBehaviour(mb);
			}
		}
	}
}
