using UnityEngine;

/// <summary>
/// Pushes the runner forward along z, limits its speed and applies the power-ups.
/// </summary>
public class PlayerMovement : MonoBehaviour {

	// Use this for initialization

	public static float DistanceTraveled;

	public float Acceleration;//ACELERACION ORIGINAL DE CORRIDOR

	public bool bCollide = false;

	private bool bActiveTimer = false;//ACTIVO CUANDO YA SE RECOLECTO EL POWERUP, CUENTA EL TIEMPO PARA EL EXTRA VELOCITY
	private bool bInmunity = false;//ES PARA SABER SI YA ESTA EN INMUNIDAD O NO
	private bool bLevelKiller = false;
	private float PushTimer = 3.0f;


	private int nCoinsCounter;

	public FloorManager FM;

	static int AcumulatedSpeedUp;//SPEED QUE SE VA A AUMENTAR POR EL POWER UP / TIEMPO QUE ESTARA EL SPEED
	static float AccumulatedInmunityTime;//TIEMPO QUE DURARA LA INMUNIDAD

	public Vector3 BoostPowerUp;//QUANTO SE AUMENTARA LA VELOCIDAD
	
	public static Vector3 PlayerPosition;




	/// <summary>
	/// Lane index from 0 to 2, starting in the middle; each lane step is 1.4 units sideways.
	/// </summary>
	private int ITPosiciones = 1;


	private float MaxVel;

	void Start () 
	{
		AccumulatedInmunityTime = 5.0f;
		nCoinsCounter = 0;



		//ACOMODO DE NUEVOS SETTINGS
		MaxVel = 30.0f;

	}
	
	// Update is called once per frame
	void Update () 
	{


		// Reloads the menu once a kill item was taken while not immune.
		if(bLevelKiller && !bInmunity)
		{
			Application.LoadLevel("Menu");
		}
		else if(bLevelKiller && bInmunity)
		{
			bLevelKiller = false;
		}

		//ej utilizar teclas izq y derecho para posiciones

		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			if(ITPosiciones > 0)
			{
				ITPosiciones--;
				transform.position -= new Vector3(1.4f,0,0);
			}
		}
		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			if(ITPosiciones < 2)
			{
				ITPosiciones++;
				transform.position += new Vector3(1.4f,0,0);
			}
		}

			
		PlayerPosition = transform.position;

		//Limite de velocidad//
		Vector3 check;
		check = transform.rigidbody.velocity;
		// Only forward speed is clamped, to MaxVel; sideways and vertical speed stay as they are.
		if(check.z >= MaxVel)
		{

			check.z = MaxVel;
			check.x = transform.rigidbody.velocity.x;
			check.y = transform.rigidbody.velocity.y;
			transform.rigidbody.velocity = check;
		}

		//ESTA PARTE ES DEL POWERUP SPEED UP
		if(AcumulatedSpeedUp > 0)//SI ES QUE EL SPEED ES MAYOR QUE 0
		{		
				// Each speed-up item taken adds one to Acceleration, one frame at a time.
				Acceleration +=1;
				AcumulatedSpeedUp -= 1;
		}



		// Other managers read this static value to decide when to recycle, so it must be set every
		// frame.
		DistanceTraveled = transform.localPosition.z;

		GUIManager.SetScore(DistanceTraveled);



		if(bActiveTimer)
		{
			PushTimer -= Time.deltaTime;//SE REDUCE EL TIMER DEL POWERUP SPEED UP(HASTA QUE LLEGUE A	0)
			if(PushTimer <= 0.0f)
			{

				// Sets the acceleration back to a fixed 5 rather than the value the runner started
				// with.
				Acceleration = 5.0f;//REGRESAR AL SPEED ORIGINAL
				bActiveTimer = false;//REGRESA EL BOOL EN POSICION DE FALSO PORQUE YA ACABO EL SPEED UP
				PushTimer = 3.0f;//RESTAURA EL TIEMPO DEL SPEED UP PARA CUANDO SAQUE OTRO SPEED UP
			}
		}



				if(bInmunity)//SI EL BOOL ES VERDADERO (QUIERE DECIR QUE ESTOY EN INMUNIDAD)
				{
						// Immunity lasts 5 seconds, then the timer is reset to 5 for the next
						// time.
						AccumulatedInmunityTime -= Time.deltaTime;//ACUMULA EL TIEMPO DE INMUNIDAD PARA SABER EN QUE MOMENTO TERMINA EL POWER UP DE INMUNIDAD

						if(AccumulatedInmunityTime <= 0.0f)//SI YA LLEGO A 0 QUIERE DECIR QUE SE ACABO LA INMUNIDAD
						{
						AccumulatedInmunityTime = 5.0f;
						bInmunity = false;//BOOL REGRESADO EN POSICION DE FALSO 
						}
				}


 	}//END UPDATE



	void FixedUpdate()
	{
				// Force is added in FixedUpdate so that it keeps pace with the physics steps.
				rigidbody.AddForce(0,0,Acceleration,ForceMode.Acceleration);

		if(bCollide)
		{
		}

	}




	public void AddPowerUp(int TypeOf)
	{
		switch(TypeOf)
		{
			case 0://EXTRA DISTANCE
				// Each extra-distance item raises the speed limit by 1 unit per second.
				MaxVel += 1;
				break;

			case 1://SPEED UP
				AcumulatedSpeedUp +=1;
				bActiveTimer = true;
				break;

			case 2://INNMUNITY
				bInmunity = true;
				break;

			case 3://MORE COINS POINTS
				nCoinsCounter +=1;
				break;

			case 4://KILLHIM
				// Being immune blocks the kill item and all mood changes.
				if(!bInmunity)
				{
					bLevelKiller = true;
				}
			
				break;

			//NUEVOS CASES PARA CAMBIAR DE ESTADO DE ANIMOOOO 
			case 5://CAMBIO A ENOJADA
				if(!bInmunity)
				{
					FM.EstadoDeAnimo = 2;
				}
				break;

			case 6://TRISTEEE
				if(!bInmunity)
				{
					FM.EstadoDeAnimo = 1;
				}
				break;

			case 7:
				if(!bInmunity)
				{
					FM.EstadoDeAnimo = 0;
				}
				break;

				default :
				Debug.Log("No Power Up defined found");
		break;
		}
	}

}
