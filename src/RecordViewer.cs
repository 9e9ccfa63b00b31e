/*
 * Shows one Record on screen: its text fields go into sprite labels, its position is formatted as
 * an ordinal, three stat sliders are set, and a rotating, non-driving copy of its car is spawned
 * under pontoDoCarro. UpdateRecordInfo is the entry point, and back removes the spawned car.
 */
using UnityEngine;

public class RecordViewer : MonoBehaviour
{
	public SpriteText name;
	public SpriteText bestLap;
	public SpriteText date;
	public SpriteText time;
	public SpriteText pos;
	public GameObject[] listaDeCarros;
	public GameObject carroMontado;
	public GameObject pontoDoCarro;
	acelera acc;
	public UISlider grip;
	public UISlider handling;
	public UISlider speed;
	
	public void UpdateRecordInfo(Record record)
	{
		name.Text = record.GetName();
		bestLap.Text = record.GetScore();
		date.Text = record.GetDateInsert();
		time.Text = record.GetHourInsert();
		
		//Formatando sufixo do 'th', 'rd' a depender do numero do record
		switch(record.GetPosition()){
			case "11":
			case "12":
			case "13":
				pos.Text = record.GetPosition()+"th PLACE";
				break;
			default:
				// Positions other than 11 to 13 must be numeric here, or int.Parse throws.
				int recordNow = int.Parse(record.GetPosition());
				// 111 to 113 (any 11 to 19 of a hundred) take "th" too.
				switch(recordNow%100/10 == 1 ? 0 : recordNow%10){
					// For example, 22 gives "22nd PLACE" and 103 gives "103rd PLACE".
					case 1:
						pos.Text = record.GetPosition()+"st PLACE";
						break;
					case 2:
						pos.Text = record.GetPosition()+"nd PLACE";
						break;
					case 3:
						pos.Text = record.GetPosition()+"rd PLACE";
						break;
					default:
						pos.Text = record.GetPosition()+"th PLACE";
						break;
				}
				break;
		}
		
		float tire = record.GetTireId();
		float chassi = record.GetChassiId();
		float car = record.GetCarId();
		float engine = record.GetEngineId();
		
		if(car == 19)//asa
		{
			speed.Value = 1;
			handling.Value = 0.95f;
			grip.Value = 0.8f;
		}
		else if(car == 18)//indy
		{
			speed.Value = 0.95f;
			handling.Value = 0.9f;
			grip.Value = 0.9f;
		}
		else if (car == 17 || car == 16)//conversivel
		{
			speed.Value = 0.85f;
			handling.Value = 0.8f;
			grip.Value = 1;
		}
		else
		{
			// Worked case: car 0, chassi 2 and engine 3 give speed (1+1+3)/10/1.4, about 0.36, and
			// handling (1+2+1.5)/14, about 0.32. Each step of car id adds 0.02 to both.
			speed.Value = (1+(chassi/2)+engine)/10/1.4f+(car/50);
			handling.Value = (1+chassi+(engine/2))/10/1.4f+(car/50);
			// Grip uses the record's chassi and tire ids, plus two MainScript.Equipamentos entries
			// that do not come from the record.
			grip.Value = (1+chassi+tire+tire+(MainScript.Equipamentos[5]/2)+ (MainScript.Equipamentos[6]/2))/18;	
		}
		
		
		IntanciaCar(record.GetCarId(),record.GetTireId());
	}
	
	/// <summary>
	/// Removes the previous car and its shadow before spawning, so only one display car exists;
	/// carID must index listaDeCarros. The copy is made kinematic and its acelera component is
	/// disabled so it stays still, and rodaID is passed to its CriarRodas.
	/// </summary>
	void IntanciaCar(int carID, int rodaID)
	{
		if(acc) Destroy(acc.sombra);
		Destroy(carroMontado);
		carroMontado=(GameObject)Instantiate(listaDeCarros[carID], pontoDoCarro.transform.position, pontoDoCarro.transform.localRotation);
		carroMontado.rigidbody.isKinematic = true;
		carroMontado.transform.parent = pontoDoCarro.transform;
		acc = carroMontado.GetComponent<acelera>();
		acc.onlinemode = true;
		acc.player = true;
		acc.enabled = false;
		acc.CriarRodas(rodaID);
	}
	
	void Update(){
		if(carroMontado){
			// Turns the car about the anchor's up axis by deltaTime/6 each frame.
			carroMontado.transform.RotateAround(pontoDoCarro.transform.up,Time.deltaTime/6);
		}
	}
	
	public bool back()
	{
		// Returns true only when a displayed car was removed.
		if(carroMontado)
		{
			if(acc)Destroy(acc.sombra);
			Destroy(carroMontado);
			return true;
		}
		else
		{
			return false;
		}
	}
}
