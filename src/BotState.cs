/// <summary>
/// Creature states. BotController casts its state ints to this type and sends the name to the
/// Animator, so the values must match its constants.
/// </summary>
public enum BotState {
	Idle = 0,
	Run = 1,
	Walk = 2,
	Attack = 7,
	GetHit = 8,
	Die = 9
}
