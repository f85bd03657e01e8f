using UnityEngine;

public class Coins : MonoBehaviour {

	/// <summary>
	/// Static, so the count is shared by every coin and survives reloading a scene.
	/// </summary>
	static int PickedupCoins;

	//SonidoColectable//
	public AudioSource MySource;
	//FinSonidoColectable//

	// Use this for initialization
	void Start () {


	}
	
	// Update is called once per frame
	void Update () {
	
		// Every coin writes the same shared total each frame.
		GUIManager.SetCoins(PickedupCoins);


	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name == "Corredor")
		{


			//sonido colectable//
			MySource.Play();
			//FinSonidoColectable//

			gameObject.transform.GetChild(0).gameObject.SetActive(false);//no 'destroy', solo se desactiva
			PickedupCoins+=1;
		}
	}
}
