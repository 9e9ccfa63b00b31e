/*
 * Sells and unlocks extra track sets for the track editor. BuyTrackSet starts a purchase, through
 * BillingFacade on Android or directly in the Unity editor. Update then polls each frame: in the
 * editor it grants the pending item at once, and otherwise it waits for BillingFacadeObject.status
 * to reach a final state and grants the first queued purchase ID. ProcessItemBought applies the
 * unlock, sets the response text and sends statistics. The two lookup methods translate between
 * pack IDs and product ID strings.
 */
using UnityEngine;

public class EditorStore : MonoBehaviour {
	public enum ItemToBuy{TrackSet1 = 1, TestePack = 2}
	
	//Nomes dos IDs dos itens. Estes nomes são usados para gerar o código SHA-1 usado como parâmetro para venda dos itens.
	//Estes códigos SHA-1 tem que ser iguais aos SHA-1 dos itens gerados na hora de subir o APP para iTunes. (com.unity3d.player.UnityPlayerNativeActivity)
	//Sao os ids dos pacotes de faixas (EditorStore)
	private const string EXTRA_TRACK_SET_1 = "com.galbelor.htr.trackset1";
	private const string TESTE_PACK = "com.galbelor.htr.test001";

	
	private ItemToBuy itemToBuy;
	private bool checkTransaction;
	private float time;
	private float timeout;
	
	
	private bool errorProblemItunes;
	private float timerToShowErrorMessage;
	//Desbloqueio dos packs no track editor
	public GameObject[] locks;
	public UIPanelManager panelManager;
	public SpriteText earnedMessage;

	// Use this for initialization
	void Start () {
		checkTransaction = false;

		errorProblemItunes = false;
		timerToShowErrorMessage = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		
		//Faz o teste no MODO EDITOR
		if(Application.isEditor && checkTransaction)
		{
			print("Transacao finalizada com sucesso (MODO EDITOR)");
			
			ProcessItemBought();
			errorProblemItunes = false;
			
			panelManager.BringIn("EDITOR");
			checkTransaction = false;
			
			earnedMessage.Text = "CONGRATULATIONS! YOU\nCAN NOW USE THE NEW SET!";
			panelManager.BringIn("BUY RESPONSE");
			
		}
		
		
		
		// SUCESSO, CANCELADO and FALHA all end the transaction, and status is put back to IDLE
		// afterwards so the same result is not handled again on the next frame.
		if(BillingFacadeObject.status == BillingFacadeObject.Estado.SUCESSO || BillingFacadeObject.status == BillingFacadeObject.Estado.CANCELADO || BillingFacadeObject.status == BillingFacadeObject.Estado.FALHA)
		{

			// A queued purchase ID counts as success even when status says otherwise. The first ID
			// is mapped back to an item, unlocked and removed from the queue.
			if(BillingFacadeObject.status == BillingFacadeObject.Estado.SUCESSO || BillingFacadeObject.purchasedList.Count > 0)
			{

				print ("Transacao finalizada com sucesso ");
							
				itemToBuy = GetItemIDByName(BillingFacadeObject.purchasedList[0]);

				ProcessItemBought();
				
				errorProblemItunes = false;
				
				BillingFacadeObject.purchasedList.RemoveAt(0);
				BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
			}
			else
			{
				print ("Transacao finalizada com erro: ");
				errorProblemItunes = true;
				
				timerToShowErrorMessage = 0;
				
				earnedMessage.Text = "AN ERROR OCCURED WHILE\nPROCESSING YOUR PURCHASE.";
				
				BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
			}
			
			
			BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
			
			checkTransaction = false;
			
			
			panelManager.BringIn("BUY RESPONSE");


		}
		else if(BillingFacadeObject.status == BillingFacadeObject.Estado.PROCESSANDO)
		{

		}
	}
	
	
	void ProcessItemBought()
	{

		bool ok = false;
		
		// Only TrackSet1 unlocks anything. TestePack, or the 0 returned for an unknown name, falls
		// to default and shows the invalid-item message.
		switch(itemToBuy)
		{

		case ItemToBuy.TrackSet1:
			
			// The PlayerPrefs flag keeps the set unlocked across sessions, while the lock object
			// and the TrackEditor flag update the running session.
			PlayerPrefs.SetInt("editorExtraSet1", 1);
			
			//Desbloqueio do pack
			locks[0].SetActiveRecursively(false);
			TrackEditor.extraSetUnlocked[0] = true;
			
			ok = true;
			break;

		
		default:
			ok = false;
			break;
			
		}
		
		
		if(ok)
		{
			earnedMessage.Text = "CONGRATULATIONS! YOU\nCAN NOW USE THE NEW SET!";
		}
		else
		{
			earnedMessage.Text = "AN ERROR OCCURED WHILE\nPROCESSING YOUR PURCHASE.\nINVALID ITEM.";
		}
		
		SendStatistics.send(GetPackName((int)itemToBuy));
	}
	
	//retorna true caso tente realizar transação
	public bool BuyTrackSet(int packID)
	{

		string pack_name = string.Empty;
		
		pack_name = GetPackName(packID);
		
		
		print ("Calling BuyTrackSet()");
		
		if(Application.platform == RuntimePlatform.Android)
		{

			SendStatistics.send("TryBuy_"+pack_name);
			
			BillingFacadeObject.status = BillingFacadeObject.Estado.PROCESSANDO;
			time = 0;
			timeout = 15;
			
			// When the facade rejects the request, checkTransaction stays false, so Update does
			// not wait on this call.
			if(BillingFacade.getInstance().buy(pack_name)==false)
			{

				return false;
			}
			
			
		}
		
		// Outside Android the facade is never called, and checkTransaction alone drives the editor
		// branch of Update on the next frame.
		itemToBuy = (ItemToBuy)packID;
		
		checkTransaction = true;
		
		return true;
	}
	
	private string GetPackName(int packID)
	{
		string packName = string.Empty;
		
		switch(packID)
		{
		case (int) ItemToBuy.TrackSet1:
			packName = EXTRA_TRACK_SET_1;
			break;
		case 7:
			packName = TESTE_PACK;
			break;
		default:
			return null;
		}
		return packName;
	}
	
	
	
	public static ItemToBuy GetItemIDByName(string packName)
	{
		ItemToBuy itemID;
		
		switch(packName)
		{
		case EXTRA_TRACK_SET_1:
			itemID = ItemToBuy.TrackSet1;
			break;
		case TESTE_PACK:
			itemID = ItemToBuy.TestePack;
		    break;
		default:
			return (ItemToBuy)0;
		}
		return itemID;
	}
	
}
