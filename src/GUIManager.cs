using UnityEngine;

/// <summary>
/// Holds the last started instance in a static field so the static setters can reach its texts.
/// </summary>
public class GUIManager : MonoBehaviour {

	static GUIManager Myself;
	public GUIText DistanceRunned;
	public GUIText PickedupCoins;
	// Use this for initialization
	void Start () {

		Myself = this;

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//function show distance

	public static void SetScore(float Distance)
	{
		// Throws if called before Start has run, because Myself is still null then.
		Myself.DistanceRunned.text = Distance.ToString("f0");
	}
	public static void SetCoins(int Coins)
	{
		Myself.PickedupCoins.text = Coins.ToString("f0");
	}
}
