/*
 * Recycles a pool of nObjects clones of Enemies[mood] along z, each at a random x between -2 and
 * 1.3; once the player is RecycleOffset past the oldest, it moves to the front. The mood is read
 * only in Start, so this pool is not rebuilt when the floor's mood changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemiesSpawner : MonoBehaviour {

	public List<GameObject> Enemies = new List<GameObject>();
	public FloorManager FM;
	public int nObjects;
	public Vector3 StartPos;
	private Vector3 NextPos;
	public float RecycleOffset;
	private int Recycleoffset = 35;
	private int Mood;

	public static Queue<GameObject> EnemiesQueue;
	// Use this for initialization
	void Start () {
	
		Mood = FM.EstadoDeAnimo;
		EnemiesQueue = new Queue<GameObject>();

		for(int i = 0; i < nObjects; ++i)
		{
			EnemiesQueue.Enqueue(Instantiate(Enemies[Mood]) as GameObject);
		}

		NextPos = StartPos;

		for(int i = 0; i < nObjects;++i)
		{
			SpawnEnemies();
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(EnemiesQueue.Peek().transform.localPosition.z + RecycleOffset < PlayerMovement.DistanceTraveled)
		{
			SpawnEnemies();
		}
	}

	public void SpawnEnemies()
	{
		int Select = Random.Range(0,3);

		Vector3 SpawnPos = new Vector3(Random.Range(-2.0f,1.3f),StartPos.y,NextPos.z);
		GameObject EnemiesToSpawn = EnemiesQueue.Dequeue();
		EnemiesToSpawn.transform.localPosition = SpawnPos;
		// An enemy with z scale 1 pushes the next spawn 16 units further on.
		NextPos.z += EnemiesToSpawn.transform.localScale.z + 15.0f;
		EnemiesQueue.Enqueue(EnemiesToSpawn);
	}
}
