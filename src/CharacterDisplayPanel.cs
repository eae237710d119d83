/*
 * Builds a row of tabs for the selected scenario side's characters, companions, vehicle, items and
 * gadgets. Each tab opens a scrolling grid of ability buttons, and presses on those buttons go to
 * BatProfiler for display. InitialiseCharacters destroys any earlier tabs, then walks the side's
 * data in a fixed order, calling CreateTab once per entry and CreateAbilityButton once per
 * ability. Each button carries a handler name and an int array that the matching OnSelect method
 * uses to reach the same data again. The chosen tab index is kept in the side parameters, so it
 * survives a rebuild. Awake must run before any build because the grid layout divides by the
 * column count it sets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The message strings passed to ButtonGenericMessenger match the names of the public OnSelect
/// methods below, so renaming a method means changing its string too.
/// </summary>
public class CharacterDisplayPanel : MonoBehaviour
{
    /// <summary>
    /// Horizontal strip that holds the tab buttons; its width is set to 150 pixels per tab at the
    /// end of each build.
    /// </summary>
    public RectTransform contentTransform;
    /// <summary>
    /// Tab button, scrolling panel and grid button prefabs. CreateTab and CreateAbilityButton
    /// depend on their child layout: a second Image, a first Text, and content two levels down.
    /// </summary>
    public GameObject characterButtonPrefab, abilityScrollingPrefab, abilityButtonPrefab;
    /// <summary>
    /// Icons for the shared Items and Gadgets tabs, which have no owning character.
    /// </summary>
    public Sprite itemSprite, gadgetSprite;

    /// <summary>
    /// Tab button objects in creation order, destroyed and refilled on every build.
    /// </summary>
    private List<GameObject> characterButtons = new List<GameObject>();
    /// <summary>
    /// Tab icons and ability panels are each appended once per CreateTab call. Position i in both
    /// lists therefore belongs to tab i, which OnSelectPanel relies on.
    /// </summary>
    private List<Image> characterImages = new List<Image>();
    private List<GameObject> abilityPanels = new List<GameObject>();
    /// <summary>
    /// Deduplicated item and gadget lists from the last build. OnSelectItemAbility and
    /// OnSelectGadgetAbility index into them with positions stored in the buttons, so the lists
    /// must match the buttons that exist.
    /// </summary>
    private List<ItemData> items, gadgets;

    /// <summary>
    /// Number of grid buttons per row, fixed in Awake.
    /// </summary>
    private int columns;

    private void Awake()
    {
        // Each grid cell is 115 pixels wide, with 20 pixels held back, and integer division drops
        // the remainder. For example, width 1920 gives 1900 / 115 = 16 columns. The layout needs
        // at least one column, which means a width of at least 135.
        this.columns = (Screen.width - 20) / 115;
    }

    /// <summary>
    /// Tabs are added in a fixed order: player characters (with belt and association), lieutenants,
    /// partners, overlord characters (with associations), elites, sbires, allies, vehicle, items,
    /// gadgets. tabIndex counts tabs as they are made, so it is each tab's position and, at the
    /// end, the tab count.
    /// </summary>
    public void InitialiseCharacters()
    {
        // Old objects are destroyed before the lists are cleared. Clearing first would lose the
        // references to them and leave them in the scene, and leftover entries would break the
        // match between list position and tab number.
        for (int i = 0; i < this.characterButtons.Count; ++i)
            Destroy(this.characterButtons[i]);
        this.characterButtons.Clear();
        this.characterImages.Clear();

        for (int i = 0; i < this.abilityPanels.Count; ++i)
            Destroy(this.abilityPanels[i]);
        this.abilityPanels.Clear();

        int tabIndex = 0;
        // Read once for the belt buttons in the first pass; the gadget check further down reads
        // the same flag again.
        bool beltAccess = BatProfiler.instance.GetSelectedScenarioSelectedSide().beltAccess;
        for (int i = 0; i < BatProfiler.instance.GetSelectedScenarioSelectedSide().players.Length; ++i)
        {
            int characterIndex = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedPlayerCharacters[i];
            CharacterData character = BatProfiler.instance.GetSelectedScenarioSelectedSideSelectedPlayerCharacterData(i);
            // A character that fails its requirements gets no tab, so tab positions and player
            // indices drift apart. Each button therefore carries the player index i, not the tab
            // index.
            if (!character.CheckRequirements())
                continue;

            // When shown, the belt takes one extra grid cell after the regular abilities and
            // counts toward the panel's rows.
            int abilityCount = character.abilities.Length + ((beltAccess && character.belt > 0) ? 1 : 0);
            // Panel height is rows times 115, with ((count - 1) / columns) + 1 rows. For example,
            // 7 abilities with 5 columns gives 6 / 5 + 1 = 2 rows, or 230 pixels. With no
            // abilities, C# truncates -1 / columns to 0, so an empty panel still gets one
            // 115-pixel row.
            RectTransform panelContentTransform = this.CreateTab(tabIndex++, character.GetSprite(), character.names[ApplicationManager.instance.language], (((abilityCount - 1) / this.columns) + 1) * 115f);
            for (int j = 0; j < character.abilities.Length; ++j)
                this.CreateAbilityButton(character.abilities[j].ability.sprite, character.abilities[j].level, panelContentTransform, j, "OnSelectPlayerCharacterAbility", new int[] { i, characterIndex, j });
            // The belt button sits at grid index abilities.Length, directly after the last
            // ability, and its label is the belt value as text.
            if (beltAccess && character.belt > 0)
                this.CreateAbilityButton(BatProfiler.instance.beltAbility.sprite, character.belt.ToString(), panelContentTransform, character.abilities.Length, "OnSelectPlayerCharacterBelt", new int[] { i, characterIndex });

            // An association gets its own tab, placed immediately after its character's tab.
            if (character.association != null)
            {
                panelContentTransform = this.CreateTab(tabIndex++, character.association.GetSprite(), character.association.names[ApplicationManager.instance.language], (((character.association.abilities.Length - 1) / this.columns) + 1) * 115f);
                for (int j = 0; j < character.association.abilities.Length; ++j)
                    this.CreateAbilityButton(character.association.abilities[j].ability.sprite, character.association.abilities[j].level, panelContentTransform, j, "OnSelectPlayerCharacterAssociationAbility", new int[] { i, characterIndex, j });
            }
        }
        // Lieutenants are collected in a separate second pass, so all of them come after every
        // player character tab rather than next to their character.
        for (int i = 0; i < BatProfiler.instance.GetSelectedScenarioSelectedSide().players.Length; ++i)
        {
            int characterIndex = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedPlayerCharacters[i];
            CharacterData character = BatProfiler.instance.GetSelectedScenarioSelectedSideSelectedPlayerCharacterData(i);
            if (!character.CheckRequirements())
                continue;

            if (character.lieutenant != null)
            {
                RectTransform panelContentTransform = this.CreateTab(tabIndex++, character.lieutenant.GetSprite(), character.lieutenant.names[ApplicationManager.instance.language], (((character.lieutenant.abilities.Length - 1) / this.columns) + 1) * 115f);
                for (int j = 0; j < character.lieutenant.abilities.Length; ++j)
                    this.CreateAbilityButton(character.lieutenant.abilities[j].ability.sprite, character.lieutenant.abilities[j].level, panelContentTransform, j, "OnSelectPlayerCharacterLieutenantAbility", new int[] { i, characterIndex, j });
            }
        }
        // Partners are read straight from the player's character entry at the selected index, and
        // each partner gets its own tab. The button carries both partner index j and ability index
        // k so the handler can follow the same path.
        for (int i = 0; i < BatProfiler.instance.GetSelectedScenarioSelectedSide().players.Length; ++i)
        {
            int characterIndex = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedPlayerCharacters[i];
            for (int j = 0; j < BatProfiler.instance.GetSelectedScenarioSelectedSide().players[i].characters[characterIndex].partners.Length; ++j)
            {
                CharacterData character = BatProfiler.instance.GetSelectedScenarioSelectedSide().players[i].characters[characterIndex].partners[j];

                RectTransform panelContentTransform = this.CreateTab(tabIndex++, character.GetSprite(), character.names[ApplicationManager.instance.language], (((character.abilities.Length - 1) / this.columns) + 1) * 115f);
                for (int k = 0; k < character.abilities.Length; ++k)
                    this.CreateAbilityButton(character.abilities[k].ability.sprite, character.abilities[k].level, panelContentTransform, k, "OnSelectPlayerCharacterPartnerAbility", new int[] { i, characterIndex, j, k });
            }
        }
        // Overlord tabs pick one character per group through selectedOverlordCharacters. The
        // buttons carry the group index i and that selection so the handler can rebuild the
        // lookup.
        for (int i = 0; i < BatProfiler.instance.GetSelectedScenarioSelectedSide().characters.Length; ++i)
        {
            int characterIndex = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedOverlordCharacters[i];
            CharacterData character = BatProfiler.instance.GetSelectedScenarioSelectedSideSelectedOverlordCharacterData(i);
            if (!character.CheckRequirements())
                continue;

            RectTransform panelContentTransform = this.CreateTab(tabIndex++, character.GetSprite(), character.names[ApplicationManager.instance.language], (((character.abilities.Length - 1) / this.columns) + 1) * 115f);
            for (int j = 0; j < character.abilities.Length; ++j)
                this.CreateAbilityButton(character.abilities[j].ability.sprite, character.abilities[j].level, panelContentTransform, j, "OnSelectOverlordCharacterAbility", new int[] { i, characterIndex, j });

            if (character.association != null)
            {
                panelContentTransform = this.CreateTab(tabIndex++, character.association.GetSprite(), character.association.names[ApplicationManager.instance.language], (((character.association.abilities.Length - 1) / this.columns) + 1) * 115f);
                for (int j = 0; j < character.association.abilities.Length; ++j)
                    this.CreateAbilityButton(character.association.abilities[j].ability.sprite, character.association.abilities[j].level, panelContentTransform, j, "OnSelectOverlordCharacterAssociationAbility", new int[] { i, characterIndex, j });
            }
        }
        // Elites are listed only when the side's elite count is above zero. selectedElites is read
        // in parallel with BatProfiler's global elites array, index for index.
        if (BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().eliteCount > 0)
        {
            for (int i = 0; i < BatProfiler.instance.elites.Length; ++i)
            {
                if (!BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedElites[i])
                    continue;

                if (!BatProfiler.instance.elites[i].CheckRequirements())
                    continue;

                RectTransform panelContentTransform = this.CreateTab(tabIndex++, BatProfiler.instance.elites[i].GetSprite(), BatProfiler.instance.elites[i].names[ApplicationManager.instance.language], (((BatProfiler.instance.elites[i].abilities.Length - 1) / this.columns) + 1) * 115f);
                for (int j = 0; j < BatProfiler.instance.elites[i].abilities.Length; ++j)
                    this.CreateAbilityButton(BatProfiler.instance.elites[i].abilities[j].ability.sprite, BatProfiler.instance.elites[i].abilities[j].level, panelContentTransform, j, "OnSelectEliteCharacterAbility", new int[] { i, j });
            }
        }
        // Sbires follow the same pattern as elites: a nonzero count, a parallel selection flag and
        // a requirement check.
        if (BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().sbireCount > 0)
        {
            for (int i = 0; i < BatProfiler.instance.sbires.Length; ++i)
            {
                if (!BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedSbires[i])
                    continue;

                if (!BatProfiler.instance.sbires[i].CheckRequirements())
                    continue;

                RectTransform panelContentTransform = this.CreateTab(tabIndex++, BatProfiler.instance.sbires[i].GetSprite(), BatProfiler.instance.sbires[i].names[ApplicationManager.instance.language], (((BatProfiler.instance.sbires[i].abilities.Length - 1) / this.columns) + 1) * 115f);
                for (int j = 0; j < BatProfiler.instance.sbires[i].abilities.Length; ++j)
                    this.CreateAbilityButton(BatProfiler.instance.sbires[i].abilities[j].ability.sprite, BatProfiler.instance.sbires[i].abilities[j].level, panelContentTransform, j, "OnSelectSbireCharacterAbility", new int[] { i, j });
            }
        }
        // Allies appear when elites or sbires are in play at all. For example, an elite count of 0
        // and a sbire count of 2 still lists the selected allies.
        if (BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().eliteCount + BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().sbireCount > 0)
        {
            for (int i = 0; i < BatProfiler.instance.GetSelectedScenarioSelectedSide().allies.Length; ++i)
            {
                if (!BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedAllies[i])
                    continue;

                if (!BatProfiler.instance.GetSelectedScenarioSelectedSide().allies[i].CheckRequirements())
                    continue;

                CharacterData character = BatProfiler.instance.GetSelectedScenarioSelectedSide().allies[i];
                RectTransform panelContentTransform = this.CreateTab(tabIndex++, character.GetSprite(), character.names[ApplicationManager.instance.language], (((character.abilities.Length - 1) / this.columns) + 1) * 115f);
                for (int j = 0; j < character.abilities.Length; ++j)
                    this.CreateAbilityButton(character.abilities[j].ability.sprite, character.abilities[j].level, panelContentTransform, j, "OnSelectAllyCharacterAbility", new int[] { i, j });
            }
        }
        if (BatProfiler.instance.GetSelectedScenarioSelectedSide().vehicle != null)
        {
            // The vehicle tab has a fixed height of 3 * 150 pixels, whatever number of buttons it
            // holds. It is placed at the current tabIndex, and the count goes up after its buttons
            // are made.
            RectTransform panelContentTransform = this.CreateTab(tabIndex, BatProfiler.instance.GetSelectedScenarioSelectedSide().vehicle.sprite, BatProfiler.instance.GetSelectedScenarioSelectedSide().vehicle.names[ApplicationManager.instance.language], 3 * 150f);
            // offset runs across all options, so skill buttons fill grid cells 5, 6, 7 and onward
            // in order. For example, options with 2 and then 3 skills put their skills at cells
            // 5–6 and 7–9.
            int offset = 0;
            for (int i = 0; i < BatProfiler.instance.GetSelectedScenarioSelectedSide().vehicle.options.Length; ++i)
            {
                // One button per option at grid cell i, labelled with the chosen variant as a
                // one-based number: variant 0 shows "1". The raw variant index goes into the
                // parameters so the handler describes that variant.
                this.CreateAbilityButton(BatProfiler.instance.GetSelectedScenarioSelectedSide().vehicle.options[i].sprite, (BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedVehicleOptions[i] + 1).ToString(), panelContentTransform, i, "OnSelectVehicleOption", new int[] { i, BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedVehicleOptions[i] });
                // Only the skills of each option's currently selected variant are listed.
                for (int j = 0; j < BatProfiler.instance.GetSelectedScenarioSelectedSide().vehicle.options[i].values[BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedVehicleOptions[i]].skills.Length; ++j)
                {
                    VehicleData.VehicleSkill skill = BatProfiler.instance.GetSelectedScenarioSelectedSide().vehicle.options[i].values[BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedVehicleOptions[i]].skills[j];
                    this.CreateAbilityButton(skill.skill.sprite, skill.level, panelContentTransform, offset + 5, "OnSelectVehicleAbility", new int[] { i, BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedVehicleOptions[i], j });
                    offset++;
                }
            }
            tabIndex++;
        }

        // Items come first from each player's selected character, then from the side itself. Items
        // without abilities are skipped, and List.Contains drops duplicates, so an item held by
        // two characters gets one row.
        this.items = new List<ItemData>();
        for (int i = 0; i < BatProfiler.instance.GetSelectedScenarioSelectedSide().players.Length; ++i)
        {
            int characterIndex = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedPlayerCharacters[i];
            for (int j = 0; j < BatProfiler.instance.GetSelectedScenarioSelectedSide().players[i].characters[characterIndex].items.Length; ++j)
            {
                ItemData item = BatProfiler.instance.GetSelectedScenarioSelectedSide().players[i].characters[characterIndex].items[j];
                if (item.abilities.Length == 0)
                    continue;
                if (!this.items.Contains(item))
                    this.items.Add(item);
            }
        }
        for (int i = 0; i < BatProfiler.instance.GetSelectedScenarioSelectedSide().items.Length; ++i)
        {
            ItemData item = BatProfiler.instance.GetSelectedScenarioSelectedSide().items[i];
            if (item.abilities.Length == 0)
                continue;
            if (!this.items.Contains(item))
                this.items.Add(item);
        }
        if (this.items.Count > 0)
        {
            // The items tab has one row per item, so its height is items.Count * 115 rather than
            // the row formula used for characters.
            RectTransform panelContentTransform = this.CreateTab(tabIndex, this.itemSprite, "Items", this.items.Count * 115f);
            for (int i = 0; i < this.items.Count; ++i)
            {
                // The item's own icon fills the first cell of row i, at i * columns, and sends no
                // message. Its abilities follow at i * columns + j + 1; with 16 columns, item 1's
                // first ability lands at cell 17.
                this.CreateAbilityButton(this.items[i].sprite, "", panelContentTransform, i * this.columns);
                for (int j = 0; j < this.items[i].abilities.Length; ++j)
                    this.CreateAbilityButton(this.items[i].abilities[j].ability.sprite, this.items[i].abilities[j].level, panelContentTransform, (i * this.columns) + j + 1, "OnSelectItemAbility", new int[] { i, j });
            }
            tabIndex++;
        }

        // A gadgets tab is considered only if at least one player's selected character has a belt
        // above zero on a side with belt access.
        bool containsBeltGadgets = false;
        for (int i = 0; i < BatProfiler.instance.GetSelectedScenarioSelectedSide().players.Length; ++i)
        {
            int characterIndex = BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedPlayerCharacters[i];
            if (BatProfiler.instance.GetSelectedScenarioSelectedSide().beltAccess && BatProfiler.instance.GetSelectedScenarioSelectedSideSelectedPlayerCharacterData(i).belt > 0)
                containsBeltGadgets = true;
        }

        if (containsBeltGadgets)
        {
            // selectedGadgets is read in parallel with BatProfiler's global gadgets array. A
            // gadget must be selected, pass CheckRequirement and have at least one ability to be
            // listed.
            this.gadgets = new List<ItemData>();
            for (int i = 0; i < BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedGadgets.Length; ++i)
            {
                if (!BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedGadgets[i])
                    continue;
                if (!BatProfiler.instance.gadgets[i].CheckRequirement())
                    continue;
                ItemData gadget = BatProfiler.instance.gadgets[i];
                if (gadget.abilities.Length == 0)
                    continue;
                if (!this.gadgets.Contains(gadget))
                    this.gadgets.Add(gadget);
            }

            if (this.gadgets.Count > 0)
            {
                // Laid out like the items tab: one row per gadget, its icon in the first cell and
                // its abilities after it.
                RectTransform panelContentTransform = this.CreateTab(tabIndex, this.gadgetSprite, "Gadgets", this.gadgets.Count * 115f);
                for (int i = 0; i < this.gadgets.Count; ++i)
                {
                    this.CreateAbilityButton(this.gadgets[i].sprite, "", panelContentTransform, i * this.columns);
                    for (int j = 0; j < this.gadgets[i].abilities.Length; ++j)
                        this.CreateAbilityButton(this.gadgets[i].abilities[j].ability.sprite, this.gadgets[i].abilities[j].level, panelContentTransform, (i * this.columns) + j + 1, "OnSelectGadgetAbility", new int[] { i, j });
                }
                tabIndex++;
            }
        }

        // Tabs sit 150 pixels apart, so the strip's width is 150 times the final tab count; its
        // height delta stays zero.
        this.contentTransform.sizeDelta = new Vector2(150 * tabIndex, 0);
    }

    /// <summary>
    /// Makes one tab button in the strip and its matching ability panel, and adds both to the
    /// parallel lists in the same call. Returns the panel's content RectTransform for
    /// CreateAbilityButton to fill. size becomes that content's height.
    /// </summary>
    private RectTransform CreateTab(int index, Sprite sprite, string text, float size)
    {
        GameObject objectInstance = Instantiate(this.characterButtonPrefab, this.contentTransform);
        objectInstance.GetComponent<RectTransform>().anchoredPosition = new Vector2(150 * index, 0);
        this.characterButtons.Add(objectInstance);

        // Clicking the tab sends OnSelectPanel back to this object with the tab's own index.
        objectInstance.GetComponent<ButtonGenericMessenger>().Set(this.gameObject, "OnSelectPanel", new int[] { index });

        // The icon is the second Image found on the tab (index 1), so the prefab must keep that
        // order.
        Image image = objectInstance.GetComponentsInChildren<Image>()[1];
        image.sprite = sprite;
        // The tab matching the saved selectedPanelIndex is fully opaque and every other tab is
        // half transparent. If the saved index is past the last tab, none is highlighted.
        image.color = index == BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedPanelIndex ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.5f);
        this.characterImages.Add(image);

        // Panels are parented to this object, not to the strip, and all sit at (0, 0). Only the
        // panel of the selected tab is active, so the others stay hidden.
        GameObject panelObjectInstance = Instantiate(this.abilityScrollingPrefab, this.transform);
        panelObjectInstance.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        panelObjectInstance.SetActive(index == BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedPanelIndex);
        this.abilityPanels.Add(panelObjectInstance);

        // The grid buttons go into the first child of the panel's first child.
        RectTransform panelContentTransform = panelObjectInstance.transform.GetChild(0).GetChild(0) as RectTransform;
        panelContentTransform.sizeDelta = new Vector2(0, size);

        return panelContentTransform;
    }

    /// <summary>
    /// Places one button at a grid cell counted row by row, shows level as given, and wires the
    /// button to send message with parameters to this object. Icon-only buttons pass no message and
    /// null parameters.
    /// </summary>
    private void CreateAbilityButton(Sprite sprite, string level, RectTransform panelContentTransform, int index, string message = "", int[] parameters = null)
    {
        // Cells are 115 pixels wide, and half of the leftover width centres the grid. For example,
        // width 1920 with 16 columns leaves 1920 − 1840 − 20 = 60, so cell 18 falls in column 2 at
        // x = 230 + 30 = 260.
        float xOffset = 115 * (index % this.columns) + ((Screen.width - 115 * this.columns - 20) * 0.5f);
        // Rows go downward, so y is negative: cell 18 with 16 columns is row 1, at y = −115.
        float yOffset = -115 * (index / this.columns);

        GameObject objectInstance = Instantiate(this.abilityButtonPrefab, panelContentTransform);
        objectInstance.GetComponent<RectTransform>().anchoredPosition = new Vector2(xOffset, yOffset);
        
        objectInstance.GetComponentsInChildren<Image>()[1].sprite = sprite;
        objectInstance.GetComponentsInChildren<Text>()[0].text = level;

        objectInstance.GetComponent<ButtonGenericMessenger>().Set(this.gameObject, message, parameters);
    }

    /// <summary>
    /// Shows only the chosen tab's panel and highlights its icon, relying on the list positions
    /// matching tab indices. The index is also stored in the side parameters so the next build
    /// reopens the same tab.
    /// </summary>
    public void OnSelectPanel(int[] parameters)
    {
        int index = parameters[0];
        for (int i = 0; i < this.characterImages.Count; ++i)
        {
            this.characterImages[i].color = i == index ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.5f);
            this.abilityPanels[i].SetActive(i == index);
        }

        BatProfiler.instance.GetSelectedScenarioSelectedSideParameters().selectedPanelIndex = index;
    }

    /// <summary>
    /// parameters are { player index, selected character index, ability index }, as built in the
    /// first player pass.
    /// </summary>
    public void OnSelectPlayerCharacterAbility(int[] parameters)
    {
        int playerIndex = parameters[0];
        int characterIndex = parameters[1];
        int abilityIndex = parameters[2];
        // This resolves the same player's selected character, alternative included, that the tab
        // shows.
        CharacterData character = BatProfiler.instance.GetSelectedScenarioSelectedSideSelectedPlayerCharacterData(playerIndex);
        BatProfiler.instance.DisplayAbility(character.abilities[abilityIndex].ability, character.abilities[abilityIndex].level, character.names[ApplicationManager.instance.language], character.genders[ApplicationManager.instance.language]);
    }

    /// <summary>
    /// Shows the shared belt ability with the character's belt value as its level, the same text as
    /// the button label.
    /// </summary>
    public void OnSelectPlayerCharacterBelt(int[] parameters)
    {
        int playerIndex = parameters[0];
        int characterIndex = parameters[1];
        CharacterData character = BatProfiler.instance.GetSelectedScenarioSelectedSideSelectedPlayerCharacterData(playerIndex);
        BatProfiler.instance.DisplayAbility(BatProfiler.instance.beltAbility, character.belt.ToString(), character.names[ApplicationManager.instance.language], character.genders[ApplicationManager.instance.language]);
    }

    /// <summary>
    /// Re-reads the player's selected character and follows its association, matching the tab made
    /// right after that character's tab.
    /// </summary>
    public void OnSelectPlayerCharacterAssociationAbility(int[] parameters)
    {
        int playerIndex = parameters[0];
        int characterIndex = parameters[1];
        int abilityIndex = parameters[2];
        CharacterData character = BatProfiler.instance.GetSelectedScenarioSelectedSideSelectedPlayerCharacterData(playerIndex).association;
        BatProfiler.instance.DisplayAbility(character.abilities[abilityIndex].ability, character.abilities[abilityIndex].level, character.names[ApplicationManager.instance.language], character.genders[ApplicationManager.instance.language]);
    }

    /// <summary>
    /// The lieutenant is reached the same way, through the player index and that player's selected
    /// character.
    /// </summary>
    public void OnSelectPlayerCharacterLieutenantAbility(int[] parameters)
    {
        int playerIndex = parameters[0];
        int characterIndex = parameters[1];
        int abilityIndex = parameters[2];
        CharacterData character = BatProfiler.instance.GetSelectedScenarioSelectedSideSelectedPlayerCharacterData(playerIndex).lieutenant;
        BatProfiler.instance.DisplayAbility(character.abilities[abilityIndex].ability, character.abilities[abilityIndex].level, character.names[ApplicationManager.instance.language], character.genders[ApplicationManager.instance.language]);
    }

    /// <summary>
    /// Follows the path the partner tab was built from: player, selected character index, partner,
    /// then ability.
    /// </summary>
    public void OnSelectPlayerCharacterPartnerAbility(int[] parameters)
    {
        int playerIndex = parameters[0];
        int characterIndex = parameters[1];
        int partnerIndex = parameters[2];
        int abilityIndex = parameters[3];
        CharacterData character = BatProfiler.instance.GetSelectedScenarioSelectedSide().players[playerIndex].characters[characterIndex].partners[partnerIndex];
        BatProfiler.instance.DisplayAbility(character.abilities[abilityIndex].ability, character.abilities[abilityIndex].level, character.names[ApplicationManager.instance.language], character.genders[ApplicationManager.instance.language]);
    }

    /// <summary>
    /// Looks up the character directly in the side's character groups, using the group index and
    /// the selection captured when the tab was built.
    /// </summary>
    public void OnSelectOverlordCharacterAbility(int[] parameters)
    {
        int characterTypeIndex = parameters[0];
        int characterIndex = parameters[1];
        int abilityIndex = parameters[2];
        CharacterData character = BatProfiler.instance.GetSelectedScenarioSelectedSide().characters[characterTypeIndex].characters[characterIndex];
        BatProfiler.instance.DisplayAbility(character.abilities[abilityIndex].ability, character.abilities[abilityIndex].level, character.names[ApplicationManager.instance.language], character.genders[ApplicationManager.instance.language]);
    }

    public void OnSelectOverlordCharacterAssociationAbility(int[] parameters)
    {
        int characterTypeIndex = parameters[0];
        int characterIndex = parameters[1];
        int abilityIndex = parameters[2];
        CharacterData character = BatProfiler.instance.GetSelectedScenarioSelectedSide().characters[characterTypeIndex].characters[characterIndex].association;
        BatProfiler.instance.DisplayAbility(character.abilities[abilityIndex].ability, character.abilities[abilityIndex].level, character.names[ApplicationManager.instance.language], character.genders[ApplicationManager.instance.language]);
    }

    /// <summary>
    /// The index refers to BatProfiler's global elites array, not to tab order, because skipped
    /// entries leave gaps between tabs.
    /// </summary>
    public void OnSelectEliteCharacterAbility(int[] parameters)
    {
        int characterIndex = parameters[0];
        int abilityIndex = parameters[1];
        CharacterData character = BatProfiler.instance.elites[characterIndex];
        BatProfiler.instance.DisplayAbility(character.abilities[abilityIndex].ability, character.abilities[abilityIndex].level, character.names[ApplicationManager.instance.language], character.genders[ApplicationManager.instance.language]);
    }

    /// <summary>
    /// As with elites, the index points into BatProfiler's global sbires array.
    /// </summary>
    public void OnSelectSbireCharacterAbility(int[] parameters)
    {
        int characterIndex = parameters[0];
        int abilityIndex = parameters[1];
        CharacterData character = BatProfiler.instance.sbires[characterIndex];
        BatProfiler.instance.DisplayAbility(character.abilities[abilityIndex].ability, character.abilities[abilityIndex].level, character.names[ApplicationManager.instance.language], character.genders[ApplicationManager.instance.language]);
    }

    /// <summary>
    /// The index points into the selected side's allies array, which is the array the build loop
    /// walked.
    /// </summary>
    public void OnSelectAllyCharacterAbility(int[] parameters)
    {
        int characterIndex = parameters[0];
        int abilityIndex = parameters[1];
        CharacterData character = BatProfiler.instance.GetSelectedScenarioSelectedSide().allies[characterIndex];
        BatProfiler.instance.DisplayAbility(character.abilities[abilityIndex].ability, character.abilities[abilityIndex].level, character.names[ApplicationManager.instance.language], character.genders[ApplicationManager.instance.language]);
    }

    /// <summary>
    /// Option buttons open a text display instead of an ability: the option's sprite with the
    /// chosen variant's localised name and description. The last two arguments are passed empty.
    /// </summary>
    public void OnSelectVehicleOption(int[] parameters)
    {
        int optionIndex = parameters[0];
        int variantIndex = parameters[1];
        VehicleData vehicle = BatProfiler.instance.GetSelectedScenarioSelectedSide().vehicle;
        BatProfiler.instance.DisplayText(vehicle.options[optionIndex].sprite, vehicle.options[optionIndex].values[variantIndex].names[ApplicationManager.instance.language], vehicle.options[optionIndex].values[variantIndex].descriptions[ApplicationManager.instance.language], "", "");
    }

    /// <summary>
    /// Vehicle skills are shown under the vehicle's own localised name and gender, not under any
    /// character's.
    /// </summary>
    public void OnSelectVehicleAbility(int[] parameters)
    {
        int optionIndex = parameters[0];
        int variantIndex = parameters[1];
        int abilityIndex = parameters[2];
        VehicleData vehicle = BatProfiler.instance.GetSelectedScenarioSelectedSide().vehicle;
        BatProfiler.instance.DisplayAbility(vehicle.options[optionIndex].values[variantIndex].skills[abilityIndex].skill, vehicle.options[optionIndex].values[variantIndex].skills[abilityIndex].level, vehicle.names[ApplicationManager.instance.language], vehicle.genders[ApplicationManager.instance.language]);
    }

    /// <summary>
    /// Indexes this.items from the last build. Items have no owner, so the name is empty and the
    /// gender is Gender.Default.
    /// </summary>
    public void OnSelectItemAbility(int[] parameters)
    {
        int itemIndex = parameters[0];
        int abilityIndex = parameters[1];
        BatProfiler.instance.DisplayAbility(this.items[itemIndex].abilities[abilityIndex].ability, this.items[itemIndex].abilities[abilityIndex].level, "", Gender.Default);
    }

    /// <summary>
    /// Same as items, but indexes this.gadgets from the last build that found belt gadgets.
    /// </summary>
    public void OnSelectGadgetAbility(int[] parameters)
    {
        int gadgetIndex = parameters[0];
        int abilityIndex = parameters[1];
        BatProfiler.instance.DisplayAbility(this.gadgets[gadgetIndex].abilities[abilityIndex].ability, this.gadgets[gadgetIndex].abilities[abilityIndex].level, "", Gender.Default);
    }

    /// <summary>
    /// Escape goes back to individual character selection only when no ability is displayed and the
    /// text panel is hidden. A press while either is showing does not leave this screen.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && BatProfiler.instance.displayedAbility == null && !BatProfiler.instance.textDisplayPanel.gameObject.activeSelf)
            BatProfiler.instance.BackToIndividualCharacterSelection();
    }
}
