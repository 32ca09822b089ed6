using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The 60 career levels, read once from the "levels" resource: the goal of each level and the item
/// it unlocks, with the localization keys of the unlocked pop-up for every world.
/// </summary>
public static class LevelsParser
{
	/// <summary>
	/// One level. levelUnlockedItem is 0 when nothing unlocks, else a 1-based index into the world's
	/// unlocked sprites (1..14 the ingredients, 15..18 the side foods).
	/// </summary>
	[Serializable]
	public class LevelStruct
	{
		public int levelGoal;
		public int levelUnlockedItem;
		public string levelUnlockedTitleWorld1;
		public string levelUnlockedMessageWorld1;
		public string levelUnlockedTitleWorld2;
		public string levelUnlockedMessageWorld2;
		public string levelUnlockedTitleWorld3;
		public string levelUnlockedMessageWorld3;
	}

	[Serializable]
	private class LevelsData
	{
		public List<LevelStruct> levels;
	}

	private static List<LevelStruct> m_levels;

	/// <summary>
	/// Indexed from 0, so level 1 is entry 0.
	/// </summary>
	public static List<LevelStruct> ListOfLevels
	{
		get
		{
			if (m_levels == null)
			{
				m_levels = JsonUtility.FromJson<LevelsData>(Resources.Load<TextAsset>("levels").text).levels;
			}
			return m_levels;
		}
	}
}
