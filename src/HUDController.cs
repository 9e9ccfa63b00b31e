/*
 * Runs the in-race HUD each frame. It turns the pointer's height into a throttle value for the
 * player car, and it shows speed, lap, position and lap times on text widgets. Escape opens the
 * pause screen. The camera reporting mode 3 triggers the end-of-race block, and the fim flag makes
 * that block run only once. That block uploads the ghost recording, saves the best lap and
 * placing, decides whether the next-track button stays, and awards coins. Pause sets the time
 * scale to 0, and UnPause, Quit, Restart and Next set it back to 6.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDController : MonoBehaviour {

	public int position;

	public UISlider velocimeterdigi;
	public UISlider acelerador;
	public UISlider volante;
	public Transform volantinho;
    public SpriteText Nitro;
	public SpriteText Lap;
	public SpriteText lapTotalGame;
	public SpriteText Position;
	public SpriteText totalPositGame;
	public SpriteText TotalTime;
	public SpriteText BestLap;
	public SpriteText CurrLap;
	public SpriteText BestLapFim;
	public GameObject RestartDesabilitado_txt;
	public acelera Playercar;
	public OficialTimer PlayerStatus;
	public GameObject Dpad;
	public UIButton menuTemp;
	public FolowCar cam;
	public UIPanelManager manager;
	public GameObject pai;
	public GameObject next;
	public GameObject record;
	public SpriteText moedasGanhasPosicao;
	public SpriteText moedasGanhasRecord;
	public SpriteText moedasGanhasTotal;
	public SpriteText ghostMoedasGanhasPosicao;
	public SpriteText ghostMoedasGanhasRecord;
	public SpriteText ghostMoedasGanhasMelhorTempo;
	public SpriteText ghostMoedasGanhasTotal;
	public bool raceStarted;
	public GameObject objRecordGameplay;
	public RecordGameplay recordGameplay;
	public Replay ghostReplay;
	public GameObject ghostCar;
	public GameObject moeadasPanelInfo;
	public GameObject ghostMoedasPanelInfo;
	public float ghostMelhorTempo;
	private bool fim;
	private bool RecordReported;

	// esse métodos servem para o armazenamento/execução de anúncios intersticiais
	public void CriaSolicitacaoDeAnuncio() {
		if (GoogleAdMobManager.GetInstance() != null) {
			GoogleAdMobManager.GetInstance().RequestInterstitial();
		}
	}
	
	/// <summary>
	/// Called from Quit and Next before the loading scene is loaded, so the interstitial requested
	/// in Start can be shown; it is skipped when no ad manager instance exists.
	/// </summary>
	public void ShowInterstitial() {
		if (GoogleAdMobManager.GetInstance() != null) {
			GoogleAdMobManager.GetInstance().ShowInterstitial();
		}
	}
	// Use this for initialization
	void Start () {

		// Requested at scene start so that an ad is ready when the race is left through Quit or
		// Next.
		CriaSolicitacaoDeAnuncio();
				
		RecordReported = false;
		raceStarted = false;
		if(MainScript.controle){
			Dpad.SetActiveRecursively(false);
		}
		if(record)
		record.SetActiveRecursively(false);
		
		// Each radio button's method name has "ChangeCam" removed and the remaining text is
		// compared with the saved camera, so "ChangeCam2" is checked only when cameraSec is 2.
		UIRadioBtn[] radioButtons = (UIRadioBtn[]) FindSceneObjectsOfType(typeof(UIRadioBtn));
		foreach(UIRadioBtn o in radioButtons){
			
			string numCam = o.methodToInvoke.Replace("ChangeCam",string.Empty);
			if(numCam.Equals(string.Empty+MainScript.cameraSec)){
				o.Value = true;
			}else{
				o.Value = false;
			}
			
		}
		// In ghost mode a RecordGameplay child is created and the ghost coin panel replaces the
		// normal one; this branch uses both panels without null checks, so ghost mode expects them
		// to be assigned.
		if(MainScript.GhostModeEnabled){
			objRecordGameplay = new GameObject("PlayerRecordGameplay");
			objRecordGameplay.AddComponent<RecordGameplay>();
			recordGameplay = objRecordGameplay.GetComponent<RecordGameplay>();
			objRecordGameplay.transform.parent = this.transform;
			
			ghostMoedasPanelInfo.SetActiveRecursively(true);
			moeadasPanelInfo.SetActiveRecursively(false);
		}else{
			if(moeadasPanelInfo != null)
				moeadasPanelInfo.SetActiveRecursively(true);
			if(ghostMoedasPanelInfo != null)
			ghostMoedasPanelInfo.SetActiveRecursively(false);
		}
	}
	
	void ReportarRecordSkillz(){
		// Marks the record as reported and stores the best lap, formatted as seconds by HTRUtils,
		// under the "score" key.
		RecordReported = true;
			Dictionary<string,string> results = new Dictionary<string, string>();
			print("------ Reportando Record ------");
			results.Add("score", HTRUtils.FmtTimeInSecs(PlayerStatus.BestLapTime).ToString());
	}
	
	// Update is called once per frame
	void Update () {	
		// Without a player car nothing runs, including the end-of-race check.
		if(!Playercar)return;
		// A time scale of 0 means paused; the knob is disabled while paused and enabled again on
		// the first running frame.
		if (Time.timeScale > 0) {
			if (acelerador.GetKnob().controlState == UIButton.CONTROL_STATE.DISABLED) {
                acelerador.GetKnob().SetControlState(UIButton.CONTROL_STATE.NORMAL);
            }
			
			if(Input.GetMouseButton(0)){
				// The throttle is the pointer height divided by 1/1.8 of the screen height, capped
				// at 1; on a 720-pixel screen the divisor is 400, so y = 200 gives 0.5 and
				// anything above 400 gives full throttle.
				float valor = Input.mousePosition.y/(Screen.height/1.8f);
				if(valor > 1){
					valor = 1;
				}
				
				acelerador.Value = valor;
			}else{
				// When released, the throttle drops by Time.deltaTime each frame, so a full
				// throttle drains over about one second of scaled game time.
				acelerador.Value -= Time.deltaTime;
			}
			
			// Movement is recorded on every running frame, but only once raceStarted is true.
			if(recordGameplay != null && raceStarted && MainScript.GhostModeEnabled)
				recordGameplay.AddAction(RecordActions.playerMovement, Playercar.transform.position, Playercar.transform.localEulerAngles);
			
			// The 0..1 slider is scaled to 0..1000 for the car, and the car's velocity is divided
			// by 100 for the speedometer slider.
			Playercar.playeracell = acelerador.Value * 1000;			
			velocimeterdigi.Value = Playercar.velocity/100;
			
			if(Input.GetKeyDown(KeyCode.Escape)){
				// After the race has ended, Escape no longer pauses.
				if(!fim){
					Pause();
					manager.BringIn("TELA PAUSE");
				}
			}
  		}else{
			acelerador.GetKnob().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		
		if(menuTemp){
			if (Playercar.energized){
              menuTemp.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
			}else{
              menuTemp.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
		}
		
		if(PlayerStatus){
			// Lap times stop updating once the car has finished, so the final values stay on
			// screen.
			if(!PlayerStatus.finish){
				BestLap.Text = HTRUtils.FmtTime(PlayerStatus.BestLapTime);
				BestLapFim.Text = BestLap.Text;
				NetworkRecords.bestLap = BestLapFim.Text;
			
				CurrLap.Text = HTRUtils.FmtTime(PlayerStatus.LapTime);
			}
			int numLap = PlayerStatus.Lap;
			// The lap shown is clamped to 1..4, so lap 0 shows 1 and lap 5 shows 4.
			Lap.Text = (numLap<1?1:(numLap>4?4:numLap)).ToString();
			
			if(PlayerStatus.IADATA != null){
				// When the IADATA is inactive, the player is always shown as first.
				Position.Text = (!PlayerStatus.IADATA.active?1:PlayerStatus.position).ToString();
			}
		}
		
		// The end of the race is detected when the follow camera switches to mode 3.
		if(!fim && cam.cameran == 3){
			fim = true;	
			if(recordGameplay != null && MainScript.GhostModeEnabled){
				StartCoroutine(recordGameplay.UploadData(PlayerStatus.TotalTime, Playercar.slot));
				if(ghostCar != null)
					Object.Destroy(ghostCar);
			}
			// Quick play skips the podium, records and coins; the return also skips AjustaTdSkillz
			// for this frame.
			if(MainScript.isQuickPlay){
				Quit();
				return;
			}
			
			BestLap.Text = HTRUtils.FmtTime(PlayerStatus.BestLapTime);
			BestLapFim.Text = BestLap.Text;
			NetworkRecords.bestLap = BestLapFim.Text;
			manager.BringIn("TELA PODIUM");
			
			int coinsRecord = 0;
			int coinsByPosition = 0;
			// The 500-coin bonus applies only when the ghost's time is slower than the player's
			// total time; with ghost 95.0 and player 92.3 the bonus is 500.
			int winExtra = MainScript.GhostModeEnabled && (ghostMelhorTempo > PlayerStatus.TotalTime) ? 500 : 0; 
			pai.SetActiveRecursively(false);
			int mapIndex = MainScript.getIndex(Application.loadedLevelName);
			 
			bool isNetworkOn = Application.internetReachability != NetworkReachability.NotReachable;
			// Stored records are updated only for maps with a non-negative index that are not
			// custom tracks.
			if(mapIndex >= 0 && !MainScript.isCustomTrack){
				bool Unlock = false;
				// A stored time of 0 means no record yet, so the first finish always saves one;
				// difficulty 0, 1 and 2 pay 100, 150 and 250 coins, and any other difficulty pays
				// 0.
				if(MainScript.MelhoresTempos[mapIndex] > PlayerStatus.BestLapTime || MainScript.MelhoresTempos[mapIndex] == 0){
					MainScript.MelhoresTempos[mapIndex] = PlayerStatus.BestLapTime;
					PlayerPrefsX.SetFloatArray("MelhoresTempos",MainScript.MelhoresTempos);
					if(record)
					record.SetActiveRecursively(true);	
					
					if(MainScript.dificuldade == 0){					
						coinsRecord = 100;
					}else if(MainScript.dificuldade == 1){					
						coinsRecord = 150;
					}else if(MainScript.dificuldade == 2){					
						coinsRecord = 250;
					}
				}
				// A lower placing is better, and 0 means none has been stored; position coins are
				// paid only when the placing improves.
				if(MainScript.Colocacoes[mapIndex] > PlayerStatus.position || MainScript.Colocacoes[mapIndex] == 0){
				
					MainScript.Colocacoes[mapIndex] = PlayerStatus.position;
					PlayerPrefsX.SetIntArray("Colocacoes",MainScript.Colocacoes);
					
					// Unlock is true only when this race improved map 13's placing to first.
					Unlock = ((mapIndex == 13) && (MainScript.Colocacoes[mapIndex] == 1));					
					coinsByPosition = MainScript.CoinsEarned(PlayerStatus.position, MainScript.dificuldade);
					
				}
				// Next stays visible only with a stored first place; on map 13 it also needs this
				// race's Unlock, so a first place from an earlier race hides it; it is always
				// hidden on the map at index Length-2.
				if(MainScript.Colocacoes[mapIndex] != 1){
					next.SetActiveRecursively(false);	
				}else if(mapIndex == 13  && !Unlock){
					next.SetActiveRecursively(false);
				}else if(mapIndex == MainScript.cenasGameplay.Length -2){
					next.SetActiveRecursively(false);
				}
			}
			if(MainScript.isCustomTrack){
				
				// A custom-track best lap of 0 means no record yet; the player's own tracks are
				// saved by name and downloaded tracks by TrackID.
				float lastBestLap = PistaPlayerEd.customTrackInfo.BestLap;
				if(lastBestLap > PlayerStatus.BestLapTime || lastBestLap == 0){
					PistaPlayerEd.customTrackInfo.BestLap = PlayerStatus.BestLapTime;
					if(record)
					record.SetActiveRecursively(true);
					
					if(PistaPlayerEd.customTrackInfo.IsPlayer){						
						PlayerPrefsX.SetStringArray (TrackEditor.Pistanome + "_trackInfo", PistaPlayerEd.customTrackInfo.ToStringArray ());
						
						if(isNetworkOn && PistaPlayerEd.customTrackInfo.IsShared){
							NetworkRecords.EnableBtns();
						}
					}else{
						PlayerPrefsX.SetStringArray ("trackInfo_" + PistaPlayerEd.customTrackInfo.TrackID, PistaPlayerEd.customTrackInfo.ToStringArray ());
						
						// Network buttons for a downloaded track are enabled only when no "_tmp"
						// key exists for it.
						if(isNetworkOn && !PlayerPrefs.HasKey("trackInfo_" + PistaPlayerEd.customTrackInfo.TrackID + "_tmp")){
							NetworkRecords.EnableBtns();
						}
						
						// Record coins on custom tracks are paid only for downloaded tracks, and
						// only when the record object is assigned.
						if(record){
							if(MainScript.dificuldade == 0){
							coinsRecord = 100;
							}else if(MainScript.dificuldade == 1){
							coinsRecord = 150;
							}else if(MainScript.dificuldade == 2){
							coinsRecord = 250;
							}
						}
					}
				}												
					
				// Custom tracks never offer a next track.
				next.SetActiveRecursively(false);			
			}else{
				// The custom-track id and version are cleared so that network records refer to the
				// built-in map.
				NetworkRecords.idCustomTrack = null;
				NetworkRecords.versionCustomTrack = null;
				
				if(isNetworkOn){
					NetworkRecords.EnableBtns();
				}
			}
			if(!MainScript.GhostModeEnabled){
				moedasGanhasPosicao.Text = coinsByPosition.ToString();
				moedasGanhasRecord.Text = coinsRecord.ToString();
				moedasGanhasTotal.Text = (coinsRecord+coinsByPosition).ToString();
				MainScript.addToGrana ((uint)(coinsRecord + coinsByPosition));
				// The coin total panel is hidden when nothing was earned.
				if(coinsRecord == 0 && coinsByPosition == 0){
					moedasGanhasTotal.transform.parent.gameObject.SetActiveRecursively(false);
				}
			}else{
				ghostMoedasGanhasPosicao.Text = coinsByPosition.ToString();
				ghostMoedasGanhasRecord.Text = coinsRecord.ToString();
				ghostMoedasGanhasMelhorTempo.Text = winExtra.ToString();
				ghostMoedasGanhasTotal.Text = (coinsByPosition+ coinsRecord + winExtra).ToString();
				MainScript.addToGrana ((uint)(coinsRecord + coinsByPosition + winExtra));
				if(coinsRecord == 0 && coinsByPosition == 0 && winExtra == 0){
					ghostMoedasGanhasTotal.transform.parent.gameObject.SetActiveRecursively(false);
				}
			}
            // The coin balance is saved to PlayerPrefs as an int.
            PlayerPrefs.SetInt ("grana", (int)MainScript.getGrana ());
		}
		
		AjustaTdSkillz();
	}
	
	void AjustaTdSkillz(){
	}
	
	void Volante(){
	}
	void NitroFire(){
	}
	
	/// <summary>
	/// Resumes at a time scale of 6, the same value Quit, Restart and Next set; in ghost mode this
	/// uses the recordGameplay created in Start.
	/// </summary>
	void UnPause(){	
		Time.timeScale = 6;
		if(MainScript.GhostModeEnabled){
			recordGameplay.StartRecording();
			if(MainScript.GhostDataLoadedSucessful && ghostReplay != null){
				ghostReplay.ResumeReplay();
			}
		}
	}
	
	/// <summary>
	/// Picks the destination scene according to the track type, stores it in
	/// LoadingManager.nextLevel, then loads the loading scene, which is expected to read it.
	/// </summary>
	void Quit(){
		ShowInterstitial();
		Time.timeScale = 6;
		if(MainScript.isCustomTrack){
			if(MainScript.isContestTrack){
				ContestPistasPlayers.isShowWinner = false;
				ContestPistasPlayers.DetailsPista = false;
				LoadingManager.nextLevel = "SelectionContestPistasPlayers";
			}else if(PistaPlayerEd.customTrackInfo.IsPlayer){
				LoadingManager.nextLevel = "TrackselectionPlayer";
			}else{
				LoadingManager.nextLevel = "TrackselectionDownloaded";
			}
		}else{
			LoadingManager.nextLevel = "Menu";
		}
		Application.LoadLevel(MainScript.loading);
	}
	
	void Pause(){	
		Time.timeScale = 0;
		if(MainScript.GhostModeEnabled){
			recordGameplay.PauseRecording();
			if(MainScript.GhostDataLoadedSucessful && ghostReplay != null){
				ghostReplay.PauseReplay();
			}
		}
	}
	
	/// <summary>
	/// Reloads the current level through the loading scene.
	/// </summary>
	void Restart(){
		Time.timeScale = 6;
		LoadingManager.nextLevel = Application.loadedLevelName;
		Application.LoadLevel(MainScript.loading);
	}
	
	/// <summary>
	/// Asks the car's path follower to recover, but only while the car is active.
	/// </summary>
	void Reslot(){
		if(Playercar.active){
			Playercar.thiswayfolow.recovery = true;
		}
	}
	
	void Next(){
		ShowInterstitial();
		Time.timeScale = 6;
		LoadingManager.nextLevel = MainScript.getNext(Application.loadedLevelName);
		Application.LoadLevel(MainScript.loading);
	}
	
	/// <summary>
	/// Each ChangeCam method stores its camera index both in MainScript and in PlayerPrefs under
	/// "camera"; Start reads cameraSec to check the matching radio button.
	/// </summary>
	void ChangeCam0(){
		MainScript.cameraSec = 0;
		PlayerPrefs.SetInt ("camera", MainScript.cameraSec);
	}void ChangeCam1(){
		MainScript.cameraSec = 1;
		PlayerPrefs.SetInt ("camera", MainScript.cameraSec);
	}
	void ChangeCam2(){
		MainScript.cameraSec = 2;
		PlayerPrefs.SetInt ("camera", MainScript.cameraSec);
	}
}
