/*
 * Draws the main menu as a full-screen background with three centred 500-pixel-wide buttons: the
 * top one loads scene index 2, the middle one quits, and the bottom one loads the credits scene.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

	public Texture2D Background;

	public GUIStyle Creditos;
	public GUIStyle NewGame;
	public GUIStyle Salir;
	


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// On display
	void OnGUI()
	{
		// Drawn first so the buttons render over it.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Background);

		if(GUI.Button(new Rect(Screen.width / 2 - 250, 50, 500, 110),"" , NewGame))
			{
				Application.LoadLevel(2);
			}

		if(GUI.Button(new Rect(Screen.width / 2 - 250,Screen.height / 2 - 50, 500, 100)," " , Salir))
			{
				
			Application.Quit();
			}

		if(GUI.Button(new Rect(Screen.width / 2 -250, Screen.height - 160, 500, 110),"", Creditos))
			{
				Application.LoadLevel("Creditos2");
			}

		
	}
}
