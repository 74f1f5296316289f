/// <summary>
/// How the bee moves: flying (Bird) or walking (Ground).
/// </summary>
public enum PlayerType {
	Bird,
	Ground
}
