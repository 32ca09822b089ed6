/*
 * Looks up localized phrases by key from a "languages" CSV text resource, which is parsed into a
 * map from language name to a key→text table. The language is Russian when the system language is
 * Russian and English otherwise. The phrase table is static and shared. It is filled by the
 * singleton's Awake, or lazily by Get and Keys when still empty. Refresh reloads it after the
 * language changes.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Localizator : Singleton<Localizator>
{
    private static Dictionary<string, string> phrases = new Dictionary<string, string>();
    private static SystemLanguage currentLanguage;

    public static string[] Keys
    {
        get
        {
            CheckDictionary();
            return phrases.Keys.ToArray();
        }
    }

    private void Awake()
    {
        InitDictionary();
    }

    private static void CheckDictionary()
    {
        // The emptiness test also means a language table with zero entries is reloaded on every
        // call.
        if (phrases.Count == 0)
        {
            InitDictionary();
        }
    }

    private static void InitDictionary()
    {
        phrases.Clear();
        SystemLanguage sys = Application.systemLanguage;
        switch (sys)
        {
            case SystemLanguage.Russian:
                currentLanguage = SystemLanguage.Russian;
                break;
            default:
                currentLanguage = SystemLanguage.English;
                break;
        }

        var loadedDictionary = LoadDictionary();
        // Tables are keyed by enum name, such as "Russian" or "English". A missing column makes
        // the indexer throw KeyNotFoundException, and a null result from LoadDictionary throws
        // when indexed.
        phrases = loadedDictionary[currentLanguage.ToString()];
    }

	private static Dictionary<string, Dictionary<string, string>> LoadDictionary()
	{
		TextAsset  dataAsset = Resources.Load<TextAsset>("languages");
		if (dataAsset == null || string.IsNullOrEmpty(dataAsset.text))
		{
			Debug.LogError("LOCALIZATION: File not found! ");
		    return null;
		}

	    Dictionary<string, Dictionary<string, string>> result = null;
        CSVParser parser = new CSVParser(); 
		// Returns whatever the callback assigned, or null if Parse did not invoke it before
		// returning.
		parser.Parse(dataAsset.text, (s) => result = s);
	    return result;
	}

    public static string Get(string index)
    {
        CheckDictionary();
        if (!phrases.ContainsKey(index))
        {
            // An unknown key is returned unchanged, so an untranslated label shows its key.
            return index;
        }
        return phrases[index];
    }

    // Call when you want to change settings. For example switch language.
    public static void Refresh()
    {
        InitDictionary();
    }
}
