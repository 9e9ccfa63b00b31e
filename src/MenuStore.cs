using UnityEngine;
using System;
#if UNITY_ANDROID || UNITY_IPHONE
using Soomla.Profile;
#endif

public class MenuStore : MonoBehaviour
{
	public enum ItemToBuy {
		BasicCoinsPack = 1,
		GreatCoinsPack,
		RichCoinsPack,
		MillionaireCoinsPack,
		PresidentialCoinsPack,
		SupremeCoinsPack,
		AdvancedLevelUnlock,
		ProLevelUnlock,
		TrackSet1,
		SpecialCar1,
		SpecialCar2,
		SpecialCar3,
		SpecialCar4,
		TestePack = 100,
		SampleCoinsPack,
	}
	
	public static bool isEX = false;
	
    private const string BASIC_COINS_PACK           = "com.galbelor.htr.basic_coins_pack";        // 1- 30.000 - 0,99
    private const string GREAT_COINS_PACK           = "com.galbelor.htr.great_coins_pack";        // 2- 70.000 - 1,99
    private const string RICH_COINS_PACK            = "com.galbelor.htr.rich__coins_pack";        // 3- 160.000- 2,99
    private const string MILLIONAIRE_COINS_PACK     = "com.galbelor.htr.millionaire_coins_pack";  // 4- 350.000- 4,99
    private const string PRESIDENTIAL_COINS_PACK    = "com.galbelor.htr.presidential_coins_pack"; // 5- 1.000.000 - 9,99
    private const string SUPREME_COINS_PACK         = "com.galbelor.htr.supreme_coins_pack";      // 6- 2.000.000 - 19,99
    private const string UNLOCK_ADVANCED_LEVEL      = "com.galbelor.htr.unlock_advanced_level";   // 7- DesbloqueiaModoAvançado - 0,99
	private const string UNLOCK_PRO_LEVEL			= "com.galbelor.htr.unlock_pro_level";		// 8- DesbloqueiaModoProfissional - 1,99
    private const string EXTRA_TRACK_SET_1          = "com.galbelor.htr.trackset1";               // 9- DesbloqueiaAmbienteInglaterra - 0,99
	
	private const string TESTE_PACK					= "com.galbelor.htr.test002";
	private const string SAMPLE_COINS_PACK			= "com.galbelor.htr.sample_coinpack";			// 101- 500.000 - 0,01
	
    private const string SPECIAL_CAR_1              = "com.galbelor.htr.special_car_1";
    private const string SPECIAL_CAR_2              = "com.galbelor.htr.special_car_2";
    private const string SPECIAL_CAR_3              = "com.galbelor.htr.special_car_3";
    private const string SPECIAL_CAR_4              = "com.galbelor.htr.special_car_4";
	
	
	public static event Action transactionOK;
    public static event Action transactionFailed;

    private void Start()
    {
        checkTransaction = false;
        errorProblemItunes = false;
        timerToShowErrorMessage = 0.0f;
        processList = false;
        isRestorePurchasesMode = false;
        finishedRestorePurchasesRequest = true;
        hadAnyPurchasesRestore = false;
        
        if (!s_nonConsumableListIssued)
        {
            System.Text.StringBuilder nonConsumableItemList = new System.Text.StringBuilder();
            nonConsumableItemList.Append("com.galbelor.htr.special_car_1|");
            nonConsumableItemList.Append("com.galbelor.htr.special_car_2|");
            nonConsumableItemList.Append("com.galbelor.htr.special_car_3|");
            nonConsumableItemList.Append("com.galbelor.htr.special_car_4|");
            nonConsumableItemList.Append("com.galbelor.htr.unlock_advanced_level|");
            nonConsumableItemList.Append("com.galbelor.htr.unlock_pro_level|");
			nonConsumableItemList.Append(EXTRA_TRACK_SET_1);
            
			BillingFacade.getInstance().setNonConsumableList(nonConsumableItemList.ToString());
            s_nonConsumableListIssued = true;
        }
    }
	
    private ItemToBuy itemToBuy;
	private bool checkTransaction = false;
	private float time;
	private float timeout;
	private bool errorProblemItunes = false;
	private float timerToShowErrorMessage = 0.0f;
	
	public GameObject[] locks;
	public UIPanelManager panelManager;
	
	public SpriteText earnedMessage;
	
