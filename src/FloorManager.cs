using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Keeps three floor pools, one for each mood (0, 1, 2), places the next floor piece and swaps the
/// music when the mood changes.
/// </summary>
public class FloorManager : MonoBehaviour {


	//sonido estado de animo//
	public AudioSource MySource;
	/// <summary>
	/// Indexes 0 to 2 are the loops for each mood and index 3 is the clip played as a mood changes.
	/// </summary>
	public AudioClip[] MyClips;
	//fin sonido estado de animo//

	public GameObject Feliz;
	public GameObject Triste;
	public GameObject Enojada;

	
	public List<GameObject> MoodChangers = new List<GameObject>();
	
	/// <summary>
	/// Read by CoinsManager and EnemiesSpawner as a list index, so it must stay from 0 to 2.
	/// </summary>
	public int EstadoDeAnimo;

	private BoxCollider Box;

	public int nObjects;
	public Vector3 StartPos;
	private Vector3 NextPos;

	private Queue<GameObject> Feliz_objectQueue;
	private Queue<GameObject> Triste_objectQueue;
	private Queue<GameObject> Enojada_objectQueue;

	private GameObject Actual_Space;

	public float TiempoParaSpawnDeAnimo;
	private int MoodChangerToCreate; //ESTADO DE ANIMO QUE SE VA A CREAR EN LA MONEDA DANDOLA UN CAMBIO DE ESTADO DE ANIMO
	public PowerUpManager pu;

	void Start () 
	{

		MoodChangerToCreate = 0;
		EstadoDeAnimo = Random.Range(0,3);//INICIA DE MANERA RANDOM CON UN ESTADO DE ANIMO
		// The first mood changer comes within 10 seconds, and later ones every 10 to 29 seconds.
		TiempoParaSpawnDeAnimo = Random.Range (0,10);

		Feliz_objectQueue = new Queue<GameObject>(nObjects);
		Triste_objectQueue = new Queue<GameObject>(nObjects);
		Enojada_objectQueue  = new Queue<GameObject>(nObjects);

		for(int i = 0; i < nObjects; ++i)
		{
			// Pooled pieces wait far off to the side until they are placed.
			Feliz_objectQueue.Enqueue(Instantiate(Feliz, new Vector3(-1000,0,0), Quaternion.identity) as GameObject);
	
		}

		for(int i = 0; i < nObjects; ++i)
		{

			Triste_objectQueue.Enqueue(Instantiate(Triste, new Vector3(-1000,0,0), Quaternion.identity) as GameObject);
			
		}

		for(int i = 0; i < nObjects; ++i)
		{

			Enojada_objectQueue.Enqueue(Instantiate(Enojada, new Vector3(-1000,0,0), Quaternion.identity) as GameObject);
			
		}

		// Places two floor pieces before the game begins.
		RecycleObjects();
		RecycleObjects();

	}
	
	void Update()
	{	
		TiempoParaSpawnDeAnimo -= Time.deltaTime;
		if(TiempoParaSpawnDeAnimo <= 0.0f)
		{
			// Picks from 0 to 2, so MoodChangers needs at least three entries.
			MoodChangerToCreate = Random.Range(0,3);
			TiempoParaSpawnDeAnimo = Random.Range (10,30);
			
			//INSTANCIANDO NUEVO ESTADO DE ANIMO
			Vector3 SpawnPos = new Vector3(PlayerMovement.PlayerPosition.x,PlayerMovement.PlayerPosition.y,PlayerMovement.PlayerPosition.z + 15.0f);
			GameObject create = Instantiate( MoodChangers[MoodChangerToCreate],SpawnPos,Quaternion.identity) as GameObject;

			
			// Named "PowerUp" and put in the power-up queue so it is destroyed the same way once
			// passed.
			create.name = "PowerUp";
			PowerUpManager.CurrentPus.Enqueue(create);
		}
	}


	//FUNCIONES PARA HACER EL AUDIO LOOP --> EL NUMERO DE FUNCION ES EL # QUE HACE REFERENCIA AL ESTADO DE ANIMO QUE DEBE DE REPRODUCIR
	IEnumerator PlayLoopAudio0() {
		// Waits one second so the change clip can play before the mood loop starts.
		yield return new WaitForSeconds(1);
		MySource.clip = MyClips[0];
		MySource.Play();
	}

	IEnumerator PlayLoopAudio1() {
		yield return new WaitForSeconds(1);
		MySource.clip = MyClips[1];
		MySource.Play();
	}

