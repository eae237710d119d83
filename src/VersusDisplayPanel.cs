/*
 * Builds a tabbed view of the versus side's selected characters: a strip of tab buttons in
 * contentTransform and, per tab, a scrolling panel holding a grid of power and ability buttons.
 * InitialiseCharacters destroys the previous tabs and panels and rebuilds them from BatProfiler.
 * Each button carries a ButtonGenericMessenger that sends a method name and an index array back to
 * this object. The OnSelect handlers use those indices to fetch the data again and ask BatProfiler
 * to display it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VersusDisplayPanel : MonoBehaviour
{
    public RectTransform contentTransform;
    public GameObject characterButtonPrefab;
    public GameObject abilityScrollingPrefab;
    public GameObject powerButtonPrefab;
    public GameObject abilityButtonPrefab;
    /// <summary>
    /// Indexed first by BatProfiler.versusSelectedSideIndex, then by the power type cast to int, to
    /// pick the badge on power buttons.
    /// </summary>
    public TypeSprites[] typeSprites;

    /// <summary>
    /// Each CreateTab call appends one entry to characterImages and one to abilityPanels, so
    /// position i in both belongs to tab i; OnSelectPanel relies on this.
    /// </summary>
    private List<GameObject> characterButtons = new List<GameObject>();
    private List<Image> characterImages = new List<Image>();
    private List<GameObject> abilityPanels = new List<GameObject>();

    private int columns;

    private void Awake()
    {
        // Buttons per grid row, 115 pixels each after a 20-pixel margin; e.g. a 1080-wide screen
        // gives (1080 - 20) / 115 = 9, remainder truncated.
        columns = (Screen.width - 20) / 115;
    }

    /// <summary>
    /// Needs columns from Awake and, whenever an extra character is set, a currentBoss with at
    /// least one power.
    /// </summary>
    public void InitialiseCharacters()
    {
        // Destroying the previous build first keeps repeated calls from stacking duplicate tabs
        // and panels.
        foreach (GameObject button in characterButtons)
        {
            Destroy(button);
        }
        characterButtons.Clear();
        characterImages.Clear();

        foreach (GameObject panel in abilityPanels)
        {
            Destroy(panel);
        }
        abilityPanels.Clear();

        // Serves as the next tab's index and, at the end, as the tab total used to size the strip.
        int tabCount = 0;

        // Ranks run from 2 down to 0, so rank 2's tabs come first and take the lowest indices.
        for (int rankIndex = 2; rankIndex >= 0; rankIndex--)
        {
            for (int characterIndex = 0; characterIndex < BatProfiler.instance.GetVersusSelectedSideSelectedCharacters(rankIndex).Count; characterIndex++)
            {
                CharacterData character = BatProfiler.instance.GetVersusSelectedSideSelectedCharacters(rankIndex)[characterIndex];

                // Characters failing CheckRequirements get no tab, but characterIndex still counts
                // them, so the indices sent to handlers stay positions in the full selected list.
                if (character.CheckRequirements())
                {
                    // Only the character equal to currentBoss shows its powers; they come before
                    // its abilities, so ability buttons start at grid position bossPowerCount.
                    bool isBoss = character == BatProfiler.instance.GetVersusSelectedSideParameters().currentBoss;
                    int bossPowerCount = isBoss ? character.powers.Length : 0;

                    // Panel height is rows × 115, with (n - 1) / columns + 1 rows for n buttons;
                    // e.g. 3 powers and 8 abilities with 9 columns give 10 / 9 + 1 = 2 rows, 230
                    // pixels. For n = 0, -1 / columns truncates to 0, so one row is still
                    // reserved.
                    RectTransform tab = CreateTab(tabCount++, character.GetSprite(), character.names[ApplicationManager.instance.language],
                        ((bossPowerCount + character.abilities.Length - 1) / columns + 1) * (float)115);

                    if (isBoss)
                    {
                        for (int i = 0; i < bossPowerCount; i++)
                        {
                            CreatePowerButton(character.powers[i].sprite, (int)character.powers[i].type, tab, i, "OnSelectCharacterPower",
                                new int[3] { rankIndex, characterIndex, i});
                        }
                    }
                    for (int i = 0; i < character.abilities.Length; i++)
                    {
                        CreateAbilityButton(character.abilities[i].ability.sprite, character.abilities[i].level, tab, bossPowerCount + i,
                            "OnSelectCharacterAbility", new int[3] { rankIndex, characterIndex, i });
                    }
                    // When the boss's first power marks its extra character as ranked, that
                    // character's tab follows the boss tab directly, listing the first power's
                    // bonus powers and then the extra character's abilities.
                    if (isBoss && BatProfiler.instance.GetVersusSelectedSideParameters().currentExtraCharacter && 
                        BatProfiler.instance.GetVersusSelectedSideParameters().currentBoss.powers[0].extraCharacterRanked)
                    {
                        //Second, Boss associated character
                        CharacterData extraCharacter = BatProfiler.instance.GetVersusSelectedSideParameters().currentExtraCharacter;

                        tab = CreateTab(tabCount++, extraCharacter.GetSprite(), extraCharacter.names[ApplicationManager.instance.language],
                            ((character.powers[0].extraCharacterBonusPowers.Length + extraCharacter.abilities.Length - 1) / columns + 1) * (float)115);
                        // Bonus power buttons send only their index; OnSelectExtraCharacterPower
                        // reads them back from currentBoss.powers[0], so the boss must still be
                        // current at click time.
                        for (int i = 0; i < character.powers[0].extraCharacterBonusPowers.Length; i++)
                        {
                            CreatePowerButton(character.powers[0].extraCharacterBonusPowers[i].sprite, (int)character.powers[0].extraCharacterBonusPowers[i].type, tab, i,
                                "OnSelectExtraCharacterPower", new int[1] { i });
                        }
                        for (int i = 0; i < extraCharacter.abilities.Length; i++)
                        {
                            CreateAbilityButton(extraCharacter.abilities[i].ability.sprite, extraCharacter.abilities[i].level,
                                tab, character.powers[0].extraCharacterBonusPowers.Length + i,
                                "OnSelectExtraCharacterAbility", new int[1] { i });
                        }
                    }
                }
            }
            // An unranked extra character gets one tab, placed after the rank 2 characters and
            // before rank 1, showing only its own abilities.
            if (rankIndex == 2 && BatProfiler.instance.GetVersusSelectedSideParameters().currentExtraCharacter &&
                !BatProfiler.instance.GetVersusSelectedSideParameters().currentBoss.powers[0].extraCharacterRanked)
            {
                //Boss associated character
                CharacterData extraCharacter = BatProfiler.instance.GetVersusSelectedSideParameters().currentExtraCharacter;

                RectTransform tab = CreateTab(tabCount++, extraCharacter.GetSprite(), extraCharacter.names[ApplicationManager.instance.language],
                    ((extraCharacter.abilities.Length - 1) / columns + 1) * (float)115);

                for (int i = 0; i < extraCharacter.abilities.Length; i++)
                {
                    CreateAbilityButton(extraCharacter.abilities[i].ability.sprite, extraCharacter.abilities[i].level, tab, i,
                        "OnSelectExtraCharacterAbility", new int[1] { i });
                }
            }
        }

        // The strip is 150 pixels per tab wide, e.g. 4 tabs give 600.
        contentTransform.sizeDelta = new Vector2(150 * tabCount, 0);
    }

    /// <summary>
    /// Places the tab at x = 150 × index, wired to OnSelectPanel, and creates its scrolling panel
    /// under this object. Both start highlighted or active only if index equals the stored
    /// selectedPanelIndex, so a rebuild reopens the last chosen tab. It returns the panel's content
    /// (first child of the first child), sized to the given height, to parent the buttons.
    /// </summary>
    private RectTransform CreateTab(int index, Sprite sprite, string text, float size)
    {
        GameObject tabButton = Instantiate(characterButtonPrefab, contentTransform);
        tabButton.GetComponent<RectTransform>().anchoredPosition = new Vector2((float)150 * index, 0);
        characterButtons.Add(tabButton);
        tabButton.GetComponent<ButtonGenericMessenger>().Set(gameObject, "OnSelectPanel", new int[] { index });

        // Index 1 takes the second Image in the hierarchy, so the prefab needs at least two.
        Image tabImage = tabButton.GetComponentsInChildren<Image>()[1];
        tabImage.sprite = sprite;
        tabImage.color = index == BatProfiler.instance.GetVersusSelectedSideParameters().selectedPanelIndex ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.5f);
        characterImages.Add(tabImage);

        GameObject panel = Instantiate(abilityScrollingPrefab, transform);
        panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        panel.SetActive(index == BatProfiler.instance.GetVersusSelectedSideParameters().selectedPanelIndex);
        abilityPanels.Add(panel);

        RectTransform abilityContentTransform = panel.transform.GetChild(0).GetChild(0) as RectTransform;
        abilityContentTransform.sizeDelta = new Vector2(0, size);

        return abilityContentTransform;
    }

    /// <summary>
    /// Grid placement: with a 1080-wide screen and 9 columns, index 10 is row 1, column 1, so x =
    /// 115 + (1080 - 1035 - 20) × 0.5 = 127.5 and y = -115. The margin term centres the block of
    /// columns.
    /// </summary>
    private void CreatePowerButton(Sprite sprite, int type, RectTransform panelContentTransform, int index, string message = "", int[] parameters = null)
    {
        int localIndex = index % columns;
        float xPos = localIndex * (float)115 + (Screen.width - 115 * columns - 20) * 0.5f;

        int lineIndex = index / columns;
        float yPos = -lineIndex * (float)115;

        GameObject abilityButton = Instantiate(powerButtonPrefab, panelContentTransform);
        abilityButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPos, yPos);

        abilityButton.GetComponentsInChildren<Image>()[1].sprite = sprite;
        abilityButton.GetComponentsInChildren<Image>()[2].sprite = typeSprites[BatProfiler.instance.versusSelectedSideIndex].sprites[type];

        abilityButton.GetComponent<ButtonGenericMessenger>().Set(gameObject, message, parameters);
    }

    /// <summary>
    /// Uses the same placement as CreatePowerButton, so powers and abilities share one run of grid
    /// positions; the level string goes into the prefab's first Text.
    /// </summary>
    private void CreateAbilityButton(Sprite sprite, string level, RectTransform panelContentTransform, int index, string message = "", int[] parameters = null)
    {
        int localIndex = index % columns;
        float xPos = localIndex * (float)115 + (Screen.width - 115 * columns - 20) * 0.5f;

        int lineIndex = index / columns;
        float yPos = -lineIndex * (float)115;

        GameObject abilityButton = Instantiate(abilityButtonPrefab, panelContentTransform);
        abilityButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPos, yPos);

        abilityButton.GetComponentsInChildren<Image>()[1].sprite = sprite;
        abilityButton.GetComponentsInChildren<Text>()[0].text = level;

        abilityButton.GetComponent<ButtonGenericMessenger>().Set(gameObject, message, parameters);
    }

    /// <summary>
    /// Activates only panel index and draws only its tab at full alpha. Storing the index lets
    /// InitialiseCharacters reopen it.
    /// </summary>
    public void OnSelectPanel(int[] parameters)
    {
        int index = parameters[0];
        for (int i = 0; i < characterImages.Count; i++)
        {
            characterImages[i].color = i == index ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.5f);
            abilityPanels[i].SetActive(i == index);
        }
        BatProfiler.instance.GetVersusSelectedSideParameters().selectedPanelIndex = index;
    }

    /// <summary>
    /// Parameters are {rank, characterIndex, powerIndex} as packed in InitialiseCharacters. The
    /// character is looked up again, so the selected lists must be unchanged between the build and
    /// the click.
    /// </summary>
    public void OnSelectCharacterPower(int[] parameters)
    {
        int rankIndex = parameters[0];
        int characterIndex = parameters[1];
        int powerIndex = parameters[2];

        CharacterData character = BatProfiler.instance.GetVersusSelectedSideSelectedCharacters(rankIndex)[characterIndex];

        BatProfiler.instance.DisplayPower(character.powers[powerIndex], character.names[ApplicationManager.instance.language], character.genders[ApplicationManager.instance.language]);
    }

    public void OnSelectCharacterAbility(int[] parameters)
    {
        int rankIndex = parameters[0];
        int characterIndex = parameters[1];
        int abilityIndex = parameters[2];

        CharacterData character = BatProfiler.instance.GetVersusSelectedSideSelectedCharacters(rankIndex)[characterIndex];

        BatProfiler.instance.DisplayAbility(character.abilities[abilityIndex].ability, character.abilities[abilityIndex].level,
            character.names[ApplicationManager.instance.language], character.genders[ApplicationManager.instance.language]);
    }

    public void OnSelectBossAssociationPower(int[] parameters)
    {
        int powerIndex = parameters[0];

        CharacterData character = BatProfiler.instance.GetVersusSelectedSideParameters().currentBoss.association;

        BatProfiler.instance.DisplayPower(character.powers[powerIndex], character.names[ApplicationManager.instance.language], character.genders[ApplicationManager.instance.language]);
    }

    public void OnSelectBossAssociationAbility(int[] parameters)
    {
        int abilityIndex = parameters[0];

        CharacterData character = BatProfiler.instance.GetVersusSelectedSideParameters().currentBoss.association;

        BatProfiler.instance.DisplayAbility(character.abilities[abilityIndex].ability, character.abilities[abilityIndex].level,
            character.names[ApplicationManager.instance.language], character.genders[ApplicationManager.instance.language]);
    }

    /// <summary>
    /// Reads the bonus power from currentBoss.powers[0] and labels it with the boss's name and
    /// gender.
    /// </summary>
    public void OnSelectExtraCharacterPower(int[] parameters)
    {
        int powerIndex = parameters[0];

        CharacterData character = BatProfiler.instance.GetVersusSelectedSideParameters().currentBoss;

        BatProfiler.instance.DisplayPower(character.powers[0].extraCharacterBonusPowers[powerIndex], character.names[ApplicationManager.instance.language], character.genders[ApplicationManager.instance.language]);
    }

    /// <summary>
    /// The index addresses currentExtraCharacter's abilities, matching the buttons from both
    /// extra-character branches.
    /// </summary>
    public void OnSelectExtraCharacterAbility(int[] parameters)
    {
        int abilityIndex = parameters[0];

        CharacterData character = BatProfiler.instance.GetVersusSelectedSideParameters().currentExtraCharacter;

        BatProfiler.instance.DisplayAbility(character.abilities[abilityIndex].ability, character.abilities[abilityIndex].level,
            character.names[ApplicationManager.instance.language], character.genders[ApplicationManager.instance.language]);
    }

    public void Update()
    {
        //Retour avec escape
        if (Input.GetKeyDown(KeyCode.Escape) && !BatProfiler.instance.displayedPower && !BatProfiler.instance.displayedAbility)
        {
            // Returns to picking only when BatProfiler shows neither a power nor an ability.
            BatProfiler.instance.BackToVersusCharacterPicking();
        }
    }

    [System.Serializable]
    public struct TypeSprites
    {
        public Sprite[] sprites;
    }
}
