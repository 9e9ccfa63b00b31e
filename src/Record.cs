/*
 * Holds one leaderboard entry as strings and ids. PopulateObject fills it one field at a time from
 * name/value string pairs. The car id drives three asset lookups: a texture and a model, each
 * loaded from Resources on the first successful call and cached in a field, and an icon prefab
 * loaded fresh on every call. The country texture is cached the same way, but it is loaded by a
 * code the caller passes, not by the stored country. Valid car ids depend on the length of
 * MainScript.nomesCarrosBD: model names are looked up in it, and out-of-range ids fall back to 12.
 */
using UnityEngine;
using System;

public class Record  {
	private string mDateInsert = null;
	private string mHourInsert = null;
	private string mScore = null;
	private string mName = null;
	private string mCarModelName = null;
	/// <summary>
	/// -1 marks no car. Each asset getter checks mCarId&gt;=0 and loads nothing while it stays
	/// negative.
	/// </summary>
	private int mCarId = -1;
	private int mEngineId = -1;
	private int mChassiId = -1;
	private int mTireId = -1;
	private string mPosition = null;
	private bool mPlayer = false;
	
	private string mCountry = null;
	
	/// <summary>
	/// These three caches are filled lazily by their getters and never cleared here, so changing
	/// the car id after a texture or model has loaded keeps returning the old asset. A null load
	/// result leaves the field null, and the next call tries again.
	/// </summary>
	private Texture2D mCountryTexture = null;
	private Texture2D mCarTexture = null;
	private GameObject mCarGameObject = null;
	
	public Record(){
		mCarId = -1;
	}

	public string GetDateInsert() {
		return mDateInsert ;
	}

	public void SetDateInsert(string mDateInsert) {
		this.mDateInsert = mDateInsert ;
	}

	public void SetHourInsert(string mHourInsert)
	{
		this.mHourInsert = mHourInsert;
	}
	
	public string GetHourInsert()
	{
		return this.mHourInsert;
	}
	
	public string GetScore() {
		return mScore ;
	}

	public void SetScore(string mScore) {
		this.mScore = mScore ;
	}

	public  string GetName() {
		return mName ;
	}

	public void SetName(string mName) {
		this.mName = mName ;
	}

	public string GetCarModelName() {
		return mCarModelName ;
	}

	/// <summary>
	/// Stores the name as given, then searches MainScript.nomesCarrosBD for an exact,
	/// case-sensitive match and uses its index as the car id. For example, a name found at index 4
	/// gives id 4, while an unknown name runs the loop to the end and gets id 12.
	/// </summary>
	public void SetCarModelName(string mCarModelName) {
		this.mCarModelName = mCarModelName ;
		int id=0;
		for( id = 0 ; id < MainScript.nomesCarrosBD.Length ; id++)
		{
			if( MainScript.nomesCarrosBD[id].Equals( mCarModelName ) )
			{
				break;
			}
		}
		if( id == MainScript.nomesCarrosBD.Length )
		{
			id = 12;
		}
		SetCarId( id );
	}

	public int GetCarId() {
		return mCarId ;
	}

	/// <summary>
	/// Only the upper bound is checked: any id at or past the name table's length becomes 12, and
	/// negative ids are stored as given. GetCarTexture and GetCarGameObject map ids 0 to 11 only,
	/// so id 12 gives them null; GetCarIconeGameObject does map it.
	/// </summary>
	public void SetCarId(int mCarId) {
		if( mCarId >= MainScript.nomesCarrosBD.Length)
		{
			mCarId = 12;
		}
		this.mCarId = mCarId ;
	}

	public int GetEngineId() {
		return mEngineId ;
	}

	public void SetEngineId(int mEngineId) {
		this.mEngineId = mEngineId ;
	}

	public int GetChassiId() {
		return mChassiId ;
	}

	public void SetChassiId(int mChassiId) {
		this.mChassiId = mChassiId ;
	}

	public int GetTireId() {
		return mTireId ;
	}

	public void SetTireId(int mTireId) {
		this.mTireId = mTireId ;
	}

	public string GetPosition() {
		return mPosition ;
	}

	public void SetPosition(string mPosition) {
		this.mPosition = mPosition ;
	}

	public bool IsPlayer() {
		return mPlayer ;
	}

	public void SetPlayer(bool mPlayer) {
		this.mPlayer = mPlayer ;
	}
	
	public string GetCountry()
	{
		return mCountry;
	}
	
