/*
 * Fills a scrollable detail view from one ability. It picks the language and gender variant of
 * each text and falls back to the default variant when that one is empty. It then puts the
 * character name and level into placeholders and shows the token block only when the ability has a
 * token. After filling, it resets the scroll position and starts a coroutine that resizes the
 * content at frame end. Enter, keypad Enter, Escape or a click close the view by calling
 * BatProfiler.DisplayAbility with null.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AbilityDisplayPanel : MonoBehaviour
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

	public void SetAbility(AbilityData ability, string level = "", string character = "", Gender gender = Gender.Default)
	{
		image.sprite = ability.sprite;
		title.text = ability.names[ApplicationManager.instance.language] + " " + level;

		// The gender enum value indexes description variants directly. Condition and effect
		// variants use a shifted index for values above 6, so value 7 reads entry 4 and value 9
		// reads entry 6.
		int baseGenderIndex = (int) gender;

		description.text = ability.descriptions[ApplicationManager.instance.language].texts[baseGenderIndex];
		timing.text = ability.timmings[ApplicationManager.instance.language];

		if (baseGenderIndex > 6)
		{
			baseGenderIndex -= 3;
		}

		condition.text = ability.conditions[ApplicationManager.instance.language].texts[baseGenderIndex];
		effect.text = ability.effects[ApplicationManager.instance.language].texts[baseGenderIndex];

		// An empty variant for this gender falls back to the default text at index 0. This runs
		// before the name replacement, so a fallback text gets the name too.
		if (description.text == "")
		{
			description.text = ability.descriptions[ApplicationManager.instance.language].texts[0];
		}
		if (condition.text == "")
		{
			condition.text = ability.conditions[ApplicationManager.instance.language].texts[0];
		}
		if (effect.text == "")
		{
			effect.text = ability.effects[ApplicationManager.instance.language].texts[0];
		}

		string[] placeholders = { "[possessor]", "[possesseur]", "[poseedor]", "[Anwender]" };
		// Placeholder tokens are indexed by language, so language 2 replaces the third token. For
		// language 4 or higher no name substitution happens.
		if (character != "" && ApplicationManager.instance.language < placeholders.Length)
		{
			description.text = description.text.Replace(placeholders[ApplicationManager.instance.language], character);
			condition.text = condition.text.Replace(placeholders[ApplicationManager.instance.language], character);
			effect.text = effect.text.Replace(placeholders[ApplicationManager.instance.language], character);
		}

		if (level != "")
		{
			description.text = description.text.Replace("[X]", level);
			condition.text = condition.text.Replace("[X]", level);
			effect.text = effect.text.Replace("[X]", level);
		}

		// All three token objects share one visibility, and UpdateContentSize reads it back to
		// decide whether to add token height.
		tokenImage.SetActive(ability.token != null);
		tokenTitle.SetActive(ability.token != null);
		tokenText.SetActive(ability.token != null);

		if (ability.token != null)
		{
			tokenImage.GetComponent<Image>().sprite = ability.token.sprite;
			tokenTitle.GetComponent<Text>().text = ability.token.names[ApplicationManager.instance.language];
			tokenText.GetComponent<Text>().text = ability.token.descriptions[ApplicationManager.instance.language];
			if (level != "")
			{
				tokenText.GetComponent<Text>().text = tokenText.GetComponent<Text>().text.Replace("[X]", level);
			}
		}

		gameObject.BroadcastMessage("UpdateLanguage");

		// Resets the scroll offset so each ability opens at its top.
		contentTransform.anchoredPosition = Vector2.zero;
		StartCoroutine("UpdateContentSize");
	}

	private IEnumerator UpdateContentSize()
	{
		// Waiting until the end of the frame lets this frame's changes to the text rectangles
		// finish before their heights are read.
		yield return new WaitForEndOfFrame();

		// Height is a fixed 100 plus each text's height, plus 70 for the token image and the token
		// text's own height. Texts of 40, 20, 30 and 50 with no token give 240.
		float height = 100f;
		height += description.GetComponent<RectTransform>().sizeDelta.y;
		height += timing.GetComponent<RectTransform>().sizeDelta.y;
		height += condition.GetComponent<RectTransform>().sizeDelta.y;
		height += effect.GetComponent<RectTransform>().sizeDelta.y;
		if (tokenImage.activeSelf)
		{
			height += 70f;
		}
		if (tokenText.activeSelf)
		{
			height += (tokenText.transform as RectTransform).sizeDelta.y;
		}

		contentTransform.sizeDelta = new Vector2(0f, height);
	}

	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Escape))
		{
			BatProfiler.instance.DisplayAbility(null, "", "", Gender.Default);
		}
	}

	public void OnClick()
	{
		BatProfiler.instance.DisplayAbility(null, "", "", Gender.Default);
	}
}
