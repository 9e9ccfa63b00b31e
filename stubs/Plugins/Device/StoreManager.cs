// Stand-in for the Android billing plug-in, Java class
// "com.galbelor.plugins.android_billing.StoreManager" (reached through AndroidJavaClass). It
// answers as a store that takes no payment: a purchase fails, a restore restores nothing. Only a
// test's own call (PayNext, Refund) makes it answer a purchase as paid or report a refund.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoreManager
{
	private const int OP_PURCHASE = 1;
	private const int OP_RESTORE = 2;
	private const int OP_NON_CONSUMABLE_LIST = 4;

	private static string receiverName = "BillingFacadeObject";
	private static readonly List<string> paidNext = new List<string>();

	// The non-consumable item ids the game sent (op 4).
	public static string[] NonConsumableItems = new string[0];

	public static void Init(string key)
	{
	}

	public static void StopBillingService()
	{
	}

	// op 1: purchase id; op 2: restore purchases; op 4: id is the "|"-separated non-consumable
	// list. Answers reach the receiver object at the next frame. 0 = request accepted.
	public static int Request(int op, string id, string receiver)
	{
		receiverName = receiver;
		switch (op)
		{
			case OP_PURCHASE:
				if (paidNext.Remove(id))
					Answer(receiver, "OnPurchaseSuccess", id);
				else
					Answer(receiver, "OnPurchaseFailed", id);
				break;
			case OP_RESTORE:
				Answer(receiver, "OnRestorePurchasesSuccess", null);
				break;
			case OP_NON_CONSUMABLE_LIST:
				NonConsumableItems = string.IsNullOrEmpty(id) ? new string[0] : id.Split('|');
				break;
		}
		return 0;
	}

	// For tests only: the next purchase request for this item id is answered as paid.
	public static void PayNext(string id)
	{
		paidNext.Add(id);
	}

	// For tests only: the store reports this item id refunded (OnRefund(id) to the receiver).
	public static void Refund(string id)
	{
		Send(receiverName, "OnRefund", id);
	}

	private static void Answer(string receiver, string message, string arg)
	{
		GameObject target = GameObject.Find(receiver);
		if (target == null)
			return;
		MonoBehaviour runner = target.GetComponent<MonoBehaviour>();
		if (runner != null)
			runner.StartCoroutine(AnswerNextFrame(receiver, message, arg));
		else
			Send(receiver, message, arg);
	}

	private static IEnumerator AnswerNextFrame(string receiver, string message, string arg)
	{
		yield return null;
		Send(receiver, message, arg);
	}

	private static void Send(string receiver, string message, string arg)
	{
		GameObject target = GameObject.Find(receiver);
		if (target == null)
			return;
		if (arg == null)
			target.SendMessage(message);
		else
			target.SendMessage(message, arg);
	}
}
