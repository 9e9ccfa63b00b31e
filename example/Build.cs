using System.Linq;
using UnityEngine;

/// <summary>
/// The small builders every scene and prefab builder uses (using static Build): plain and
/// positioned objects, blank models, and the EZ GUI pages and controls the scripts read.
/// </summary>
static class Build
{
	public static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject o = new GameObject(name);
		if (parent != null)
			o.transform.parent = parent.transform;
		return o;
	}

	public static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>A child object at a local position.</summary>
	public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>
	/// One lane of an oval of half-lengths rx, rz: ways nextWay waypoints "Way{lane}_{k}" run
	/// anticlockwise seen from above, each facing along the lane and linked to the next; the first,
	/// the finish (returned), is the middle of the straight at -z, run toward +x.
	/// </summary>
	public static GameObject OvalLane(GameObject parent, int lane, float rx, float rz, int ways)
	{
		nextWay[] lista = new nextWay[ways];
		for (int k = 0; k < ways; k++) {
			float ang = -Mathf.PI / 2f + 2f * Mathf.PI * k / ways;
			GameObject way = Child(parent, "Way" + lane + "_" + k, new Vector3(rx * Mathf.Cos(ang), 0f, rz * Mathf.Sin(ang)));
			way.transform.rotation = Quaternion.Euler(0f, Mathf.Atan2(-rx * Mathf.Sin(ang), rz * Mathf.Cos(ang)) * Mathf.Rad2Deg, 0f);
			lista[k] = way.AddComponent<nextWay>();
		}
		for (int k = 0; k < ways; k++)
			lista[k].Proximo = lista[(k + 1) % ways].gameObject;
		lista[0].finish = true;
		return lista[0].gameObject;
	}

	/// <summary>A fresh blank material.</summary>
	public static Material BlankMaterial()
	{
		return new Material(Shader.Find("Diffuse"));
	}

	/// <summary>A plain object with a MeshRenderer and a blank material (blank art).</summary>
	public static GameObject Model(string name, GameObject parent = null)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<MeshRenderer>().material = BlankMaterial();
		return go;
	}

	/// <summary>A page of the manager, named as the scripts bring it in.</summary>
	public static UIPanel Panel(UIPanelManager manager, string name)
	{
		return Add<UIPanel>(name, manager.gameObject);
	}

	/// <summary>
	/// A SpriteText; with art, on a blank model (the race HUD's: the ghost's name label copies
	/// BestLap's renderer and material).
	/// </summary>
	public static SpriteText Text(GameObject parent, string name, string text = "", bool art = false)
	{
		SpriteText label = (art ? Model(name, parent) : Obj(name, parent)).AddComponent<SpriteText>();
		label.Text = text;
		return label;
	}

	public static UIButton Button(GameObject parent, string name)
	{
		return Add<UIButton>(name, parent);
	}

	/// <summary>Pressing the button (host: send OBJECT OnPress) brings that panel of the manager in.</summary>
	public static UIBtnChangePanel ChangePanel(GameObject button, string panel)
	{
		UIBtnChangePanel change = button.AddComponent<UIBtnChangePanel>();
		change.panel = panel;
		return change;
	}

	/// <summary>A UISlider, by default with its knob (a UIButton child).</summary>
	public static UISlider Slider(GameObject parent, string name, bool knob = true)
	{
		GameObject go = Obj(name, parent);
		if (knob)
			Button(go, "knob");
		return go.AddComponent<UISlider>();
	}

	public static UITextField Field(GameObject parent, string name)
	{
		return Add<UITextField>(name, parent);
	}

	/// <summary>
	/// A radio group: the buttons share the group object as parent; pressing one calls method on
	/// script.
	/// </summary>
	public static UIRadioBtn[] Radios(GameObject parent, string group, MonoBehaviour script, string method, params string[] names)
	{
		GameObject groupObject = Obj(group, parent);
		return names.Select(n =>
		{
			UIRadioBtn radio = Add<UIRadioBtn>(n, groupObject);
			radio.scriptWithMethodToInvoke = script;
			radio.methodToInvoke = method ?? "";
			return radio;
		}).ToArray();
	}
}
