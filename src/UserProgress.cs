/*
 * Holds player save data and stores it. GameLevel and GameWorld keep stars and state for 60 levels
 * per world. UserProgress holds coins, settings, reward times, purchase counters and worlds.
 * UserProfileUtils writes any such object to PlayerPrefs as XML text under a key and reads it
 * back. When the key is missing, it returns a fresh default object instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

using System.Xml.Serialization;
using System.IO;

[Serializable]
public class GameLevel
{
    [SerializeField]
    int m_stars;
    /// <summary>
    /// Clamps to the range 0 to 3: setting 5 stores 3, and setting -1 stores 0. XmlSerializer skips
    /// the private field and writes this public property, so loaded values also pass through the
    /// clamp.
    /// </summary>
    public int Stars { get { return m_stars; } set { m_stars = value; if (m_stars < 0) { m_stars = 0; } if (m_stars > 3) { m_stars = 3; } } }
    public eLevelState State;
}

[Serializable]
public class GameWorld
{
    public eWorldType World;
    public GameLevel[] Levels;
    public GameWorld()
    {
        Levels = new GameLevel[60];
        for (int i = 0; i < 60; i++)
        {
            Levels[i] = new GameLevel();
        }
        // Only the first level starts opened. The others keep the enum's default state.
        Levels[0].State = eLevelState.OPENED;
    }

    /// <summary>
    /// The sum over all levels, which can be at most 60 × 3 = 180.
    /// </summary>
    public int GetStars()
    {
        int stars = 0;
        for (int i = 0; i < Levels.Length; i++)
        {
            stars += Levels[i].Stars;
        }
        return stars;
    }
}

public class UserProfileUtils
{
    public static void Save<T>(T data, String key) where T : class
    {

        // PlayerPrefs.Save writes to disk at once instead of waiting for the application to quit.
        PlayerPrefs.SetString(key, SerializeObject<T>(data));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns a new default T when the key is absent. If the stored XML does not parse,
    /// XmlSerializer throws rather than falling back.
    /// </summary>
    public static T Load<T>(String key) where T : class, new()
    {
        T data = null;
        if (PlayerPrefs.HasKey(key))
        {
            data = Deserialize<T>(PlayerPrefs.GetString(key));
        }
        else
        {
            data = new T();
        }
        return data;
    }

    static string SerializeObject<T>(T toSerialize)
    {
        XmlSerializer xmlSerializer = new XmlSerializer(toSerialize.GetType());

        using (StringWriter textWriter = new StringWriter())
        {
            xmlSerializer.Serialize(textWriter, toSerialize);
            return textWriter.ToString();
        }
    }

    static T Deserialize<T>(string toDeserialize)
    {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

        using (StringReader textReader = new StringReader(toDeserialize))
        {
            return (T)xmlSerializer.Deserialize(textReader);
        }
    }
}

[Serializable]
public class UserProgress
{
    public int AppStartedNumber;
    public int Coins;
    public bool TutorialPassed;

    //New Fields
    public string ChefChampionshipLastTime;
    public int ChefChampionshipVideoWatchedCount;
    public bool AlreadyRated;

    //Daily Prize Fields
    public int DailyRewardLevel;
    public string DailyRewardLastTime;

    //FreeCoins
    public string FreeCoinsRewardLastTime;

    public bool MusicOn;
    public bool SoundOn;

    //inApp
    public List<InAppCounter> InAppCounters;

    public UserProgress()
    {
        // Reward timestamps are stored as text. They start as DateTime.MinValue, formatted with
        // the current culture.
        ChefChampionshipLastTime = DateTime.MinValue.ToString();
        DailyRewardLastTime = DateTime.MinValue.ToString();
        FreeCoinsRewardLastTime = DateTime.MinValue.ToString();

        MusicOn = true;
        SoundOn = true;

        InAppCounters = new List<InAppCounter>();
        Worlds = new List<GameWorld>();
    }

    /// <summary>
    /// Public fields and the implicit parameterless constructor let XmlSerializer save and load
    /// counters.
    /// </summary>
    public class InAppCounter
    {
        public eInAppType InAppType;
        public int Count;
    }

    public List<GameWorld> Worlds;

    /// <summary>
    /// Starts at 0 for a fresh profile, because Worlds begins empty.
    /// </summary>
    public int GetAllStars()
    {
        int stars = 0;
        for (int i = 0; i < Worlds.Count; i++)
        {
            stars += Worlds[i].GetStars();
        }
        return stars;
    }

    /// <summary>
    /// Increments the counter whose type matches the purchase. If no counter matches, nothing is
    /// recorded, because no entry is added here.
    /// </summary>
    internal void SaveInApp(InAppManager.IAP iap)
    {
        var item = InAppCounters.Where(x => x.InAppType == iap.Type).FirstOrDefault();
        if (item != null)
        {
            item.Count++;
        }
    }
}
