/*
 * Shows a sprite, title and text in a scrolling panel, fills in a level and a character name, and
 * sizes the content to the text at frame end. Closing goes through BatProfiler.DisplayText with
 * null and empty strings.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextDisplayPanel : MonoBehaviour
{
    public RectTransform contentTransform;
    public Image image;
    public Text title;
    public Text description;
    public Text timing;
    public Text condition;
    public Text effect;

    public GameObject tokenImage;
    public GameObject tokenTitle;
    public GameObject tokenText;

    public void SetText(Sprite sprite, string name, string text, string level = "", string character = "")
    {
        image.sprite = sprite;
        title.text = name;
        description.text = text;
        // [X] becomes the level, and only the [possesseur] placeholder takes the name. An empty
        // level or name leaves its placeholder as it is.
        if (level != "")
        {
            description.text = description.text.Replace("[X]", level);
        }
        if (character != "")
        {
            description.text = description.text.Replace("[possesseur]", character);
        }
        contentTransform.anchoredPosition = Vector2.zero;
        StartCoroutine("UpdateContentSize");
    }

    IEnumerator UpdateContentSize()
    {
        yield return new WaitForEndOfFrame();
        // Only the description height counts toward the content size.
        contentTransform.sizeDelta = new Vector2(0, description.GetComponent<RectTransform>().sizeDelta.y);
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Escape))
        {
            BatProfiler.instance.DisplayText(null, "", "", "", "");
        }
    }

    public void OnClick()
    {
        BatProfiler.instance.DisplayText(null, "", "", "", "");
    }
}
