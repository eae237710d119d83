/*
 * Lets the player pick characters for three ranks of the current versus side and, for the boss, an
 * extra character. SetSide rebuilds each rank's grid of pickable characters and its row of preview
 * buttons for those already selected, then applies the stored boss. Grid buttons call
 * AddOrUpdateCharacter, which replaces the slot chosen through ChangeCharacter or appends a new
 * one; RemoveCharacter deletes a slot and renumbers the later ones. Slot 0 of rank 2 is the boss,
 * and SetCurrentBoss derives currentExtraCharacter from its first power. Preview buttons and
 * BatProfiler's selected lists are addressed by the same slot index and must stay in step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VersusPickingPanel : MonoBehaviour
{
    public RankData[] rankData;
    public GameObject characterButtonPrefab;
    public GameObject characterSubButtonPrefab;
    public GameObject toolButtonPrefab;
    public Sprite[] toolButtonSprites;
    public GameObject extraPickingList;
    public RectTransform extraPickingContent;
    public Image extraPickingImage;

    /// <summary>
    /// addButtons[r] holds rank r's grid buttons and previewImages[r] its preview buttons, the
    /// latter in the same order as the rank's selected list.
    /// </summary>
    private List<GameObject>[] addButtons = new List<GameObject>[3];
    private List<GameObject>[] previewImages = new List<GameObject>[3];
    private List<GameObject> extraPickingButtons = new List<GameObject>();
    /// <summary>
    /// The sub-button on the boss preview, or null when none is made.
    /// </summary>
    private Image bossPreviewSubImage;
    /// <summary>
    /// Preview slot the next pick replaces, or -1 to append.
    /// </summary>
    private int selectedSlot = -1;

    private void Awake()
    {
        for (int i = 0; i < 3; i++)
        {
            addButtons[i] = new List<GameObject>();
            previewImages[i] = new List<GameObject>();
        }
    }

    public void SetSide(int scenarioSideIndex)
    {
        // Activating first also runs Awake on the first activation, so the lists exist before use.
        gameObject.SetActive(true);

        // Grid cells are 150 pixels; e.g. a 1080-wide screen gives 7 columns and a side margin of
        // (1080 - 1050 - 20) × 0.5 = 5.
        int columns = (Screen.width - 20) / 150;
        float sideMarging = (Screen.width - columns * 150 - 20) * 0.5f;

        for (int rankIndex = 0; rankIndex < 3; rankIndex++)
        {
            rankData[rankIndex].addButtonImage.sprite = rankData[rankIndex].addButtonSprites[BatProfiler.instance.versusSelectedSideIndex];

            foreach (GameObject button in addButtons[rankIndex])
            {
                Destroy(button);
            }

            addButtons[rankIndex].Clear();

            for (int characterIndex = 0; characterIndex < BatProfiler.instance.GetVersusSelectedSideData(rankIndex).Length; characterIndex++)
            {
                CharacterData character = BatProfiler.instance.GetVersusSelectedSideData(rankIndex)[characterIndex];

                // Skipped characters get no button, yet the message keeps their index in the full
                // data array, while the grid position comes from the count of buttons already
                // placed.
                if (character.CheckRequirements())
                {
                    GameObject button = Instantiate(characterButtonPrefab, rankData[rankIndex].characterPickingContent);
                    int line = addButtons[rankIndex].Count / columns;
                    int column = addButtons[rankIndex].Count % columns;
                    button.GetComponent<RectTransform>().anchoredPosition = new Vector2(150 * column + sideMarging, -150 * line);
                    button.GetComponent<ButtonGenericMessenger>().Set(gameObject, "AddOrUpdateCharacter", new int[2] { rankIndex, characterIndex });
                    button.GetComponentsInChildren<Image>()[1].sprite = character.GetSprite();

                    addButtons[rankIndex].Add(button);
                }
            }

            // Content height fits the rows but never drops below 600; e.g. 10 buttons in 7 columns
            // need 2 rows, 300 pixels, so 600 is used.
            int centerButtonLine = (addButtons[rankIndex].Count - 1) / columns + 1;

            rankData[rankIndex].characterPickingContent.sizeDelta = new Vector2(0, Mathf.Max(150 * centerButtonLine, 600));

            foreach (GameObject image in previewImages[rankIndex])
            {
                Destroy(image);
            }

            previewImages[rankIndex].Clear();

            // Only selected characters passing CheckRequirements get a preview button.
            foreach (CharacterData character in BatProfiler.instance.GetVersusSelectedSideSelectedCharacters(rankIndex))
            {
                if (character.CheckRequirements())
                {
                    AddCharacterPreviewButton(character, rankIndex);
                }
            }
        }

        // Reapplying the stored boss rebuilds its sub-button on the fresh rank 2 preview.
        SetCurrentBoss(BatProfiler.instance.GetVersusSelectedSideParameters().currentBoss);
    }

    public void DisplayCharacterPickingList(int selectedRank)
    {
        DisplayCharacterPickingList(selectedRank, -1);
    }

    /// <summary>
    /// selectedCharacter is the slot to replace, or -1 to append.
    /// </summary>
    public void DisplayCharacterPickingList(int selectedRank, int selectedCharacter)
    {
        selectedSlot = selectedCharacter;
        rankData[selectedRank].characterPickingList.SetActive(true);
    }

    /// <summary>
    /// Parameters are {rank, index into the side's full data}. A character already selected in that
    /// rank is ignored in both modes, so a rank never holds it twice; the list closes either way.
    /// </summary>
    public void AddOrUpdateCharacter(int[] parameters)
    {
        int rankIndex = parameters[0];
        int characterIndex = parameters[1];

        CharacterData character = BatProfiler.instance.GetVersusSelectedSideData(rankIndex)[characterIndex];
        // Replace mode: the slot's preview sprite and stored character change, and replacing slot
        // 0 of rank 2 changes the boss. selectedSlot is not cleared here; only
        // DisplayCharacterPickingList or ChangeCharacter set it.
        if (selectedSlot >= 0)
        {
            if (!BatProfiler.instance.GetVersusSelectedSideSelectedCharacters(rankIndex).Contains(character))
            {
                previewImages[rankIndex][selectedSlot].GetComponentsInChildren<Image>()[1].sprite = character.GetSprite();
                BatProfiler.instance.GetVersusSelectedSideParameters().rankParameters[rankIndex].selectedCharacters[selectedSlot] = character;

                if (rankIndex == 2 && selectedSlot == 0)
                {
                    SetCurrentBoss(character);
                }
            }
        }
        else if (!BatProfiler.instance.GetVersusSelectedSideSelectedCharacters(rankIndex).Contains(character))
        {
            AddCharacterPreviewButton(character, rankIndex);
            BatProfiler.instance.GetVersusSelectedSideSelectedCharacters(rankIndex).Add(character);

            // The first character added to rank 2 becomes the boss.
            if (rankIndex == 2 && previewImages[rankIndex].Count == 1)
            {
                SetCurrentBoss(character);
            }
        }

        rankData[rankIndex].characterPickingList.SetActive(false);
    }

    /// <summary>
    /// Appends a preview at x = 150 × slot, slot being the current preview count, and widens the
    /// strip by 150. The preview is wired to ChangeCharacter and a child tool button to
    /// RemoveCharacter, both with {rank, slot}. Adding the character to BatProfiler's list is left
    /// to the caller.
    /// </summary>
    public void AddCharacterPreviewButton(CharacterData character, int rankIndex)
    {
        GameObject characterButton = Instantiate(characterButtonPrefab, rankData[rankIndex].characterPreviewContent);
        characterButton.GetComponent<ButtonGenericMessenger>().Set(gameObject, "ChangeCharacter", new int[2] { rankIndex, previewImages[rankIndex].Count });

        characterButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(150 * previewImages[rankIndex].Count, 0);

        // The remove button is a child of the preview, which RemoveCharacter relies on to reach
        // it.
        GameObject removeButton = Instantiate(toolButtonPrefab, characterButton.GetComponent<RectTransform>());
        removeButton.GetComponent<ButtonGenericMessenger>().Set(gameObject, "RemoveCharacter", new int[2] { rankIndex, previewImages[rankIndex].Count });
        removeButton.GetComponent<Image>().sprite = toolButtonSprites[0];

        characterButton.GetComponentsInChildren<Image>()[1].sprite = character.GetSprite();


        previewImages[rankIndex].Add(characterButton);

        rankData[rankIndex].characterPreviewContent.sizeDelta = new Vector2(150 * previewImages[rankIndex].Count, 0);
    }

    /// <summary>
    /// Opens the rank's picking list in replace mode for this slot.
    /// </summary>
    public void ChangeCharacter(int[] parameters)
    {
        int rankIndex = parameters[0];
        int slotIndex = parameters[1];

        selectedSlot = slotIndex;
        rankData[rankIndex].characterPickingList.SetActive(true);
    }

    /// <summary>
    /// Removes the slot at the same index from previewImages and the selected list. Later previews
    /// then move one cell left and both their messages are rewritten, since slot numbers were fixed
    /// when the buttons were made. E.g. removing slot 1 of 4 moves slots 2 and 3 to x = 150 and 300
    /// as slots 1 and 2.
    /// </summary>
    public void RemoveCharacter(int[] parameters)
    {
        int rankIndex = parameters[0];
        int slotIndex = parameters[1];

        Destroy(previewImages[rankIndex][slotIndex]);
        previewImages[rankIndex].RemoveAt(slotIndex);
        BatProfiler.instance.GetVersusSelectedSideSelectedCharacters(rankIndex).RemoveAt(slotIndex);

        for (int i = slotIndex; i < previewImages[rankIndex].Count; i++)
        {
            previewImages[rankIndex][i].GetComponent<RectTransform>().anchoredPosition = new Vector2(150 * i, 0);
            previewImages[rankIndex][i].GetComponent<ButtonGenericMessenger>().Set(gameObject, "ChangeCharacter", new int[2] { rankIndex, i });
            // Index [1] relies on the preview's own messenger coming first and the remove button
            // being the next one in the hierarchy.
            previewImages[rankIndex][i].GetComponentsInChildren<ButtonGenericMessenger>()[1].Set(gameObject, "RemoveCharacter", new int[2] { rankIndex, i });
        }

        rankData[rankIndex].characterPreviewContent.sizeDelta = new Vector2(150 * previewImages[rankIndex].Count, 0);

        // Removing slot 0 of rank 2 makes the character now at slot 0 the boss, or clears the boss
        // if the rank is empty.
        if (rankIndex == 2 && slotIndex == 0)
        {
            SetCurrentBoss(previewImages[rankIndex].Count > 0 ? BatProfiler.instance.GetVersusSelectedSideParameters().rankParameters[rankIndex].selectedCharacters[slotIndex] : null);
        }
    }

    /// <summary>
    /// Stores the boss and drops its old sub-button, then looks at the eligible entries of
    /// boss.powers[0].extraCharacters. With two or more, it builds a picking grid and puts a
    /// sub-button on the rank 2 slot 0 preview to open it. With exactly one, that one is set and
    /// shown on a disabled sub-button; with none, the extra character is cleared. A boss with
    /// powers needs previewImages[2][0] to exist.
    /// </summary>
    public void SetCurrentBoss(CharacterData boss)
    {
        BatProfiler.instance.GetVersusSelectedSideParameters().currentBoss = boss;

        if (bossPreviewSubImage != null)
        {
            Destroy(bossPreviewSubImage.gameObject);
        }

        if (boss != null && boss.powers.Length > 0)
        {
            //Cherche le premier
            CharacterData associatedCharacter = null;
            CharacterData selectableCharacter = null;
            // Stops once two eligible characters are found, since two already mean the player must
            // choose; the first is kept for the single-option case.
            for (int i = 0; (associatedCharacter == null || selectableCharacter == null) && i < boss.powers[0].extraCharacters.Length; i++)
            {
                if (boss.powers[0].extraCharacters[i].CheckRequirements())
                {
                    if (associatedCharacter == null)
                    {
                        associatedCharacter = boss.powers[0].extraCharacters[i];
                    }
                    else if (selectableCharacter == null)
                    {
                        selectableCharacter = boss.powers[0].extraCharacters[i];
                    }
                }
            }

            if (selectableCharacter != null)
            {
                int columns = (Screen.width - 20) / 150;
                float sideMarging = (Screen.width - columns * 150 - 20) * 0.5f;

                foreach (GameObject button in extraPickingButtons)
                {
                    Destroy(button);
                }

                extraPickingButtons.Clear();

                bool isSelected = false;

                // currentBoss equals boss after the store above. Buttons send the index into the
                // full extraCharacters array, so SelectExtraCharacter can index it directly.
                for (int characterIndex = 0; characterIndex < BatProfiler.instance.GetVersusSelectedSideParameters().currentBoss.powers[0].extraCharacters.Length; characterIndex++)
                {
                    CharacterData character = BatProfiler.instance.GetVersusSelectedSideParameters().currentBoss.powers[0].extraCharacters[characterIndex];

                    if (character.CheckRequirements())
                    {
                        GameObject button = Instantiate(characterButtonPrefab, extraPickingContent);
                        int line = extraPickingButtons.Count / columns;
                        int column = extraPickingButtons.Count % columns;
                        button.GetComponent<RectTransform>().anchoredPosition = new Vector2(150 * column + sideMarging, -150 * line);
                        button.GetComponent<ButtonGenericMessenger>().Set(gameObject, "SelectExtraCharacter", new int[1] { characterIndex });
                        button.GetComponentsInChildren<Image>()[1].sprite = character.GetSSprite();

                        extraPickingButtons.Add(button);

                        // Records whether the stored extra character is still eligible, so an
                        // earlier choice survives a rebuild.
                        isSelected |= BatProfiler.instance.GetVersusSelectedSideParameters().currentExtraCharacter == character;
                    }
                }

                int centerButtonLine = (extraPickingButtons.Count - 1) / columns + 1;

                extraPickingContent.sizeDelta = new Vector2(0, Mathf.Max(150 * centerButtonLine, 600));

                bossPreviewSubImage = Instantiate(characterSubButtonPrefab, previewImages[2][0].GetComponent<RectTransform>()).GetComponent<Image>();
                bossPreviewSubImage.GetComponent<ButtonGenericMessenger>().Set(gameObject, "DisplayExtraPickingList");
                // Without a valid earlier choice, the list opens at once so one is made.
                if (isSelected)
                {
                    bossPreviewSubImage.GetComponent<Image>().sprite = BatProfiler.instance.GetVersusSelectedSideParameters().currentExtraCharacter.GetSSprite();
                }
                else
                {
                    DisplayExtraPickingList();
                }
            }
            else if (associatedCharacter != null)
            {
                BatProfiler.instance.GetVersusSelectedSideParameters().currentExtraCharacter = associatedCharacter;

                bossPreviewSubImage = Instantiate(characterSubButtonPrefab, previewImages[2][0].GetComponent<RectTransform>()).GetComponent<Image>();
                bossPreviewSubImage.sprite = associatedCharacter.GetSSprite();
                // With a single option, the sub-button only shows it and cannot be clicked.
                bossPreviewSubImage.GetComponent<Button>().interactable = false;
            }
            else
            {
                BatProfiler.instance.GetVersusSelectedSideParameters().currentExtraCharacter = null;
                bossPreviewSubImage = null;
            }
        }
        else
        {
            // With a null boss or no powers, the companion is cleared too and the previous
            // badge is destroyed, but the reference is left as is.
            BatProfiler.instance.GetVersusSelectedSideParameters().currentExtraCharacter = null;
        }
    }

    /// <summary>
    /// Shows the boss's GetRSprite in the list and broadcasts UpdateLanguage to the list and its
    /// children, such as LocalisedText components.
    /// </summary>
    public void DisplayExtraPickingList()
    {
        extraPickingList.SetActive(true);
        extraPickingImage.sprite = BatProfiler.instance.GetVersusSelectedSideParameters().currentBoss.GetRSprite();
        extraPickingList.BroadcastMessage("UpdateLanguage");
    }

    /// <summary>
    /// Uses the full extraCharacters index sent by a grid button, updates the sub-button sprite and
    /// closes the list.
    /// </summary>
    public void SelectExtraCharacter(int[] parameters)
    {
        int characterIndex = parameters[0];

        BatProfiler.instance.GetVersusSelectedSideParameters().currentExtraCharacter = BatProfiler.instance.GetVersusSelectedSideParameters().currentBoss.powers[0].extraCharacters[characterIndex];
        bossPreviewSubImage.GetComponent<Image>().sprite = BatProfiler.instance.GetVersusSelectedSideParameters().currentExtraCharacter.GetSSprite();

        extraPickingList.SetActive(false);
    }

    public void Update()
    {
        //Quand le perso est choisi, retour avec entrée
        if ((Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)))
        {
            // Enter confirms and Escape exits versus only when no rank list and no extra list is
            // open; otherwise either key closes the three rank lists.
            if (!rankData[0].characterPickingList.gameObject.activeSelf && !rankData[1].characterPickingList.gameObject.activeSelf && !rankData[2].characterPickingList.gameObject.activeSelf && !extraPickingList.gameObject.activeSelf)
            {
                BatProfiler.instance.ConfirmVersusCharacterPicking();
            }
            else
            {
                rankData[0].characterPickingList.gameObject.SetActive(false);
                rankData[1].characterPickingList.gameObject.SetActive(false);
                rankData[2].characterPickingList.gameObject.SetActive(false);
            }
        }
        //Retour avec escape
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!rankData[0].characterPickingList.gameObject.activeSelf && !rankData[1].characterPickingList.gameObject.activeSelf && !rankData[2].characterPickingList.gameObject.activeSelf && !extraPickingList.gameObject.activeSelf)
            {
                BatProfiler.instance.ExitVersus();
            }
            else
            {
                rankData[0].characterPickingList.gameObject.SetActive(false);
                rankData[1].characterPickingList.gameObject.SetActive(false);
                rankData[2].characterPickingList.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Per-rank scene references: the add button with one sprite per side, the picking list and its
    /// grid content, and the preview strip content.
    /// </summary>
    [System.Serializable]
    public struct RankData
    {
        public Image addButtonImage;
        public Sprite[] addButtonSprites;
        public GameObject characterPickingList;
        public RectTransform characterPickingContent;
        public RectTransform characterPreviewContent;
    }
}
