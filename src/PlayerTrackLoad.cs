/*
 * Runs the track browsing screen. Start moves tracks saved in the older PlayerPrefs format into a
 * per-name "_trackInfo" record and lists only closed tracks in Pistas; in custom-tracks mode it
 * also adds an "EMPTY" placeholder. next() and prev() change numerodapista and raise GeraPista,
 * and on the next frame Update clears the old pieces with MataPistaF, builds the selected design
 * with GeraPistaM, and spins centro. Sharing starts in Share(), and server replies come back
 * through MessageSharingTrack; shareTrackContest carries the contest sign-up across those replies.
 * Scene changes set static fields on other classes and then load MainScript.loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerTrackLoad : MonoBehaviour
{
	#region Public properties
	public GameObject Paidetodos;
	
    public bool GeraPista;
	public bool MataPista;
	public bool GravaPista;
	public bool CarregaPista;
	
	public int[] pistavec;
	public GameObject[] pecas;
	public int indextrack = 0;
	public GameObject[] pecascolocadas;

	public Quaternion rotatione;
	public Vector3 positione;
	
	public SpriteText Titulo;
	
	public GameObject botaoRace;
	public GameObject botaoEdit;
	public GameObject botaoCreate;
	public GameObject emptyText;
	public UIStateToggleBtn shareBtn;
	public GameObject shareBtnPai;

	public List<CustomTrackInfo> Pistas = new List<CustomTrackInfo>();
	public Vector3 angulo = Vector3.zero;
	
	private bool aready;
    public Transform largadapivo;
    private Transform child;
    private Vector3 posicaoinicial = new Vector3(0, 0, 0);
    private Vector3 rotacaoinicial = new Vector3(0, 0, 0);

    public int numerodapista;
    private bool rotacionarPivot = false;
    public Transform centro;

	public SpriteText bestTime;
	public GameObject setas; 
	public GameObject[] moedas; 
	private Transform paidasMoedas; 
	private GameObject setaNext; 
	private GameObject setaPrev;

	public ShareTrackManager manager;
	public UIPanelManager panelManager;
	public UIBtnChangePanel btnChangePanelMessage; 
	public SpriteText MessageRequest; 
	public GameObject BotaoOK; 
	public static bool details = false;
	public SpriteText MessageShareTrackContest; 
	public UIButton btnOk;
	public UIButton btnCancel;
	public UIButton btnNext;
	public UIButton btnPrev;
	public SpriteTextExtended messageRules;
	public SpriteText lblNumberPages; 
	/// <summary>
	/// Starts at -1 so the first Update always differs from messageRules.page and sets up the
	/// rules-panel buttons.
	/// </summary>
	int changePage = -1;
	public UITextField txtEmail;

	/// <summary>
	/// Static, so the count lasts across scene loads for the whole run; it limits the contest
	/// prompt to two showings.
	/// </summary>
	private static int numberTimesShowMessage = 0;
	#endregion

	private SMShareTrackContest shareTrackContest;
	
	/// <summary>
	/// Tracks the contest sign-up across server callbacks. It becomes ACCEPTED once a valid email
	/// is sent, SUBMITTED once the share request that follows has gone out, and NONE after that
	/// share succeeds or any request fails.
	/// </summary>
	private enum SMShareTrackContest
	{
		NONE, 
		ACCEPTED, 
		SUBMITTED
	}

	public static int peca = 1;

    /// <summary>
    /// Worked example: a = 75.5 gives totalSeconds 75, min 1, sec 15 and cent 50, so the result is
    /// "1:15.50"; minutes are not zero-padded.
    /// </summary>
    string formata(float a)
    {
        int totalSeconds = Mathf.FloorToInt(a);
        int min = totalSeconds / 60;
        int sec = totalSeconds % 60;
        int cent = Mathf.FloorToInt((a - totalSeconds) * 100);
        string strSec = (sec < 10 ? "0" : string.Empty) + sec;
        string strCent = (cent < 10 ? "0" : string.Empty) + cent;
        return min + ":" + strSec + "." + strCent;
    }
    
	public bool isTrackRotating()
	{
		return rotacionarPivot;
	}
	
	public void setTrackRotating(bool state)
	{
		rotacionarPivot = state;
	}

	/// <summary>
	/// OnEnable and OnDisable form a pair, so the handler only receives server state changes while
	/// this screen is enabled.
	/// </summary>
	private void OnEnable() 
	{
		ShareTrackManager.onChangedState += MessageSharingTrack;
	}
	
	private void OnDisable()
	{
		ShareTrackManager.onChangedState -= MessageSharingTrack;
	}
	
    void Start()
    {
		// Fills the contest email field with the address saved after an earlier accepted contest.
		if (PlayerPrefs.HasKey(MainScript.KEY_PLAYER_EMAIL))
		{
			txtEmail.Text = PlayerPrefs.GetString(MainScript.KEY_PLAYER_EMAIL);
		}
		
	    rotacionarPivot = true;
		setaNext = setas.transform.FindChild("next").gameObject;
		setaPrev = setas.transform.FindChild("prev").gameObject;
		// The list starts at its first entry, so there is no previous track to go to.
		setaPrev.SetActiveRecursively(false);
		// A non-empty moedas array selects custom-tracks mode; back() uses the same test to pick
		// "CUSTOM TRACKS" or "RECORDS".
		if (moedas.Length > 0)
		{
			bestTime.Text = HTRUtils.FmtTime(MainScript.MelhoresTempos[0]);
			paidasMoedas = moedas[0].transform.parent;
			// Turns off the whole coin hierarchy, then switches only the parent back on so its
			// children stay hidden.
			paidasMoedas.gameObject.SetActiveRecursively(false);
			paidasMoedas.gameObject.active = true;
		}

		string[] newKeys = PlayerPrefsX.GetStringArray("pistaNomes");
		// Walks the names from last to first, so Pistas holds them in reverse of the stored order.
		for (int i = newKeys.Length -1 ; i >= 0; i--)
		{
			// Older format: a bare int array under "_track" plus a "_record" float. It is
			// rewritten as "_trackInfo" and the old keys are deleted, so each name is converted
			// only once.
			if (PlayerPrefs.HasKey(newKeys[i] + "_track"))
			{
				int[] pistavec = PlayerPrefsX.GetIntArray(newKeys[i] + "_track");
				CustomTrackInfo track = new CustomTrackInfo();
				track.TrackName = newKeys[i];
				track.TrackDesign = HTRUtils.IntArrayToString(pistavec);
				track.BestLap = PlayerPrefs.GetFloat(newKeys[i] + "_record");
				track.IsPlayer = true;
				PlayerPrefs.DeleteKey(newKeys[i] + "_track");
				PlayerPrefs.DeleteKey(newKeys[i] + "_record");
				bool isClosed = false;
				if (pistavec.Length == 0)
				{
					isClosed = true;
				}
				else if (pistavec[pistavec.Length - 1] == 10)
				{
					track.IsClosed = true;
				}
				PlayerPrefsX.SetStringArray(newKeys[i] + "_trackInfo", track.ToStringArray());
				if (track.IsClosed)
				{
					Pistas.Add(track);
				}
			}
			else if (PlayerPrefs.HasKey(newKeys[i] + "_trackInfo"))
			{
				CustomTrackInfo ti = new CustomTrackInfo(PlayerPrefsX.GetStringArray(newKeys[i] + "_trackInfo"));
				if (ti.IsClosed)
				{
					Pistas.Add(ti);
				}
			}
		}

		// The placeholder goes at the end with a null TrackDesign. GeraPistaM spawns nothing for
		// it, and MudarLayout swaps the race and edit buttons for the create button.
		if (moedas.Length > 0)
		{
			CustomTrackInfo track = new CustomTrackInfo();
			track.TrackName = "EMPTY";
			track.TrackDesign = null;
			Pistas.Add(track);
			bestTime.Text = HTRUtils.FmtTime(Pistas[0].BestLap);
		}
		
		// Records mode (no coins) with no closed track has no entry to show.
		if (Pistas.Count > 0)
			MudarLayout();
		
		// With a single entry or none there is no next track, so the next arrow is hidden.
		if (Pistas.Count <= 1)
		{
			setaNext.SetActiveRecursively(false);
		}
    }

    /// <summary>
    /// Builds the design piece by piece. Each piece is spawned at the current pose, and the pose
    /// then moves to that piece's "locator1" child, so every piece attaches to the end of the one
    /// before. This object's own transform acts as the cursor and is left at the track's end;
    /// MataPistaF puts it back. Piece ids index into pecas, and pecascolocadas must be at least as
    /// long as the design.
    /// </summary>
    void GeraPistaM(int indicedaspistas)
    {
        GeraPista = false;
        aready = true;
        float minX = 0;
        float maxX = 0;
        float minZ = 0;
        float maxZ = 0;
        // Reuses the existing parent and moves it to the start pivot, or creates a new one.
        if (Paidetodos)
        {
            Paidetodos.transform.position = largadapivo.transform.position;
        }
        else
        {
            Paidetodos = new GameObject("Paidetodos");
        }
		// The placeholder entry, or an empty list, has no pieces; the pose is reset and nothing is
		// spawned.
		if (Pistas.Count == 0 || Pistas[indicedaspistas].TrackDesign == null)
		{
			positione = Vector3.zero;
			rotatione = Quaternion.Euler(Vector3.zero);
			return;
		}
        pistavec = PlayerPrefsX.ConvertStringtoIntArray(Pistas[indicedaspistas].TrackDesign);
        positione = transform.position;
        rotatione = transform.rotation;
        for (int i = 0; i < pistavec.Length; i++)
        {
            if (pecas[pistavec[i]])
            {
                pecascolocadas[i] = (GameObject)Instantiate(pecas[pistavec[i]], positione, rotatione);
                pecascolocadas[i].name = pecascolocadas[i].name + i.ToString();
                // Piece 10 detaches its "joint2" child and places it at the world origin. child
                // keeps only the latest one so MataPistaF can destroy it, since it is no longer
                // under Paidetodos.
                if (pistavec[i] == 10)
                {
                    child = pecascolocadas[i].transform.FindChild("joint2").transform;
                    child.transform.parent = null;
                    child.position = Vector3.zero;
                    child.transform.rotation = Quaternion.Euler(rotacaoinicial);
                    positione = pecascolocadas[i].transform.FindChild("locator1").transform.position;
                }
                // The bounds start at 0, so the world origin always lies inside them.
                if (pecascolocadas[i].transform.position.x > maxX)
                {
                    maxX = pecascolocadas[i].transform.position.x;
                }
                if (pecascolocadas[i].transform.position.x < minX)
                {
                    minX = pecascolocadas[i].transform.position.x;
                }
                if (pecascolocadas[i].transform.position.z > maxZ)
                {
                    maxZ = pecascolocadas[i].transform.position.z;
                }
                if (pecascolocadas[i].transform.position.z < minZ)
                {
                    minZ = pecascolocadas[i].transform.position.z;
                }
                positione = pecascolocadas[i].transform.Find("locator1").transform.position;
                if (pecascolocadas[i].transform.Find("locator1") != null)
                {
                    angulo = pecascolocadas[i].transform.Find("locator1").transform.rotation.eulerAngles;
                    rotatione = Quaternion.Euler(angulo);
                }
                transform.position = positione;
                transform.rotation = rotatione;

            }
            // Placing every piece under Paidetodos lets MataPistaF remove the whole track by
            // destroying that one object.
            pecascolocadas[i].transform.parent = Paidetodos.transform;
           
        }

        // Worked example: pieces with x from -10 to 30 and z from 0 to 20 put centro at (10, 0,
        // 10), so the spin centres on the track.
        centro.position = new Vector3((maxX + minX) / 2f, 0, (maxZ + minZ) / 2f);
    }

    /// <summary>
    /// Puts the cursor back at the start pivot with zero rotation and destroys the previous pieces.
    /// It reads the old pistavec, so it must run before GeraPistaM replaces it. DestroyImmediate
    /// removes the objects within the same frame, before new ones are spawned.
    /// </summary>
    void MataPistaF()
    {
        MataPista = false;
        aready = false;
        positione = largadapivo.transform.position;
        transform.rotation = Quaternion.Euler(Vector3.zero);
        transform.position = largadapivo.transform.position;
        for (int i = 0; i < pistavec.Length; i++)
        {
            if (pecas[pistavec[i]])
            {
                DestroyImmediate(pecascolocadas[i]);
            }
        }

        DestroyImmediate(Paidetodos);
        if (child)
        {
            DestroyImmediate(child.gameObject);
        }

        // After DestroyImmediate, Unity's overloaded null test treats Paidetodos as null, so an
        // empty parent is created here every time.
        if (!Paidetodos)
        {
            Paidetodos = new GameObject("Paidetodos");
        }
    }

    /// <summary>
    /// Writes pistavec under the first entry's name as a bare key, not under "_trackInfo".
    /// </summary>
    void GravaPistaF()
    {
        GravaPista = false;
        PlayerPrefsX.SetIntArray(Pistas[0].TrackName, pistavec);
    }

    /// <summary>
    /// Reads from the same bare key that GravaPistaF writes; if that key is absent, pistavec is
    /// left as it was.
    /// </summary>
    void CarregaPistaF()
    {
        CarregaPista = false;
        if (PlayerPrefs.HasKey(Pistas[0].TrackName))
        {
            pistavec = PlayerPrefsX.GetIntArray(Pistas[0].TrackName);
        }
    }

    /// <summary>
    /// Flags are checked in a fixed order and each handler clears its own flag, so each runs once.
    /// CarregaPista falls through to the GeraPista check, while GravaPista, GeraPista and MataPista
    /// return early and skip the spin and input for that frame.
    /// </summary>
    void Update()
    {
        if (GravaPista)
        {
            GravaPistaF();
            return;
        }
        if (CarregaPista)
        {
            MataPistaF();
            CarregaPistaF();
            GeraPistaM(numerodapista);
        }
        if (GeraPista)
        {
            MataPistaF();
            GeraPistaM(numerodapista);
            return;
        }
        if (MataPista)
        {
            MataPistaF();
            return;
        }

        if (centro)
        {
            if (rotacionarPivot)
            {
                // RotateAroundLocal takes radians, so deltaTime / 5 turns about 0.2 rad per
                // second, roughly one full turn every 31 seconds.
                centro.transform.RotateAroundLocal(Vector3.up, Time.deltaTime / 5f);
            }
            else
            {
                centro.transform.localRotation = Quaternion.AngleAxis(45, Vector3.up);
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            back();
        }

		// Buttons are only reconfigured when the page changes. The label assumes four pages: page
		// 0 hides Prev, pages 1 and 2 show both arrows, and page 3 shows OK, Cancel and the email
		// field. Any other page value only updates the label.
		if (changePage != messageRules.page)
		{
			changePage = messageRules.page;
			lblNumberPages.Text = (messageRules.page + 1) + "/4";
			switch (messageRules.page)
			{
				case 0:
					btnOk.gameObject.SetActiveRecursively(false);
					btnCancel.gameObject.SetActiveRecursively(false);
					btnNext.gameObject.SetActiveRecursively(true);
					btnPrev.gameObject.SetActiveRecursively(false);
					txtEmail.gameObject.SetActiveRecursively(false);
					break;
				case 1:
				case 2:
					btnOk.gameObject.SetActiveRecursively(false);
					btnCancel.gameObject.SetActiveRecursively(false);
					btnNext.gameObject.SetActiveRecursively(true);
					btnPrev.gameObject.SetActiveRecursively(true);
					txtEmail.gameObject.SetActiveRecursively(false);
					break;
				case 3:
					btnOk.gameObject.SetActiveRecursively(true);
					btnCancel.gameObject.SetActiveRecursively(true);
					btnNext.gameObject.SetActiveRecursively(false);
					btnPrev.gameObject.SetActiveRecursively(true);
					txtEmail.gameObject.SetActiveRecursively(true);
					break;
			}
		}
	}

	void MudarLayout()
	{
		// In custom-tracks mode, an entry counts as the placeholder when its title is "EMPTY".
		Titulo.Text = Pistas[numerodapista].TrackName;
		if (moedas.Length > 0)
		{
			bool isEmptyTrack = Titulo.Text == "EMPTY";
			Titulo.transform.gameObject.SetActiveRecursively(!isEmptyTrack);
			emptyText.SetActiveRecursively(isEmptyTrack);
			botaoRace.SetActiveRecursively(!isEmptyTrack);
			botaoEdit.SetActiveRecursively(!isEmptyTrack);
			botaoCreate.SetActiveRecursively(isEmptyTrack);
			shareBtnPai.gameObject.SetActiveRecursively(!isEmptyTrack);
			shareBtn.SetState(Pistas[numerodapista].IsShared ? 1 : 0);
		}
	}

    /// <summary>
    /// Stops at the last index and hides the next arrow once it is reached; the prev arrow is
    /// always shown. Example: with 3 entries at index 1, the index becomes 2 and next is hidden.
    /// GeraPista makes Update rebuild the track on the following frame.
    /// </summary>
    void next()
    {
		if (Pistas.Count < 2)
		{
			return;
		}
        if (numerodapista + 1 < Pistas.Count)
        {
            ++numerodapista;
        }
        if (numerodapista + 1 == Pistas.Count)
        {
			setaNext.SetActiveRecursively(false);
        }
		setaPrev.SetActiveRecursively(true);
		if (moedas.Length > 0)
		{
			paidasMoedas.gameObject.SetActiveRecursively(false);
			paidasMoedas.gameObject.active = true;
			bestTime.Text = HTRUtils.FmtTime(Pistas[numerodapista].BestLap);
		}

		GeraPista = true;
		MudarLayout();
    }

    /// <summary>
    /// Mirror of next(): stops at index 0, hides prev there, and always shows next.
    /// </summary>
    void prev()
    {
		if (Pistas.Count < 2)
		{
			return;
		}
        if (numerodapista > 0)
        {
            --numerodapista;
        }
        if (numerodapista == 0)
        {
            setaPrev.SetActiveRecursively(false);
        }
		setaNext.SetActiveRecursively(true);
		if (moedas.Length > 0)
		{
			paidasMoedas.gameObject.SetActiveRecursively(false);
			paidasMoedas.gameObject.active = true;
			bestTime.Text = HTRUtils.FmtTime(Pistas[numerodapista].BestLap);
		}
		
		GeraPista = true;
		MudarLayout();
    }

    void back()
    {
		if (moedas.Length > 0)
		{
			MenuInicial.painelInicial = "CUSTOM TRACKS";
		}
		else
		{
			MenuInicial.painelInicial = "RECORDS"; 
		}
        LoadingManager.nextLevel = "Menu";
        Application.LoadLevel(MainScript.loading);
    }

    void run()
    {
        TrackEditor.Pistanome = Titulo.Text;
        // pistavec holds the design from the last GeraPistaM build, which is the selected entry
        // once Update has handled GeraPista.
        PistaPlayerEd.pistaPlayerVec = pistavec;
		PistaPlayerEd.customTrackInfo = Pistas[numerodapista];
		MainScript.isCustomTrack = true;
		MainScript.isContestTrack = false;
		LoadingManager.nextLevel = "PistaPlayer";
        Application.LoadLevel(MainScript.loading);
    }

    void Create()
    {
        // Clearing both fields tells the editor to start a new track; GoBackScene lets it return
        // to this scene.
        TrackEditor.Pistanome = null;
		TrackEditor.PistaInfo = null;
        TrackEditor.GoBackScene = Application.loadedLevelName;
        LoadingManager.nextLevel = "Editor";
        Application.LoadLevel(MainScript.loading);
    }

    void Edit()
    {
        TrackEditor.Pistanome = Titulo.Text;
        TrackEditor.GoBackScene = Application.loadedLevelName;
        LoadingManager.nextLevel = "Editor";
        Application.LoadLevel(MainScript.loading);
    }

    /// <summary>
    /// A track that is already shared opens its details instead. The contest prompt appears while
    /// the stored promotion value is anything other than 1, including 2 from declining, but at most
    /// twice per run.
    /// </summary>
    void Share()
    {
		if (Pistas[numerodapista].IsShared)
		{
			Details();
			return;
		}
		int warningMessagePromotion = PlayerPrefs.GetInt(MainScript.KEY_WARNING_MESSAGE_PROMOTION, -1);
		if (warningMessagePromotion != 1 && numberTimesShowMessage < 2)
		{
			numberTimesShowMessage++;
			panelManager.BringIn("MESSAGE_SHARE_TRACK_CONTEST");
			MessageShareTrackContest.Text = "SHARE TRACK CONTEST\nChance to win pack with 2.000.000 coins every week!!!\nDo you like to participate?";
			return;
		}
		ShareTrackAction();
    }
	
    /// <summary>
    /// One handler serves both the contest-rules request and the share request. In ACCEPTED, a
    /// success is the rules reply: the email is saved, the share is sent, and the method returns
    /// without showing success. In SUBMITTED, a success is the share reply, and it records the
    /// promotion as done.
    /// </summary>
    public void MessageSharingTrack(ServerManager.SMStates state, MessageJSON message)
    {
        MessageRequest.Text = "WAITING FOR SERVER RESPONSE.";
        if (state == ServerManager.SMStates.REQUEST)
        {
            this.panelManager.BringIn("MESSAGE");
            this.BotaoOK.SetActiveRecursively(false);
        }
        if (
            (state == ServerManager.SMStates.TRANSACTION_FINISHED_OK)
            && (shareTrackContest == PlayerTrackLoad.SMShareTrackContest.ACCEPTED)
        )
        {
            SendStatistics.send("ShareTrackContest_Accepted");
            PlayerPrefs.SetString(MainScript.KEY_PLAYER_EMAIL, txtEmail.Text);
			ShareTrackAction();
			shareTrackContest = PlayerTrackLoad.SMShareTrackContest.SUBMITTED;
			return;
        }
		if (state == ServerManager.SMStates.TRANSACTION_FINISHED_OK)
		{
			if (shareTrackContest == PlayerTrackLoad.SMShareTrackContest.SUBMITTED)
			{
				PlayerPrefs.SetInt(MainScript.KEY_WARNING_MESSAGE_PROMOTION, 1);
				shareTrackContest = PlayerTrackLoad.SMShareTrackContest.NONE;
			}
			MessageRequest.Text = "CONGRATULATIONS! YOUR TRACK IS NOW SHARED!";
			this.BotaoOK.SetActiveRecursively(true);
			// Storing the server id makes a later ShareTrackAction send UPDATE; the entry is saved
			// back under "_trackInfo".
			Pistas[numerodapista].TrackID = int.Parse(message.id);
			Pistas[numerodapista].TrackVersion = message.trackVersion;
			Pistas[numerodapista].IsShared = true;
			PlayerPrefsX.SetStringArray(Pistas[numerodapista].TrackName + "_trackInfo", Pistas[numerodapista].ToStringArray());
			shareBtn.SetState(1);
			SendStatistics.send("CustomTrack_Share");
		}
        if ((state == ServerManager.SMStates.TRANSACTION_FINISHED_FAILED) || (state == ServerManager.SMStates.TRANSACTION_FINISHED_TIMEOUT))
        {
            MessageRequest.Text = "AN ERROR OCCURRED WHILE CONNECTING. PLEASE TRY AGAIN LATER.";
            this.BotaoOK.SetActiveRecursively(true);
            // A failure ends the contest sign-up.
            shareTrackContest = PlayerTrackLoad.SMShareTrackContest.NONE;
        }
    }

    public void Details()
    {
        PistasPlayers.DetailsPista = true;
        PistasPlayers.detailplayer = true;
        LoadingManager.nextLevel = "SelectionPistasPlayers";
        Application.LoadLevel("Loading");
        DownloadedTrackLoad.PistaAtualID = Pistas[numerodapista].TrackID;
    }
	
    /// <summary>
    /// A TrackID above 0 means the track is already on the server, so UPDATE is sent instead of
    /// SAVE. The last argument is "1" only when an email is stored.
    /// </summary>
    public void ShareTrackAction()
    {
		ShareTrackManager.Action action = ShareTrackManager.Action.SAVE;
		if (Pistas[numerodapista].TrackID > 0)
		{
			action = ShareTrackManager.Action.UPDATE;
		}
		manager.RequestShareTrack(action, Pistas[numerodapista].TrackID.ToString(), 
            MainScript.PlayerName, Titulo.Text,
            Pistas[numerodapista].TrackDesign, MainScript.PLATFORM, MainScript.VERSION, MainScript.STORE, false, 
            PlayerPrefs.HasKey(MainScript.KEY_PLAYER_EMAIL) ? "1" : "0"
        );
    }

    public void DontWantParticipateShareTrackPromotion()
    {
		// Stores 2 to record that the player declined, then shares without the contest.
		PlayerPrefs.SetInt(MainScript.KEY_WARNING_MESSAGE_PROMOTION, 2);
        ShareTrackAction();
    }

    public void ShowRulesShareTrackPromotion()
    {
        panelManager.BringIn("MESSAGE_AGREEMENT_CONTEST");
    }

	public void NextPage()
	{
		// Only moves the page; Update sees the change and sets the buttons.
		messageRules.page++;
	}
	
	public void PrevPage()
	{
		messageRules.page--;
	}

    public void MessageRequestDefaultPanel()
    {
		// Sets the panel that the message dialog's button returns to.
		btnChangePanelMessage.panel = "TRACKSELECT";
    }
    
	public void ShareTrackContestRules()
    {
		// A valid email sets ACCEPTED and sends the rules request, whose reply MessageSharingTrack
		// handles. An invalid email shows an error whose button leads back to the agreement panel.
		if (HTRUtils.IsValidEmail(txtEmail.Text))
		{
			shareTrackContest = PlayerTrackLoad.SMShareTrackContest.ACCEPTED;
            manager.RequestShareTrackContestRules(txtEmail.Text, MainScript.PLATFORM, MainScript.VERSION);
            return;
        }
        btnChangePanelMessage.panel = "MESSAGE_AGREEMENT_CONTEST";
        MessageRequest.Text = "INVALID EMAIL\nPLEASE TRY AGAIN!";
			
		this.panelManager.BringIn("MESSAGE");
        this.BotaoOK.SetActiveRecursively(true);
    }
}