	/// <summary>
	/// Loads the Resources asset named by countryCode in lower case, so "BR" loads "br". The stored
	/// country is only checked to be non-null and non-empty, and its value is not used for the
	/// path. Once a texture loads, it is returned on every later call whatever code is passed.
	/// </summary>
	public Texture2D GetCountryTexture(string countryCode)
	{
		if(countryCode!=null && mCountryTexture==null && mCountry!=null && !mCountry.Equals(string.Empty)){
			countryCode = countryCode.ToLower();
			mCountryTexture = (Texture2D)Resources.Load(countryCode, typeof(Texture2D));
		}
		return mCountryTexture;
	}
	
	/// <summary>
	/// The device string is appended straight to the base name; for example, id 3 with suffix X
	/// loads cars/Texture/snakeX.
	/// </summary>
	public Texture2D GetCarTexture(string device){
		if(mCarTexture==null && mCarId>=0){
			// Only ids 0 to 11 have a path. Any other id matches no case, so nothing loads and
			// null comes back on each call.
			switch(mCarId){
				case 0:
					mCarTexture = (Texture2D)Resources.Load("cars/Texture/orient"+device, typeof(Texture2D));		
					break;
				case 1:
					mCarTexture = (Texture2D)Resources.Load("cars/Texture/luxe"+device, typeof(Texture2D));		
					break;
				case 2:
					mCarTexture = (Texture2D)Resources.Load("cars/Texture/trotter"+device, typeof(Texture2D));
					break;
				case 3:
					mCarTexture = (Texture2D)Resources.Load("cars/Texture/snake"+device, typeof(Texture2D));		
					break;
				case 4:
					mCarTexture = (Texture2D)Resources.Load("cars/Texture/speedX"+device, typeof(Texture2D));		
					break;
				case 5:
					mCarTexture = (Texture2D)Resources.Load("cars/Texture/stealth"+device, typeof(Texture2D));		
					break;
				case 6:
					mCarTexture = (Texture2D)Resources.Load("cars/Texture/daytona"+device, typeof(Texture2D));		
					break;
				case 7:
					mCarTexture = (Texture2D)Resources.Load("cars/Texture/formula"+device, typeof(Texture2D));		
					break;
				case 8:
					mCarTexture = (Texture2D)Resources.Load("cars/Texture/champion"+device, typeof(Texture2D));		
					break;
				case 9:
					mCarTexture = (Texture2D)Resources.Load("cars/Texture/cadilac"+device, typeof(Texture2D));		
					break;
				case 10:
					mCarTexture = (Texture2D)Resources.Load("cars/Texture/dodge"+device, typeof(Texture2D));		
					break;
				case 11:
					mCarTexture = (Texture2D)Resources.Load("cars/Texture/ford"+device, typeof(Texture2D));		
					break;
			}			
		}
		return mCarTexture;
	}

	public GameObject GetCarGameObject()
	{
		// Uses the same id-to-name table and caching as GetCarTexture, with a fixed MODEL suffix
		// and no device variant.
		if(mCarGameObject==null && mCarId>=0){
			switch(mCarId){
				case 0:
					mCarGameObject = (GameObject)Resources.Load("cars/Model/orientMODEL", typeof(GameObject));		
					break;
				case 1:
					mCarGameObject = (GameObject)Resources.Load("cars/Model/luxeMODEL", typeof(GameObject));		
					break;
				case 2:
					mCarGameObject = (GameObject)Resources.Load("cars/Model/trotterMODEL", typeof(GameObject));		
					break;
				case 3:
					mCarGameObject = (GameObject)Resources.Load("cars/Model/snakeMODEL", typeof(GameObject));		
					break;
				case 4:
					mCarGameObject = (GameObject)Resources.Load("cars/Model/speedXMODEL", typeof(GameObject));		
					break;
				case 5:
					mCarGameObject = (GameObject)Resources.Load("cars/Model/stealthMODEL", typeof(GameObject));		
					break;
				case 6:
					mCarGameObject = (GameObject)Resources.Load("cars/Model/daytonaMODEL", typeof(GameObject));		
					break;
				case 7:
					mCarGameObject = (GameObject)Resources.Load("cars/Model/formulaMODEL", typeof(GameObject));		
					break;
				case 8:
					mCarGameObject = (GameObject)Resources.Load("cars/Model/championMODEL", typeof(GameObject));		
					break;
				case 9:
					mCarGameObject = (GameObject)Resources.Load("cars/Model/cadilacMODEL", typeof(GameObject));		
					break;
				case 10:
					mCarGameObject = (GameObject)Resources.Load("cars/Model/dodgeMODEL", typeof(GameObject));		
					break;
				case 11:
					mCarGameObject = (GameObject)Resources.Load("cars/Model/fordMODEL", typeof(GameObject));		
					break;
			}			
		}
		return mCarGameObject;
	}
	
