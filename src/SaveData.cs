using UnityEngine;

/// <summary>
/// Settings and unlocked levels, kept in PlayerPrefs so they last between sessions. Each setting is
/// kept within the range its slider shows.
/// </summary>
public class SaveData
{
	// Level slots 0..4; slot 0 is the scene that Play loads.
	static string[] levels = { "Floor_00", "Floor_01", "Floor_02", "Floor_03", "Floor_04" };
	
	public static float musicLevel
	{
		get { return PlayerPrefs.GetFloat("MusicLevel", 1); }
		set { PlayerPrefs.SetFloat("MusicLevel", Mathf.Clamp(value, 0, 1)); }
	}
	
	public static float sfxLevel
	{
		get { return PlayerPrefs.GetFloat("SfxLevel", 1); }
		set { PlayerPrefs.SetFloat("SfxLevel", Mathf.Clamp(value, 0, 1)); }
	}
	
	public static float turnSensitivity
	{
		get { return PlayerPrefs.GetFloat("TurnSensitivity", 1); }
		set { PlayerPrefs.SetFloat("TurnSensitivity", Mathf.Clamp(value, .2f, 1.2f)); }
	}
	
	public static void SaveLevel(string levelName)
	{
		PlayerPrefs.SetInt(levelName, 1);
	}
	
	public static string GetLevel(int slot)
	{
		return levels[slot];
	}
	
	public static bool GetUnlocked(int slot)
	{
		if(slot >= levels.Length)
		{
			return false;
		}
		return slot == 0 || PlayerPrefs.GetInt(levels[slot], 0) == 1;
	}
	
	public static void ResetSavedLevels()
	{
		for(int i = 1; i < levels.Length; i++)
		{
			PlayerPrefs.SetInt(levels[i], 0);
		}
	}
}