	IEnumerator PlayLoopAudio2() {
		yield return new WaitForSeconds(1);
		MySource.clip = MyClips[2];
		MySource.Play();
	}

	
	/// <summary>
	/// Called by the trigger on each floor piece; places the next piece of the current mood and
	/// moves NextPos on by its collider depth.
	/// </summary>
	public void RecycleObjects()
	{
	//Activa el espacio actual del cubo en donde vaya el move.

		if(EstadoDeAnimo == 0)
		{

			GameObject MyObject = Feliz_objectQueue.Dequeue();
			MyObject.transform.position = NextPos;
			Box = MyObject.GetComponent<BoxCollider>();

			// The step is the collider size, not the scale, so colliders must match the piece's
			// length.
			NextPos.z += Box.size.z;
			pu.SpawnPowerUp(NextPos.z,MyObject.transform.position.z);
			Feliz_objectQueue.Enqueue(MyObject);
			Actual_Space = MyObject;
			
			//if no hay nada en el canal, activa el sonido correspondiente
			if(!MySource.isPlaying || MySource.clip != MyClips[0])
			{
				MySource.clip = MyClips[3];
				MySource.Play();
				StartCoroutine(PlayLoopAudio0());
			}
		}
		else if(EstadoDeAnimo == 1)
		{

			GameObject MyObject = Triste_objectQueue.Dequeue();
			MyObject.transform.position = NextPos;
			Box = MyObject.GetComponent<BoxCollider>();

			NextPos.z += Box.size.z;
			pu.SpawnPowerUp(NextPos.z,MyObject.transform.position.z);
			Triste_objectQueue.Enqueue(MyObject);
			Actual_Space = MyObject;

			//if no hay nada en el canal, activa el sonido correspondiente
			if(!MySource.isPlaying || MySource.clip != MyClips[1])
			{
				MySource.clip = MyClips[3];
				MySource.Play();
				StartCoroutine(PlayLoopAudio1());
			}
		}
		else if(EstadoDeAnimo == 2)
		{

			GameObject MyObject = Enojada_objectQueue.Dequeue();
			MyObject.transform.position = NextPos;
			Box = MyObject.GetComponent<BoxCollider>();

			NextPos.z += Box.size.z;
			pu.SpawnPowerUp(NextPos.z,MyObject.transform.position.z);
			Enojada_objectQueue.Enqueue(MyObject);
			Actual_Space = MyObject;

			//if no hay nada en el canal, activa el sonido correspondiente
			if(!MySource.isPlaying || MySource.clip != MyClips[2])
			{
				MySource.clip = MyClips[3];
				MySource.Play();
				StartCoroutine(PlayLoopAudio2());
			}
		}

	}

	/// <summary>
	/// Swaps the current piece for another from the same mood pool without moving NextPos on, and
	/// sends the old piece to x=1000.
	/// </summary>
	public void RefresSpace()//Posible respawn de monedas
	{
		if(EstadoDeAnimo == 0)
		{

			GameObject MyObject = Feliz_objectQueue.Dequeue();
			MyObject.transform.position = Actual_Space.transform.position;
			Actual_Space.transform.position = new Vector3(1000,0,0);

			Box = MyObject.GetComponent<BoxCollider>();

			pu.SpawnPowerUp(NextPos.z,MyObject.transform.position.z);
			Feliz_objectQueue.Enqueue(MyObject);
			Actual_Space = MyObject;

			//if no hay nada en el canal, activa el sonido correspondiente
			if(!MySource.isPlaying || MySource.clip != MyClips[0])
			{
				MySource.clip = MyClips[3];
				MySource.Play();
				StartCoroutine(PlayLoopAudio0());
			}
		}
		else if(EstadoDeAnimo == 1)
		{

			GameObject MyObject = Triste_objectQueue.Dequeue();
			MyObject.transform.position = Actual_Space.transform.position;
			Actual_Space.transform.position = new Vector3(1000,0,0);

			Box = MyObject.GetComponent<BoxCollider>();

			pu.SpawnPowerUp(NextPos.z,MyObject.transform.position.z);
			Triste_objectQueue.Enqueue(MyObject);
			Actual_Space = MyObject;

			//if no hay nada en el canal, activa el sonido correspondiente
			if(!MySource.isPlaying || MySource.clip != MyClips[1])
			{
				MySource.clip = MyClips[3];
				MySource.Play();
				StartCoroutine(PlayLoopAudio1());
			}
		}
		else if(EstadoDeAnimo == 2)
		{

			GameObject MyObject = Enojada_objectQueue.Dequeue();
			MyObject.transform.position = Actual_Space.transform.position;
			Actual_Space.transform.position = new Vector3(1000,0,0);

			Box = MyObject.GetComponent<BoxCollider>();

			pu.SpawnPowerUp(NextPos.z,MyObject.transform.position.z);
			Enojada_objectQueue.Enqueue(MyObject);
			Actual_Space = MyObject;

			//if no hay nada en el canal, activa el sonido correspondiente
			if(!MySource.isPlaying || MySource.clip != MyClips[2])
			{
				MySource.clip = MyClips[3];
				MySource.Play();
				StartCoroutine(PlayLoopAudio2());
			}
		}

	}





}
