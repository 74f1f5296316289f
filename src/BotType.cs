/// <summary>
/// Kind of creature; the values match BotController's type constants, and humans come last.
/// </summary>
public enum BotType {
	Rat = 1,
	Rabbit = 2,
	Alcatraz = 3,
	Stag = 4,
	Magpie = 5,
	Raven = 6,
	Spider = 7,
	Bee = 8,
	Beatle = 9,
	Ant = 10,
	Human = 11
}
