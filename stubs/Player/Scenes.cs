// Stand-in for the Unity scenes: the profiler and planner scenes built in code, with the objects,
// prefabs and inspector wiring that the scripts of src/ expect. Pictures are blank sprites named
// after what they show.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    public static readonly string[] Languages = { "EN", "FR", "ES", "DE" };

    public static Sprite Picture(string name)
    {
        return new Sprite { name = name };
    }

    public static GameObject Node(string name, GameObject parent, bool active = true)
    {
        GameObject node = new GameObject(name);
        node.transform.SetParent(parent == null ? null : parent.transform);
        node.SetActive(active);
        return node;
    }

    static RectTransform Rect(GameObject node)
    {
        // In Unity a GameObject made with new GameObject(name) has a plain Transform until a UI
        // component adds a RectTransform, so this cast would throw for bare nodes such as Tabs or
        // Picks; here it is used on them as well.
        return (RectTransform)node.transform;
    }

    static Image Picture(GameObject node, string sprite = null)
    {
        Image image = node.AddComponent<Image>();
        image.sprite = sprite == null ? null : Picture(sprite);
        return image;
    }

    static Text Words(GameObject parent, string name)
    {
        return Node(name, parent).AddComponent<Text>();
    }

    static Button Press(GameObject parent, string name, UnityAction action)
    {
        GameObject node = Node(name, parent);
        Picture(node);
        Button button = node.AddComponent<Button>();
        button.onClick.AddListener(action);
        return button;
    }

    /// <summary>
    /// A label with one text per language, showing the first.
    /// </summary>
    static void Label(GameObject parent, string name, string texts)
    {
        LocalisedText label = Node(name, parent).AddComponent<LocalisedText>();
        label.texts = texts.Split('|');
        label.gameObject.AddComponent<Text>().text = label.texts[0];
    }

    static GameObject ButtonPrefab(string name, bool button)
    {
        // A Unity prefab is an asset outside any scene; this one is a live root object, kept off
        // the printed screen only because it is not under the canvas.
        GameObject prefab = new GameObject(name);
        Picture(prefab);
        if (button)
        {
            prefab.AddComponent<Button>();
        }
        prefab.AddComponent<ButtonGenericMessenger>();
        return prefab;
    }

    static GameObject WithChild<T>(GameObject prefab, string name) where T : Component
    {
        Node(name, prefab).AddComponent<T>();
        return prefab;
    }

    /// <summary>
    /// panel > scroll > viewport > content, the path that the picking panels take.
    /// </summary>
    static RectTransform SubPanel(GameObject parent, string name)
    {
        GameObject panel = Node(name, parent, false);
        Node("Content", Node("Viewport", Node("Scroll", panel)));
        Press(panel, "Close", () => panel.SetActive(false));
        return Rect(panel);
    }

    static RectTransform Content(GameObject parent)
    {
        return Rect(Node("Content", Node("Viewport", parent)));
    }

    public static GameObject Profiler()
    {
        Engine.Reset();
        GameObject canvas = new GameObject("Canvas");
        GameObject manager = Node("Manager", canvas);
        manager.AddComponent<ApplicationManager>();
        BatProfiler profiler = manager.AddComponent<BatProfiler>();

        GameObject portrait = WithChild<Image>(ButtonPrefab("Portrait", true), "Picture");
        GameObject namedButton = WithChild<Text>(WithChild<Image>(ButtonPrefab("Choice", true), "Picture"), "Name");
        GameObject abilityButton = WithChild<Text>(WithChild<Image>(ButtonPrefab("Ability", false), "Icon"), "Level");
        // Like the button prefabs, this template is a live root object rather than an asset.
        GameObject abilityScrolling = new GameObject("Abilities");
        Node("Content", Node("Viewport", abilityScrolling));

        GameObject scenarios = Node("Scenarios", canvas);
        Rect(scenarios).sizeDelta = new Vector2(480, 600);
        ScenarioSelector selector = profiler.scenarioSelector = scenarios.AddComponent<ScenarioSelector>();
        selector.filterImages = new Image[] { Press(scenarios, "Size2", () => selector.OnSelectFilter(2)).GetComponent<Image>(), Press(scenarios, "Size3", () => selector.OnSelectFilter(3)).GetComponent<Image>() };
        Press(scenarios, "Versus1", () => profiler.SelectVersusSide(0));
        Press(scenarios, "Versus2", () => profiler.SelectVersusSide(1));
        Press(scenarios, "Settings", () => profiler.parametersPanel.gameObject.SetActive(true));
        selector.contentTransform = Content(Node("List", scenarios));
        selector.scenarioButtonPrefab = namedButton;

        GameObject sides = Node("Sides", canvas, false);
        profiler.scenarioSideSelector = sides.AddComponent<ScenarioSideSelector>();
        Press(sides, "Back", profiler.UnselectScenario);
        profiler.scenarioSideSelector.contentTransform = Content(Node("List", sides));
        profiler.scenarioSideSelector.scenarioSideButtonPrefab = namedButton;

        GameObject picking = Node("Picking", canvas, false);
        CharacterPickingPanel pickingPanel = profiler.characterPickingPanel = picking.AddComponent<CharacterPickingPanel>();
        pickingPanel.characterButtonPrefab = portrait;
        GameObject row = new GameObject("Row");
        SubScrollRect rowScroll = row.AddComponent<SubScrollRect>();
        rowScroll.vertical = false;
        rowScroll.content = Content(row);
        pickingPanel.characterScrollingPrefab = row;
        pickingPanel.vehicleButtonPrefab = WithChild<Text>(ButtonPrefab("Level", true), "Number");
        pickingPanel.gadgetButtonPrefab = ButtonPrefab("Gadget", true);
        pickingPanel.allyButtonPrefab = WithChild<Text>(WithChild<Image>(ButtonPrefab("Goon", true), "Overlay"), "Name");
        pickingPanel.allyButtonPrefab.GetComponentsInChildren<Image>()[1].enabled = false;
        GameObject players = Node("Players", picking);
        pickingPanel.playerScrollingScrollRect = players.AddComponent<ScrollRect>();
        pickingPanel.playerScrollingScrollRect.horizontal = false;
        pickingPanel.playerScrollingScrollRect.content = pickingPanel.playerScrollingContentTransform = Content(players);
        pickingPanel.vehicleButton = Press(picking, "Vehicle", () => pickingPanel.vehiclePickingPanel.gameObject.SetActive(true));
        pickingPanel.beltButton = Press(picking, "Belt", pickingPanel.OnSelectGadgetPicking);
        pickingPanel.goonButton = Press(picking, "Goons", pickingPanel.OnSelectGoonPicking);
        Words(pickingPanel.vehicleButton.gameObject, "Name").text = "Vehicle";
        Words(pickingPanel.beltButton.gameObject, "Count");
        Words(pickingPanel.goonButton.gameObject, "Count");
        Press(picking, "Confirm", profiler.ConfirmIndividualCharacterPicking);
        Press(picking, "Back", profiler.BackToScenarioSideSelection);
        pickingPanel.vehiclePickingPanel = SubPanel(picking, "VehicleOptions");
        pickingPanel.gadgetPickingPanel = SubPanel(picking, "BeltGadgets");
        pickingPanel.goonPickingPanel = SubPanel(picking, "GoonPicking");

        GameObject roster = Node("Roster", canvas, false);
        CharacterDisplayPanel rosterPanel = profiler.characterDisplayPanel = roster.AddComponent<CharacterDisplayPanel>();
        rosterPanel.contentTransform = Rect(Node("Tabs", roster));
        Press(roster, "Back", profiler.BackToIndividualCharacterSelection);
        rosterPanel.characterButtonPrefab = portrait;
        rosterPanel.abilityScrollingPrefab = abilityScrolling;
        rosterPanel.abilityButtonPrefab = abilityButton;
        rosterPanel.itemSprite = Picture("Items");
        rosterPanel.gadgetSprite = Picture("Gadgets");

        GameObject versus = Node("Versus", canvas, false);
        VersusPickingPanel versusPanel = profiler.versusPickingPanel = versus.AddComponent<VersusPickingPanel>();
        versusPanel.rankData = new VersusPickingPanel.RankData[3];
        for (int i = 0; i < 3; i++)
        {
            int rank = i;
            GameObject rankNode = Node("Rank" + rank, versus);
            versusPanel.rankData[rank].addButtonImage = Press(rankNode, "Add" + rank, () => versusPanel.DisplayCharacterPickingList(rank)).GetComponent<Image>();
            versusPanel.rankData[rank].addButtonSprites = new Sprite[] { Picture("AddRank" + rank + "Side1"), Picture("AddRank" + rank + "Side2") };
            versusPanel.rankData[rank].characterPreviewContent = Rect(Node("Picks", rankNode));
            versusPanel.rankData[rank].characterPickingList = Node("List" + rank, rankNode, false);
            versusPanel.rankData[rank].characterPickingContent = Rect(Node("Content", versusPanel.rankData[rank].characterPickingList));
        }
        Press(versus, "Confirm", profiler.ConfirmVersusCharacterPicking);
        Press(versus, "Exit", profiler.ExitVersus);
        versusPanel.extraPickingList = Node("Companions", versus, false);
        versusPanel.extraPickingImage = Picture(Node("Boss", versusPanel.extraPickingList));
        Label(versusPanel.extraPickingList, "Title", "Companion|Compagnon|Companero|Begleiter");
        versusPanel.extraPickingContent = Rect(Node("Content", versusPanel.extraPickingList));
        versusPanel.characterButtonPrefab = portrait;
        versusPanel.characterSubButtonPrefab = ButtonPrefab("Badge", true);
        versusPanel.toolButtonPrefab = ButtonPrefab("Tool", false);
        versusPanel.toolButtonSprites = new Sprite[] { Picture("Remove") };

        GameObject versusRoster = Node("VersusRoster", canvas, false);
        VersusDisplayPanel versusRosterPanel = profiler.versusDisplayPanel = versusRoster.AddComponent<VersusDisplayPanel>();
        versusRosterPanel.contentTransform = Rect(Node("Tabs", versusRoster));
        Press(versusRoster, "Back", profiler.BackToVersusCharacterPicking);
        versusRosterPanel.characterButtonPrefab = portrait;
        versusRosterPanel.abilityScrollingPrefab = abilityScrolling;
        versusRosterPanel.abilityButtonPrefab = abilityButton;
        versusRosterPanel.powerButtonPrefab = WithChild<Image>(WithChild<Image>(ButtonPrefab("Power", false), "Icon"), "Type");
        versusRosterPanel.typeSprites = new VersusDisplayPanel.TypeSprites[2];
        for (int side = 0; side < 2; side++)
        {
            versusRosterPanel.typeSprites[side].sprites = new Sprite[] { Picture("Setup" + (side + 1)), Picture("Permanent" + (side + 1)), Picture("Event" + (side + 1)) };
        }

        GameObject powerPopup = Node("PowerPopup", canvas, false);
        PowerDisplayPanel power = profiler.powerDisplayPanel = powerPopup.AddComponent<PowerDisplayPanel>();
        powerPopup.AddComponent<Button>().onClick.AddListener(power.OnClick);
        GameObject powerContent = Node("Content", powerPopup);
        power.contentTransform = Rect(powerContent);
        power.image = Picture(Node("Picture", powerContent));
        power.title = Words(powerContent, "Title");
        power.description = Words(powerContent, "Description");
        power.effect = Words(powerContent, "Effect");
        power.tokenImages = new GameObject[2];
        power.tokenTitles = new GameObject[2];
        power.tokenTexts = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            power.tokenImages[i] = Picture(Node("Token" + i, powerContent)).gameObject;
            power.tokenTitles[i] = Words(powerContent, "TokenTitle" + i).gameObject;
            power.tokenTexts[i] = Words(powerContent, "TokenText" + i).gameObject;
        }
        power.skillPanel = Rect(Node("Skills", powerContent));
        power.hackingTokens = Picture(Node("Hacking", powerContent), "Hacking").gameObject;
        power.abilityButtonPrefab = abilityButton;

        GameObject abilityPopup = Node("AbilityPopup", canvas, false);
        AbilityDisplayPanel ability = profiler.abilityDisplayPanel = abilityPopup.AddComponent<AbilityDisplayPanel>();
        abilityPopup.AddComponent<Button>().onClick.AddListener(ability.OnClick);
        GameObject abilityContent = Node("Content", abilityPopup);
        ability.contentTransform = Rect(abilityContent);
        ability.image = Picture(Node("Picture", abilityContent));
        ability.title = Words(abilityContent, "Title");
        ability.description = Words(abilityContent, "Description");
        Label(abilityContent, "TimingLabel", "Timing|Moment|Momento|Zeitpunkt");
        ability.timing = Words(abilityContent, "Timing");
        Label(abilityContent, "ConditionLabel", "Condition|Condition|Condicion|Bedingung");
        ability.condition = Words(abilityContent, "Condition");
        Label(abilityContent, "EffectLabel", "Effect|Effet|Efecto|Wirkung");
        ability.effect = Words(abilityContent, "Effect");
        ability.tokenImage = Picture(Node("Token", abilityContent)).gameObject;
        ability.tokenTitle = Words(abilityContent, "TokenTitle").gameObject;
        ability.tokenText = Words(abilityContent, "TokenText").gameObject;

        GameObject textPopup = Node("TextPopup", canvas, false);
        TextDisplayPanel text = profiler.textDisplayPanel = textPopup.AddComponent<TextDisplayPanel>();
        textPopup.AddComponent<Button>().onClick.AddListener(text.OnClick);
        GameObject textContent = Node("Content", textPopup);
        text.contentTransform = Rect(textContent);
        text.image = Picture(Node("Picture", textContent));
        text.title = Words(textContent, "Title");
        text.description = Words(textContent, "Description");

        GameObject settings = Node("Settings", canvas, false);
        ParametersPanel parameters = profiler.parametersPanel = settings.AddComponent<ParametersPanel>();
        Label(settings, "Title", "Settings|Parametres|Ajustes|Einstellungen");
        parameters.languages = new Image[Languages.Length];
        for (int i = 0; i < Languages.Length; i++)
        {
            parameters.languages[i] = Picture(Node(Languages[i], settings));
            parameters.languages[i].gameObject.AddComponent<ButtonGenericMessenger>();
        }
        parameters.parameters = new Toggle[] { Node("BaseBox", settings).AddComponent<Toggle>(), Node("ExpansionBox", settings).AddComponent<Toggle>() };
        parameters.parameters[0].isOn = true;
        Label(parameters.parameters[0].gameObject, "Label", "Base box|Boite de base|Caja basica|Grundbox");
        Label(parameters.parameters[1].gameObject, "Label", "Expansion|Extension|Expansion|Erweiterung");
        Label(Press(settings, "Save", () => parameters.Exit(true)).gameObject, "Label", "Save|Enregistrer|Guardar|Speichern");
        Label(Press(settings, "Cancel", () => parameters.Exit(false)).gameObject, "Label", "Cancel|Annuler|Cancelar|Abbrechen");

        SampleData.Fill(profiler, parameters.parameters[0].gameObject, parameters.parameters[1].gameObject);
        return canvas;
    }

    public static (GameObject canvas, UnityAction pointerDown) Planner()
    {
        Engine.Reset();
        GameObject canvas = new GameObject("Canvas");
        BatPlanner planner = Node("Planner", canvas).AddComponent<BatPlanner>();
        GameObject[] screens = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            screens[i] = Node("Screen" + (i + 1), canvas, i == 0);
        }
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                GameObject screen = screens[j];
                if (i != j)
                {
                    Press(screens[i], "To" + (j + 1), () => planner.GoScreen(screen));
                }
            }
        }
        planner.initialScreen = screens[0];
        Press(canvas, "Back", planner.GoBack);
        Press(canvas, "Next", planner.GoNext);
        SwipeDetector swipe = Node("SwipeArea", canvas).AddComponent<SwipeDetector>();
        swipe.onSwipeEast = new UnityEvent();
        swipe.onSwipeEast.AddListener(planner.GoBack);
        swipe.onSwipeWest = new UnityEvent();
        swipe.onSwipeWest.AddListener(planner.GoNext);
        return (canvas, swipe.OnPointerDown);
    }
}