	public bool processList = false;
	
    private static bool s_nonConsumableListIssued = false;
    private static bool isRestorePurchasesMode = false;
    private static bool finishedRestorePurchasesRequest = true;
    private static bool hadAnyPurchasesRestore = false;
    
    private void Update() {
        // Refunds collected by BillingFacadeObject are taken back one id at a time, then dropped.
        while (BillingFacadeObject.refundedList.Count > 0) {
            ProcessRefund(GetItemIDByName(BillingFacadeObject.refundedList[0]));
            BillingFacadeObject.refundedList.RemoveAt(0);
        }

        if(!processList || panelManager.CurrentPanel.name == "EARNED COINS")
            return;

        if (Application.isEditor)
        {
            if (checkTransaction == false && BillingFacadeObject.purchasedList.Count == 0)
                return;
                
            if (BillingFacadeObject.purchasedList.Count > 0)
            {
                itemToBuy = (MenuStore.ItemToBuy)GetItemIDByName(BillingFacadeObject.purchasedList[0]);

                if (ProcessItemBought())
                {
                    errorProblemItunes = false;

					if (BillingFacadeObject.purchasedList.Count > 0) {
						BillingFacadeObject.purchasedList.RemoveAt(0);
					}

                    BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;

                    if (!isRestorePurchasesMode)
                    {
                        checkTransaction = false;
                        panelManager.BringIn("EARNED COINS");
                    }

                    if (isRestorePurchasesMode)
                        hadAnyPurchasesRestore = true;

                    return;
                }
            }

            if (isRestorePurchasesMode && finishedRestorePurchasesRequest) {
                Debug.Log("Restore mode finished");
                BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
                checkTransaction = false;
                isRestorePurchasesMode = false;
                panelManager.BringIn("RESTORE PURCHASE DONE");
                return;
            }
        }
        
        if(!Application.isEditor && checkTransaction)
        {
            if (BillingFacadeObject.status == BillingFacadeObject.Estado.SUCESSO ||
                BillingFacadeObject.purchasedList.Count > 0)
            {
                if (BillingFacadeObject.purchasedList.Count > 0)
                {
                    itemToBuy = (MenuStore.ItemToBuy)GetItemIDByName(BillingFacadeObject.purchasedList[0]);

                    if (ProcessItemBought())
                    {
                        errorProblemItunes = false;

						if (BillingFacadeObject.purchasedList.Count > 0) {
                            Debug.Log("bought - " + BillingFacadeObject.purchasedList[0]);
							BillingFacadeObject.purchasedList.RemoveAt(0);
						}

                        BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;

                        if (!isRestorePurchasesMode)
                        {    
                            checkTransaction = false;
                            panelManager.BringIn("EARNED COINS");
                        }

                        if (isRestorePurchasesMode)
                            hadAnyPurchasesRestore = true;

                        return;
                    }
                }

                BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
            }
            else if (BillingFacadeObject.status == BillingFacadeObject.Estado.FALHA ||
                     BillingFacadeObject.status == BillingFacadeObject.Estado.CANCELADO)
            {
                BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
                checkTransaction = false;
                isRestorePurchasesMode = false;
                finishedRestorePurchasesRequest = true;
                errorProblemItunes = true;
                earnedMessage.Text = "AN ERROR OCCURED WHILE\nPROCESSING YOUR PURCHASE.";
                panelManager.BringIn("EARNED COINS");
                return;
            }

            if (isRestorePurchasesMode && finishedRestorePurchasesRequest && BillingFacadeObject.purchasedList.Count == 0) {
                Debug.Log("Restore mode finished");
                BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
                checkTransaction = false;
                isRestorePurchasesMode = false;
                panelManager.BringIn("RESTORE PURCHASE DONE");
                return;
            }
        }
        else if (BillingFacadeObject.status == BillingFacadeObject.Estado.PROCESSANDO)
        {
        }
    }
    
    public void restorePurchases() {
        BillingFacade.getInstance().requestRestorePurchases();
        BillingFacadeObject.status = BillingFacadeObject.Estado.PROCESSANDO;
        checkTransaction = true;
        isRestorePurchasesMode = true;
        
        hadAnyPurchasesRestore = false;
        finishedRestorePurchasesRequest = false;
        Debug.Log("requested restore purchases");
    }

