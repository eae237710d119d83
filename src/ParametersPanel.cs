/*
 * Runs the settings panel, whose language buttons and toggles are persisted in PlayerPrefs under
 * "Language" and under each toggle's object name. Initialize binds each language image to
 * ToggleLanguage with its index and loads the stored values. ToggleLanguage only changes the
 * pending language and relabels the panel. Exit either commits everything to PlayerPrefs and the
 * application, or restores the stored state; either way it then hides the panel. Return saves and
 * Escape cancels.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParametersPanel : MonoBehaviour
{
    public Image[] languages;
    public Toggle[] parameters;

    /// <summary>
    /// Pending language index; it can differ from the stored one between ToggleLanguage and Exit.
    /// </summary>
    private int currentLanguage = 0;
    public void Initialize()
    {
        currentLanguage = PlayerPrefs.GetInt("Language");
        for (int i = 0; i < languages.Length; ++i)
        {
            languages[i].GetComponent<ButtonGenericMessenger>().Set(gameObject, "ToggleLanguage", new int[] { i });
            // The selected language is drawn fully opaque and the others at half alpha.
            languages[i].color = currentLanguage == i ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.5f);
        }

        // A missing first toggle is read as no saved settings, so the scene defaults are written.
        if (!PlayerPrefs.HasKey(parameters[0].name))
        {
            for (int i = 0; i < parameters.Length; ++i)
            {
                PlayerPrefs.SetInt(parameters[i].name, parameters[i].isOn ? 1 : 0);
            }
        }
        for (int i = 0; i < parameters.Length; ++i)
        {
            parameters[i].isOn = PlayerPrefs.GetInt(parameters[i].name) > 0;
        }
    }

    /// <summary>
    /// Saving stores language and toggles, then rebuilds the scenario list so names use the new
    /// language; cancelling reloads stored values into the UI and relabels it.
    /// </summary>
    public void Exit(bool save)
    {
        if (save)
        {
            PlayerPrefs.SetInt("Language", currentLanguage);
            ApplicationManager.instance.language = currentLanguage;
            for (int i = 0; i < parameters.Length; ++i)
            {
                PlayerPrefs.SetInt(parameters[i].name, parameters[i].isOn ? 1 : 0);
            }
            BatProfiler.instance.scenarioSelector.Initialize();
            BatProfiler.instance.RefreshVersusParameters();
        }
        else
        {
            currentLanguage = PlayerPrefs.GetInt("Language");
            for (int i = 0; i < languages.Length; ++i)
            {
                languages[i].color = currentLanguage == i ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.5f);
            }
            // Relabels the panel back to the stored language, undoing any preview broadcast by
            // ToggleLanguage.
            gameObject.BroadcastMessage("SetLanguage", currentLanguage);
            for (int i = 0; i < parameters.Length; ++i)
            {
                parameters[i].isOn = PlayerPrefs.GetInt(parameters[i].name) > 0;
            }
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// parameters[0] is the index bound in Initialize. The old highlight is dimmed before
    /// currentLanguage is reassigned, so the dimming still uses the previous index.
    /// </summary>
    private void ToggleLanguage(int[] parameters)
    {
        languages[currentLanguage].color = new Color(1, 1, 1, 0.5f);
        languages[parameters[0]].color = new Color(1, 1, 1, 1);
        currentLanguage = parameters[0];
        gameObject.BroadcastMessage("SetLanguage", currentLanguage);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            Exit(true);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Exit(false);
        }
    }
}
