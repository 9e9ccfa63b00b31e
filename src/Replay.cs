using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the ghost car through its recorder's events: starts on StartEngine and places the car
/// where the run was at the same elapsed time, between two events by interpolation.
/// </summary>
public class Replay : MonoBehaviour
{
	public RecordGameplay recorder;

	public GhostMode ghostMode;

	private bool started;

	private bool paused;

	private float elapsed;

	/// <summary>
	/// Last event at or before elapsed.
	/// </summary>
	private int indice;

	void Start()
	{
		// The replay moves the car itself; physics must not push it.
		Rigidbody corpo = GetComponent<Rigidbody>();
		if (corpo != null)
		{
			corpo.isKinematic = true;
		}
	}

	void StartEngine()
	{
		started = true;
		elapsed = 0;
		indice = 0;
	}

	public void PauseReplay()
	{
		paused = true;
	}

	/// <summary>
	/// Ends a pause; before StartEngine the car still waits on the grid.
	/// </summary>
	public void ResumeReplay()
	{
		paused = false;
	}

	void Update()
	{
		if (!started || paused || recorder == null || recorder.Events.Count == 0)
		{
			return;
		}
		List<RecordGameplay.GameplayEvent> eventos = recorder.Events;
		elapsed += Time.deltaTime;
		while (indice < eventos.Count - 1 && eventos[indice + 1].time <= elapsed)
		{
			indice++;
		}
		RecordGameplay.GameplayEvent atual = eventos[indice];
		// After the last event the car stays where the run ended.
		if (indice == eventos.Count - 1 || elapsed <= atual.time)
		{
			transform.position = atual.position;
			transform.rotation = Quaternion.Euler(atual.eulerAngles);
			return;
		}
		RecordGameplay.GameplayEvent proximo = eventos[indice + 1];
		float f = (elapsed - atual.time) / (proximo.time - atual.time);
		transform.position = atual.position + (proximo.position - atual.position) * f;
		transform.rotation = Quaternion.Lerp(Quaternion.Euler(atual.eulerAngles), Quaternion.Euler(proximo.eulerAngles), f);
	}
}
