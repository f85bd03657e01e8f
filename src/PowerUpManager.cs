/*
 * FloorManager calls SpawnPowerUp each time it places a floor piece, passing that piece's z range;
 * with SpawnChance percent odds a random prefab appears at one of three x positions at a random z
 * in that range. Spawned objects, and the mood changers FloorManager adds, share the static
 * CurrentPus queue, whose head Update destroys once the player is Recycleoffset past it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpManager : MonoBehaviour {

	public List<GameObject> PowerupList = new List<GameObject>();
	public float Recycleoffset;
	public float SpawnChance;
	

	public Vector3 StartPos;
	private Vector3 NextPos;

	int RandomPu;
	GameObject create;

	public static Queue<GameObject> CurrentPus;
	// Use this for initialization
	void Start () {

		RandomPu = Random.Range(0,PowerupList.Count);
		CurrentPus = new Queue<GameObject>();

	}
	
	// Update is called once per frame
	void Update ()
	{
		if(CurrentPus.Count > 0)
		{
			if(CurrentPus.Peek().transform.localPosition.z + Recycleoffset < PlayerMovement.DistanceTraveled)
			{
				Destroy(CurrentPus.Dequeue());
			}

		}
	}

	public void SpawnPowerUp(float zPos, float lastZpos)
	{
		float[] Selec = new float[3];
		Selec[0] = -0.5f;
		Selec[1] = -1.9f;
		Selec[2] = 0.9f;
		int Select = Random.Range(0,3);

		RandomPu = Random.Range(0,PowerupList.Count);


		// With SpawnChance 25, any roll above 25 out of 100 skips the spawn, so about one call in
		// four creates a power-up.
		if( SpawnChance < Random.Range(0.0f,100.0f))
		{
			return;
		}

		Vector3 SpawnPos = new Vector3(Selec[Select],StartPos.y,Random.Range(lastZpos, zPos));

		create = Instantiate(PowerupList[RandomPu],SpawnPos,Quaternion.identity) as GameObject;

		create.name = "PowerUp";
		create.SetActive(true);
		


		CurrentPus.Enqueue(create);
	}

	void RecycleObjects()
	{
	}
}