	/// <summary>
	/// This reloads on every call into its own local, so the model GetCarGameObject caches stays
	/// the model. The id order here differs from the texture and model tables: 1 is trotter and 2
	/// is luxe.
	/// </summary>
	public GameObject GetCarIconeGameObject()
	{
		GameObject icone = null;
		if(mCarId>=0){
			switch(mCarId){
				case 0:
					icone = (GameObject)Resources.Load("icones carros/icone orient", typeof(GameObject));		
					break;
				case 1:
					icone = (GameObject)Resources.Load("icones carros/icone trotter", typeof(GameObject));		
					break;
				case 2:
					icone = (GameObject)Resources.Load("icones carros/icone luxe", typeof(GameObject));		
					break;
				case 3:
					icone = (GameObject)Resources.Load("icones carros/icone snake", typeof(GameObject));		
					break;
				case 4:
					icone = (GameObject)Resources.Load("icones carros/icone speedX", typeof(GameObject));		
					break;
				case 5:
					icone = (GameObject)Resources.Load("icones carros/icone stealth", typeof(GameObject));		
					break;
				case 6:
					icone = (GameObject)Resources.Load("icones carros/icone daytona", typeof(GameObject));		
					break;
				case 7:
					icone = (GameObject)Resources.Load("icones carros/icone champion", typeof(GameObject));		
					break;
				case 8:
					icone = (GameObject)Resources.Load("icones carros/icone formula", typeof(GameObject));		
					break;
				case 9:
					icone = (GameObject)Resources.Load("icones carros/icone rita", typeof(GameObject));		
					break;
				case 10:
					icone = (GameObject)Resources.Load("icones carros/icone fort", typeof(GameObject));		
					break;
				case 11:
					icone = (GameObject)Resources.Load("icones carros/icone lee", typeof(GameObject));		
					break;
				case 12:
					icone = (GameObject)Resources.Load("icones carros/icone maranello", typeof(GameObject));		
					break;
				case 13:
					icone = (GameObject)Resources.Load("icones carros/icone speedster", typeof(GameObject));		
					break;
				case 14:
					icone = (GameObject)Resources.Load("icones carros/icone bugger", typeof(GameObject));		
					break;
				case 15:
					icone = (GameObject)Resources.Load("icones carros/icone greaser", typeof(GameObject));		
					break;
				case 16:
					icone = (GameObject)Resources.Load("icones carros/icone cabriolet_f", typeof(GameObject));		
					break;
				case 17:
					icone = (GameObject)Resources.Load("icones carros/icone cabriolet", typeof(GameObject));		
					break;
				case 18:
					icone = (GameObject)Resources.Load("icones carros/icone indy", typeof(GameObject));		
					break;
				case 19:
					icone = (GameObject)Resources.Load("icones carros/icone wing", typeof(GameObject));		
					break;
			}			
		}
		return icone;
	}

	public void SetCountry(string mCountry) {
		this.mCountry = mCountry ;
	}
	

	/// <summary>
	/// Each call compares the field name case-sensitively against every key and sets at most one
	/// field; an unknown key changes nothing. Numeric keys go through Int32.Parse, which throws
	/// FormatException or OverflowException on text that is not a 32-bit integer.
	/// </summary>
	public void PopulateObject(string field,string value)
	{
		if (field.Equals("position")) 
		{
			this.SetPosition(value);
		}
		if (field.Equals("car_name")) 
		{
			// car_name also sets the car id, so when both car_name and car_id arrive, whichever is
			// populated last wins.
			this.SetCarModelName(value);
		}
		if (field.Equals("car_id")) 
		{
			this.SetCarId(Int32.Parse(value));
		}
		if (field.Equals("name")) 
		{
			this.SetName(value);
		}
		if (field.Equals("best_lap")) 
		{
			this.SetScore(value);
		}
		if (field.Equals("date_insert"))
		{
			this.SetDateInsert(value);
		}
		if (field.Equals("hour_insert"))
		{
			this.SetHourInsert(value);
		}
		if (field.Equals("engine_id"))
		{
			this.SetEngineId(Int32.Parse(value));
		}
		if (field.Equals("chassi_id"))
		{
			this.SetChassiId(Int32.Parse(value));
		}
		if (field.Equals("tire_id"))
		{
			this.SetTireId(Int32.Parse(value));
		}
		if (field.Equals("country"))
		{
			this.SetCountry(value);
		}	
		if (field.Equals("player"))
		{
			// Only the value 1 marks the record as the player's own; 0 or any other integer clears
			// the flag.
			if(Int32.Parse(value)==1)
			{
				this.SetPlayer(true);
			}
			else
			{
				this.SetPlayer(false);
			}
		}
	}
	
}
