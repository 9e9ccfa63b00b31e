/*
 * Receives purchase, refund and restore results as callbacks and records them in static fields
 * that other scripts poll: status holds the latest outcome and purchasedList queues bought item
 * IDs for EditorStore to consume. Start keeps one persistent instance that initializes
 * BillingFacade, and OnDestroy disposes the facade only from that instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class BillingFacadeObject : MonoBehaviour
{
    public enum Estado {IDLE, PROCESSANDO, SUCESSO, FALHA, CANCELADO};

    public static string s = "-";
    public static string s2 = "--";
    public static List<string> purchasedList = new List<string>();
    public static List<string> refundedList = new List<string>();

    public static string id;
    public static Estado status;
    private static bool notConected;
    private bool shouldDispose = true;

    public void OnPurchaseSuccess(string itemID)
    {
        status = Estado.SUCESSO;
        purchasedList.Add(itemID);
    }

    public void OnPurchaseFailed(string itemID)
    {
        status = Estado.FALHA;
    }
    public void OnPurchaseCancelled(string itemID)
    {
        status = Estado.CANCELADO;
    }
    public void OnRefund(string itemID)
    {
        Debug.Log("item refunded: " + itemID);

        refundedList.Add(itemID);
        
    }

    public void OnRestorePurchasesSuccess()
    {
        status = Estado.SUCESSO;
        MenuStore.SetRestorePurchasesRequestFinished();
    }

    public void OnRestorePurchasesFailed(string error)
    {
        status = Estado.FALHA;
        MenuStore.SetRestorePurchasesRequestFinished();
    }


    public void Start()
    {
       if (GameObject.Find("BillingFacadeObject") != null)
        {
            // An object with this name already exists, so this component skips setup and must not
            // dispose the facade when it is destroyed.
            shouldDispose = false;
            return;
        }

        status = Estado.IDLE;
        // Renaming lets any later copy find this object in Start and skip initialization.
        gameObject.name = "BillingFacadeObject";

        BillingFacade.getInstance();// initialize and set to local.

        DontDestroyOnLoad(this);

    }

    private void OnDestroy()
    {
        if (shouldDispose)
        {
            BillingFacade.getInstance().Dispose();
        }
    }
}