    public static bool HadAnyPurchasesRestored() {
        return hadAnyPurchasesRestore;
    }

    public static void SetRestorePurchasesRequestFinished() {
        finishedRestorePurchasesRequest = true;
    }

	public bool CheckErrorTransaction()
    {
		if (errorProblemItunes)
			return true;
	
		return false;
	}
	
	
	private bool ProcessItemBought()
	{
        uint reward = 0;
		bool validItem = false;
		
		switch (itemToBuy)
		{
			case ItemToBuy.BasicCoinsPack:
                	reward = 30000;
				validItem = true;
				break;
			
			case ItemToBuy.GreatCoinsPack:
                	reward = 70000;
				validItem = true;
				break;
			
			case ItemToBuy.RichCoinsPack:
                	reward = 160000;
				validItem = true;
				break;
			
			case ItemToBuy.MillionaireCoinsPack:
                	reward = 350000;
				validItem = true;
				break;
			
			case ItemToBuy.PresidentialCoinsPack:
                	reward = 1000000;
				validItem = true;
				break;
			
			case ItemToBuy.SupremeCoinsPack:
                	reward = 2000000;
				validItem = true;
				break;
			
			case ItemToBuy.SampleCoinsPack:
                	reward = 500000;
				validItem = true;
				break;			
			
			
			case ItemToBuy.AdvancedLevelUnlock:
				PlayerPrefs.SetInt("UnlockAdvancedLevel",1);
				MainScript.UnlockedAdvancedLevel = 1;
				validItem = true;
				break;
			
			case ItemToBuy.ProLevelUnlock:
				PlayerPrefs.SetInt("UnlockProLevel",1);
				MainScript.UnlockedProLevel = 1;
				validItem = true;
				break;
			
			case ItemToBuy.TestePack:
			case ItemToBuy.TrackSet1:
				PlayerPrefs.SetInt("editorExtraSet1",1);
				if (locks.Length >= 1)
					locks[0].SetActiveRecursively(false);
				TrackEditor.extraSetUnlocked[0] = true;
				validItem = true;
				break;
			
            case ItemToBuy.SpecialCar1: {
                MainScript.Carenagem[16] = true;
                PlayerPrefsX.SetBoolArray("Carenagem",MainScript.Carenagem);
                validItem = true;
            }
                break;

            case ItemToBuy.SpecialCar2:  {
                MainScript.Carenagem[17] = true;
                PlayerPrefsX.SetBoolArray("Carenagem",MainScript.Carenagem);
                validItem = true;
            }
                break;

            case ItemToBuy.SpecialCar3:  {
                MainScript.Carenagem[18] = true;
                PlayerPrefsX.SetBoolArray("Carenagem",MainScript.Carenagem);
                validItem = true;
            }
                break;

            case ItemToBuy.SpecialCar4:  {
                MainScript.Carenagem[19] = true;
                PlayerPrefsX.SetBoolArray("Carenagem",MainScript.Carenagem);
                validItem = true;
            }
                break;
		}
		
		if(validItem)
		{
            if(reward > 0)
            {
    			MainScript.addToGrana(reward);
    			PlayerPrefs.SetInt("grana",(int)MainScript.getGrana());
				earnedMessage.Text = "CONGRATULATIONS! YOU\nEARNED " + reward + " COINS!";
			}
			else if(itemToBuy == ItemToBuy.AdvancedLevelUnlock)
				{
					earnedMessage.Text = "CONGRATULATIONS! THE\nADVANCED LEVELS\nARE UNLOCKED!";
			}
			else if(itemToBuy == ItemToBuy.ProLevelUnlock)
				{
					earnedMessage.Text = "CONGRATULATIONS! THE\nPRO LEVELS\nARE UNLOCKED!";
			}
			else if (itemToBuy >= ItemToBuy.TrackSet1 && itemToBuy < ItemToBuy.SpecialCar1)
			{
				int setNumer = 1 + (int)itemToBuy - (int)ItemToBuy.TrackSet1;
				earnedMessage.Text = "CONGRATULATIONS! THE\nTRACK PIECE SET " + setNumer + "\nIS AVAILABLE IN EDITOR!";
			}
			else if (itemToBuy >= ItemToBuy.SpecialCar1 && itemToBuy <= ItemToBuy.SpecialCar4)
			{
				string specialCarName = string.Empty;
				switch((int)itemToBuy - (int)ItemToBuy.SpecialCar1) {
				    case 0:
					specialCarName = "SPECIAL CAR 1";
					break;
				    case 1:
					specialCarName = "SPECIAL CAR 2";
					break;
				    case 2:
					specialCarName = "SPECIAL CAR 3";
					break;
				    case 3:
					specialCarName = "SPECIAL CAR 4";
					break;
				    
				}
				earnedMessage.Text = "CONGRATULATIONS! THE\n" + specialCarName + "\nIS AVAILABLE IN GARAGE!";
			}
            SendStatistics.send(GetPackName((int)itemToBuy));
		}
        else
        {
            earnedMessage.Text = "AN ERROR OCCURED WHILE\nPROCESSING YOUR PURCHASE.\nINVALID ITEM.";
        }

        return validItem;
	}
    
