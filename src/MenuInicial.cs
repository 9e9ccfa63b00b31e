/*
 * Runs the main menu scene. On Start it loads saved options into the sliders and radio buttons and
 * spawns the chosen car as a kinematic display model. It then asks the server either about the
 * track contest or about newer versions of downloaded tracks. Each Update lays out the
 * contest-rules pages, handles Escape for the current panel, shows or parks the display car and
 * the GalbeLor banner by panel, and copies slider values to the audio sources. Navigation handlers
 * store a scene name in LoadingManager.nextLevel and then load MainScript.loading. Server replies
 * arrive through the static ShareTrackManager.onChangedState event.
 */
using System;
using UnityEngine;


/// <summary>
/// Most state is read from and written to MainScript's static fields, so values changed here
/// outlive this scene when another level is loaded.
/// </summary>
public class MenuInicial : MonoBehaviour {
	
    /// <summary>
    /// Scene names that the navigation handlers put into LoadingManager.nextLevel; menu is also
    /// handed to TrackEditor as the scene to go back to.
    /// </summary>
    public const string menu="Menu";
	public const string edi="Editor";
    public const string gar="Garage";
	public const string nov="TrackselectionNovice";
	public const string adv="TrackselectionAdvanced";
    public const string pro="TrackselectionPro";
	public const string play="TrackselectionPlayer";
	public const string track="PistaPlayer";
    public const string extras="TrackselectionExtra";
	public AudioSource MusicaMenu;
    public AudioSource Fxefect;
	public GameObject CarroPlayer;
	public UISlider Musica,FX;
	/// <summary>
	/// oponentesSelec is indexed by opponent count minus one, so index 0 means one opponent;
	/// cameraSelec and dificuldadeSelec are indexed by the stored value itself.
	/// </summary>
	public UIRadioBtn[] oponentesSelec;
	public UIRadioBtn[] cameraSelec;
	public UIRadioBtn[] dificuldadeSelec;
	public SpriteText botao;
	public Transform credits;
	public Vector3 eixoderotacao;
	public GameObject[] carrosplayers;
	/// <summary>
	/// Display car spawned in Start; Update puts it under CarroPlayer again every frame before
	/// rotating CarroPlayer.
	/// </summary>
	public GameObject atual;
    /// <summary>
    /// True while the current panel is one of the six panes tested in Update; it decides whether
    /// the car sits at its start position or is moved away, and whether the GalbeLor banner is
    /// shown.
    /// </summary>
    public bool carroRodandoVisivel;
    public int novidadesCount = 1;

    public UIPanelManager panelManager;
    public UIPanel menuPane, racePane, recordsPane, championshipPane, customPane, contestPane;
    public SpriteText playerName, playerName_Race, playerName_Records;
    public UITextField playerNameInput;
    public GameObject lockAdvanced, lockPro;
    /// <summary>
    /// Static, so a panel name set here survives a level load; Update brings that panel in once and
    /// then resets the field to MENU.
    /// </summary>
    public static string painelInicial = "MENU";

    /// <summary>
    /// once gates a single store refresh, twice counts the first two frames that relayer the car,
    /// and initialpositioncar is the local position the car returns to.
    /// </summary>
    private bool once = false; int twice = 0; Vector3 initialpositioncar;

    # region Menu Store
        public MenuStore menuStore;
    #endregion
	
    #region Controle dos Banners
        private bool canShowBanner, showFeaturedBanner, checkResponseFeaturedBanner;
    #endregion

    #region Challenge Tracks
        public ShareTrackManager updateShareTrackManager;
        public GameObject updateLockedBtn;
        public SpriteText updateNumberLabel;
        public SpriteText updateLabel;
        public GameObject updateNumberBtn;
        public SpriteText MessageShareTrackContest;
        public UIButton btnOk, btnCancel, btnNext, btnPrev;
        public SpriteTextExtended messageRules;
        public SpriteText lblNumberPages;
        public UITextField txtEmail;
        public SpriteText messageRequest;
        /// <summary>
        /// Set only after a valid email is sent; it enables the waiting and error texts in
        /// MessageSharingTrack and decides where MessageRequestDefaultPanel goes.
        /// </summary>
        private bool requestToContest = false;
        public GameObject BotaoOK;
    #endregion

    #region Galbelor Banner
        public GameObject logo;
        /// <summary>
        /// Last panel name HideAndShowLogo acted on; it starts null, so the switch there runs on
        /// the first frame.
        /// </summary>
        private string currentPainelName;
        public GalbeLorBanner galbelorBanner;
    #endregion

    #region GhostMode
        public GameObject ghostModeWarning;
        public GameObject ghostModeWarningOKBtn;
        /// <summary>
        /// While true, neither Update nor the RACE case of HideAndShowLogo turns the GalbeLor
        /// banner on.
        /// </summary>
        public bool showingGhostModeWarning = false;
    #endregion

    /// <summary>
    /// Starts at -1, which no page value matches, so the first Update always lays out the rules
    /// page buttons.
    /// </summary>
    private int changePage = -1;

    /// <summary>
    /// The handler is added to a static event, so it is removed in OnDisable; otherwise the event
    /// would keep calling this menu after its scene is gone.
    /// </summary>
    void OnEnable(){
        ShareTrackManager.onChangedState += MessageSharingTrack;
    }
    
    void OnDisable(){
        ShareTrackManager.onChangedState -= MessageSharingTrack;
    }

