/*
 * Wraps a Java store class reached over JNI as a lazily built singleton. getInstance creates and
 * initializes it once, and later calls reuse the cached Java class handle. Purchases, restores and
 * non-consumable lists go out as numbered Request calls that name the scene object
 * "BillingFacadeObject" as receiver. Dispose stops the service and clears the singleton, so the
 * next getInstance starts over.
 */
using System;
using UnityEngine;

//Classe que conversa com o android e a store.
public class BillingFacade : IDisposable
{
    private static BillingFacade instance;
    /// <summary>
    /// Passed as the only argument of the Java Init call on Android.
    /// </summary>
    private static string key = "YOUR_BASE64_PUBLIC_KEY";
    private AndroidJavaClass cls_StoreManager;

    //Get da instancia
    public static BillingFacade getInstance()
    {
        if (BillingFacade.instance == null)
        {
            BillingFacade.instance = new BillingFacade();
            BillingFacade.instance.Init();
        }
        return BillingFacade.instance;
    }

    public void Init()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Attaches the calling thread to the JVM before the Java class is looked up and
            // called.
            AndroidJNI.AttachCurrentThread();
            this.cls_StoreManager = null;
            this.cls_StoreManager = new AndroidJavaClass("com.galbelor.plugins.android_billing.StoreManager");
            this.cls_StoreManager.CallStatic("Init", new object[]
			{
				key
			});
        }
    }

    //Tenta comprar o item na store.
    public bool buy(string id)
    {
        Debug.Log("BillingFacade - Buy");

        //Confere se tem conexão com a internet.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {

            //Chama a função request para comprar o item na classe store manager via JNI.
            int num = this.cls_StoreManager.CallStatic<int>("Request", new object[]
			{
				1,
				id,
				"BillingFacadeObject"
			});
            // Only a zero result from Request counts as success. Any other value, or having no
            // network, returns false.
            return num == 0;
        }
        return false;
    }

    public void setNonConsumableList(string aList)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            this.cls_StoreManager.CallStatic<int>("Request", new object[]
			{
				4,
				aList,
				"BillingFacadeObject"
			});
        }
    }

    public void requestRestorePurchases()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            this.cls_StoreManager.CallStatic<int>("Request", new object[]
			{
				2,
				string.Empty,
				"BillingFacadeObject"
			});
        }
        // This check doesn't exclude the Android branch. In the editor, both success messages go
        // straight to the receiver object, with the pack from MenuStore.GetPackName(10) reported
        // as bought.
        if (Application.isEditor)
        {
            GameObject gameObject = GameObject.Find("BillingFacadeObject");
            gameObject.SendMessage("OnPurchaseSuccess", MenuStore.GetPackName(10));
            gameObject.SendMessage("OnRestorePurchasesSuccess", string.Empty);
        }
    }

    public void Dispose()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            this.cls_StoreManager.CallStatic("StopBillingService", new object[0]);
            this.cls_StoreManager.Dispose();
        }
        // Cleared on every platform, so the next getInstance builds and initializes a fresh
        // instance.
        BillingFacade.instance = null;
    }
}
