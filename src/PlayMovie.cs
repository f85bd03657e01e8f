using UnityEngine;

/// <summary>
/// Plays the intro movie and opens the menu when it stops.
/// </summary>
public class PlayMovie : MonoBehaviour {

	public MovieTexture Myself;

	// Use this for initialization
	void Start () 
	{
		Myself.Play();
	}
	
	// Update is called once per frame
	void Update () {
		if(!Myself.isPlaying)
		{
			Application.LoadLevel("Menu");
		}
	}
}
