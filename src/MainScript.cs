/*
 * Holds the game's shared state as static fields: settings, per-track results, owned parts, the
 * coin balance and mode flags. LoadAllPlayerPrefsVariables fills these from PlayerPrefs, writing
 * defaults where a key is absent, and sets the flag that IsPlayerPrefsLoaded reports, so readers
 * should run after it. The coin balance is kept bit-rotated by a per-process random shift, and
 * every read and write goes through getGrana and setGrana. Other helpers derive values from this
 * state: scene names from a numeric suffix, coin rewards from position and difficulty, AI
 * acceleration from Colocacoes and dificuldade, and a real-time throttle for the featured banner.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MainScript : MonoBehaviour
{
	public enum CameraMode {TOP = 0, RACER, PERSPEC};
	
	public static int cameraSec = 0;
	public static bool controle = false;
	public static float volumemusic = 1;
	public static float volumefx = 1;
	public static int oponentes = 3;
	public static int dificuldade = 1;
	public static int cheat = 0;
	/// <summary>
	/// Holds the balance in rotated form, so the raw field is only meaningful when passed back
	/// through getGrana with the same camuflagemGrana.
	/// </summary>
	private static uint grana = 0;

	public static int categoriaAjuste = 0;
	/// <summary>
	/// Entries at index 5 and 10 gate the Advanced and Pro levels, and CalculaAceleracaoIA counts
	/// the leading run of entries equal to 1, so the array must hold at least 11 entries.
	/// </summary>
	public static int[] Colocacoes = new int[30];
	public static float[] MelhoresTempos = new float[30];
	public static float handcap = 6.0f;
	public static bool[] Carenagem = new bool[30];
	public static bool[] Chassi = new bool[10];
	public static bool[] Roda = new bool[10];
	public static bool[] Motor = new bool[10];
	public static int[] Equipamentos = new int[50];
    public static string[] pista;
    public static int ultimoindexplayer;
    public static int lasttrack;

    // Tracks Names
	public static string[] cenasGameplay = {
        "Pista00",
        "Pista01",
        "Pista02",
        "Pista03",
        "Pista04",
        "Pista05",
        "Pista06",
        "Pista07",
        "Pista08",
        "Pista09",
        "Pista10",
        "Pista11",
        "Pista12",
        "Pista13",
        "Pista14",
        "Pista15",
        "Pista16",
        "Pista17",
        "Pista18",
        "Pista19",
        "FinalDeJogo"
    };

	
	public static string PlayerName = "PLAYER";
	public static string loading = "Loading";
	public static bool isQuickPlay = false;
	public static bool isCustomTrack = false;
	public static bool isContestTrack = false;
    public static string PlayerCountryCode = null;
    public static string PlayerUserName = null;

    public static bool isClickedFacebookCoins = false;
    public static bool isClickedTwitterCoins = false;


	
	public const string DOMAIN_SERVER = "http://www.racinggames.example";
	public const string CONTEST_YES = "1";
	public const string CONTEST_NO = "0";
	public static bool ForceShowFeaturedBanner = false;
	
	
	public static int UnlockedAdvancedLevel = 0;
	public static int UnlockedProLevel = 0;


    public static string TJC_COMPLETE_A_RACE_IN_HTR_HIGH_TECH_RACING = "YOUR_TAPJOY_ACTION_ID";
   

	public static float TIME_TO_SHOW_FEATURED_BANNER = 60 * 20; //20 minutes
	/// <summary>
	/// Starts at 1200 seconds, so the first banner can show only after that much real time since
	/// startup.
	/// </summary>
	public static float nextTimeShowFeaturedBanner = TIME_TO_SHOW_FEATURED_BANNER;


	public static int getIndex(string s)
	{
        int index;

        // Drops the first five characters and parses the rest: "Pista07" gives 7, while
        // "FinalDeJogo" leaves "DeJogo" and gives -1, as does any string shorter than five
        // characters.
        if (s.Length >= 5 && Int32.TryParse(s.Remove(0, 5), out index))
        {
            return index;
        }
        else
        {
            return -1;
        }
	}
	
	public static string getNext(string s)
	{
		int index;
		
		// Unlike getIndex there is no length check, so s must have at least five characters or
		// Remove throws. "Pista03" gives "Pista04", "Pista13" jumps to the last entry, and a
		// non-numeric suffix gives "Menu".
		if(int.TryParse(s.Remove(0,5), out index))
		{
			if(index == 13)
				return cenasGameplay[cenasGameplay.Length-1];
			return cenasGameplay[index+1];
		}
		return "Menu";
	}
	
	public static string[] nomesCarrosBD = {
        "ORIENTMODEL",      // 00   
        "TROTTERMODEL",     // 01   
        "LUXEMODEL",        // 02   
        "SNAKEMODEL",       // 03   
        "SPEEDXMODEL",      // 04   
        "STEALTHMODEL",     // 05   
        "DAYTONAMODEL",     // 06   
        "CHAMPIONMODEL",    // 07   
        "FORMULAMODEL",     // 08   
        "CADILACMODEL",     // 09   
        "FORDMODEL",        // 10   
        "DODGEMODEL",       // 11   
        "MARANELLOMODEL",   // 12   
        "SPEEDSTEROMODEL",  // 13   
        "BUGGERMODEL",      // 14   
        "GREASEROMODEL",    // 15   
        "CAPONEMODEL",      // 16   
        "ELIOTMODEL",       // 17   
        "INDIEMODEL",       // 18   
        "WINGMODEL"         // 19  
        };
		
		public static string[] nomesChassisBD = {"CHASSI01", 
		"CHASSI02",
		"CHASSI03",
		"CHASSI04",
		"CHASSI05",
		"CHASSI06"};
		
		public static string[] nomesMotoresBD = {
		"ENGINE01",
		"ENGINE02",
		"ENGINE03",
		"ENGINE04",
		"ENGINE05",
		"ENGINE06"};
		
		public static string[] nomesRodasBD = {
		"TIRE01",
		"TIRE02",
		"TIRE03",
		"TIRE04",
		"TIRE05",
		"TIRE06",
		"TIRE07"};
		
		public static string PLATFORM = "Android";
		public static string VERSION = "206";
		public static string STORE = "GooglePlay";
		public static string KEY_WARNING_MESSAGE_PROMOTION = "WarningMessagePromotion";
	public static string KEY_PLAYER_EMAIL = "PlayerEmail";
	
	public static OficialTimer[] ultimosresultados = new OficialTimer[4];
	/// <summary>
	/// Zero means no shift chosen yet. Once set it stays fixed for the process and is shared by
	/// setGrana and getGrana, so the stored value decodes correctly.
	/// </summary>
	private static int camuflagemGrana = 0;
	
	void Start()
	{

	}
	
	void Update()
	{

	}
	
	public static void setGrana(uint valor)
	{
		if(camuflagemGrana == 0)
		{
		 // Random.Range with int bounds excludes the upper bound, so the shift is 5 to 24 and
		 // never zero after this point.
		 camuflagemGrana = UnityEngine.Random.Range(5,25);	
		}
		
		
		grana = HTRUtils.BitRotateRight(valor, camuflagemGrana);
	}
	
	public static uint getGrana()
	{
		// Reverses the rotation applied in setGrana using the same shift. Before any setGrana call
		// the shift is 0.
		return HTRUtils.BitRotateLeft(grana, camuflagemGrana);
	}
	
	public static void addToGrana(uint valor)
	{
		setGrana(getGrana()+valor);
	}
	
	public static void subFromGrana(uint valor)
	{
		// valor should not exceed the current balance, because uint subtraction cannot go negative
		// and in an unchecked context it wraps around to a very large value.
		setGrana(getGrana()-valor);
	}

	public static int CoinsEarned(int position, int difficulty)
	{
		//Beginner
		int coins = 0;
		// Only positions 1 to 4 and difficulties 0 to 2 pay out, and anything else returns 0. For
		// example, position 2 at difficulty 1 gives 250.
		switch(difficulty)
		{
			case 0:
			switch(position)
			{
				case 1:
					coins = 300;
					break;
				case 2:
					coins = 200;
					break;
				case 3:
					coins = 100;
					break;
				case 4:
					coins = 80;
					break;
			}
		break;
			//Advanced
			case 1:
			switch(position)
			{
				case 1:
					coins = 500;
					break;
				case 2:
					coins = 250;	
					break;
				case 3:
					coins = 150;
					break;
				case 4:
					coins = 100;
					break;
		
			}
		break;

			//Pro
			case 2:
			switch(position)
			{
				case 1:
					coins = 700;
					break;
				case 2:
					coins = 350;
					break;
				case 3:
					coins = 250;
					break;
				case 4:
					coins = 150;
					break;
			
			}
		break;
		}
		return coins;
	}

	
	public static bool IsAdvancedLevelUnLocked()
	{
				
		// The level unlocks either through the stored unlock flag or when Colocacoes holds 1 at
		// index 5. The Pro check works the same way with index 10.
		return UnlockedAdvancedLevel == 1 || Colocacoes[5] == 1;

	}
	
	
	
	
	public static bool IsProLevelUnLocked()
	{		
		return  UnlockedProLevel == 1 || Colocacoes[10] == 1;
		
	}
	
	
	public static bool CanShowFeaturedBanner()
	{
		// Calling this uses up the slot. At t=1300 it returns true and moves the next time to
		// 2500, so it should only be called when the banner will really be shown.
		if(Time.realtimeSinceStartup > nextTimeShowFeaturedBanner)
		{		
			nextTimeShowFeaturedBanner = Time.realtimeSinceStartup + TIME_TO_SHOW_FEATURED_BANNER;
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Comma-separated key:value text, not real JSON. Part entries stop at Motor's length, so
	/// Chassi and Roda must be at least that long.
	/// </summary>
	public static string GetPlayerStateAsJSON()
	{
		string coins = "coins:" + getGrana();
		string chassis = string.Empty;
		string motores = string.Empty;
		string rodas = string.Empty;
		string carros = string.Empty;
		
		chassis = "chassi_0:" + Chassi[0];
		motores = "motor_0:" + Motor[0];
		rodas = "roda_0:" + Roda[0];
		carros = "carro_0:" + Carenagem[0];
		
		// With the default lengths, Carenagem has 30 entries and Motor 10, so the output has
		// chassi_0 to chassi_9, motor_0 to motor_9, roda_0 to roda_9 and carro_0 to carro_29. The
		// bools appear as True or False.
		for(int i = 1; i < Carenagem.Length; i++)
		{
			if(i < Motor.Length)
			{				
				chassis += ",chassi_" + i + ":" + Chassi[i];
				motores += ",motor_" + i + ":" + Motor[i];
				rodas += ",roda_" + i + ":" + Roda[i];
			}
			
			carros += ",carro_" + i + ":" + Carenagem[i];
		}				
		
		string json = coins + "," + chassis + "," + motores + "," + rodas + "," + carros;
		
		return json;
		
	}
	
	
	 private static bool PlayerPrefsLoaded = false;

    public static bool IsPlayerPrefsLoaded()
    {
        return PlayerPrefsLoaded;
    }


   public static void LoadAllPlayerPrefsVariables()
    {
		
		// PlayerPrefs stores the plain balance as an int, and setGrana rotates it on the way into
		// the field.
		if(PlayerPrefs.HasKey("grana"))
			setGrana((uint)PlayerPrefs.GetInt("grana"));
		else
        {
			setGrana(0);
			// Saves the unrotated value read back through getGrana, so the stored key never holds
			// the rotated form.
			PlayerPrefs.SetInt("grana",(int)getGrana());
        }
		
		if(PlayerPrefs.HasKey("volumefx"))
			volumefx = PlayerPrefs.GetFloat("volumefx",1f);
		else
        {
			volumefx = 1;
			PlayerPrefs.SetFloat("volumefx",volumefx);
        }
		
		if(PlayerPrefs.HasKey("volumemusic"))
			volumemusic = PlayerPrefs.GetFloat("volumemusic");
		else
        {
			volumemusic = 1;
			PlayerPrefs.SetFloat("volumemusic",volumemusic);
        }
		
		if(PlayerPrefs.HasKey("oponentes"))
			oponentes = PlayerPrefs.GetInt("oponentes");
		else
        {
			oponentes = 3;
			PlayerPrefs.SetInt("oponentes",oponentes);
        }
		
		if(PlayerPrefs.HasKey("dificuldade"))
			dificuldade = PlayerPrefs.GetInt("dificuldade");
		else
        {
			dificuldade = 1;	
			PlayerPrefs.SetInt("dificuldade", dificuldade);
        }
		
		if(PlayerPrefs.HasKey("camera"))
			cameraSec = PlayerPrefs.GetInt("camera");
		else
        {
			cameraSec = 0;
			PlayerPrefs.SetInt("camera", cameraSec);
        }
		
		//Carregando a classificacao
		if(PlayerPrefs.HasKey("Colocacoes"))
		{
				// The stored array replaces the field outright, so its length follows what was
				// saved and may differ from 30.
				Colocacoes = PlayerPrefsX.GetIntArray("Colocacoes");
		}
		else
		{
			// A missing key resets the defaults and saves them, so later loads take the HasKey
			// branch.
			for(int i = 0; i<Colocacoes.Length; i++)
			{
				Colocacoes[i] = 0;
			}
			PlayerPrefsX.SetIntArray("Colocacoes", Colocacoes);
		}
		
		//Carregando os melhores tempos
		if(PlayerPrefs.HasKey("MelhoresTempos"))
		{
				MelhoresTempos = PlayerPrefsX.GetFloatArray("MelhoresTempos");
		}
		else
		{
			for(int i = 0; i<MelhoresTempos.Length; i++)
			{
				MelhoresTempos[i] = 0;
			}
			PlayerPrefsX.SetFloatArray("MelhoresTempos", MelhoresTempos);
		}
		
		
		//Carregando as carenagens, se existir;
		if(PlayerPrefs.HasKey("Carenagem"))
		{
			bool[] aux = PlayerPrefsX.GetBoolArray("Carenagem");

			// A stored array that is shorter than the current one is copied into the front and
			// saved again at full size. For example, 20 stored entries fill indexes 0 to 19,
			// indexes 20 to 29 keep their current values, and all 30 are written back. An equal or
			// longer array simply replaces the field.
			if (aux.Length < Carenagem.Length)
			{
				for (int i = 0; i < aux.Length; i++)
				{
					Carenagem[i] = aux[i];
				}

				PlayerPrefsX.SetBoolArray("Carenagem", Carenagem);
			}
			else
			{
				Carenagem = aux;
			}
		}
		else
		{
			//Se nao criar um padrao tudo em false;
			for(int i = 0; i<Carenagem.Length; i++)
			{
				Carenagem[i] = false;
			}
		}
		
		//Carregando os chassis, se existir;
		if(PlayerPrefs.HasKey("Chassi"))
		{
			bool[] aux = PlayerPrefsX.GetBoolArray("Chassi");

			if (aux.Length < Chassi.Length)
			{
				for (int i = 0; i < aux.Length; i++)
				{
					Chassi[i] = aux[i];
				}

				PlayerPrefsX.SetBoolArray("Chassi", Chassi);
			}
			else
			{
				Chassi = aux;
			}

		}
		else
		{
			//Se nao criar um padrao tudo em false;
			for(int i = 0; i<Chassi.Length; i++)
			{
				Chassi[i] = false;
			}
		}		
		//Carregando os motores, se existir;
		if(PlayerPrefs.HasKey("Motor"))
		{
			bool[] aux = PlayerPrefsX.GetBoolArray("Motor");

			if (aux.Length < Motor.Length)
			{
				for (int i = 0; i < aux.Length; i++)
				{
					Motor[i] = aux[i];
				}

				PlayerPrefsX.SetBoolArray("Motor", Motor);
			}
			else
			{
				Motor = aux;
			}
		}
		else
		{
			//Se nao criar um padrao tudo em false;
			for(int i = 0; i<Motor.Length; i++)
			{
				Motor[i] = false;
			}
		}		
		//Carregando as rodas, se existir;
		if(PlayerPrefs.HasKey("Roda"))
		{
			bool[] aux = PlayerPrefsX.GetBoolArray("Roda");

			if (aux.Length < Roda.Length)
			{
				for (int i = 0; i < aux.Length; i++)
				{
					Roda[i] = aux[i];
				}

				PlayerPrefsX.SetBoolArray("Roda", Roda);
			}
			else
			{
				Roda = aux;
			}
		}
		else
		{
			//Se nao criar um padrao tudo em false;
			for(int i = 0; i<Roda.Length; i++)
			{
				Roda[i] = false;
			}
		}

		if(PlayerPrefs.HasKey("Equipamentos"))
		{
			int[] aux = PlayerPrefsX.GetIntArray("Equipamentos");

			if (aux.Length < Equipamentos.Length)
            {
                for (int i = 0; i < aux.Length; i++ )
                {
                    Equipamentos[i] = aux[i];
                }

                PlayerPrefsX.SetIntArray("Equipamentos", Equipamentos);
            }
            else
            {
                Equipamentos = aux;
            }
		}

		else
		{
			for(int i = 0; i<Equipamentos.Length; i++)
			{
				Equipamentos[i] = 0;
			}
		}
		
		// GetInt without a default returns 0 for a missing key, so both levels start locked.
		UnlockedAdvancedLevel = PlayerPrefs.GetInt("UnlockAdvancedLevel");
		UnlockedProLevel = PlayerPrefs.GetInt("UnlockProLevel");
	
		isQuickPlay = false;
		isCustomTrack = false;

        // Defaults to 1 when the key has never been written.
        IsFirstTimeOnGhostMode = PlayerPrefs.GetInt("IsFirstTimeOnGhostMode", 1);

        IsFirstTimeOnSkillz = PlayerPrefs.GetInt("IsFirstTimeOnSkillz", 1);
		
		


        // Runs once per process in practice, because PlayerCountryCode is non-null afterwards,
        // unless the Java call returned null.
        if (PlayerCountryCode == null)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // Attaches the calling thread to the JVM so that the following AndroidJavaClass
                // calls can run from it.
                AndroidJNI.AttachCurrentThread();
                using (AndroidJavaClass ajc = new AndroidJavaClass("com.galbelor.htr.HTRActivity"))
                {
                    using (AndroidJavaObject ajo = ajc.CallStatic<AndroidJavaObject>("GetInstance_HTRActivity"))
                    {
                        PlayerCountryCode = ajo.Call<string>("getLocaleCountryCode");
                        PlayerUserName = ajo.Call<string>("getUserName");

                        if (PlayerUserName == null)
                        {
                            PlayerUserName = "PLAYER";
                        }
                        else if( PlayerUserName.Length > 7)
                        {
                            // Keeps only the first seven characters, so "ABCDEFGHIJ" becomes
                            // "ABCDEFG".
                            PlayerUserName = PlayerUserName.Substring(0,7);
                        }
                    }
                }
               
            }
            else
            {
                PlayerCountryCode = string.Empty;
                PlayerUserName = "PLAYER";
            }
        }

        // Without a saved name, PlayerName keeps its current value, which is "PLAYER" at startup.
        if (PlayerPrefs.HasKey("playerName"))
        {
            PlayerName = PlayerPrefs.GetString("playerName");
        }
		
		// Set last, so IsPlayerPrefsLoaded becomes true only after every field above has been
		// filled.
		PlayerPrefsLoaded = true;
    }

    public static int CalculaAceleracaoIA()
    {
        int aceleracao = 0;
        int niveisLiberados = 0;


        // Custom tracks and the Intro scene skip the progression formula and get the top value
        // directly.
        if (isCustomTrack || Application.loadedLevelName.Equals("Intro"))
        {
            return 1000;
        }


        //Calculando a quantidade de niveis liberados no modo de jogo RACE MODE
        if (Colocacoes[5] == 1)
        {
            niveisLiberados += 1; //Advanced Level Liberado
        }

        if (Colocacoes[10] == 1)
        {
            niveisLiberados += 1; // Pro Level Liberado
        }
        //Fim do calculo


        int aceleracaoPorModoDeJogo = 0;
        int plusAceleracao = 0;

        if (dificuldade == 0) //Beginner Level
        {
            aceleracao = 500;

            switch (niveisLiberados)
            {
                case 0:
                    aceleracaoPorModoDeJogo = 20;
                    break;
                case 1:
                    aceleracaoPorModoDeJogo = 30;
                    break;
                case 2:
                    aceleracaoPorModoDeJogo = 40;
                    break;
                default:
                    break;
            }

            // Counts only the unbroken run of 1s from index 0 and stops at the first other value.
            // With Beginner and neither level unlocked, index 5 is not 1, so the run is at most 5
            // and the result at most 500 + 5 × 20 = 600.
            for (int i = 0; i < Colocacoes.Length && Colocacoes[i] == 1; i++)
            {
                plusAceleracao += aceleracaoPorModoDeJogo;
            }

            aceleracao += plusAceleracao;

            if (aceleracao > 800)
            {
                aceleracao = 800;
            }



        }
        else if (dificuldade == 1) //Advanced Level
        {
            aceleracao = 600;

            switch (niveisLiberados)
            {
                case 0:
                    aceleracaoPorModoDeJogo = 40;
                    break;
                case 1:
                    aceleracaoPorModoDeJogo = 60;
                    break;
                case 2:
                    aceleracaoPorModoDeJogo = 80;
                    break;
                default:
                    break;
            }

            // For example, with Advanced difficulty, only index 5 unlocked and the first 7 entries
            // equal to 1, the step is 60 and the result is 600 + 420 = 1020, which is capped to
            // 1000 below.
            for (int i = 0; i < Colocacoes.Length && Colocacoes[i] == 1; i++)
            {
                plusAceleracao += aceleracaoPorModoDeJogo;
            }

            aceleracao += plusAceleracao;

            if (aceleracao > 1000)
            {
                aceleracao = 1000;
            }
        }
        else //Pro Level
        {
            // Any dificuldade other than 0 or 1 falls into this branch and gets 1000.
            aceleracao = 1000;

        }

        return aceleracao;
    }


    public static bool GhostModeEnabled = false;
    public static bool GhostDataLoadedSucessful = false;

    public static string KEY_CURRENT_GHOST_MODE_DATA = "KeyCurrentGhostModeData";

    public static int IsFirstTimeOnGhostMode = 1;

    public static int IsFirstTimeOnSkillz = 1;

    public static bool DEBUGGING = false;

    public static int SlotNumber = 0;


    public static string APP_NAME = "HTR Android";

    public static void GhostModeDisable()
    {
        // Clears both ghost flags together, so a later enable has to reload the ghost data before
        // GhostDataLoadedSucessful is true again.
        GhostDataLoadedSucessful = false;
        GhostModeEnabled = false;
    }
}
