/*
 * Shows the texts entry for a language index on the sibling Text, taken from ApplicationManager or
 * passed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalisedText : MonoBehaviour
{
    public string[] texts;

    public void UpdateLanguage()
    {
        GetComponent<Text>().text = texts[ApplicationManager.instance.language];
    }

    public void SetLanguage(int language)
    {
        GetComponent<Text>().text = texts[language];
    }
}
