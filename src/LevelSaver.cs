/*
 * On start, records the loaded level's name through SaveData.
 */
using UnityEngine;

public class LevelSaver : MonoBehaviour
{
	void Start()
	{
		SaveData.SaveLevel(Application.loadedLevelName);
	}
}
