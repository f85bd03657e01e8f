/*
 * Builds a row of nObjects boxes from Prefab, each with a random scale between MinSize and
 * MaxSize, laid end to end along z from StartPos; the oldest box is rescaled and moved to the
 * front once the player is RecycleOffset past it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkylineManager : MonoBehaviour {

	public Transform Prefab;
	public int nObjects;
	public Vector3 StartPos;
	private Vector3 NextPos;

	public Vector3 MinSize;
	public Vector3 MaxSize;

	public float RecycleOffset;

	private Queue<Transform> objectQueue;
	

	// Use this for initialization
	void Start () {
		objectQueue = new Queue<Transform>(nObjects);

		for(int i = 0; i < nObjects;++i)
		{
			objectQueue.Enqueue(Instantiate(Prefab) as Transform);
		}

		NextPos = StartPos;

		for(int i = 0; i < nObjects;++i)
		{
			RecycleObjects();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(objectQueue.Peek().localPosition.z + RecycleOffset < PlayerMovement.DistanceTraveled)
		{
			RecycleObjects();
		}


	}

	private void RecycleObjects()
	{
		Vector3 Scale = new Vector3(Random.Range(MinSize.x, MaxSize.x),
		                            Random.Range(MinSize.y, MaxSize.y),
		                            Random.Range(MinSize.z, MaxSize.z));

		Vector3 Pos = NextPos;
		// The position is the box centre, so a box 4 deep at NextPos.z 20 is centred at z 22 and
		// the next one starts at 24.
		Pos.z += Scale.z * 0.5f;
		Pos.y += Scale.y * 0.5f;

		Transform o = objectQueue.Dequeue();
		o.localScale = Scale;
		o.localPosition = Pos;
		NextPos.z += Scale.z;
		objectQueue.Enqueue(o);
	}
}
