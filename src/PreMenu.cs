/*
 * Runs before the main menu: it loads saved progress and settings from PlayerPrefs into
 * MainScript's static fields. It then shows, at most once each per pass, a "new features" panel, a
 * coin offer or a featured car offer. Awake decides whether to show the news or to ask the server
 * for special offers. MessageRequestSpecialOffer filters the reply into ofertasDisponiveis and
 * raises flags. Update turns those flags into panels one frame at a time. Escape and the buttons
 * move through the offers with SkipCarOffer. Once keepGoing becomes true, Update leaves through
 * the LOADING scene to MENU.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreMenu : MonoBehaviour
{
    private bool toShow;
    public GameObject tela1;
    public GameObject tela2;
    public GameObject pistaFundo;
    public GameObject camera3D;
    public GameObject planoFundo;
    public GameObject cameraPistaFundo;
    public GameObject carroAmostra;
    public GameObject[] offers;
    public SpriteText novidadeTitle;
    public int novidadesCount = 1;
    public int ofertaAtiva;
    private int ofertaIdx;
    public UISlider gripBar;
    public UISlider speedBar;
    public UISlider accelerationBar;
    public SpriteText offerName;
    public SpriteText offerDesc;
    public SpriteText offerDesc2;
    public MenuStore menuStore;
    public UIPanelManager panelManager;
    public int specialCarsStartIndex = 15;
    private List<SpecialOfferInfo> ofertasDisponiveis = new List<SpecialOfferInfo>();
    public SpecialOffersManager offersServerManager;
    private bool waitingOffer = true;
    public AudioSource music;
    private bool keepGoing;
    private bool showNovidades;
    private bool showFeaturedOffer;
    private bool showCoinOffer;
    private float elapsedTime;
    private GameObject carro;
    private bool once;

    void Awake()
    {
        keepGoing = false;
        waitingOffer = true;
        // VERSION must parse as an integer; it is the counter compared with the stored "novidades"
        // value.
        novidadesCount = int.Parse(MainScript.VERSION);
        // A missing "grana" key marks a first run. The news panel is shown and the current count
        // is stored, but no offer request is made because offers are only requested when no news
        // is shown.
        if (!PlayerPrefs.HasKey("grana"))
        {
            PlayerPrefs.SetInt("novidades", novidadesCount);
            showNovidades = true;
        }
        else if (PlayerPrefs.GetInt("novidades") >= novidadesCount)
            showNovidades = false;
        else
        {
            // An update with a newer count shows the news and skips offers; NovidadesOK then
            // stores the new count.
            showNovidades = true;
            waitingOffer = false;
        }

        // Without network no offers are awaited, and offers are only requested when no news is
        // shown.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            waitingOffer = false;
        }

        else if (!showNovidades)
            offersServerManager.RequestSpecialOffer(MainScript.PLATFORM, MainScript.VERSION, MainScript.STORE);

		// With neither news nor a pending request, the first Update goes straight on to the menu.
		if (!showNovidades && !waitingOffer)
			keepGoing = true;

        // The flag picks which of the two screens is active and is flipped again when leaving, so
        // the two alternate between visits.
        toShow = LoadingManager.toShow;

        tela1.SetActiveRecursively(!toShow);
        tela2.SetActiveRecursively(toShow);

        once = false;

        #region LOAD PLAYERPREFS

        if (PlayerPrefs.HasKey("grana"))
            MainScript.setGrana((uint)PlayerPrefs.GetInt("grana"));
        else
        {
            MainScript.setGrana(0);
            PlayerPrefs.SetInt("grana", (int)MainScript.getGrana());
        }

        // For each stored bool array, a shorter saved array is copied over the start of the
        // current one. The longer result is then saved back, e.g. 20 saved entries into 25 keeps
        // the last 5 as they were. An equal or longer saved array replaces the current one. A
        // missing key clears the array without saving it.
        if (PlayerPrefs.HasKey("Carenagem"))
        {
            bool[] boolArray = PlayerPrefsX.GetBoolArray("Carenagem");
            if (boolArray.Length < MainScript.Carenagem.Length)
            {
                for (int i = 0; i < boolArray.Length; i++)
                {
                    MainScript.Carenagem[i] = boolArray[i];
                }

                PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
            }
            else
            {
                MainScript.Carenagem = boolArray;
            }
        }
        else
        {
            for (int i = 0; i < MainScript.Carenagem.Length; i++)
            {
                MainScript.Carenagem[i] = false;
            }
        }

        if (PlayerPrefs.HasKey("volumemusic"))
            MainScript.volumemusic = PlayerPrefs.GetFloat("volumemusic");
        else
        {
            MainScript.volumemusic = 1.0f;
            PlayerPrefs.SetFloat("volumemusic", MainScript.volumemusic);
        }

        if (PlayerPrefs.HasKey("oponentes"))
            MainScript.oponentes = PlayerPrefs.GetInt("oponentes");
        else
        {
            MainScript.oponentes = 3;
            PlayerPrefs.SetInt("oponentes", MainScript.oponentes);
        }

        if (PlayerPrefs.HasKey("dificuldade"))
            MainScript.dificuldade = PlayerPrefs.GetInt("dificuldade");
        else
        {
            MainScript.dificuldade = 1;
            PlayerPrefs.SetInt("dificuldade", MainScript.dificuldade);
        }

        if (PlayerPrefs.HasKey("camera"))
            MainScript.cameraSec = PlayerPrefs.GetInt("camera");
        else
        {
            MainScript.cameraSec = 0;
            PlayerPrefs.SetInt("camera", MainScript.cameraSec);
        }

        // Placings and best times replace the current arrays without a length check when present;
        // when missing they are zeroed and saved.
        if (PlayerPrefs.HasKey("Colocacoes"))
            MainScript.Colocacoes = PlayerPrefsX.GetIntArray("Colocacoes");
        else
        {
            for (int i = 0; i < MainScript.Colocacoes.Length; i++)
                MainScript.Colocacoes[i] = 0;

            PlayerPrefsX.SetIntArray("Colocacoes", MainScript.Colocacoes);
        }

        if (PlayerPrefs.HasKey("MelhoresTempos"))
            MainScript.MelhoresTempos = PlayerPrefsX.GetFloatArray("MelhoresTempos");
        else
        {
            for (int i = 0; i < MainScript.MelhoresTempos.Length; i++)
                MainScript.MelhoresTempos[i] = 0.0f;

            PlayerPrefsX.SetFloatArray("MelhoresTempos", MainScript.MelhoresTempos);
        }

        if (PlayerPrefs.HasKey("Chassi"))
        {
            bool[] boolArray = PlayerPrefsX.GetBoolArray("Chassi");
            if (boolArray.Length < MainScript.Chassi.Length)
            {
                for (int i = 0; i < boolArray.Length; i++)
                {
                    MainScript.Chassi[i] = boolArray[i];
                }

                PlayerPrefsX.SetBoolArray("Chassi", MainScript.Chassi);

            }
            else
            {
                MainScript.Chassi = boolArray;
            }
        }
        else
        {
            for (int i = 0; i < MainScript.Chassi.Length; i++)
                MainScript.Chassi[i] = false;
        }

        if (PlayerPrefs.HasKey("Motor"))
        {
            bool[] boolArray = PlayerPrefsX.GetBoolArray("Motor");
            if (boolArray.Length < MainScript.Motor.Length)
            {
                for (int i = 0; i < boolArray.Length; i++)
                {
                    MainScript.Motor[i] = boolArray[i];
                }

                PlayerPrefsX.SetBoolArray("Motor", MainScript.Motor);
            }
            else
            {
                MainScript.Motor = boolArray;
            }
        }
        else
        {
            for (int i = 0; i < MainScript.Motor.Length; i++)
                MainScript.Motor[i] = false;
        }

        if (PlayerPrefs.HasKey("Roda"))
        {
            bool[] boolArray = PlayerPrefsX.GetBoolArray("Roda");
            if (boolArray.Length < MainScript.Roda.Length)
            {
                for (int i = 0; i < boolArray.Length; i++)
                {
                    MainScript.Roda[i] = boolArray[i];
                }

                PlayerPrefsX.SetBoolArray("Roda", MainScript.Roda);
            }
            else
            {
                MainScript.Roda = boolArray;
            }
        }
        else
        {
            for (int i = 0; i < MainScript.Roda.Length; i++)
                MainScript.Roda[i] = false;
        }

        if (PlayerPrefs.HasKey("Equipamentos"))
        {
            int[] intArray = PlayerPrefsX.GetIntArray("Equipamentos");
            if (intArray.Length < MainScript.Equipamentos.Length)
            {
                for (int i = 0; i < intArray.Length; i++)
                {
                    MainScript.Equipamentos[i] = intArray[i];
                }

                PlayerPrefsX.SetIntArray("Equipamentos", MainScript.Equipamentos);
            }
            else
            {
                MainScript.Equipamentos = intArray;
            }
        }
        else
        {
            for (int i = 0; i < MainScript.Equipamentos.Length; i++)
                MainScript.Equipamentos[i] = 0;
        }

        // A missing key reads as 0, so these levels start locked.
        MainScript.UnlockedAdvancedLevel = PlayerPrefs.GetInt("UnlockAdvancedLevel");
        MainScript.UnlockedProLevel = PlayerPrefs.GetInt("UnlockProLevel");

        #endregion

        // Parenting the background plane to the camera keeps it one unit in front of that camera.
        planoFundo.transform.parent = cameraPistaFundo.transform;
        planoFundo.transform.localPosition = new Vector3(0, 0, 1);


        // The three digits are split with dots, so "210" becomes the title "VERSION 2.1.0 NEW
        // FEATURES!".
        string num = "210";//setar versao;
        char[] number = num.ToCharArray();
        string number2 = number[0] + "." + number[1] + "." + number[2];
        novidadeTitle.Text = "VERSION " + number2 + " NEW FEATURES!";
    }

    private void OnEnable()
    {
        SpecialOffersManager.onChangedState += MessageRequestSpecialOffer;
    }

    private void OnDisable()
    {
        SpecialOffersManager.onChangedState -= MessageRequestSpecialOffer;
    }

    public void MessageRequestSpecialOffer(ServerManager.SMStates state, MessageJSON message)
    {
        string log = "SMStates = " + state;
        if (message != null)
        {
            if (message is SpecialOfferMessageJSON)
            {
                log += "; message = " + ((SpecialOfferMessageJSON)message).ToString();
            }
            else
                log += "message = " + message.ToString();
        }

        // Any finished reply ends the wait, and a featured offer is only shown if this reply
        // raises the flag again.
        if (state == ServerManager.SMStates.TRANSACTION_FINISHED_OK)
        {
            waitingOffer = false;
            showFeaturedOffer = false;

            SpecialOfferMessageJSON offerMsg = (SpecialOfferMessageJSON)message;
            bool[] dismissedOffers = PlayerPrefsX.GetBoolArray("dismissFeaturedOffer", false, 0);

            // An empty offer list clears all ten dismissals, so offers dismissed before can show
            // again in a later reply, and the scene moves on.
            if (offerMsg.listSpecialOffers.Count == 0)
            {
                // reset offers dismissed
                dismissedOffers = new bool[10];
                PlayerPrefsX.SetBoolArray("dismissFeaturedOffer", dismissedOffers);
                keepGoing = true;
            }

            else
            {
                foreach (SpecialOfferInfo offer in offerMsg.listSpecialOffers)
                {
                    int n = -1;
                    // TryParse writes 0 when the id is not a number, so such an offer is checked
                    // as id 0.
                    int.TryParse(offer.idSpecialOffer, out n);

                    // verifica se a oferta foi descartada
                    if ((dismissedOffers.Length > n) && (dismissedOffers[n] == true))
                        continue;

                    // verifica se o carro ja foi adquirido
                    if (MainScript.Carenagem[specialCarsStartIndex + n])
                        continue;

                    ofertasDisponiveis.Add(offer);
                }

                if (ofertasDisponiveis.Count > 0)
                {
                    // Only the first available offer chooses the first panel; id "5" is the coin
                    // offer and any other id is a car.
                    if (ofertasDisponiveis[0].idSpecialOffer == "5")
                    {
                        showCoinOffer = true;
                        showFeaturedOffer = false;
                    }
                    else
                    {
                        showFeaturedOffer = true;
                        showCoinOffer = false;
                    }
                }
                else
                {
                    showFeaturedOffer = false;
                    keepGoing = true;
                }
            }
        }

        // A failed or timed-out request just continues to the menu.
        if (state == ServerManager.SMStates.TRANSACTION_FINISHED_FAILED
               || state == ServerManager.SMStates.TRANSACTION_FINISHED_TIMEOUT)
        {
            waitingOffer = false;
            keepGoing = true;
        }
    }

   

    private void Update()
    {
        // Set on the frame the car is created, so layer 9 is applied to it and all its children
        // one frame later.
        if (once)
        {
            SetLayerRecursively(carro, 9);
            once = false;
        }

        // Each flag is cleared as its panel is brought in, so every panel opens once per flag
        // raise. News takes precedence over offers.
        if (showNovidades)
        {
            this.panelManager.BringIn("NOVIDADES");
            pistaFundo.SetActiveRecursively(true);
            camera3D.SetActiveRecursively(true);
            showNovidades = false;
            this.music.Play();
        }
        else if (showCoinOffer)
        {
            this.panelManager.BringIn("COINS OFFER");
            pistaFundo.SetActiveRecursively(true);
            camera3D.SetActiveRecursively(true);
            showCoinOffer = false;
            if (!this.music.isPlaying)
                this.music.Play();

            offerDesc2.Text = ofertasDisponiveis[ofertaIdx].description;
        }
        else if (showFeaturedOffer)
        {
            // The offer id selects the car prefab, e.g. id 1 uses offers[0] and car slot
            // specialCarsStartIndex + 0.
            int.TryParse(ofertasDisponiveis[ofertaIdx].idSpecialOffer, out ofertaAtiva);
            this.panelManager.BringIn("FEATURED OFFER");
            pistaFundo.SetActiveRecursively(true);
            camera3D.SetActiveRecursively(true);
            showFeaturedOffer = false;
            if (!this.music.isPlaying)
                this.music.Play();

            carro = (GameObject)Instantiate(offers[ofertaAtiva - 1], carroAmostra.transform.position, carroAmostra.transform.localRotation);
            acelera ac = (acelera)carro.GetComponent("acelera");
            ac.player = true;
            ac.onlinemode = true;
            ac.carenagem = specialCarsStartIndex + ofertaAtiva - 1;
            carro.rigidbody.isKinematic = true;
            carro.rigidbody.interpolation = RigidbodyInterpolation.None;
            // Ids 1 and 2 share the same bar values. Other ids leave the bars as the last offer
            // set them.
            switch (ofertaAtiva)   // do ofertaAtiva precisa ter o mesmo ID do que o ServerManager
            {
                case 1: //carro Speed Turtle
                case 2: //carro DosAli
                    speedBar.Value = 0.85f;
                    accelerationBar.Value = 0.8f;
                    gripBar.Value = 1.0f;
                    break;

                case 3: 
                    speedBar.Value = 0.95f;
                    accelerationBar.Value = 0.9f;
                    gripBar.Value = 0.9f;
                    break;

                case 4: 
                    speedBar.Value = 1.0f;
                    accelerationBar.Value = 0.95f;
                    gripBar.Value = 0.8f;
                    break;

                default:
                    break;
            }
            
            offerDesc.Text = ofertasDisponiveis[ofertaIdx].description;
            once = true;

            this.menuStore.processList = true; //Force the painting of the Feature Offer
        }

        // Leaving the scene: the loading scene then opens MENU, and the screen choice is flipped
        // for the next visit.
        if (keepGoing)
        {
            LoadingManager.nextLevel = "MENU";
            LoadingManager.toShow = !toShow;
            Application.LoadLevel("LOADING");
        }

        // Escape works as a back button: from purchase notices it returns to the offer, on an
        // offer it moves to the next one, and on the news it confirms them.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (panelManager.CurrentPanel.name)
            {
#region Buying Message
                case "BUYING NOTIFICATION":
                case "FEATURED WARN":
                case "TELA SAIR": 
                    panelManager.BringIn("FEATURED OFFER");
                    break;
#endregion
#region Feature Offer
                case "FEATURED OFFER":
                case "COINS OFFER":
                    SkipCarOffer();
                    break;
#endregion
#region Novidades
                case "NOVIDADES":
                    NovidadesOK();
                    break;
#endregion
            }
        }

        // The car sample is parented to the turntable each frame and the turntable spins slowly
        // around the car's up axis.
        if (carro != null)
        {
            carro.transform.parent = carroAmostra.transform;
            carroAmostra.transform.RotateAround(carro.transform.up, Time.deltaTime / 6);
        }

        // Once the shown car's slot becomes owned, e.g. after a purchase, the scene moves on to
        // the menu.
        if (panelManager.CurrentPanel.name == "FEATURED OFFER" && MainScript.Carenagem[specialCarsStartIndex + ofertaAtiva])
        {
            keepGoing = true;
        }

    }

    void SetLayerRecursively(GameObject obj, int newLayer)
    {
        obj.layer = newLayer;

        foreach (Transform child in obj.transform)
        {
            SetLayerRecursively(child.gameObject,newLayer);
        }
    }

    public void BackEarnedCoins()
    {
        // After returning from the earned-coins screen, a failed transaction goes back to the
        // offer and a successful one moves to the next offer.
        if (this.menuStore.CheckErrorTransaction())
        {
            print("transacao com erro");
            panelManager.BringIn("FEATURED OFFER");
        }
        else
        {
            print("transacao realizada com sucesso!!!");
            this.SkipCarOffer();
        }
            
    }

    public void BackB()
    {
        panelManager.BringIn("EARNED COINS");
    }

    private void NovidadesOK()
    {
        // Storing the current count hides the news until VERSION rises again.
        PlayerPrefs.SetInt("novidades", novidadesCount);
        keepGoing = true;
    }

    private void SkipCarOffer()
    {
        // Moves to the next available offer, or to the menu after the last one. A car offer
        // destroys the previous sample car and any shadow clones found by name before Update
        // builds the new one.
        ofertaIdx++;
        if (ofertaIdx >= ofertasDisponiveis.Count)
            keepGoing = true;
        else
        {
            if (ofertasDisponiveis[ofertaIdx].idSpecialOffer != "5")
            {
                if (this.carro != null)
                {
                    DestroyImmediate(this.carro);
                    //Tenta destruir o Sombra do Dino se o evento Halloween tiver ligado
                    GameObject sombra = GameObject.Find("Sombra(Clone)");
                    if (sombra != null)
                    {
                        DestroyImmediate(sombra);
                    }
                    //Tenta destruir o Sombra Indy se o evento Halloween tiver ligado
                    sombra = GameObject.Find("Sombra_Indy(Clone)");
                    if (sombra != null)
                    {
                        DestroyImmediate(sombra);
                    }
                }

                showFeaturedOffer = true;
                showCoinOffer = false;
            }
            else
            {
                showFeaturedOffer = false;
                showCoinOffer = true;
            }
        }
    }

    private void DismissFeaturedOffer()
    {
        // The stored dismissals are read with 10 as the length argument. The current offer's id is
        // then marked and saved, so the message handler filters this offer out on later runs.
        bool[] dismissedOffers = PlayerPrefsX.GetBoolArray("dismissFeaturedOffer", false, 10);
        dismissedOffers[int.Parse(ofertasDisponiveis[ofertaIdx].idSpecialOffer)] = true;
        PlayerPrefsX.SetBoolArray("dismissFeaturedOffer", dismissedOffers);
        SkipCarOffer();
    }

    private void BuyOffer()
    {
        // The store item number is the offer id plus 9, e.g. id 1 buys item 10; the notification
        // panel opens only when BuyItem returns true.
        if(this.menuStore.BuyItem(9 + ofertaAtiva))
            this.panelManager.BringIn("BUYING NOTIFICATION");
    }

    private void BuyCoins()
    {
        // Coins are bought in the GARAGE scene, reached through LOADING like the menu.
        LoadingManager.nextLevel = "GARAGE";
        LoadingManager.toShow = !toShow;
        Application.LoadLevel("LOADING");
    }
	
    public void Quit()
    {
        Application.Quit();
    }


}
