/// <summary>
/// Localization keys. KeyParser.GetKey turns a member into "Localization." + its name; menu labels
/// parse into a member once their whitespace is removed ("Reset Times" gives ResetTimes).
/// </summary>
public enum Key {
	none,
	DoNotTranslate,
	Play,
	UnlockFullGame,
	Music,
	Language,
	Credits,
	ResetTimes,
	Controls,
	Next,
	Restart,
	Levels,
	Completed,
	Uncompleted,
	BestTime
}
