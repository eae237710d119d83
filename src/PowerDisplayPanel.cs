/*
 * Fills the panel for one power: image, title, gender-chosen description and effect with the
 * holder's name substituted, tokens, one button per ability, and the hacking marker. A coroutine
 * then resizes the scroll content at frame end. Ability buttons send their index to
 * OnSelectCurrentBossPowerAbility, which opens the ability through BatProfiler, and closing goes
 * through BatProfiler.DisplayPower(null).
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PowerDisplayPanel : MonoBehaviour
{
    public RectTransform contentTransform;
    public Image image;
    public Text title;
    public Text description;
    public Text effect;

    public GameObject[] tokenImages;
    public GameObject[] tokenTitles;
    public GameObject[] tokenTexts;

    public RectTransform skillPanel;
    public GameObject hackingTokens;

    public GameObject abilityButtonPrefab;

    public void SetPower(PowerData power, string character = "", Gender gender = Gender.Default)
    {
        image.sprite = power.sprite;
        title.text = power.names[ApplicationManager.instance.language];

        // The gender's integer value picks the text variant. For example, value 7 reads
        // description variant 7 but effect variant 4, because effect indices above 6 are shifted
        // down by 3.
        int index = (int)gender;
        description.text = power.descriptions[ApplicationManager.instance.language].texts[index] + "\n";
        if (index > 6)
        {
            index -= 3;
        }
        effect.text = power.effects[ApplicationManager.instance.language].texts[index];

        // An empty gendered variant falls back to variant 0, before substitution, so the fallback
        // text gets the name too.
        if (description.text == "\n")
        {
            description.text = power.descriptions[ApplicationManager.instance.language].texts[0] + "\n";
        }
        if (effect.text == "")
        {
            effect.text = power.effects[ApplicationManager.instance.language].texts[0];
        }

        // The placeholders cover language indices 0 to 3. Description and effect are substituted
        // only when a name is given and the language has an entry here.
        string[] possessive = { "[possessor]", "[possesseur]", "[poseedor]", "[Anwender]" };

        if (character != "" && ApplicationManager.instance.language < possessive.Length)
        {
            description.text = description.text.Replace(possessive[ApplicationManager.instance.language], character);
            effect.text = effect.text.Replace(possessive[ApplicationManager.instance.language], character);
        }

        // A slot shows only when the power has a token at that index; for example, two tokens with
        // three slots hide slot 2.
        for (int i = 0; i < tokenImages.Length; ++i)
        {
            tokenImages[i].SetActive(power.tokens.Length > i);
            tokenTitles[i].SetActive(power.tokens.Length > i);
            tokenTexts[i].SetActive(power.tokens.Length > i);
        }
        for (int i = 0; i < power.tokens.Length; ++i)
        {
            tokenImages[i].GetComponent<Image>().sprite = power.tokens[i].sprite;
            tokenTitles[i].GetComponent<Text>().text = power.tokens[i].names[ApplicationManager.instance.language];
            tokenTexts[i].GetComponent<Text>().text = power.tokens[i].descriptions[ApplicationManager.instance.language];
            // Unlike above, this replacement runs with an empty character too.
            tokenTexts[i].GetComponent<Text>().text = tokenTexts[i].GetComponent<Text>().text.Replace(possessive[ApplicationManager.instance.language], character);
        }

        for (int i = skillPanel.childCount - 1; i >= 0; --i)
        {
            Destroy(skillPanel.GetChild(i).gameObject);
        }

        if (power.abilities.Length != 0)
        {
            skillPanel.gameObject.SetActive(true);

            for (int i = 0; i < power.abilities.Length; ++i)
            {
                GameObject button = Instantiate(abilityButtonPrefab, skillPanel);
                // Buttons sit in a row 115 units apart, so the third one (i = 2) is at x = 230.
                button.GetComponent<RectTransform>().anchoredPosition = new Vector2(115 * i, 0);
                button.GetComponentsInChildren<Image>()[1].sprite = power.abilities[i].ability.sprite;
                button.GetComponentsInChildren<Text>()[0].text = power.abilities[i].level;
                // The bound index i is what OnSelectCurrentBossPowerAbility later reads as
                // parameters[0].
                button.GetComponent<ButtonGenericMessenger>().Set(gameObject, "OnSelectCurrentBossPowerAbility", new int[] { i });
            }
        }
        else
        {
            skillPanel.gameObject.SetActive(false);
        }
        hackingTokens.SetActive(power.hacking);
        contentTransform.anchoredPosition = Vector2.zero;
        StartCoroutine("UpdateContentSize");
    }

    /// <summary>
    /// Reads heights at the end of the frame rather than right after SetPower. Sums the description
    /// and effect heights, 70 per shown token image, each shown token text's height, and 115 for
    /// the ability or hacking row.
    /// </summary>
    IEnumerator UpdateContentSize()
    {
        yield return new WaitForEndOfFrame();

        float size = 0;
        size += description.GetComponent<RectTransform>().sizeDelta.y;
        size += effect.GetComponent<RectTransform>().sizeDelta.y;

        for (int i = 0; i < tokenImages.Length; ++i)
        {
            if (tokenImages[i].activeSelf)
            {
                size += 70;
            }
            if (tokenTexts[i].activeSelf)
            {
                size += (tokenTexts[i].transform as RectTransform).sizeDelta.y;
            }
        }

        // The 115-unit row is added once, even when both ability buttons and hacking tokens show.
        if (skillPanel.gameObject.activeSelf || hackingTokens.activeSelf)
        {
            size += 115;
        }

        contentTransform.sizeDelta = new Vector2(0, size);
    }

    public void Update()
    {
        // The keys close the panel only while BatProfiler has no ability displayed.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Escape))
        {
            if (BatProfiler.instance.displayedAbility == null)
            {
                BatProfiler.instance.DisplayPower(null);
            }
        }
    }

    //Called from the dynamic instance
    public void OnSelectCurrentBossPowerAbility(int[] parameters)
    {
        int index = parameters[0];
        PowerData power = BatProfiler.instance.displayedPower;
        CharacterData boss = BatProfiler.instance.GetVersusSelectedSideParameters().currentBoss;

        // Uses the user entry for the current language when one exists, otherwise the selected
        // side's current boss. For example, two users with language 2 fall back to the boss.
        if (power.abilities[index].users.Length > ApplicationManager.instance.language)
        {
            BatProfiler.instance.DisplayAbility(power.abilities[index].ability, power.abilities[index].level, power.abilities[index].users[ApplicationManager.instance.language].name, power.abilities[index].users[ApplicationManager.instance.language].gender);
        }
        else
        {
            BatProfiler.instance.DisplayAbility(power.abilities[index].ability, power.abilities[index].level, boss.names[ApplicationManager.instance.language], boss.genders[ApplicationManager.instance.language]);
        }
    }

    public void OnClick()
    {
        BatProfiler.instance.DisplayPower(null);
    }
}
