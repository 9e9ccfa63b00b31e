/*
 * Two plain data holders: a vertex index with local position and weight, and a transform with its
 * weight list.
 */
using UnityEngine;
using System.Collections;

internal class CVertexWeight	
{
	public int 		index;
	public Vector3	localPosition;
	public float	weight;	

	public CVertexWeight(int i, Vector3 p, float w)
	{
		index			= i;
		localPosition	= p;
		weight			= w;
	}
}

internal class CWeightList	
{
	public Transform	transform;
	/// <summary>
	/// An untyped ArrayList; code reading it must cast each item.
	/// </summary>
	public ArrayList	weights;

	public CWeightList()
	{
		weights = new ArrayList();
	}
}
