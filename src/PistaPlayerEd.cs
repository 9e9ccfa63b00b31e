using UnityEngine;

/// <summary>
/// The custom track the PistaPlayer scene races, set by the track selection before loading it.
/// In the scene it lays the track's pieces before the race starts. Each piece asset holds its lanes
/// as children "Lane0".."Lane3", each with the lane's nextWay waypoints as its children, in running
/// order.
/// </summary>
public class PistaPlayerEd : MonoBehaviour
{
	public static CustomTrackInfo customTrackInfo;

	/// <summary>
	/// The track's pieces, as read from its design.
	/// </summary>
	public static int[] pistaPlayerVec;

	/// <summary>
	/// The piece assets, by piece number (as PlayerTrackLoad.pecas).
	/// </summary>
	public GameObject[] pecas;

	public Instanciador instanciador;

	/// <summary>
	/// Distance of the grid behind the finish line.
	/// </summary>
	private const float RECUO = 8f;

	/// <summary>
	/// Instantiates the design's pieces from this object's place, each at the previous piece's
	/// "locator1", as PlayerTrackLoad.GeraPistaM does. Each lane's waypoints are linked from piece
	/// to piece, the last back to the first; the first piece's first ones are the finish. Instanciador
	/// gets them and a grid spot behind each before its Start spawns the cars.
	/// </summary>
	void Awake()
	{
		Vector3 positione = transform.position;
		Quaternion rotatione = transform.rotation;
		nextWay[] ultimos = new nextWay[4];
		instanciador.Waypoints = new GameObject[4];
		instanciador.posicoes = new GameObject[4];
		foreach (int peca in pistaPlayerVec)
		{
			Transform colocada = ((GameObject)Instantiate(pecas[peca], positione, rotatione)).transform;
			positione = colocada.Find("locator1").position;
			rotatione = colocada.Find("locator1").rotation;
			for (int faixa = 0; faixa < 4; faixa++)
			{
				foreach (Transform way in colocada.Find("Lane" + faixa))
				{
					if (ultimos[faixa])
					{
						ultimos[faixa].Proximo = way.gameObject;
					}
					else
					{
						instanciador.Waypoints[faixa] = way.gameObject;
					}
					ultimos[faixa] = way.GetComponent<nextWay>();
				}
			}
		}
		for (int faixa = 0; faixa < 4; faixa++)
		{
			ultimos[faixa].Proximo = instanciador.Waypoints[faixa];
			instanciador.Waypoints[faixa].GetComponent<nextWay>().finish = true;
			// Behind the line, facing as the first piece.
			GameObject grid = new GameObject("Grid" + faixa);
			grid.transform.position = instanciador.Waypoints[faixa].transform.position - transform.forward * RECUO;
			grid.transform.rotation = transform.rotation;
			instanciador.posicoes[faixa] = grid;
		}
	}
}
