/// <summary>
/// Flip counts and air time written by Game_LM's checkAirTime and read by the level handlers.
/// </summary>
[System.Serializable]
public class JumpStats {
	public int frontflips;
	public int backflips;
	public float airTime;
	public int score;
}
