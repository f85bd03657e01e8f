using UnityEngine;

public class PowerUp : MonoBehaviour {

	public int PowerUpType;

	//SonidoCogePowerup//
	public AudioSource MySource;
	//FinSonidoCogePowerup//

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


	
		//Para animar los powerups//
		if(transform.animation!=null)
			{
				if(!transform.animation.isPlaying)
				{
					transform.animation.Play();
				}
			}
		else 
		{
			//Rota mientras estan en su lugar si no tienen animacion//
			transform.Rotate(0.0f,30.0f * Time.deltaTime,0.0f);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.transform.name == "Corredor")
		{

			//reproducir sonido de recolectar y de vida//
			other.gameObject.GetComponent<PlayerMovement>().AddPowerUp(PowerUpType);
			// Sound plays from its own object at this point, as this one is switched off on the next line.
			AudioSource.PlayClipAtPoint(MySource.clip, transform.position);
			//fin reproducir sonido de recolectar y de vida//

			gameObject.SetActive(false);
			
		}


	}
}
