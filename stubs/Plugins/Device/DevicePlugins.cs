// Stand-in only: registers the device plug-in stand-ins (billing, activity) under their Java class
// names with the engine stand-in's Android bridge, as the device's plug-in jars would provide them.
using UnityEngine;

public static class DevicePlugins
{
	public static void Register()
	{
		AndroidJavaClass.Register("com.galbelor.plugins.android_billing.StoreManager", typeof(StoreManager));
		AndroidJavaClass.Register("com.galbelor.htr.HTRActivity", typeof(HTRActivity));
	}
}
