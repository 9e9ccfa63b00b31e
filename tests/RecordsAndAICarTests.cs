/*
 * Feeds hand-built Record objects to the records viewer through the UpdateRecordInfo message. It
 * reads back the viewer's labels and bars and the car model placed under CarAnchor, and also
 * checks Record's car-name and car-id lookups on their own. The last test drives the IACar scene:
 * the AI car's lap learning and recovery, then the player's car following a screen tap.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The records viewer, and the AI car with the player's tap-driven car.</summary>
public class RecordsAndAICarTests : GameTest
{
	/// <summary>
	/// Fills a Record through PopulateObject from key and value pairs; only place and car model
	/// differ between rows.
	/// </summary>
	static Record Row(string position, string car)
	{
		Record record = new Record();
		string[] fields = { "position", position, "car_name", car, "name", "Ann", "best_lap", "0:41.27",
			"date_insert", "2014-05-01", "hour_insert", "10:22", "engine_id", "3", "chassi_id", "2",
			"tire_id", "4", "country", "BR", "player", "1" };
		for (int i = 0; i < fields.Length; i += 2)
			record.PopulateObject(fields[i], fields[i + 1]);
		return record;
	}

	static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<SpriteText>().Text;
	}

	static float Bar(string name)
	{
		return GameObject.Find(name).GetComponent<UISlider>().Value;
	}

	[Fact]
	public void RecordShowsInTheViewerWithItsCarAndBackRemovesIt()
	{
		MainScript.Equipamentos[5] = MainScript.Equipamentos[6] = 0;
		Load("TrackRecordsSelectionNovice");
		Send("RecordViewer", "UpdateRecordInfo", Row("12", "SNAKEMODEL"));

		Assert.Equal("Ann", Text("Name"));
		Assert.Equal("0:41.27", Text("BestLap"));
		Assert.Equal("2014-05-01", Text("Date"));
		Assert.Equal("10:22", Text("Hour"));
		Assert.Equal("12th PLACE", Text("Place"));
		// Both bars are compared to three decimals.
		Assert.Equal(5f / 14f + 0.06f, Bar("Speed"), 3);
		Assert.Equal(11f / 18f, Bar("Grip"), 3);
		Transform anchor = GameObject.Find("CarAnchor").transform;
		GameObject car = anchor.GetChild(0).gameObject;
		Assert.Equal("SNAKEMODEL(Clone)", car.name);
		int tyres = 0;	// tire_id 4: the roda5 model on each wheel
		for (int i = 0; i < car.transform.GetChildCount(); i++)
			tyres += car.transform.GetChild(i).name == "roda5(Clone)" ? 1 : 0;
		Assert.Equal(4, tyres);
		// After one second the shown car must have turned away from yaw 0.
		EngineHost.Run(1);
		Assert.NotEqual(0f, car.transform.eulerAngles.y, 1);

		// The anchor's first child must now be the new model, and the place, speed and grip follow
		// the new row.
		Send("RecordViewer", "UpdateRecordInfo", Row("21", "WINGMODEL"));
		Assert.Equal("21st PLACE", Text("Place"));
		Assert.Equal(1f, Bar("Speed"));
		Assert.Equal(0.8f, Bar("Grip"));
		Assert.Equal("WINGMODEL(Clone)", anchor.GetChild(0).name);

		// back() must return true, and one frame later the anchor is empty.
		Assert.True(GameObject.Find("RecordViewer").GetComponent<RecordViewer>().back());
		EngineHost.Frame();
		Assert.Equal(0, anchor.GetChildCount());
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// 11 to 13 keep "th", while 1 to 3, 21 to 23 and 101 take st, nd and rd.
	/// </summary>
	[Fact]
	public void PlaceSuffixes()
	{
		Load("TrackRecordsSelectionPro");
		string[] places = { "1", "2", "3", "4", "11", "12", "13", "21", "22", "23", "101" };
		string[] shown = { "1st", "2nd", "3rd", "4th", "11th", "12th", "13th", "21st", "22nd", "23rd", "101st" };
		for (int i = 0; i < places.Length; i++) {
			Send("RecordViewer", "UpdateRecordInfo", Row(places[i], "ORIENTMODEL"));
			Assert.Equal(shown[i] + " PLACE", Text("Place"));
		}
	}

	[Fact]
	public void UnknownCarNameOrIdFallsBackTo12AndIconAndModelKeepTheirOwnTables()
	{
		// A known model name gives its id (SNAKEMODEL is 3). An unknown name, and id 20, fall back
		// to 12, while id 19 is kept.
		Record record = new Record();
		record.SetCarModelName("SNAKEMODEL");
		Assert.Equal(3, record.GetCarId());
		record.SetCarModelName("NOSUCHCAR");
		Assert.Equal(12, record.GetCarId());
		record.PopulateObject("car_id", "19");
		Assert.Equal(19, record.GetCarId());
		record.PopulateObject("car_id", "20");
		Assert.Equal(12, record.GetCarId());
		// the icon and the model each come from their own table
		record.PopulateObject("car_id", "0");
		Assert.Equal("icones carros/icone orient", record.GetCarIconeGameObject().name);
		Assert.Equal("orientMODEL", record.GetCarGameObject().name);
	}

	[Fact]
	public void AICarDrivesLapsLearnsRecoversAndPlayerCarFollowsTheTap()
	{
		Load("IACar");
		IACar ia = GameObject.Find("CarroIA").GetComponent<IACar>();
		Send("CarroIA", "StartEngine");
		// the lap's finish keeps only its open sector's choices, in that sector's own slots
		int[] lap = null, acell = null;
		int from = 0, to = 0, lapWays = 0;
		// Each frame copies the learned lap arrays and the open sector's slot range, from
		// indexsector times the sector length up to acumulaway further. The loop stops when
		// WayspassedLap drops below the last value, on the first frame of a new lap, so the copies
		// hold the state just before the lap's finish.
		Assert.True(RunUntil(() => {
			if (ia.WayspassedLap < lapWays) return true;
			lapWays = ia.WayspassedLap;
			lap = (int[])ia.IdealLap.Clone();
			acell = (int[])ia.IdealLapAcell.Clone();
			from = ia.indexsector * ia.Currentsector.Length;
			to = from + ia.acumulaway;
			return false;
		}));
		// Outside that range both arrays must be unchanged across the lap's finish.
		Assert.All(Enumerable.Range(0, lap.Length).Where(i => i < from || i >= to), i => Assert.Equal((lap[i], acell[i]), (ia.IdealLap[i], ia.IdealLapAcell[i])));
		EngineHost.Run(30);
		// Thirty more seconds must pass over 32 waypoints, complete a lap, record a first sector
		// time and raise niveldaia above 1.
		Assert.True(ia.Wayspassed > 2 * 16, "waypoints passed " + ia.Wayspassed);
		Assert.True(ia.lapcomplete);
		Assert.True(ia.IdealSectorTimes[0] > 0 && ia.niveldaia > 1);
		// every sector's slots learned a choice in place of the start value 200
		int sector = ia.Currentsector.Length;
		Assert.All(Enumerable.Range(0, ia.IdealLapAcell.Length / sector), s => Assert.Contains(ia.IdealLapAcell.Skip(s * sector).Take(sector), a => a != 200));

		// Too far from its waypoint: lifted back above it, then driving on.
		ia.distanciaderespaw = 10;
		EngineHost.Frame();
		Assert.True(ia.recover && ia.rigidbody.isKinematic);
		// Recovery gets 30 seconds to end; five more seconds must then pass waypoints with physics
		// back on.
		Assert.True(RunUntil(() => !ia.recover, 30));
		int passed = ia.Wayspassed;
		EngineHost.Run(5);
		Assert.True(ia.Wayspassed > passed && !ia.rigidbody.isKinematic);

		// The player's car drives toward the tapped point (screen top: ahead, along +x).
		GameObject player = GameObject.Find("CarroPlayer");
		Send("CarroPlayer", "StartEngine");
		EngineHost.Touch(480);
		EngineHost.Run(0.5f);
		Vector3 target = GameObject.Find("PlayerWay").transform.position;
		Assert.InRange(target.x, 90f, 100f);
		Assert.InRange(player.transform.position.x, 0f, target.x);
		// Throttle follows the touch: positive while it is held, zero one frame after release.
		Assert.True(player.GetComponent<Car>().inputacell > 0);
		EngineHost.Release();
		EngineHost.Frame();
		Assert.Equal(0f, player.GetComponent<Car>().inputacell);
		Assert.Empty(EngineHost.Errors);
	}
}