    private bool ProcessRefund(ItemToBuy refundedItem)
    {
        bool validItem = false;
        uint reward = 0;
        
        switch (refundedItem)
        {
            case ItemToBuy.BasicCoinsPack:
                    reward = 30000;
                validItem = true;
                break;
            
            case ItemToBuy.GreatCoinsPack:
                    reward = 70000;
                validItem = true;
                break;
            
            case ItemToBuy.RichCoinsPack:
                    reward = 160000;
                validItem = true;
                break;
            
            case ItemToBuy.MillionaireCoinsPack:
                    reward = 350000;
                validItem = true;
                break;
            
            case ItemToBuy.PresidentialCoinsPack:
                    reward = 1000000;
                validItem = true;
                break;
            
            case ItemToBuy.SupremeCoinsPack:
                    reward = 2000000;
                validItem = true;
                break;
			
			case ItemToBuy.SampleCoinsPack:
                	reward = 500000;
				validItem = true;
				break;			
			
			
			case ItemToBuy.AdvancedLevelUnlock:
				PlayerPrefs.DeleteKey("UnlockAdvancedLevel");
				MainScript.UnlockedAdvancedLevel = 0;
				validItem = true;
				break;
			
			case ItemToBuy.ProLevelUnlock:
				PlayerPrefs.DeleteKey("UnlockProLevel");
				MainScript.UnlockedProLevel = 0;
				validItem = true;
				break;
			
			case ItemToBuy.TestePack:
			case ItemToBuy.TrackSet1:
				PlayerPrefs.DeleteKey("editorExtraSet1");
				if (locks.Length >= 1)
					locks[0].SetActiveRecursively(true);
				TrackEditor.extraSetUnlocked[0] = false;
				validItem = true;
				break;
			
            case ItemToBuy.SpecialCar1: {
                MainScript.Carenagem[16] = false;
                PlayerPrefsX.SetBoolArray("Carenagem",MainScript.Carenagem);
                validItem = true;
            }
                break;

            case ItemToBuy.SpecialCar2: {
                MainScript.Carenagem[17] = false;
                PlayerPrefsX.SetBoolArray("Carenagem",MainScript.Carenagem);
                validItem = true;
            }
                break;

            case ItemToBuy.SpecialCar3: {
                MainScript.Carenagem[18] = false;
                PlayerPrefsX.SetBoolArray("Carenagem",MainScript.Carenagem);
                validItem = true;
            }
                break;

            case ItemToBuy.SpecialCar4: {
                MainScript.Carenagem[19] = false;
                PlayerPrefsX.SetBoolArray("Carenagem",MainScript.Carenagem);
                validItem = true;
            }
                break;
        }

        if (validItem)
        {
            if(reward > 0)
            {
                if (MainScript.getGrana() > reward)
                {
                    MainScript.subFromGrana(reward);
                }
                else
                {
                    TakeItemsBack(reward);
                }
                PlayerPrefs.SetInt("grana",(int)MainScript.getGrana());
            }
            
            SendStatistics.send("Refunded_" + GetPackName((int)refundedItem));
            Debug.Log("Refunded: " + GetPackName((int)refundedItem));
        }
        
        return validItem;
    }

