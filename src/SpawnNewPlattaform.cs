/*
 * Any collider entering this trigger makes the Floor object's FloorManager place its next floor
 * piece.
 */
using UnityEngine;

public class SpawnNewPlattaform : MonoBehaviour {

	public FloorManager FM;
	// Use this for initialization
	void Start () 
	{
		FM = GameObject.Find("Floor").GetComponent<FloorManager>();
	}

	void OnTriggerEnter(Collider other)
	{
		FM.RecycleObjects();
	}
}