    /// <summary>
    /// Depth-first walk that sets the layer on the object and every descendant; a null object or
    /// child is skipped, not reported.
    /// </summary>
    void SetLayerRecursively(GameObject obj, int newLayer)
    {
        if (null == obj)
        {
            return;
        }
        
        obj.layer = newLayer;
        
        foreach (Transform child in obj.transform)
        {
            if (null == child)
            {
                continue;
            }
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

    /// <summary>
    /// Each ad call checks for a GoogleAdMobManager instance first, so with no instance the call
    /// does nothing.
    /// </summary>
    public void StartBannerAdMob(){
        if(GoogleAdMobManager.GetInstance() != null){
            GoogleAdMobManager.GetInstance().RequestBanner();
        }
    }

    public void CriaSolicitacaoDeAnuncio(){
        if(GoogleAdMobManager.GetInstance() != null){
            GoogleAdMobManager.GetInstance().RequestInterstitial();
        }
    }

	public void ShowInterstitial(){
        if(GoogleAdMobManager.GetInstance() != null){
            GoogleAdMobManager.GetInstance().ShowInterstitial();
        }
	}

    void Start(){
        CriaSolicitacaoDeAnuncio();

        // Ghost mode is switched off each time the menu starts; GhostMode turns it on again only
        // through its second branch.
        MainScript.GhostModeDisable();

        // Prefs are loaded only once per run; later menu visits keep the values already in
        // MainScript.
        if(!MainScript.IsPlayerPrefsLoaded())
            MainScript.LoadAllPlayerPrefsVariables();

        // A missing volumefx key is created with full volume 1, so later reads always find a
        // value.
        if (PlayerPrefs.HasKey("volumefx")){
            MainScript.volumefx = PlayerPrefs.GetFloat("volumefx", 1f);
        }else{
            MainScript.volumefx = 1;
            PlayerPrefs.SetFloat("volumefx",MainScript.volumefx);
        }

        // The featured banner prefab is optional; when Resources.Load finds nothing, this whole
        // block is skipped.
        GameObject prefabFeaturedBanner = Resources.Load("GalbeLorBanners/FeaturedBanner") as GameObject;
        if(prefabFeaturedBanner != null){
            GameObject banner = Instantiate(prefabFeaturedBanner, Vector3.zero, Quaternion.identity) as GameObject;

            GameObject bannerSplash = GameObject.Find("SPLASH SCREEN BANNER");
            galbelorBanner = FindObjectOfType(typeof(GalbeLorBanner)) as GalbeLorBanner;

            if(bannerSplash != null)
                bannerSplash.SetActiveRecursively(false);

            // The featured banner is kept only when both the splash banner and a GalbeLorBanner
            // exist. Otherwise it is destroyed.
            if(bannerSplash == null || galbelorBanner == null){
                Destroy(banner);
            }else{
                GameObject menuPanel = GameObject.Find ("MENU");
                if(menuPanel != null){
                    banner.transform.position = new Vector3 (menuPanel.transform.position.x, menuPanel.transform.position.y, menuPanel.transform.position.z);
                }
            }
        }

        carroRodandoVisivel = true;

        // Sliders and radio buttons are filled from MainScript, and the same values become the
        // sliders' defaults.
        FX.Value = MainScript.volumefx;
        Musica.Value = MainScript.volumemusic;

        // oponentes is 1-based, so a stored 3 selects oponentesSelec[2]; SavePrefs writes it back
        // as index plus one.
        oponentesSelec[MainScript.oponentes - 1].Value=true;
        dificuldadeSelec[MainScript.dificuldade].Value=true;
        cameraSelec[MainScript.cameraSec].Value=true;

        FX.defaultValue=MainScript.volumefx;
        Musica.defaultValue=MainScript.volumemusic;

        // The car prefab is picked by the first entry of MainScript.Equipamentos, which is also
        // copied into the car's carenagem.
        atual = (GameObject) Instantiate(carrosplayers[MainScript.Equipamentos[0]],CarroPlayer.transform.position,CarroPlayer.transform.localRotation);
        acelera ac = (acelera) atual.GetComponent("acelera");
        ac.player = true; ac.onlinemode = true;
        ac.carenagem = MainScript.Equipamentos[0];
        // Kinematic with no interpolation, the car stays still in physics and moves only by the
        // transform changes made in Update.
        atual.rigidbody.isKinematic = true; atual.rigidbody.interpolation = RigidbodyInterpolation.None;
        // Stored once here; Update writes it back whenever a car-showing panel is open.
        initialpositioncar = CarroPlayer.transform.localPosition;

        // An empty name or the literal "PLAYER" falls back to PlayerUserName; the result is copied
        // to the three labels and the input field.
        playerName.Text = (string.IsNullOrEmpty(MainScript.PlayerName) || MainScript.PlayerName == "PLAYER") ? MainScript.PlayerUserName : MainScript.PlayerName;
        playerName_Race.Text = playerName.Text;
        playerName_Records.Text = playerName.Text;
        playerNameInput.Text = playerName.Text;

        // The lock overlays are destroyed, not hidden, so a league unlocked later in this scene
        // keeps its lock until the menu is loaded again.
        if(MainScript.IsAdvancedLevelUnLocked())
            Destroy(lockAdvanced);
        if(MainScript.IsProLevelUnLocked())
            Destroy(lockPro);

        #region Share Track Promotion
            // With no contest answer stored, only the contest check is sent; its reply opens
            // MESSAGE_SHARE_TRACK_CONTEST through MessageSharingTrack.
            if(!PlayerPrefs.HasKey(MainScript.KEY_WARNING_MESSAGE_PROMOTION)){
                updateShareTrackManager.RequestCheckTrackContest(MainScript.PLATFORM, MainScript.VERSION);
            }else{
                // Names of downloaded tracks; an empty array means no request is sent at all.
                string[] trackNames = PlayerPrefsX.GetStringArray("pistaNomes_downloaded", string.Empty, 0);
                if(trackNames.Length > 0){

                    // check if are new versions of tracks
                    int newVersion = 0;
                    // A "_tmp" key marks a newer version already received; for example, two such
                    // keys out of five tracks show 2 on the update button without asking the
                    // server.
                    for (int i = 0; i < trackNames.Length; i++) {
                        string keyTrackInfo = "trackInfo_" + trackNames[i] + "_tmp";
                        if(PlayerPrefs.HasKey(keyTrackInfo))
                            newVersion++;
                    }

                    if(newVersion > 0){
                        // update the button of this painel
                        UpdateStateButton(true, newVersion);
                    }else{
                        // request check tracks versions
                        string[] listTracksIDVersion = new string[trackNames.Length];
                        // Each entry is built as "TrackID-TrackVersion", for example "12-3", so
                        // the server can compare versions.
                        for (int i = 0; i < trackNames.Length; i++) {
                            CustomTrackInfo track = new CustomTrackInfo(PlayerPrefsX.GetStringArray("trackInfo_" + trackNames[i]));
                            listTracksIDVersion[i] = track.TrackID +"-"+ track.TrackVersion;
                        }
                        // The reply comes back as a ListTrackMessageJSON in MessageSharingTrack,
                        // which stores "_tmp" copies and updates the button.
                        updateShareTrackManager.RequestCheckTrackVersions(listTracksIDVersion, MainScript.PLATFORM, MainScript.VERSION);
                    }
                }
            }
        #endregion
    }

    void Update(){

        // Runs first, so the banner choice made there can be replaced later in this same Update.
        HideAndShowLogo();

        // The page layout is applied only when messageRules.page changes; the label always shows
        // page plus one out of 4, for example page 2 reads "3/4".
        if(changePage != messageRules.page){
            changePage = messageRules.page;
            lblNumberPages.Text = (messageRules.page + 1) + "/4";
            // Page 0 shows only Next, pages 1 and 2 show Next and Prev, and page 3 shows OK,
            // Cancel, Prev and the email field; any other page value changes the label but no
            // buttons.
            switch (messageRules.page){
                case 0://page 1
                    btnOk.gameObject.SetActiveRecursively(false);
                    btnCancel.gameObject.SetActiveRecursively(false);
                    
                    btnNext.gameObject.SetActiveRecursively(true);
                    btnPrev.gameObject.SetActiveRecursively(false);
                    
                    txtEmail.gameObject.SetActiveRecursively(false);
                    break;
                    
                case 1:
                case 2://page 2 & 3
                    btnOk.gameObject.SetActiveRecursively(false);
                    btnCancel.gameObject.SetActiveRecursively(false);
                    
                    btnNext.gameObject.SetActiveRecursively(true);
                    btnPrev.gameObject.SetActiveRecursively(true);

                    txtEmail.gameObject.SetActiveRecursively(false);
                    break;

                case 3://page 4
                    btnOk.gameObject.SetActiveRecursively(true);
                    btnCancel.gameObject.SetActiveRecursively(true);
                    
                    btnNext.gameObject.SetActiveRecursively(false);
                    btnPrev.gameObject.SetActiveRecursively(true);
                    
                    txtEmail.gameObject.SetActiveRecursively(true);
                    break;
            }
        }

        // The store item list is flagged for processing on the first frame only.
        if (!once){
            once = true;
            menuStore.processList = true;//The list of items available for  sale is processed
        }

        // The car and all its children are moved to layer 9 on each of the first two frames, then
        // never again.
        if(twice < 2){
			SetLayerRecursively(atual,9);
           	twice++;
		}

        #region Banners
        // This block runs at most once per scene, the first frame MainScript allows the featured
        // banner.
        if(!checkResponseFeaturedBanner && MainScript.CanShowFeaturedBanner()){
            checkResponseFeaturedBanner = true;
            showFeaturedBanner = false; 
        }
        #endregion

        #region Hardware acionado e tratado no Update
            // Escape goes back one step: MENU opens the quit screen, CREDITOS goes to OPTIONS,
            // RESETGAME to PROFILE, CHAMPIONSHIP to RACE. PROFILE first saves the typed name, and
            // every other panel goes to MENU.
            if (Input.GetKeyDown(KeyCode.Escape)){
                switch (panelManager.CurrentPanel.name){
                    case "MENU":
                        panelManager.BringIn("TELA SAIR");
                        break;
                
                    case "CREDITOS":
                        panelManager.BringIn("OPTIONS");
                        break;

                    case "RESETGAME":
                        panelManager.BringIn("PROFILE");
                        break;

                    case "PROFILE":
                        SetPlayerName();
                        panelManager.BringIn("MENU");
                        break;

                    case "CHAMPIONSHIP":
                        panelManager.BringIn("RACE");
                        break;

                    default:
                        panelManager.BringIn("MENU");
                        break;
                }
            }
        #endregion
        
		// Brings in a panel requested through the static painelInicial, then resets it so this
		// happens only once.
		if(painelInicial != "MENU"){
			panelManager.BringIn(painelInicial);
			painelInicial = "MENU";
		}

		// The car is shown only on these six panes, compared by reference to the assigned UIPanel
		// fields.
		carroRodandoVisivel = (panelManager.CurrentPanel == menuPane
                               || panelManager.CurrentPanel == racePane
                               || panelManager.CurrentPanel == recordsPane
                               || panelManager.CurrentPanel == championshipPane
                               || panelManager.CurrentPanel == customPane
                               || panelManager.CurrentPanel == contestPane);

        if(carroRodandoVisivel){
			CarroPlayer.transform.localPosition = initialpositioncar;

            #region Logica do Banner da Gameplay
            ShowBanner();
            #endregion
		}else{
			// The car is not disabled but moved 10000 units along x, so it keeps rotating while
			// out of view.
			CarroPlayer.transform.localPosition = new Vector3(10000,0,0);

            #region Logica do Banner da Gameplay
            HideBanner();
            #endregion
		}

        // This overrides the choice made in HideAndShowLogo on every frame, except while the ghost
        // mode warning is up.
        if(galbelorBanner != null && !showingGhostModeWarning)
            galbelorBanner.SetShow(carroRodandoVisivel);

        // Re-parenting each frame makes the car follow CarroPlayer's rotation below.
        atual.transform.parent = CarroPlayer.transform;
        // The turn per frame scales with Time.deltaTime divided by 6, so the spin rate does not
        // depend on frame rate.
        CarroPlayer.transform.RotateAround(atual.transform.up,Time.deltaTime/6f);
        // Volumes follow the sliders live every frame; they are saved to prefs only in SavePrefs.
        MusicaMenu.volume = Musica.Value;
        Fxefect.volume = FX.Value;
    }
    
    public void StartSkillz(){
    }

    public void Credits(){
		credits.transform.position = Vector3.zero;
    }

	public void Quit(){
		Application.Quit();
	}

	/// <summary>
	/// Picks a random race scene among the tracks opened by first places and loads it through the
	/// loading scene.
	/// </summary>
	public void QuickRace(){
		MainScript.isQuickPlay = true;

		// librada ends as the index of the first placing that is not 1. For example, placings
		// 1,1,3 give 2, so scenes 0 to 2 can be drawn; if every placing is 1 it ends at Length
		// minus 1.
		int librada = -1;
		for(int i = 0; i < MainScript.Colocacoes.Length; i++){
			librada ++;
			if(MainScript.Colocacoes[i] != 1){
				break;
			}
		}
		// The int overload of Random.Range excludes the upper bound, so librada + 1 makes librada
		// itself a possible pick.
		int valorFinal = UnityEngine.Random.Range(0, librada + 1);
		// A pick at or past the last index of cenasGameplay is lowered by one; with 5 scenes, a
		// pick of 4 becomes 3.
		if(valorFinal >= MainScript.cenasGameplay.Length - 1){
			valorFinal--;
		}

        HideBanner();
		ShowInterstitial();
		
        // The chosen scene name is also sent as a QuickPlay statistic before the loading scene
        // starts.
        LoadingManager.nextLevel = MainScript.cenasGameplay[valorFinal];

		SendStatistics.send("QuickPlay_"+MainScript.cenasGameplay[valorFinal]);
		Application.LoadLevel(MainScript.loading);
	}

	/// <summary>
	/// Each navigation handler follows the same order: hide the banner, show an interstitial, store
	/// the target scene, load MainScript.loading.
	/// </summary>
	public void Garage(){
        ShowInterstitial();

        HideBanner();

        
        LoadingManager.nextLevel=gar;
        
        Application.LoadLevel(MainScript.loading);
    }
	
	public void Editore(){
        ShowInterstitial();
        // The editor's static track name and info are cleared, and Menu is set as its return
        // scene, before loading.
        TrackEditor.Pistanome = null;
        TrackEditor.PistaInfo = null;
        TrackEditor.GoBackScene = MenuInicial.menu;

        HideBanner();
		
        LoadingManager.nextLevel=edi;
        
        Application.LoadLevel(MainScript.loading);
    }

	/// <summary>
	/// Each league writes its own categoriaAjuste value (0, 6, 11 or 14 here), resets the track
	/// number to 0 and clears quick play.
	/// </summary>
	public void Novice(){
		MainScript.isQuickPlay = false;
		MainScript.categoriaAjuste = 0;
		TrackLoad.numerodapista = 0;

        HideBanner();

		ShowInterstitial();
		
        LoadingManager.nextLevel=nov;
        
        Application.LoadLevel(MainScript.loading);
	}
	
	public void Advanced(){
        if(MainScript.IsAdvancedLevelUnLocked()){
        	MainScript.isQuickPlay = false;
        	MainScript.categoriaAjuste = 6;
        	TrackLoad.numerodapista = 0;

            HideBanner();

        	ShowInterstitial();
        	
            LoadingManager.nextLevel=adv;
            
			Application.LoadLevel(MainScript.loading);
        }else{
            // While the league is locked, pressing it tries to buy store item 7; the notification
            // panel opens only when BuyItem returns true.
            if(menuStore.BuyItem(7))
                panelManager.BringIn("BUYING NOTIFICATION");
        }
	}

    public void Pro(){
        if(MainScript.IsProLevelUnLocked()){
            MainScript.isQuickPlay = false;
            MainScript.categoriaAjuste = 11;
            TrackLoad.numerodapista = 0;

            HideBanner();

            ShowInterstitial();
            
            LoadingManager.nextLevel=pro;
            
            Application.LoadLevel(MainScript.loading);
        }else{
            // Same as Advanced but with store item 8 for the Pro league.
            if(menuStore.BuyItem(8))
                panelManager.BringIn("BUYING NOTIFICATION");
        }
    }
    
    public void Extras(){
        MainScript.isQuickPlay = false;
        MainScript.categoriaAjuste = 14;
        TrackLoad.numerodapista = 0;

        HideBanner();

        ShowInterstitial();
        
        LoadingManager.nextLevel=extras;
        
        Application.LoadLevel(MainScript.loading);
    }
	
	/// <summary>
	/// Unlike the other navigation handlers, this one shows no interstitial and does not hide the
	/// banner.
	/// </summary>
	public void Multiplayer(){
        LoadingManager.nextLevel="Multiplayer";
        Application.LoadLevel(MainScript.loading);
    }

    #region New Mode Ghost Mode
    /// <summary>
    /// Works in two calls: the first time it shows the warning and stores that it was seen; the
    /// next call hides the warning, turns ghost mode on and opens CHAMPIONSHIP.
    /// </summary>
    public void GhostMode(){
        if(MainScript.IsFirstTimeOnGhostMode == 1){
            if(galbelorBanner != null)
                galbelorBanner.SetShow(false);

            // While this is set, Update and HideAndShowLogo keep the GalbeLor banner hidden so it
            // does not cover the warning.
            showingGhostModeWarning = true;
            HideBanner();
            ShowInterstitial();

            // Written to both MainScript and PlayerPrefs, so later runs skip the warning.
            MainScript.IsFirstTimeOnGhostMode = 0;
            PlayerPrefs.SetInt("IsFirstTimeOnGhostMode", 0);

            ghostModeWarning.SetActiveRecursively(true);
            ghostModeWarningOKBtn.SetActiveRecursively(true);

        }else{
            // Clearing showingGhostModeWarning lets Update drive the GalbeLor banner from the
            // current panel again.
            ghostModeWarning.SetActiveRecursively(false);
            ghostModeWarningOKBtn.SetActiveRecursively(false);
            showingGhostModeWarning = false;
            MainScript.GhostModeEnabled = true;
            panelManager.BringIn("CHAMPIONSHIP");
        }
    }
    #endregion
	
    /// <summary>
    /// The typed name is saved first, which also writes every other option through SavePrefs.
    /// </summary>
    public void Player(){
        MainScript.isCustomTrack = true;
        SetPlayerName();

        HideBanner();

        ShowInterstitial();

        LoadingManager.nextLevel=play;
        Application.LoadLevel(MainScript.loading);
    }
    	
    /// <summary>
    /// Record screens set the same league values as the race handlers but load the record selection
    /// scenes.
    /// </summary>
    public void RecordsNovice(){
        MainScript.categoriaAjuste = 0; TrackLoad.numerodapista = 0;

        HideBanner();

        ShowInterstitial();

        LoadingManager.nextLevel="TrackRecordsSelectionNovice";
        Application.LoadLevel(MainScript.loading);
    }
	
	public void RecordsAdvanced(){
        MainScript.categoriaAjuste = 6; TrackLoad.numerodapista = 0;

        HideBanner();

        ShowInterstitial();

        LoadingManager.nextLevel="TrackRecordsSelectionAdvanced";
		Application.LoadLevel(MainScript.loading);
	}

    public void RecordsPro() {
        MainScript.categoriaAjuste = 11; TrackLoad.numerodapista = 0;

        HideBanner();

        ShowInterstitial();
        
        LoadingManager.nextLevel="TrackRecordsSelectionPro";
        Application.LoadLevel(MainScript.loading);
    }
    
    public void RecordsExtra(){
        MainScript.categoriaAjuste = 14; TrackLoad.numerodapista = 0;

        HideBanner();

        ShowInterstitial();
        
        LoadingManager.nextLevel="TrackRecordsSelectionExtra";
        Application.LoadLevel(MainScript.loading);
    }
    
    public void RecordsPlayer(){
        HideBanner();

        ShowInterstitial();

        LoadingManager.nextLevel="TrackRecordsSelectionPlayer";
        Application.LoadLevel(MainScript.loading);
    }

	/// <summary>
	/// Toggles MainScript.controle; the label reads "Wheel" when it becomes true and "Touch" when
	/// it becomes false.
	/// </summary>
	public void Control () {
		if (MainScript.controle){
            MainScript.controle = false;
            botao.Text="Touch";
        }else{ 
            MainScript.controle = true;
            botao.Text="Wheel";
        }
	}

	public void Reset () {
        // These flags are read before everything is wiped, so the bought unlocks are kept.
        bool editorExtraSet1 = PlayerPrefs.HasKey("editorExtraSet1");
        bool advancedLevelUnlocked = PlayerPrefs.HasKey("UnlockAdvancedLevel");
        bool proLevelUnlocked = PlayerPrefs.HasKey("UnlockProLevel");
        PlayerPrefs.DeleteAll();

        // Money is written back from MainScript and truncated to int.
        PlayerPrefs.SetInt("grana", (int) MainScript.getGrana());

        if(editorExtraSet1)
            PlayerPrefs.SetInt("editorExtraSet1",1);

        if(advancedLevelUnlocked)
            PlayerPrefs.SetInt("UnlockAdvancedLevel",1);

        if(proLevelUnlocked)
            PlayerPrefs.SetInt("UnlockProLevel",1);

        // The wiped prefs are read again before the reload, so the menu shows them.
        MainScript.LoadAllPlayerPrefsVariables();
        // Reloading the current level runs Start again, so every UI element is rebuilt from the
        // reset prefs.
        Application.LoadLevel(Application.loadedLevel);
    }
	
    /// <summary>
    /// Copies the input field to the three name labels and MainScript, then saves every option, not
    /// only the name.
    /// </summary>
    void SetPlayerName(){
        playerName.Text = playerNameInput.Text;
        playerName_Race.Text = playerName.Text;
        playerName_Records.Text = playerName.Text;
        MainScript.PlayerName = playerName.Text;
        
        SavePrefs();
    }

    /// <summary>
    /// Plays the effect only when it is not already playing and more than 5 seconds have passed
    /// since the level loaded.
    /// </summary>
    void FxPlay () {
        if(!Fxefect.isPlaying && Time.timeSinceLevelLoad > 5f)
            Fxefect.Play();
    }

	public void SavePrefs () {
        MainScript.volumefx = FX.Value;
        MainScript.volumemusic= Musica.Value;

		// Each radio group takes the index of its last selected button; all three groups are read
		// over the length of dificuldadeSelec.
		for(int i = 0; i < dificuldadeSelec.Length; i++){
            if(dificuldadeSelec[i].Value){
                MainScript.dificuldade = i;
            }
			if(oponentesSelec[i].Value){
                // Stored 1-based, so the first button means one opponent.
                MainScript.oponentes = i+1;
            }
			if(cameraSelec[i].Value){
                MainScript.cameraSec = i;
            }
		}

        // Values are written from MainScript, so a group with nothing selected keeps its previous
        // saved value.
        PlayerPrefs.SetInt("oponentes",MainScript.oponentes);
        PlayerPrefs.SetInt("dificuldade",MainScript.dificuldade);
        PlayerPrefs.SetInt("camera",MainScript.cameraSec);

        PlayerPrefs.SetFloat("volumefx",MainScript.volumefx);
        PlayerPrefs.SetFloat("volumemusic",MainScript.volumemusic);

        PlayerPrefs.SetString("playerName", playerName.Text);
    }

	/// <summary>
	/// Puts the controls back to the values last stored in MainScript, dropping unsaved slider and
	/// radio changes.
	/// </summary>
	public void DiscardPrefsChange () {

		oponentesSelec[MainScript.oponentes - 1].Value = true;
		dificuldadeSelec[MainScript.dificuldade].Value = true;
		cameraSelec[MainScript.cameraSec].Value = true;

		FX.Value = MainScript.volumefx;
		Musica.Value = MainScript.volumemusic;

	}

	/// <summary>
	/// Each camera handler sets the camera and saves it at once, without waiting for SavePrefs.
	/// </summary>
	void ChangeCam0 () {
        MainScript.cameraSec = 0;
        PlayerPrefs.SetInt("camera",MainScript.cameraSec);
    }
	void ChangeCam1 () {
        MainScript.cameraSec = 1;
		PlayerPrefs.SetInt("camera",MainScript.cameraSec);
    }
	void ChangeCam2 () {
        MainScript.cameraSec = 2;
		PlayerPrefs.SetInt("camera",MainScript.cameraSec);
    }
	
    #region Logica do Banner da Gameplay
    void HideBanner(){
    }

    void ShowBanner(){
    }

    /// <summary>
    /// Opens an external store page in the browser and records a MoreGames statistic.
    /// </summary>
    void MoreGames(){
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
        SendStatistics.send("MoreGames");
    }
    #endregion

    #region Logica de Desbloqueio de ligas
    private void CheckUnlocks(){
        if(MainScript.IsAdvancedLevelUnLocked())
            Destroy(lockAdvanced);
        if(MainScript.IsProLevelUnLocked())
            Destroy(lockPro);
    }

    #endregion

    #region Logica de Pistas do Usuario
    
    void YourTracks(){
        LoadingManager.nextLevel=play;
        Application.LoadLevel(MainScript.loading);
    }

    /// <summary>
    /// With no downloaded tracks the player goes to the online track list; otherwise to the
    /// downloaded track selection.
    /// </summary>
    void SharedTracks(){
        string[] trackNames = PlayerPrefsX.GetStringArray("pistaNomes_downloaded", string.Empty, 0);
        
        if(trackNames.Length == 0){
            LoadingManager.nextLevel="SelectionPistasPlayers";
        }else{
            LoadingManager.nextLevel="TrackselectionDownloaded";
        }
        
       Application.LoadLevel(MainScript.loading);
    }

    /// <summary>
    /// Both contest loaders open the same scene; isShowWinner picks which view it gets, and the
    /// qualifiers view also clears DetailsPista.
    /// </summary>
    void LoadContestCurrentTrack(){
        ContestPistasPlayers.isShowWinner = true;
        LoadingManager.nextLevel="SelectionContestPistasPlayers";
        Application.LoadLevel(MainScript.loading);
    }
    
    void LoadContestQualifiersTrack(){
        ContestPistasPlayers.isShowWinner = false;
        ContestPistasPlayers.DetailsPista = false;
        LoadingManager.nextLevel="SelectionContestPistasPlayers";
        Application.LoadLevel(MainScript.loading);
    }

    #endregion

    #region Methods used to control Share Track Promotion
        /// <summary>
        /// Handles every state change of ShareTrackManager; which reply arrived is told apart by
        /// the message's runtime type.
        /// </summary>
        public void MessageSharingTrack(ServerManager.SMStates state, MessageJSON message){
            // The waiting message appears only for the contest sign-up request, and OK stays
            // hidden until the reply or an error arrives.
            if(state == ServerManager.SMStates.REQUEST && requestToContest){
                messageRequest.Text = "WAITING FOR SERVER RESPONSE.";
                panelManager.BringIn("MESSAGE");
                BotaoOK.SetActiveRecursively(false);
            }

            if(state == ServerManager.SMStates.TRANSACTION_FINISHED_OK){//statuscode 200
                // A track list reply means newer versions exist for downloaded tracks; an empty
                // list changes nothing.
                if(message is ListTrackMessageJSON){
                    ListTrackMessageJSON listMessage = (ListTrackMessageJSON) message;
                    
                    if(listMessage != null && listMessage.listTracks.Count > 0){
                       CustomTrackInfo[] listInfo = new CustomTrackInfo[listMessage.listTracks.Count];
                        for (int i = 0; i < listMessage.listTracks.Count; i++){
                            TrackInfo trackResponse = (TrackInfo)listMessage.listTracks[i];
                            listInfo[i] = new CustomTrackInfo();
                            listInfo[i].TrackName = trackResponse.name;
                            listInfo[i].Username = trackResponse.createdBy;
                            // int.Parse throws on text that is not a number, which would stop the
                            // loop before the button is updated.
                            listInfo[i].TrackID = int.Parse(trackResponse.idUserTrack);
                            listInfo[i].TotalDownloads = trackResponse.downloaded;
                            listInfo[i].TrackDesign = trackResponse.content;
                            listInfo[i].RateAverage = int.Parse(trackResponse.ratingAverage);
                            listInfo[i].TrackVersion = int.Parse(trackResponse.trackVersion);
                            
                            // The best lap is formatted with HTRUtils.FmtTime and then read back
                            // with GetFromFmtTime before it is stored.
                            string minFmtTime = HTRUtils.FmtTime(trackResponse.bestLap);
                            listInfo[i].BestLap = HTRUtils.GetFromFmtTime(minFmtTime);
                            
                            listInfo[i].IsPlayer = false;
                            listInfo[i].IsShared = true;
                            listInfo[i].IsClosed = true;
                            
                            // Saved under a "_tmp" key, so the track in use keeps its old data
                            // until UpdatingCommunityTracks copies it over.
                            PlayerPrefsX.SetStringArray("trackInfo_" + listInfo[i].TrackID + "_tmp", listInfo[i].ToStringArray());
                        }
                        
                        // The button shows how many tracks have updates, for example 3 for a
                        // three-item list.
                        UpdateStateButton(true, listMessage.listTracks.Count);
                    }
                }else if(message is CheckTrackContestMessageJSON){
                    // Reply to the check sent from Start when no contest answer is stored yet.
                    panelManager.BringIn("MESSAGE_SHARE_TRACK_CONTEST");
                    MessageShareTrackContest.Text = "SHARE TRACK CONTEST\nChance to win pack with RGBA(1,0,0,1)2.000.000RGBA(1,1,1,1) coins every week!!!\nDo you like to participate?";
                }else if(message is ContestRulesMessageJSON){
                    // The email and answer 1 are saved only after the server accepts the sign-up,
                    // so a failed request asks again on the next visit.
                    PlayerPrefs.SetString(MainScript.KEY_PLAYER_EMAIL, txtEmail.Text);
                    PlayerPrefs.SetInt(MainScript.KEY_WARNING_MESSAGE_PROMOTION, 1);
                    messageRequest.Text = "CONGRATULATIONS!\nYOUR TRACKS ARE NOW PARTICIPATING OF CONTEST!";
                    BotaoOK.SetActiveRecursively(true);
                }
            }else if(state == ServerManager.SMStates.TRANSACTION_FINISHED_FAILED
                     || state == ServerManager.SMStates.TRANSACTION_FINISHED_TIMEOUT) {
                // Failures and timeouts are shown only for the sign-up request; failed version
                // checks leave the button as it is.
                if(requestToContest){
                    messageRequest.Text = "AN ERROR OCCURRED WHILE CONNECTING. PLEASE TRY AGAIN LATER.";
                    BotaoOK.SetActiveRecursively(true);
                }
            }
        }

        /// <summary>
        /// true shows the count button in white, and false shows the locked button with an empty
        /// count in gray.
        /// </summary>
        public void UpdateStateButton(bool show, int total){
            if(show){
                updateLockedBtn.SetActiveRecursively(false);
                updateNumberBtn.SetActiveRecursively(true);
                updateNumberLabel.Text = total.ToString();
                updateLabel.SetColor(Color.white);
            }else{
                updateLockedBtn.SetActiveRecursively(true);
                updateNumberBtn.SetActiveRecursively(false);
                updateNumberLabel.Text = string.Empty;
                updateLabel.SetColor(Color.gray);
            }
        }

        public void PainelUpdateTracks(){
            panelManager.BringIn("UPDATE CUSTOM TRACKS");
        }

        /// <summary>
        /// For each downloaded track with a "_tmp" key, the pending data replaces "trackInfo_" plus
        /// the track ID and the "_tmp" key is deleted.
        /// </summary>
        public void UpdatingCommunityTracks(){
            string[] trackNames = PlayerPrefsX.GetStringArray("pistaNomes_downloaded", string.Empty, 0);

            if(trackNames.Length > 0){
                bool updated = false;
                for (int i = 0; i < trackNames.Length; i++) {
					string keyTrackInfo = "trackInfo_" + trackNames[i] + "_tmp";
                    if(PlayerPrefs.HasKey(keyTrackInfo)){
                        CustomTrackInfo track = new CustomTrackInfo(PlayerPrefsX.GetStringArray(keyTrackInfo));

                        PlayerPrefsX.SetStringArray("trackInfo_" + track.TrackID, track.ToStringArray());

						PlayerPrefs.DeleteKey(keyTrackInfo);
                        updated = true;
                    }
                }

                // The button is reset only when at least one track was copied.
                if(updated){
                    UpdateStateButton(false, 0);
                }
            }
        }

        public void ShowRulesShareTrackPromotion(){
            panelManager.BringIn("MESSAGE_AGREEMENT_CONTEST");
        }

        public void DontWantParticipateShareTrackPromotion(){
            // Any stored value stops the contest prompt in Start; 2 marks a refusal and 1 a
            // sign-up.
            PlayerPrefs.SetInt(MainScript.KEY_WARNING_MESSAGE_PROMOTION, 2);
            panelManager.BringIn("MENU");
        }

        /// <summary>
        /// Page changes only move the index; Update applies the matching button layout on the next
        /// frame.
        /// </summary>
        public void NextPage(){
            messageRules.page++;
        }
        
        public void PrevPage(){
            messageRules.page--;
        }

        public void ShareTrackContestRules(){
            // A valid email starts the sign-up, and its reply reaches MessageSharingTrack. An
            // invalid one opens MESSAGE with requestToContest left false, so OK there leads back
            // to the rules.
            if(HTRUtils.IsValidEmail(txtEmail.Text)){
                requestToContest = true;
                updateShareTrackManager.RequestShareTrackContestRules(txtEmail.Text, MainScript.PLATFORM, MainScript.VERSION);
            }else{
                panelManager.BringIn("MESSAGE");
                messageRequest.Text = "INVALID EMAIL\nPLEASE TRY AGAIN!";
                BotaoOK.gameObject.SetActiveRecursively(true);

            }
        }

        /// <summary>
        /// Handler for OK on the MESSAGE panel: after a sign-up attempt it returns to MENU and
        /// clears the flag, otherwise it returns to the agreement panel to retry.
        /// </summary>
        public void MessageRequestDefaultPanel(){
            if(requestToContest){
                panelManager.BringIn("MENU");
                requestToContest = false;
            }else{
                panelManager.BringIn("MESSAGE_AGREEMENT_CONTEST");
            }
        }

    #endregion

    /********************************************/
	/*			Helpers Methods					*/
	/********************************************/
    public void PainelRace(){
        // Clears the custom and contest track flags, which Player sets or which other screens may
        // have left set.
        MainScript.isCustomTrack = false;
        MainScript.isContestTrack = false;
    }

    #region Controle de desenhar o logo do GalbeLor
    /// <summary>
    /// Acts only when the panel name differs from the last one seen. The logo is shown on six
    /// panels and hidden on all others, and the same choice is passed to the GalbeLor banner.
    /// </summary>
    private void HideAndShowLogo(){
        if(panelManager.CurrentPanel.name != currentPainelName){
            bool showsGalbelorLogo = false;

            switch (panelManager.CurrentPanel.name){
                case "MENU":
                    logo.SetActiveRecursively(true);
                    showsGalbelorLogo = true;
                    break;
                
                case "RACE":
                    logo.SetActiveRecursively(true);
                    // RACE keeps the GalbeLor banner hidden while the ghost mode warning is up.
                    if(!showingGhostModeWarning)
                        showsGalbelorLogo = true;
                    break;
                
                case "CUSTOM TRACKS":
                    logo.SetActiveRecursively(true);
                    showsGalbelorLogo = true;
                    break;
                
                case "CONTEST TRACKS":
                    logo.SetActiveRecursively(true);
                    showsGalbelorLogo = true;
                    break;
                    
                case "CHAMPIONSHIP":
                    logo.SetActiveRecursively(true);
                    showsGalbelorLogo = true;
                    break;
                    
                case "RECORDS":
                    logo.SetActiveRecursively(true);
                    showsGalbelorLogo = true;
                    break;

                default:
                    logo.SetActiveRecursively(false);
                    showsGalbelorLogo = false;
                    break;
            }

            // Stored after the switch, so the switch runs again only at the next panel change.
            currentPainelName = panelManager.CurrentPanel.name;

            if(galbelorBanner != null)
                galbelorBanner.SetShow(showsGalbelorLogo);
        }
    }
    #endregion

    /// <summary>
    /// In debug builds the PROFILE panel shows the save slot number with buttons that keep it
    /// between 0 and 3.
    /// </summary>
    void OnGUI(){
        if(MainScript.DEBUGGING)
            if(panelManager.CurrentPanel.name == "PROFILE"){
                GUI.TextField(new Rect(0,0,100,30), MainScript.SlotNumber.ToString());
                if(GUI.Button (new Rect(105,0,50,30), "+")){
                    if(MainScript.SlotNumber + 1 <= 3)
                        MainScript.SlotNumber++;
                }
                if(GUI.Button (new Rect(160,0,50,30), "-")){
                    if(MainScript.SlotNumber - 1 >= 0)
                        MainScript.SlotNumber--;
                }
            }

    }
}
