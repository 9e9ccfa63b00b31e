/*
 * Runs a two-step code redemption through RedeemManager. Holding the redeem button active for more
 * than five seconds after ToRedeemPane opens the REDEEM panel, and SendRedeem checks the email
 * before sending the code. Server state changes arrive through the static onChangedState event,
 * which is subscribed only while this component is enabled. A RedeemMessageJSON reply names a
 * product, which is mapped to a coin amount and confirmed with RequestRedeemDone; the following
 * RedeemDoneMessageJSON reply credits the coins. _tmpRedeemValue carries the amount between the
 * two replies.
 */
using UnityEngine;

public class RedeemCode : MonoBehaviour {
	
	public SpriteText responseMsg;
	public UIPanelManager panelManager;
	
	bool pressingRedeem;
	float timePressingRedeem;
	public UIButton redeemBtn;
	public UITextField redeemField;
	public UITextField emailField;

	public RedeemManager redeemManager;
	
	/// <summary>
	/// Set by ProcessItem and read by SaveRedeem; nothing here resets it to zero.
	/// </summary>
	uint _tmpRedeemValue;

	// Use this for initialization
	void OnEnable () 
	{
		RedeemManager.onChangedState += MessageSharingTrack;
	}
	
	void OnDisable()
	{
		RedeemManager.onChangedState -= MessageSharingTrack;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(pressingRedeem)
		{
			if(redeemBtn.controlState==UIButton.CONTROL_STATE.ACTIVE){
				// Dividing by timeScale makes the hold last about five real seconds even when
				// timeScale is not 1.
				timePressingRedeem += Time.deltaTime/Time.timeScale;
				
				if(timePressingRedeem>5)
				{
					//  OTHER PAGE START
					//redeem
					pressingRedeem = false;
					panelManager.BringIn( "REDEEM" );
				}
			}
			else{
				// Releasing the button ends the hold; only ToRedeemPane starts a new one.
				pressingRedeem = false;
			}
		}
	}
	
	void ToRedeemPane()
	{
		pressingRedeem = true;
		timePressingRedeem = 0;
		redeemField.Text = string.Empty;
		emailField.Text = string.Empty;
	}
	
	void SendRedeem()
	{
		if(HTRUtils.IsValidEmail(emailField.Text))
		{
			redeemManager.RequestRedeem("HTR Android",redeemField.Text, emailField.Text, MainScript.GetPlayerStateAsJSON());
		}
		else
		{
			responseMsg.Text = "INVALID EMAIL\nPLEASE TRY AGAIN!";
			panelManager.BringIn("REDEEM MESSAGE");
		}
	}
	
	void ParseRedeemResponse(string product)
	{
		//verificar se nao houve erro
		bool isError = false;
		
		MenuStore.ItemToBuy itemID = MenuStore.GetItemIDByName(product);
		// A product name that maps to none of the six coin packs makes ProcessItem return false,
		// which is shown as an invalid code. The confirm request is sent only on a match.
		bool isReady = ProcessItem(itemID);
		
		if(isReady)
		{
			redeemManager.RequestRedeemDone(redeemField.Text, emailField.Text);
		}
		else
		{
			isError = true;
		}
		
		
		if(isError)
		{
			responseMsg.Text = "INVALID REDEEM CODE\nPLEASE, TRY AGAIN!";
			panelManager.BringIn("REDEEM MESSAGE");
		}
	}
	
	bool ProcessItem(MenuStore.ItemToBuy itemToBuy)
	{
		uint toAdd = 0;
		
		switch(itemToBuy){
		    
			case MenuStore.ItemToBuy.BasicCoinsPack:
				toAdd= 30000;
				break;
			case MenuStore.ItemToBuy.GreatCoinsPack:
				toAdd= 70000;
				break;
			case MenuStore.ItemToBuy.RichCoinsPack:
				toAdd= 160000;
				break;
			case MenuStore.ItemToBuy.MillionaireCoinsPack:
				toAdd= 350000;
				break;
			case MenuStore.ItemToBuy.PresidentialCoinsPack:
				toAdd= 1000000;
				break;
			case MenuStore.ItemToBuy.SupremeCoinsPack:
				toAdd= 2000000;
				break;
		}
		
		if(toAdd>0){
			_tmpRedeemValue = toAdd;
			return true;
		}
		
		return false;
	}
	
	void SaveRedeem()
	{
		if(_tmpRedeemValue>0){
			//atualizar view na proxima tela
			responseMsg.Text = "CONGRATULATIONS! YOU\nEARNED "+_tmpRedeemValue+" COINS!";
			panelManager.BringIn("REDEEM MESSAGE");
			MainScript.addToGrana(_tmpRedeemValue);
			// PlayerPrefs stores an int, so the coin total is cast down after the redeemed amount
			// is added.
			PlayerPrefs.SetInt("grana",(int)(MainScript.getGrana()));
			SendStatistics.send("REDEEM_"+_tmpRedeemValue);
		}
	}
	
	public void MessageSharingTrack(ServerManager.SMStates state, MessageJSON message)
	{
		if(state == ServerManager.SMStates.REQUEST)
		{
			responseMsg.Text = "WAITING FOR SERVER RESPONSE.";
			panelManager.BringIn("REDEEM MESSAGE");
		}
		
		if( state == ServerManager.SMStates.TRANSACTION_FINISHED_OK)
		{
			if(message is RedeemMessageJSON)
			{
				ParseRedeemResponse(((RedeemMessageJSON)message).product);
			}
			else if(message is RedeemDoneMessageJSON)
			{
				SaveRedeem();
			}
		}
		
		if(state == ServerManager.SMStates.TRANSACTION_FINISHED_FAILED || state == ServerManager.SMStates.TRANSACTION_FINISHED_TIMEOUT)
		{
			// Failed and timed-out transactions share one message, with the server's error text
			// appended in upper case when there is one.
			if(message!=null) print(message.ToString());
			//atualizar view na proxima tela
			responseMsg.Text = "AN ERROR OCCURRED\nWHILE CONNECTING\n"+(message!=null&&message.msgError!=null?message.msgError.ToUpper():string.Empty);
			panelManager.BringIn("REDEEM MESSAGE");
		}
	}
}
