/// <summary>
/// Static GameStart and GameOver events; each Trigger method raises its event only when a handler
/// is subscribed.
/// </summary>
public static class GameEventManager {

	public delegate void GameEvent();
	public static event GameEvent GameStart;
	public static event GameEvent GameOver;
	
	public static void TriggerGameStart()
	{
		if(GameStart != null)
			GameStart();
	}

	public static void TriggerGameOver()
	{
		if(GameOver != null)
			GameOver();
	}
}
