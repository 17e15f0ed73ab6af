/*
 * Keeps the key-to-text table for the current language and fills it from a server download, a
 * cached file, or the bundled English resource. The language code and a version number for each
 * language live in PlayerPrefs. InitLanguage asks the server for the current language's version;
 * when it differs from the stored one, it downloads, parses and caches the file under
 * persistentDataPath as code.txt, and otherwise it loads the cached file. When no cached file
 * exists, the code falls back to English. Translate gives text only after isInitialized is set,
 * and ReloadUI pushes the current table to every UI_Translator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


public static class TranslationsManager {

	public static bool isInitialized = false;
	static Dictionary<string, string> translations;


	//------------------------------------------- CONFIG
	static string defaultFileLocation = "Translations/en";
	static string serverVersionURL = "https://games.example/dronewars/language_version.php";
	static string serverLanguagesLocation = "https://games.example/dronewars/translations/";
	static char delimiter = '|';
	static string defaultLanguadeCode = "en";
	public static Dictionary<string, string> allLanguages = new Dictionary<string, string>
	{
		{ "en", "English" },
		{ "fr", "Français" },
		{ "es", "Español" },
		{ "gr", "Deutsch" },
		{ "nl", "Nederlands" },
		{ "fi", "Suomi" },
		{ "no" , "Norsk"},
		{ "it" , "italiano"},
		{ "ru" , "Русский"},
		{ "bg" , "Български"},
		{ "pr" , "português" },
		{ "ja" , "日本語" },
		{ "ko" , "한국어" },
		{ "po" , "polski" },
		{ "zh" , "中文" },
		{ "ota" , "Türkçe" }
	};
	//--------------------------------------------


	public static string LanguageCode {
		set{
			PlayerPrefs.SetString("Language", value);
		}
		get{
			return PlayerPrefs.GetString ("Language", defaultLanguadeCode);
		}
	}

	public static string Language {
		get{ return allLanguages[LanguageCode]; }
	}

	public static int LanguageVersion {
		set{
			// Stored per language, for example LanguageVersion_fr; a language that has never been
			// downloaded reads 0.
			PlayerPrefs.SetInt (string.Format ("LanguageVersion_{0}", LanguageCode), value);
		}
		get{
			return PlayerPrefs.GetInt (string.Format ("LanguageVersion_{0}", LanguageCode), 0);
		}
	}

	//Translate a string to the language currently set in the game
	public static string Translate(string key)
	{
		// Until initialization finishes, this returns an empty string, and UI_Translator then
		// leaves its text unchanged; after that, a missing key comes back as the key itself.
		if (!isInitialized)
			return string.Empty;

		if (translations == null || !translations.ContainsKey (key)) {
			Debug.Log ("translations is null or key does not exist : " + key);
			return key;
		}
		return translations [key];
	}

	//Make changes of language appear
	public static void ReloadUI()
	{
		// FindObjectsOfTypeAll also finds inactive objects, so hidden panels are translated again
		// too.
		UI_Translator[] allTranslatables = Resources.FindObjectsOfTypeAll<UI_Translator>();
		for (int i = 0; i < allTranslatables.Length; i++) 
		{
			allTranslatables [i].Start ();
		}
	}



	//Load language data (e.g. from the en.txt file)
	public static void LoadLanguageData(string langData)
	{

		// Each line has the form key|translation; the split drops empty lines, so the index i in
		// the log messages counts only non-empty lines.
		string[] lines = langData.Split(new string[]{"\r\n", "\n\r", "\n"}, System.StringSplitOptions.RemoveEmptyEntries);
		translations = new Dictionary<string, string>();

		for (int i = 0; i < lines.Length; i++) {

			if (string.IsNullOrEmpty (lines [i]))
				continue;
			// Lines that start with # and end with the delimiter are comments.
			if (lines[i].StartsWith("#") && lines[i].EndsWith(delimiter.ToString()))
				continue;

			string[] parts = lines [i].Split (delimiter);

			string key = parts [0];
			// Only the first two fields are used, so a|b|c gives key a and text b; a line with no
			// delimiter gets an empty translation and is skipped below.
			string translation = parts.Length > 1 ? parts [1] : string.Empty;

			if (string.IsNullOrEmpty (key)) {
				Debug.Log (string.Format ("Key is empty at line {0} of Language {1}", i, LanguageCode));
				continue;
			}
			if (string.IsNullOrEmpty (translation)) {
				Debug.Log (string.Format ("Translation is empty at line {0} of Language {1}", i, LanguageCode));
				continue;
			}

			// When a key repeats, the first line that has it wins.
			if (!translations.ContainsKey (key))
				translations.Add (key, translation);

		}
	}

	public static void LoadLanguageViaCode(string code)
	{
		string langData = string.Empty;
		string path = string.Format("{0}/{1}.txt", Application.persistentDataPath, code);
		if (HasDownloadedLanguage (code)) {
			Debug.Log ("HasDownloadedLanguage");
			langData = File.ReadAllText (path);
		} 
		else {
			Debug.Log ("Load from resources");
			// With no downloaded file for the code, the stored preference is reset to en and the
			// bundled English text is loaded instead.
			LanguageCode = defaultLanguadeCode;
			langData = Resources.Load<TextAsset> (defaultFileLocation).text;
		}
		LoadLanguageData (langData);	
	}


	public static bool HasDownloadedLanguage(string langCode)
	{
		string path = string.Format("{0}/{1}.txt", Application.persistentDataPath, langCode);

		return File.Exists (path);
	}
	public static void SaveLanguageData(string langData, string languageCode)
	{
		string path = string.Format("{0}/{1}.txt", Application.persistentDataPath, languageCode);

		File.WriteAllText (path, langData);
	}
	public static void LoadDefaultLanguage()
	{
		Debug.Log ("Loadign default lang");
		LanguageCode = defaultLanguadeCode;

		LoadLanguageViaCode(defaultLanguadeCode);
	}
	public static void LoadCurrentLanguage()
	{
		LoadLanguageViaCode(LanguageCode);
	}
	//Choose the language based on the most recent player setting
	//Will attempt to fetch language pack from server
	public static IEnumerator InitLanguage()
	{
		WWWForm form = new WWWForm ();
		form.AddField ("language", TranslationsManager.LanguageCode);
		WWW www = new WWW (serverVersionURL, form);
		yield return www;
		if (www.error != null) {
			//Keeps the chosen language from its downloaded file, or falls back to ENGLISH
			Debug.Log ("Lang version returned error");
			LoadCurrentLanguage();
		} else {
			int serverVersion = int.Parse (www.text);

			// A language that has never been fetched has version 0, so it is downloaded whenever
			// the server reports any other number.
			if (serverVersion != LanguageVersion) {
				
				string languageURL = string.Format ("{0}{1}.txt", serverLanguagesLocation, LanguageCode);
				www = new WWW (languageURL);
				Debug.Log ("Downoading new version : " + string.Format ("{0}{1}.txt", serverLanguagesLocation, LanguageCode));
				yield return www;
				if (www.error != null) {
					Debug.Log (string.Format("Downloading Lang {0} returned error", LanguageCode));
					LoadCurrentLanguage();
				} else {
					// The version is stored only after a successful download, so a failed download
					// is tried again the next time InitLanguage runs.
					LanguageVersion = serverVersion;
					LoadLanguageData (www.text);
					SaveLanguageData (www.text, LanguageCode);
				}
			} else {

				Debug.Log ("LoadCurrentLanguage");
				LoadCurrentLanguage ();

			}
		}

		// Set after the success path and after each fallback load, so Translate starts returning
		// text.
		isInitialized = true;
	}
	//For easy debugging of the EN language
	public static void LoadLocalENLanguage()
	{
		LanguageCode = defaultLanguadeCode;
		LoadLanguageData (Resources.Load<TextAsset> (defaultFileLocation).text);
		isInitialized = true;
	}
	public static bool isValidLanguageCode(string code)
	{
		return allLanguages.ContainsKey (code);
	}
}