    public bool BuyItem(int packID)
	{
		string itemToBuy_Temp = string.Empty;
		itemToBuy_Temp = GetPackName(packID);
		
		if (Application.platform == RuntimePlatform.Android)
		{
            // Adiciona o parâmetro ao beacon falando que o produto X foi pedido em 1 
            // Lembrando que o GetPackName vai retornar o ID do produto X para o beacon
            SendStatistics.send("TryBuy_" + itemToBuy_Temp);
			
			// define the status to processing
			BillingFacadeObject.status = BillingFacadeObject.Estado.PROCESSANDO;
			time = 0.0f;
			timeout = 15.0f;
			
			if(!BillingFacade.getInstance().buy(itemToBuy_Temp))
				return false;
		}
		
		if (Application.isEditor)
		{
			BillingFacadeObject.purchasedList.Add(itemToBuy_Temp);
		}
       
        itemToBuy = (MenuStore.ItemToBuy)packID;
		
		checkTransaction = true;

		return true;
	}

    public static string GetPackName(int packID) {
        string itemToBuy = string.Empty;
        
        switch(packID)
		{
			case 1:
				itemToBuy = BASIC_COINS_PACK;
				break;
			
			case 2:
				itemToBuy = GREAT_COINS_PACK;
				break;
			
			case 3:
				itemToBuy = RICH_COINS_PACK;
				break;
			
			case 4:
				itemToBuy = MILLIONAIRE_COINS_PACK;
				break;
			
			case 5:
				itemToBuy = PRESIDENTIAL_COINS_PACK;
				break;
			
			case 6:
				itemToBuy = SUPREME_COINS_PACK;
				break;
			
			case 7:
				itemToBuy = UNLOCK_ADVANCED_LEVEL;
				break;
			
			case 8:
				itemToBuy = UNLOCK_PRO_LEVEL;
				break;
			
			case 9:
				itemToBuy = EXTRA_TRACK_SET_1;
				break;
			
			case 10:
				itemToBuy = SPECIAL_CAR_1;
				break;
			
			case 11:
				itemToBuy = SPECIAL_CAR_2;
				break;
			
			case 12:
				itemToBuy = SPECIAL_CAR_3;
				break;
			
			case 13:
				itemToBuy = SPECIAL_CAR_4;
				break;
			
			case 100:
				itemToBuy = TESTE_PACK;
				break;
			
			case 101:
				itemToBuy = SAMPLE_COINS_PACK;
				break;
				
			default:
				return null;
		}
        
        return itemToBuy;
    }

