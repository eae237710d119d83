/*
 * Builds and drives the picking screen for one scenario side, where each player picks a base
 * character or an alternative, overlord slots pick among their characters, and the side's vehicle
 * options, gadgets and goons or allies are chosen. SetScenarioSide first resets stored picks that
 * no longer meet their requirements and decides whether any real choice exists. If one does, it
 * rebuilds all rows and sub-panels; if not, it confirms through BatProfiler at once. Each
 * generated button is wired through ButtonGenericMessenger to one of the On* handlers with an int
 * array of indices. Those handlers write into the selected side's parameters, tint the chosen
 * image at full alpha and the rest at half, and index into the lists the last SetScenarioSide
 * filled, so that call must come first. Update maps Enter and Escape to confirm and back, or to
 * closing an open sub-panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CharacterPickingPanel : MonoBehaviour
{
    /// <summary>
    /// Each instance needs a ButtonGenericMessenger and at least two Images in its hierarchy; the
    /// second Image shows the portrait.
    /// </summary>
    public GameObject characterButtonPrefab;
    /// <summary>
    /// Each instance needs a SubScrollRect and at least three RectTransforms in its hierarchy; the
    /// third is the content that character buttons are placed in.
    /// </summary>
    public GameObject characterScrollingPrefab;
    /// <summary>
    /// The first Image in children is tinted by selection, and the first Text shows the level
    /// number.
    /// </summary>
    public GameObject vehicleButtonPrefab;
    public GameObject gadgetButtonPrefab;
    /// <summary>
    /// Shared by elites, sbires and allies; OnSelectGoonPicking toggles the second Image found,
    /// inactive ones included.
    /// </summary>
    public GameObject allyButtonPrefab;

    /// <summary>
    /// Set as the master of every generated row's SubScrollRect.
    /// </summary>
    public ScrollRect playerScrollingScrollRect;
    public RectTransform playerScrollingContentTransform;
    /// <summary>
    /// These three sit on the row below the last character row, at x 0, 150 and 300.
    /// </summary>
    public Button vehicleButton;
    public Button beltButton;
    public Button goonButton;
    /// <summary>
    /// For each of these panels, child(0).child(0).child(0) must be the RectTransform that receives
    /// buttons and is resized.
    /// </summary>
    public RectTransform vehiclePickingPanel;
    public RectTransform gadgetPickingPanel;
    public RectTransform goonPickingPanel;

    /// <summary>
    /// One row per player in player order, then one per overlord slot with more than one choice;
    /// characterImages is parallel, so index n in both lists is the same row.
    /// </summary>
    private List<GameObject> characterScrollings = new List<GameObject>();
    private List<List<Image>> characterImages = new List<List<Image>>();

    /// <summary>
    /// Three buttons per vehicle option in option-major order, so option i, level j is at i * 3 +
    /// j.
    /// </summary>
    private List<GameObject> vehicleButtons = new List<GameObject>();

    /// <summary>
    /// Holds only gadgets that pass CheckRequirement, so a button's index here can differ from its
    /// gadget index.
    /// </summary>
    private List<GameObject> gadgetButtons = new List<GameObject>();

    /// <summary>
    /// Elite and sbire grids are built only when the side has no allies of its own.
    /// </summary>
    private List<GameObject> eliteButtons = new List<GameObject>();
    private List<GameObject> sbireButtons = new List<GameObject>();

    private List<GameObject> allyButtons = new List<GameObject>();

    /// <summary>
    /// A negative index hides the panel; any other value rebuilds it for that side or confirms
    /// directly when nothing is left to choose.
    /// </summary>
    public void SetScenarioSide (int scenarioSideIndex)
    {
        if (scenarioSideIndex >= 0)
        {
            // Stored on BatProfiler rather than locally, and rebuilt from false on every call.
            BatProfiler.instance.pickingRequired = false;

            // The count stops as soon as any reason to show the screen is found, but every stored
            // pick is still checked.
            for (int i = 0; i < BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).players.Length; i++)
            {
                // A stored pick that no longer meets its requirements is reset to the base
                // character before counting, and the belt and goon counts follow it.
                if (BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedPlayerCharacters[i] > 0 || BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedPlayerAlternatives[i] > 0)
                {
                    // The stored pick is read first so the count changes below are a difference
                    // between the old pick and the base one.
                    CharacterData prev = BatProfiler.instance.GetSelectedScenarioSelectedSideSelectedPlayerCharacterData(i);
                    if (!prev.CheckRequirements())
                    {
                        CharacterData curr = BatProfiler.instance.GetSelectedScenarioSelectedSidePlayerCharacterData(i, 0, 0);
                        // For example, an old pick with belt 2 replaced by a base character with
                        // belt 1 changes beltCount by -1; the elite and sbire counts move by -1, 0
                        // or +1 the same way.
                        BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().beltCount += curr.belt - prev.belt;
                        BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().eliteCount += (curr.elite ? 1 : 0) - (prev.elite ? 1 : 0);
                        BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().sbireCount += (curr.sbire ? 1 : 0) - (prev.sbire ? 1 : 0);
                        BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().SetPlayerSelection(i, 0, 0);
                    }
                }

                int characterCount = 0;

                // The base character and its alternatives are counted together for this player;
                // the alternatives are still checked when the base character fails its
                // requirements.
                for (int j = 0; !BatProfiler.instance.pickingRequired && j < BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).players[i].characters.Length; j++)
                {
                    if (BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).players[i].characters[j].character.CheckRequirements())
                    {
                        // Any eligible choice that could use the belt with belt access, or is
                        // elite or sbire under free command, makes the screen needed on its own.
                        BatProfiler.instance.pickingRequired |= BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).beltAccess && BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).players[i].characters[j].character.belt > 0;
                        BatProfiler.instance.pickingRequired |= BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).freeCommand && BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).players[i].characters[j].character.elite;
                        BatProfiler.instance.pickingRequired |= BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).freeCommand && BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).players[i].characters[j].character.sbire;

                        characterCount++;
                    }

                    for (int k = 0; !BatProfiler.instance.pickingRequired && k < BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).players[i].characters[j].character.alternatives.Length; k++)
                    {
                        if (BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).players[i].characters[j].character.alternatives[k].CheckRequirements())
                        {
                            BatProfiler.instance.pickingRequired |= BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).beltAccess && BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).players[i].characters[j].character.alternatives[k].belt > 0;
                            BatProfiler.instance.pickingRequired |= BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).freeCommand && BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).players[i].characters[j].character.alternatives[k].elite;
                            BatProfiler.instance.pickingRequired |= BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).freeCommand && BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).players[i].characters[j].character.alternatives[k].sbire;

                            characterCount++;
                        }
                    }
                }

                // For example, a base character plus one eligible alternative gives 2, so the
                // player has a real choice; 1 or 0 leaves nothing to pick.
                BatProfiler.instance.pickingRequired |= characterCount > 1;
            }
            for (int i = 0; i < BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).characters.Length; i++)
            {
                // An overlord pick that fails its requirements goes back to character 0; unlike
                // the player case, no belt or goon counts are adjusted.
                if (BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedOverlordCharacters[i] > 0 && !BatProfiler.instance.GetSelectedScenarioSelectedSideSelectedOverlordCharacterData(i).CheckRequirements())
                    BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().SetOverlordSelection(i, 0);

                int characterCount = 0;

                // The overlord count uses only requirements; belt and goon flags play no part
                // here.
                for (int j = 0; !BatProfiler.instance.pickingRequired && j < BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).characters[i].characters.Length; j++)
                {
                    if (BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).characters[i].characters[j].CheckRequirements())
                        characterCount++;
                }

                BatProfiler.instance.pickingRequired |= characterCount > 1;
            }

            // From here the panel is rebuilt from scratch, so every list of generated objects is
            // destroyed and cleared before refilling.
            if (BatProfiler.instance.pickingRequired)
            {
                gameObject.SetActive(true);

                foreach (GameObject child in characterScrollings)
                {
                    Destroy(child);
                }
                characterScrollings.Clear();
                characterImages.Clear();

                // Both buttons start hidden and are shown again below only if an eligible choice
                // in some player row would use them.
                beltButton.gameObject.SetActive(false);
                goonButton.gameObject.SetActive(false);

                for (int p = 0; p < BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).players.Length; p++)
                {
                    GameObject playerScrolling = Instantiate(characterScrollingPrefab, playerScrollingContentTransform);
                    // Rows stack downward 150 apart; for example, player 2 sits at -300.
                    playerScrolling.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -150.0f * p);
                    playerScrolling.GetComponent<SubScrollRect>().masterScrollRect = playerScrollingScrollRect;

                    // GetComponentsInChildren lists the root's own RectTransform first, so index 2
                    // depends on the prefab's hierarchy order.
                    RectTransform playerContentTransform = playerScrolling.GetComponentsInChildren<RectTransform>() [2];

                    List<Image> playerImages = new List<Image>();

                    for (int c = 0; c < BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).players[p].characters.Length; c++)
                    {
                        CharacterData characterData = BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).players[p].characters[c].character;

                        if (characterData.CheckRequirements())
                        {
                            GameObject characterButton = Instantiate(characterButtonPrefab, playerContentTransform);
                            // Buttons are placed by how many are already in the row, so ineligible
                            // choices leave no gaps; if the base fails and two alternatives pass,
                            // they sit at 0 and 150.
                            characterButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(150.0f * playerImages.Count, 0.0f);
                            // Parameters are player, character, 0 for the base choice, and the
                            // button's position in the row, which OnSelectPlayerCharacter uses to
                            // tint.
                            characterButton.GetComponent<ButtonGenericMessenger>().Set(gameObject, "OnSelectPlayerCharacter", new int[] { p, c, 0, playerImages.Count });

                            Image playerImage = characterButton.GetComponentsInChildren<Image>() [1];
                            playerImage.sprite = characterData.GetSprite();
                            // Full alpha marks the stored pick; every other button in the row is
                            // drawn at half alpha.
                            playerImage.color = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().IsPlayerSelection(p, c, 0) ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.5f);
                            playerImages.Add(playerImage);

                            if (BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).beltAccess && characterData.belt > 0)
                                beltButton.gameObject.SetActive(true);
                            if (BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).freeCommand && characterData.elite)
                                goonButton.gameObject.SetActive(true);
                            if (BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).freeCommand && characterData.sbire)
                                goonButton.gameObject.SetActive(true);
                        }

                        for (int a = 0; a < characterData.alternatives.Length; a++)
                        {
                            CharacterData alternativeData = characterData.alternatives[a];

                            if (alternativeData.CheckRequirements())
                            {
                                GameObject characterButton = Instantiate(characterButtonPrefab, playerContentTransform);
                                characterButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(150.0f * playerImages.Count, 0.0f);
                                // Alternative a is passed as a + 1 because 0 stands for the base
                                // character in the selection calls.
                                characterButton.GetComponent<ButtonGenericMessenger>().Set(gameObject, "OnSelectPlayerCharacter", new int[] { p, c, a + 1, playerImages.Count });

                                Image playerImage = characterButton.GetComponentsInChildren<Image>() [1];
                                playerImage.sprite = alternativeData.GetSprite();
                                playerImage.color = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().IsPlayerSelection(p, c, a + 1) ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.5f);
                                playerImages.Add(playerImage);

                                if (BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).beltAccess && alternativeData.belt > 0)
                                    beltButton.gameObject.SetActive(true);
                                if (BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).freeCommand && alternativeData.elite)
                                    goonButton.gameObject.SetActive(true);
                                if (BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).freeCommand && alternativeData.sbire)
                                    goonButton.gameObject.SetActive(true);
                            }
                        }
                    }

                    // The content is exactly as wide as its buttons, 150 each.
                    playerContentTransform.sizeDelta = new Vector2(150.0f * playerImages.Count, 0.0f);

                    // A row is added for every player even when it holds no buttons, which keeps
                    // characterImages[p] aligned with player p as OnSelectPlayerCharacter expects.
                    characterScrollings.Add(playerScrolling);
                    characterImages.Add(playerImages);
                }

                // Overlord rows come after all player rows, so their indices in characterImages
                // start at the player count.
                for (int i = 0; i < BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).characters.Length; i++)
                {
                    int characterCount = 0;
                    for (int j = 0; j < BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).characters[i].characters.Length; j++)
                    {
                        if (BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).characters[i].characters[j].CheckRequirements())
                            characterCount++;
                    }

                    // A slot with one or no eligible character gets no row and keeps its stored
                    // pick.
                    if (characterCount > 1)
                    {
                        GameObject overlordScrolling = Instantiate(characterScrollingPrefab, playerScrollingContentTransform);
                        // Placed below the rows already built; with two players, the first
                        // overlord row sits at -300.
                        overlordScrolling.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -150.0f * characterScrollings.Count);
                        overlordScrolling.GetComponent<SubScrollRect>().masterScrollRect = playerScrollingScrollRect;

                        RectTransform overlordScrollingContentTransform = overlordScrolling.GetComponentsInChildren<RectTransform>() [2];

                        List<Image> overlordImages = new List<Image>();

                        for (int c = 0; c < BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).characters[i].characters.Length; c++)
                        {
                            CharacterData characterData = BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).characters[i].characters[c];

                            if (characterData.CheckRequirements())
                            {
                                GameObject characterButton = Instantiate(characterButtonPrefab, overlordScrollingContentTransform);
                                characterButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(150.0f * overlordImages.Count, 0.0f);
                                // The third value is this row's index in characterImages, read
                                // before the row is added below.
                                characterButton.GetComponent<ButtonGenericMessenger>().Set(gameObject, "OnSelectOverlordCharacter", new int[] { i, c, characterScrollings.Count, overlordImages.Count });

                                Image overlordImage = characterButton.GetComponentsInChildren<Image>() [1];
                                overlordImage.sprite = characterData.GetSprite();
                                overlordImage.color = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().IsOverlordSelection(i, c) ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.5f);
                                overlordImages.Add(overlordImage);
                            }
                        }

                        overlordScrollingContentTransform.sizeDelta = new Vector2(150.0f * overlordImages.Count, 0.0f);

                        characterScrollings.Add(overlordScrolling);
                        characterImages.Add(overlordImages);
                    }
                }

                // The vehicle sub-panel is rebuilt only when the side has a vehicle; otherwise the
                // button stays hidden.
                if (BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).vehicle != null)
                {
                    vehicleButton.gameObject.SetActive(true);
                    // Mathf.Min keeps the bottom row at least 450 down. For example, 2 rows give
                    // -450 and 4 rows give -600.
                    vehicleButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, Mathf.Min(-150.0f * characterScrollings.Count, -450.0f));

                    // Old buttons are destroyed so that repeated calls do not stack duplicates.
                    foreach (GameObject child in vehicleButtons)
                    {
                        Destroy(child);
                    }
                    vehicleButtons.Clear();

                    // The cast yields null if that child is not a RectTransform.
                    RectTransform vehicleButtonsRectTransform = vehiclePickingPanel.GetChild(0).GetChild(0).GetChild(0) as RectTransform;
                    // Height is 120 per option with a floor of 600; for example, 3 options give
                    // 600 and 7 give 840.
                    vehicleButtonsRectTransform.sizeDelta = new Vector2(0.0f, Mathf.Max(120.0f * BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).vehicle.options.Length, 600.0f));

                    for (int i = 0; i < BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).vehicle.options.Length; i++)
                    {
                        // Every option gets exactly three level buttons, numbered 1 to 3 on screen
                        // and stored as 0 to 2.
                        for (int j = 0; j < 3; j++)
                        {
                            // Inside this loop the local vehicleButton hides the field of the same
                            // name.
                            GameObject vehicleButton = Instantiate(vehicleButtonPrefab, vehicleButtonsRectTransform);
                            vehicleButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(120.0f * j, -120.0f * i);
                            vehicleButton.GetComponentInChildren<Image>().sprite = BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).vehicle.options[i].sprite;
                            // The tint reads GetSelectedScenarioSideParameters for the index
                            // passed in, while OnSelectVehicleOption writes through
                            // GetSelectedScenarioSelectedSideParameters.
                            vehicleButton.GetComponentInChildren<Image>().color = j == BatProfiler.instance.GetSelectedScenarioSideParameters(scenarioSideIndex).selectedVehicleOptions[i] ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.5f);
                            vehicleButton.GetComponentInChildren<Text>().text = (j + 1).ToString();
                            // Parameters are the option index and the level.
                            vehicleButton.GetComponentInChildren<ButtonGenericMessenger>().Set(gameObject, "OnSelectVehicleOption", new int[] { i, j });

                            vehicleButtons.Add(vehicleButton);
                        }
                    }
                }
                else
                {
                    vehicleButton.gameObject.SetActive(false);
                }

                // This runs whenever the side has belt access, even if beltButton stayed hidden
                // above.
                if (BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).beltAccess)
                {
                    beltButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(150.0f, Mathf.Min(-150.0f * characterScrollings.Count, -450.0f));
                    beltButton.GetComponentInChildren<Text> (true).text = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().beltCount.ToString();
                    // The belt button is usable only while at least one belt point remains.
                    beltButton.interactable = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().beltCount > 0;

                    foreach (GameObject child in gadgetButtons)
                    {
                        Destroy(child);
                    }
                    gadgetButtons.Clear();

                    // Integer division sets how many 150-wide cells fit after a 20-pixel margin,
                    // and the offset centres the grid; width 1000 gives 980 / 150 = 6 per line and
                    // offset (1000 - 900 - 20) * 0.5 = 40. The screen must be at least 170 wide,
                    // since this count is used as a divisor below.
                    int gadgetPerLine = (Screen.width - 20) / 150;
                    float gadgetPickingOffset = (Screen.width - gadgetPerLine * 150 - 20) * 0.5f;

                    RectTransform gadgetButtonsRectTransform = gadgetPickingPanel.GetChild(0).GetChild(0).GetChild(0) as RectTransform;

                    // Gadgets come from BatProfiler's global list, not from the side.
                    for (int i = 0; i < BatProfiler.instance.gadgets.Length; i++)
                    {
                        if (BatProfiler.instance.gadgets[i].CheckRequirement())
                        {
                            GameObject gadgetButton = Instantiate(gadgetButtonPrefab, gadgetButtonsRectTransform);
                            gadgetButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(150.0f * (gadgetButtons.Count % gadgetPerLine) + gadgetPickingOffset, -150.0f * (gadgetButtons.Count / gadgetPerLine));
                            gadgetButton.GetComponentInChildren<Image>().sprite = BatProfiler.instance.gadgets[i].GetSprite();
                            gadgetButton.GetComponentInChildren<Image>().color = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedGadgets[i] ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.5f);
                            // The first value indexes gadgets and selectedGadgets; the second is
                            // the button's position in gadgetButtons.
                            gadgetButton.GetComponentInChildren<ButtonGenericMessenger>().Set(gameObject, "OnToggleGadget", new int[] { i, gadgetButtons.Count });

                            gadgetButtons.Add(gadgetButton);
                        }
                    }

                    // This rounds up, and C# division truncates toward zero, so 0 gadgets still
                    // gives 1 line and 7 gadgets with 6 per line give 2.
                    int gadgetLineCount = ((gadgetButtons.Count - 1) / gadgetPerLine) + 1;

                    // The height has a floor of 600.
                    gadgetButtonsRectTransform.sizeDelta = new Vector2(0.0f, Mathf.Max(150.0f * gadgetLineCount, 600.0f));
                }

                if (BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).freeCommand)
                {
                    // The goon button shows and gates on the elite plus sbire counts, whether
                    // elites and sbires or the side's allies are listed.
                    goonButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(300.0f, Mathf.Min(-150.0f * characterScrollings.Count, -450.0f));
                    goonButton.GetComponentInChildren<Text> (true).text = (BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().eliteCount + BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().sbireCount).ToString();
                    goonButton.interactable = (BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().eliteCount + BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().sbireCount) > 0;

                    // Same centring as the gadgets with 115-wide cells; width 1000 gives 8 per
                    // line and offset 30.
                    int allyPerLine = (Screen.width - 20) / 115;
                    float allyPickingOffset = (Screen.width - allyPerLine * 115 - 20) * 0.5f;

                    RectTransform goonButtonsRectTransform = goonPickingPanel.GetChild(0).GetChild(0).GetChild(0) as RectTransform;

                    // A side with no allies lists BatProfiler's global elites and sbires;
                    // otherwise only the side's own allies are listed.
                    if (BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).allies.Length == 0)
                    {
                        foreach (GameObject child in eliteButtons)
                        {
                            Destroy(child);
                        }
                        foreach (GameObject child in sbireButtons)
                        {
                            Destroy(child);
                        }
                        eliteButtons.Clear();
                        sbireButtons.Clear();

                        for (int i = 0; i < BatProfiler.instance.elites.Length; i++)
                        {
                            if (BatProfiler.instance.elites[i].CheckRequirements())
                            {
                                GameObject eliteButton = Instantiate(allyButtonPrefab, goonButtonsRectTransform);
                                eliteButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(115.0f * (eliteButtons.Count % allyPerLine) + allyPickingOffset, -115.0f * (eliteButtons.Count / allyPerLine));
                                // Names are indexed by ApplicationManager's current language.
                                eliteButton.GetComponentInChildren<Text> (true).text = BatProfiler.instance.elites[i].names[ApplicationManager.instance.language];
                                eliteButton.GetComponentInChildren<Image>().sprite = BatProfiler.instance.elites[i].GetSprite();
                                eliteButton.GetComponentInChildren<Image>().color = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedElites[i] ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.5f);
                                eliteButton.GetComponentInChildren<ButtonGenericMessenger>().Set(gameObject, "OnToggleElite", new int[] { i, eliteButtons.Count });

                                eliteButtons.Add(eliteButton);
                            }
                        }

                        // This is at least 1 even with no elites, so the sbire grid then starts
                        // one line down.
                        int eliteLineCount = ((eliteButtons.Count - 1) / allyPerLine) + 1;

                        for (int i = 0; i < BatProfiler.instance.sbires.Length; i++)
                        {
                            if (BatProfiler.instance.sbires[i].CheckRequirements())
                            {
                                GameObject sbireButton = Instantiate(allyButtonPrefab, goonButtonsRectTransform);
                                // Sbires continue below the elite lines; with 10 elites at 8 per
                                // line there are 2 lines, so the first sbire sits at y -230.
                                sbireButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(115.0f * (sbireButtons.Count % allyPerLine) + allyPickingOffset, -115.0f * ((sbireButtons.Count / allyPerLine) + eliteLineCount));
                                sbireButton.GetComponentInChildren<Text> (true).text = BatProfiler.instance.sbires[i].names[ApplicationManager.instance.language];
                                sbireButton.GetComponentInChildren<Image>().sprite = BatProfiler.instance.sbires[i].GetSprite();
                                sbireButton.GetComponentInChildren<Image>().color = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedSbires[i] ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.5f);
                                sbireButton.GetComponentInChildren<ButtonGenericMessenger>().Set(gameObject, "OnToggleSbire", new int[] { i, sbireButtons.Count });

                                sbireButtons.Add(sbireButton);
                            }
                        }

                        int sbireLineCount = ((sbireButtons.Count - 1) / allyPerLine) + 1;

                        // Unlike the gadget list, this height has no floor.
                        goonButtonsRectTransform.sizeDelta = new Vector2(0.0f, 115.0f * (eliteLineCount + sbireLineCount));
                    }
                    else
                    {
                        // Only ally buttons are destroyed on this path.
                        foreach (GameObject child in allyButtons)
                        {
                            Destroy(child);
                        }
                        allyButtons.Clear();

                        for (int i = 0; i < BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).allies.Length; i++)
                        {
                            if (BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).allies[i].CheckRequirements())
                            {
                                GameObject allyButton = Instantiate(allyButtonPrefab, goonButtonsRectTransform);
                                allyButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(115.0f * (allyButtons.Count % allyPerLine) + allyPickingOffset, -115.0f * (allyButtons.Count / allyPerLine));
                                allyButton.GetComponentInChildren<Text> (true).text = BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).allies[i].names[ApplicationManager.instance.language];
                                allyButton.GetComponentInChildren<Image>().sprite = BatProfiler.instance.GetSelectedScenarioSide(scenarioSideIndex).allies[i].GetSprite();
                                allyButton.GetComponentInChildren<Image>().color = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedAllies[i] ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.5f);
                                allyButton.GetComponentInChildren<ButtonGenericMessenger>().Set(gameObject, "OnToggleAlly", new int[] { i, allyButtons.Count });

                                allyButtons.Add(allyButton);
                            }
                        }

                        // Same round-up line count as above, 115 per line.
                        goonButtonsRectTransform.sizeDelta = new Vector2(0.0f, 115.0f * (((allyButtons.Count - 1) / allyPerLine) + 1));
                    }
                }

                // 150 per row plus one more row for the bottom buttons if any of the three is
                // shown; for example, 3 rows with a vehicle give 600.
                float playerScrollingHeight = characterScrollings.Count * 150.0f;
                if (vehicleButton.gameObject.activeSelf || beltButton.gameObject.activeSelf || goonButton.gameObject.activeSelf)
                    playerScrollingHeight += 150.0f;

                playerScrollingContentTransform.sizeDelta = new Vector2(0.0f, playerScrollingHeight);
            }
            else
            {
                // No real choice exists, so picking is confirmed right away and the panel is not
                // activated.
                BatProfiler.instance.ConfirmIndividualCharacterPicking();
            }
        }
        else
        {
            // A negative index only hides the panel; stored picks and generated buttons are left
            // as they are.
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called by a character button with player, character, alternative code (0 for base) and the
    /// button's position in that player's row.
    /// </summary>
    public void OnSelectPlayerCharacter(int[] parameters)
    {
        int p = parameters[0];
        int c = parameters[1];
        int a = parameters[2];
        int i = parameters[3];

        // prev must be read before SetPlayerSelection below; read afterwards, it would equal curr
        // and every difference would be zero.
        CharacterData prev = BatProfiler.instance.GetSelectedScenarioSelectedSideSelectedPlayerCharacterData(p);
        CharacterData curr = BatProfiler.instance.GetSelectedScenarioSelectedSidePlayerCharacterData(p, c, a);

        // For example, moving from a belt 1 pick to a belt 3 pick adds 2.
        BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().beltCount += (curr.belt - prev.belt);
        beltButton.GetComponentInChildren<Text> (true).text = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().beltCount.ToString();
        beltButton.interactable = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().beltCount > 0;

        // Each flag moves its own count by one, so a choice that is both elite and sbire changes
        // both counts.
        if (prev.elite)
            BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().eliteCount--;
        if (prev.sbire)
            BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().sbireCount--;
        if (curr.elite)
            BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().eliteCount++;
        if (curr.sbire)
            BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().sbireCount++;
        goonButton.GetComponentInChildren<Text> (true).text = (BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().eliteCount + BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().sbireCount).ToString();
        goonButton.interactable = (BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().eliteCount + BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().sbireCount) > 0;

        BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().SetPlayerSelection(p, c, a);

        // Tinting goes by position in the row, not by character index, because ineligible choices
        // have no button.
        for (int j = 0; j < characterImages[p].Count; j++)
        {
            characterImages[p][j].color = j == i ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }
    }

    /// <summary>
    /// Parameters are overlord slot, character index within the slot, row index in characterImages,
    /// and position in that row.
    /// </summary>
    public void OnSelectOverlordCharacter(int[] parameters)
    {
        int o = parameters[0];
        int c = parameters[1];
        int i = parameters[2];
        int j = parameters[3];

        // No belt or goon counts depend on overlord picks.
        BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().SetOverlordSelection(o, c);

        for (int k = 0; k < characterImages[i].Count; k++)
        {
            characterImages[i][k].color = k == j ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }
    }

    /// <summary>
    /// Only opens the sub-panel; its buttons were built in SetScenarioSide.
    /// </summary>
    public void OnSelectGadgetPicking ()
    {
        gadgetPickingPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Buttons are re-gated each time the panel opens, because the elite and sbire counts change as
    /// characters are picked.
    /// </summary>
    public void OnSelectGoonPicking()
    {
        goonPickingPanel.gameObject.SetActive(true);

        foreach (GameObject child in eliteButtons)
        {
            child.GetComponent<Button>().interactable = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().eliteCount > 0;
            // The second Image, inactive ones included, is shown exactly when the button cannot be
            // used.
            child.GetComponentsInChildren<Image>(true) [1].enabled = !child.GetComponent<Button>().interactable;
        }
        foreach (GameObject child in sbireButtons)
        {
            child.GetComponent<Button>().interactable = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().sbireCount > 0;
            child.GetComponentsInChildren<Image>(true) [1].enabled = !child.GetComponent<Button>().interactable;
        }
    }

    public void OnSelectVehicleOption(int[] parameters)
    {
        int i = parameters[0];
        int j = parameters[1];

        // The three buttons for option i are at i * 3 to i * 3 + 2 in vehicleButtons.
        BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedVehicleOptions[i] = j;

        for (int k = 0; k < 3; k++)
        {
            vehicleButtons[i * 3 + k].GetComponentInChildren<Image>().color = k == j ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }
    }

    public void OnToggleGadget(int[] parameters)
    {
        int i = parameters[0];
        int j = parameters[1];

        // The first value indexes the full gadget list; the second indexes only the eligible
        // buttons, so the two can differ.
        BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedGadgets[i] = !BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedGadgets[i];

        gadgetButtons[j].GetComponentInChildren<Image>().color = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedGadgets[i] ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.5f);
    }

    public void OnToggleElite(int[] parameters)
    {
        int i = parameters[0];
        int j = parameters[1];

        // Same split as gadgets: i indexes selectedElites, j indexes eliteButtons.
        BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedElites[i] = !BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedElites[i];
        eliteButtons[j].GetComponentInChildren<Image>().color = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedElites[i] ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.5f);
    }

    public void OnToggleSbire(int[] parameters)
    {
        int i = parameters[0];
        int j = parameters[1];

        // i indexes selectedSbires, j indexes sbireButtons.
        BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedSbires[i] = !BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedSbires[i];
        sbireButtons[j].GetComponentInChildren<Image>().color = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedSbires[i] ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.5f);
    }

    public void OnToggleAlly(int[] parameters)
    {
        int i = parameters[0];
        int j = parameters[1];

        // i indexes the side's allies and selectedAllies, j indexes allyButtons.
        BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedAllies[i] = !BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedAllies[i];
        allyButtons[j].GetComponentInChildren<Image>().color = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedAllies[i] ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.5f);
    }

    /// <summary>
    /// Polled every frame while the panel is active.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            // With no sub-panel open, Enter confirms the picks; otherwise it closes all three
            // sub-panels and stays on this screen.
            if (!vehiclePickingPanel.gameObject.activeSelf && !gadgetPickingPanel.gameObject.activeSelf && !goonPickingPanel.gameObject.activeSelf)
            {
                BatProfiler.instance.ConfirmIndividualCharacterPicking();
            }
            else
            {
                vehiclePickingPanel.gameObject.SetActive(false);
                gadgetPickingPanel.gameObject.SetActive(false);
                goonPickingPanel.gameObject.SetActive(false);
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape goes back to side selection only when no sub-panel is open; otherwise it just
            // closes them.
            if (!vehiclePickingPanel.gameObject.activeSelf && !gadgetPickingPanel.gameObject.activeSelf && !goonPickingPanel.gameObject.activeSelf)
            {
                BatProfiler.instance.BackToScenarioSideSelection();
            }
            else
            {
                vehiclePickingPanel.gameObject.SetActive(false);
                gadgetPickingPanel.gameObject.SetActive(false);
                goonPickingPanel.gameObject.SetActive(false);
            }
        }
    }
}
