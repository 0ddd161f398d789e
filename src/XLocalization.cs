/// <summary>
/// The keys are the game's English texts, and English is the one language that the files hold, so
/// Get returns the key.
/// </summary>
public static class XLocalization {

	public static string Get(string key)
	{
		return key;
	}
}