    private void TakeItemsBack(uint amountSum)
    {
        // Carenagens
        const int CARBODY_STD_2000_0100 = 3;
        const int CARBODY_STD_2000_0125 = 4;
        const int CARBODY_STD_2000_0160 = 5;
        const int CARBODY_STD_2000_0200 = 6;
        const int CARBODY_STD_2000_0250 = 7;
        const int CARBODY_STD_2000_0300 = 8;
        const int CARBODY_STD_2000_0500 = 9;
        const int CARBODY_STD_2000_0750 = 10;
        const int CARBODY_STD_2000_1000 = 11;
        const int CARBODY_STD_2000_1250 = 12;
        const int CARBODY_STD_2000_1500 = 13;
        const int CARBODY_STD_2000_2000 = 14;
        const int CARBODY_STD_2000_3000 = 15;

        // parts indexes, the same for roda, motor and chassi
        const int PART_EXTRA_1 = 1;
        const int PART_EXTRA_2 = 2;
        const int PART_EXTRA_3 = 3;
        const int PART_EXTRA_4 = 4;
        const int PART_EXTRA_5 = 5;
        
        uint[] carenagemRewards = new uint[16]{
            0,
            0,
            0,
            
            40000,                                      // CARBODY_STD_2000_0100
            60000,                                      // CARBODY_STD_2000_0125
            70000,                                      // CARBODY_STD_2000_0160
            90000,                                      // CARBODY_STD_2000_0200
            200000,                                     // CARBODY_STD_2000_0250
            300000,                                     // CARBODY_STD_2000_0300
            
            500000,                                     // CARBODY_STD_2000_0500
            500000,                                     // CARBODY_STD_2000_0750
            500000,                                     // CARBODY_STD_2000_1000
            500000,                                     // CARBODY_STD_2000_1250
            500000,                                     // CARBODY_STD_2000_1500
            500000,                                     // CARBODY_STD_2000_2000
            500000                                      // CARBODY_STD_2000_3000
        };

        uint[] tiresAndChassisRewards = new uint[6]{
            
            0,
            
            3000,                                       // PART_EXTRA_1
            10000,                                      // PART_EXTRA_2
            25000,                                      // PART_EXTRA_3
            50000,                                      // PART_EXTRA_4
            55000                                       // PART_EXTRA_5
        };
        
        while (amountSum >= 3000)
        {
            // carenagens
            if (amountSum >= 500000)
            {
                if (MainScript.Carenagem[CARBODY_STD_2000_3000] == true)
                {
                    MainScript.Carenagem[CARBODY_STD_2000_3000] = false;
                    amountSum -= carenagemRewards[CARBODY_STD_2000_3000];
                    Debug.Log("take back carenagem" + CARBODY_STD_2000_3000);
                    continue;
                }
                else if (MainScript.Carenagem[CARBODY_STD_2000_2000] == true)
                {
                    MainScript.Carenagem[CARBODY_STD_2000_2000] = false;
                    amountSum -= carenagemRewards[CARBODY_STD_2000_2000];
                    Debug.Log("take back carenagem" + CARBODY_STD_2000_2000);
                    continue;
                }
                else if (MainScript.Carenagem[CARBODY_STD_2000_1500] == true)
                {
                    MainScript.Carenagem[CARBODY_STD_2000_1500] = false;
                    amountSum -= carenagemRewards[CARBODY_STD_2000_1500];
                    Debug.Log("take back carenagem" + CARBODY_STD_2000_1500);
                    continue;
                }
                else if (MainScript.Carenagem[CARBODY_STD_2000_1250] == true)
                {
                    MainScript.Carenagem[CARBODY_STD_2000_1250] = false;
                    amountSum -= carenagemRewards[CARBODY_STD_2000_1250];
                    Debug.Log("take back carenagem" + CARBODY_STD_2000_1250);
                    continue;
                }
                else if (MainScript.Carenagem[CARBODY_STD_2000_1000] == true)
                {
                    MainScript.Carenagem[CARBODY_STD_2000_1000] = false;
                    amountSum -= carenagemRewards[CARBODY_STD_2000_1000];
                    Debug.Log("take back carenagem" + CARBODY_STD_2000_1000);
                    continue;
                }
                else if (MainScript.Carenagem[CARBODY_STD_2000_0750] == true)
                {
                    MainScript.Carenagem[CARBODY_STD_2000_0750] = false;
                    amountSum -= carenagemRewards[CARBODY_STD_2000_0750];
                    Debug.Log("take back carenagem" + CARBODY_STD_2000_0750);
                    continue;
                }
                else if (MainScript.Carenagem[CARBODY_STD_2000_0500] == true)
                {
                    MainScript.Carenagem[CARBODY_STD_2000_0500] = false;
                    amountSum -= carenagemRewards[CARBODY_STD_2000_0500];
                    Debug.Log("take back carenagem" + CARBODY_STD_2000_0500);
                    continue;
                }
            }

            if (amountSum >= 300000 && MainScript.Carenagem[CARBODY_STD_2000_0300] == true)
            {
                MainScript.Carenagem[CARBODY_STD_2000_0300] = false;
                amountSum -= carenagemRewards[CARBODY_STD_2000_0300];
                Debug.Log("take back carenagem" + CARBODY_STD_2000_0300);
            }
            else if (amountSum >= 200000 && MainScript.Carenagem[CARBODY_STD_2000_0250] == true)
            {
                MainScript.Carenagem[CARBODY_STD_2000_0250] = false;
                amountSum -= carenagemRewards[CARBODY_STD_2000_0250];
                Debug.Log("take back carenagem" + CARBODY_STD_2000_0250);
            }
            else if (amountSum >= 90000  && MainScript.Carenagem[CARBODY_STD_2000_0200] == true)
            {
                MainScript.Carenagem[CARBODY_STD_2000_0200] = false;
                amountSum -= carenagemRewards[CARBODY_STD_2000_0200];
                Debug.Log("take back carenagem" + CARBODY_STD_2000_0200);
            }
            else if (amountSum >= 70000  && MainScript.Carenagem[CARBODY_STD_2000_0160] == true)
            {
                MainScript.Carenagem[CARBODY_STD_2000_0160] = false;
                amountSum -= carenagemRewards[CARBODY_STD_2000_0160];
                Debug.Log("take back carenagem" + CARBODY_STD_2000_0160);
            }
            else if (amountSum >= 60000  && MainScript.Carenagem[CARBODY_STD_2000_0125] == true)
            {
                MainScript.Carenagem[CARBODY_STD_2000_0125] = false;
                amountSum -= carenagemRewards[CARBODY_STD_2000_0125];
                Debug.Log("take back carenagem" + CARBODY_STD_2000_0125);
            }
            else
            {
                // suspensões
                if(amountSum >= 55000)
                {
                    if (MainScript.Roda[PART_EXTRA_5] == true)
                    {
                        MainScript.Roda[PART_EXTRA_5] = false;
                        amountSum -= tiresAndChassisRewards[5];
                        Debug.Log("take back roda" + PART_EXTRA_5);
                        continue;
                    }
                    else if (MainScript.Motor[PART_EXTRA_5] == true)
                    {
                        MainScript.Motor[PART_EXTRA_5] = false;
                        amountSum -= tiresAndChassisRewards[5];
                        Debug.Log("take back motor" + PART_EXTRA_5);
                        continue;
                    }
                    else if (MainScript.Chassi[PART_EXTRA_5] == true)
                    {
                        MainScript.Chassi[PART_EXTRA_5] = false;
                        amountSum -= tiresAndChassisRewards[5];
                        Debug.Log("take back chassi" + PART_EXTRA_5);
                        continue;
                    }
                }
                
                if(amountSum >= 50000)
                {
                    if (MainScript.Roda[PART_EXTRA_4] == true)
                    {
                        MainScript.Roda[PART_EXTRA_4] = false;
                        amountSum -= tiresAndChassisRewards[4];
                        Debug.Log("take back roda" + PART_EXTRA_4);
                        continue;
                    }
                    else if (MainScript.Motor[PART_EXTRA_4] == true)
                    {
                        MainScript.Motor[PART_EXTRA_4] = false;
                        amountSum -= tiresAndChassisRewards[4];
                        Debug.Log("take back motor" + PART_EXTRA_4);
                        continue;
                    }
                    else if (MainScript.Chassi[PART_EXTRA_4] == true)
                    {
                        MainScript.Chassi[PART_EXTRA_4] = false;
                        amountSum -= tiresAndChassisRewards[4];
                        Debug.Log("take back chassi" + PART_EXTRA_4);
                        continue;
                    }
                }
                
                if (amountSum >= 40000 && MainScript.Carenagem[CARBODY_STD_2000_0100] == true)
                {
                    MainScript.Carenagem[CARBODY_STD_2000_0100] = false;
                    amountSum -= carenagemRewards[CARBODY_STD_2000_0100];
                    Debug.Log("take back carenagem" + CARBODY_STD_2000_0100);
                }
                else
                {
                    if(amountSum >= 25000)
                    {
                        if (MainScript.Roda[PART_EXTRA_3] == true)
                        {
                            MainScript.Roda[PART_EXTRA_3] = false;
                            amountSum -= tiresAndChassisRewards[3];
                            Debug.Log("take back roda" + PART_EXTRA_3);
                            continue;
                        }
                        else if (MainScript.Motor[PART_EXTRA_3] == true)
                        {
                            MainScript.Motor[PART_EXTRA_3] = false;
                            amountSum -= tiresAndChassisRewards[3];
                            Debug.Log("take back motor" + PART_EXTRA_3);
                            continue;
                        }
                        else if (MainScript.Chassi[PART_EXTRA_3] == true)
                        {
                            MainScript.Chassi[PART_EXTRA_3] = false;
                            amountSum -= tiresAndChassisRewards[3];
                            Debug.Log("take back chassi" + PART_EXTRA_3);
                            continue;
                        }
                    }
                    
                    if(amountSum >= 10000)
                    {
                        if (MainScript.Roda[PART_EXTRA_2] == true)
                        {
                            MainScript.Roda[PART_EXTRA_2] = false;
                            amountSum -= tiresAndChassisRewards[2];
                            Debug.Log("take back roda" + PART_EXTRA_2);
                            continue;
                        }
                        else if (MainScript.Motor[PART_EXTRA_2] == true)
                        {
                            MainScript.Motor[PART_EXTRA_2] = false;
                            amountSum -= tiresAndChassisRewards[2];
                            Debug.Log("take back motor" + PART_EXTRA_2);
                            continue;
                        }
                        else if (MainScript.Chassi[PART_EXTRA_2] == true)
                        {
                            MainScript.Chassi[PART_EXTRA_2] = false;
                            amountSum -= tiresAndChassisRewards[2];
                            Debug.Log("take back chassi" + PART_EXTRA_2);
                            continue;
                        }
                    }
                    
                    if(amountSum >= 3000)
                    {
                        if (MainScript.Roda[PART_EXTRA_1] == true)
                        {
                            MainScript.Roda[PART_EXTRA_1] = false;
                            amountSum -= tiresAndChassisRewards[1];
                            Debug.Log("take back roda" + PART_EXTRA_1);
                        }
                        else if (MainScript.Motor[PART_EXTRA_1] == true)
                        {
                            MainScript.Motor[PART_EXTRA_1] = false;
                            amountSum -= tiresAndChassisRewards[1];
                            Debug.Log("take back motor" + PART_EXTRA_1);
                        }
                        else if (MainScript.Chassi[PART_EXTRA_1] == true)
                        {
                            MainScript.Chassi[PART_EXTRA_1] = false;
                            amountSum -= tiresAndChassisRewards[1];
                            Debug.Log("take back chassi" + PART_EXTRA_1);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
        }
        
        
        if (amountSum > MainScript.getGrana())
        {
            MainScript.subFromGrana(MainScript.getGrana());
            Debug.Log("take back all coins");
        }
        else
        {
            MainScript.subFromGrana(amountSum);
            Debug.Log("take back coins" + amountSum);
        }
        
        if (!MainScript.Carenagem[MainScript.Equipamentos[0]]) {
            MainScript.Equipamentos[0] = 0;
        }
        if (!MainScript.Motor[MainScript.Equipamentos[8]]) {
            MainScript.Equipamentos[8] = 0;
        }
        if (!MainScript.Roda[MainScript.Equipamentos[4]]) {
            MainScript.Equipamentos[4] = 0;
        }
        if (!MainScript.Chassi[MainScript.Equipamentos[1]]) {
            MainScript.Equipamentos[1] = 0;
        }
        PlayerPrefsX.SetBoolArray("Carenagem",MainScript.Carenagem);
        PlayerPrefsX.SetBoolArray("Chassi",MainScript.Chassi);
        PlayerPrefsX.SetBoolArray("Motor",MainScript.Motor);
        PlayerPrefsX.SetBoolArray("Roda",MainScript.Roda);
        PlayerPrefsX.SetIntArray("Equipamentos",MainScript.Equipamentos);

    }
    
    
    public static ItemToBuy GetItemIDByName(string packName)
	{
		switch(packName)
		{
			case BASIC_COINS_PACK:
                return ItemToBuy.BasicCoinsPack;
			
			case GREAT_COINS_PACK:
                return ItemToBuy.GreatCoinsPack;
			
			case RICH_COINS_PACK:
                return ItemToBuy.RichCoinsPack;
			
			case MILLIONAIRE_COINS_PACK:
                return ItemToBuy.MillionaireCoinsPack;
			
			case PRESIDENTIAL_COINS_PACK:
                return ItemToBuy.PresidentialCoinsPack;
			
			case SUPREME_COINS_PACK:
                return ItemToBuy.SupremeCoinsPack;
			
			case UNLOCK_ADVANCED_LEVEL:
                return ItemToBuy.AdvancedLevelUnlock;
			
			case UNLOCK_PRO_LEVEL:
                return ItemToBuy.ProLevelUnlock;
			
			case EXTRA_TRACK_SET_1:
                return ItemToBuy.TrackSet1;
			
			case SPECIAL_CAR_1:
                return ItemToBuy.SpecialCar1;
			
			case SPECIAL_CAR_2:
                return ItemToBuy.SpecialCar2;
			
			case SPECIAL_CAR_3:
                return ItemToBuy.SpecialCar3;
			
			case SPECIAL_CAR_4:
                return ItemToBuy.SpecialCar4;
			
			case TESTE_PACK:
                return ItemToBuy.TestePack;
			
			case SAMPLE_COINS_PACK:
                return ItemToBuy.SampleCoinsPack;
		}
		
		return (ItemToBuy)0;
	}
}
