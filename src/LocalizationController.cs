/// <summary>
/// The language of the game's texts (see GameObjectTranslator). The strings shipped are English.
/// </summary>
public class LocalizationController : Singleton<LocalizationController>
{
	public enum LANGUAGE
	{
		ES = 0,
		EN = 1
	}

	public LANGUAGE GetCurrentLang()
	{
		return LANGUAGE.EN;
	}

	// GameObjectTranslator reads the texts on first use, so they are always ready.
	public bool GetIsReady()
	{
		return true;
	}
}
