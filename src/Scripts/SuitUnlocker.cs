/// <summary>
/// A suit's saved lock flag (1 unlocked, 0 locked) and its locked and unlocked names.
/// </summary>
public class SuitUnlocker {
	public int isUnlocked;
	public string suitLocked,
	suitUnlocked;
}
