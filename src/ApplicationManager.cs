/*
 * Publishes a static instance, sets a windowed 480 by 800 resolution and loads the saved language
 * index.
 */
using UnityEngine;

public class ApplicationManager : MonoBehaviour
{
	public static ApplicationManager instance;
	public int language;

	void Awake()
	{
		instance = this;

		Screen.SetResolution(480, 800, FullScreenMode.Windowed);
		language = PlayerPrefs.GetInt("Language");
	}
}
