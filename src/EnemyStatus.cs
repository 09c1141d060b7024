/// <summary>
/// An enemy's state, Alive or Die; Alive is the default value.
/// </summary>
public enum EnemyStatus {
	Alive,
	Die
}
