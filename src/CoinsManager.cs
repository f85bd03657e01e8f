/*
 * Keeps a pool of nObjects coins, cloned from Coins[mood] for the floor's current mood, laid out
 * ahead along z. Each frame the oldest coin is moved to the front once the player is RecycleOffset
 * past it, and a mood change destroys and rebuilds the whole pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoinsManager : MonoBehaviour {

	public FloorManager FM;
	public List<GameObject> Coins = new List<GameObject>();
	public int nObjects;
	public Vector3 StartPos;
	private Vector3 NextPos;
	public float RecycleOffset;
	private Queue<GameObject> CoinsQueue;
	private int CoinMood;
	

	// Use this for initialization
	void Start () 
	{
		CoinMood = FM.EstadoDeAnimo;
		CoinsQueue = new Queue<GameObject>(nObjects);

		for(int i = 0; i < nObjects; ++i)
		{
			CoinsQueue.Enqueue(Instantiate(Coins[CoinMood]) as GameObject);
		}

		NextPos = StartPos;

		for(int i = 0; i < nObjects; i++)
		{
			RecycleObjects();
		}

	}
	
	// Update is called once per frame
	void Update () {
	
		if(CoinsQueue.Peek().transform.localPosition.z + RecycleOffset < PlayerMovement.DistanceTraveled)
		{
			RecycleObjects();
		}

		if(CoinMood != FM.EstadoDeAnimo)
		{
			// Peek is the oldest coin, so the rebuilt pool restarts at the rearmost position
			// instead of past the old row.
			NextPos.z = CoinsQueue.Peek().transform.localPosition.z;
			for(int i = 0; i < nObjects; ++i)
			{
				Destroy(CoinsQueue.Dequeue());
			}

			CoinMood = FM.EstadoDeAnimo;


			for(int i = 0; i < nObjects; ++i)
			{
				CoinsQueue.Enqueue(Instantiate(Coins[CoinMood]) as GameObject);
			}

			for(int i = 0; i < nObjects; i++)
			{
				RecycleObjects();
			}
		}
	}

	void RecycleObjects()
	{
		float[] Selec = new float[3];
		Selec[0] = -0.5f;
		Selec[1] = -1.9f;
		Selec[2] = 0.9f;

		int Select = Random.Range(0,3);
		Vector3 SpawnPos = new Vector3(Selec[Select],StartPos.y,NextPos.z);
		GameObject CoinToCreate = CoinsQueue.Dequeue();
		CoinToCreate.transform.localPosition = SpawnPos;
		// Spacing is the coin's z scale plus 3, so a coin of scale 1 puts the next one 4 units on.
		NextPos.z += CoinToCreate.transform.localScale.z + 3.0f;
		// Re-enables the child that a pickup hides, so a recycled coin can be collected again.
		CoinToCreate.transform.GetChild(0).gameObject.SetActive(true);
		CoinsQueue.Enqueue(CoinToCreate);
	}
		
}
