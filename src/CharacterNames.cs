/// <summary>
/// The playable characters; the value is the index that sprite ids, PlayerStats keys and the
/// prefab arrays use.
/// </summary>
public enum CharacterNames
{
	Adolf,
	Kim,
	Abraham,
	Mahatma,
	Winston,
	Josif
}
