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

	LANGUAGE currentLang = LANGUAGE.EN;
	bool isReady = false;

	void Awake()
	{
		// Reading one text loads the strings file.
		GameObjectTranslator.i18n("Word.Ok");
		isReady = true;
	}

	public LANGUAGE GetCurrentLang()
	{
		return currentLang;
	}

	public bool GetIsReady()
	{
		return isReady;
	}
}
