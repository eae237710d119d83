// One short test for each job of ../shared/JOBS.md, driven through the stand-in player's scenes with
// the user's clicks and keys, reading the printed screen.
using System.Linq;
using Xunit;
using static Drive;

/// <summary>
/// Tests run one at a time, as the assembly attribute in Drive sets, because each scene takes its
/// prefs file from the process-wide PLAYERPREFS_PATH variable and some tests read the static
/// BatProfiler.instance. Each Profiler() or Planner() call gets a new empty prefs file unless one
/// is passed in, so a second call in the same test starts over.
/// </summary>
public class JobTests
{
    [Fact]
    public void StartListsThePassingScenariosInTheSavedLanguage()
    {
        // Show prints the first screen without running a command. Pictures keeps the bracketed
        // sprite names of the List block in order, and the Name lines carry the text that goes
        // with Language 1 in the prefs.
        string screen = Profiler(NewPrefs("Language\t1\n")).Show();
        Assert.Equal("Harbor,Museum", Pictures(Block(screen, "List")));
        Assert.Contains("Name \"Port\"", screen);
        Assert.Contains("Name \"Musee\"", screen);
    }

    [Fact]
    public void FilterBySizeShowsOnlyThatSizeAndTheSameFilterAgainShowsAll()
    {
        Player player = Profiler();
        // Run prints a screen first and then applies each command in turn. Clicking the active
        // size filter a second time is expected to clear it: both scenarios come back and Size3
        // turns dim again.
        string screen = player.Run("click Size3");
        Assert.Equal("Museum", Pictures(Block(screen, "List")));
        // The trailing newline makes the check match the whole line, so a line reading "Size2 dim"
        // does not satisfy the later check for a plain "Size3".
        Assert.Contains("Size2 dim\n", screen);
        Assert.Contains("Size3\n", screen);
        screen = player.Run("click Size3");
        Assert.Equal("Harbor,Museum", Pictures(Block(screen, "List")));
        Assert.Contains("Size3 dim\n", screen);
    }

    [Fact]
    public void ChoosingAScenarioListsItsSidesWithEscapeBackAndEnterTheDefault()
    {
        Player player = Profiler();
        // Block returns an empty string when no line has that name, so comparing with "" checks
        // that the scenario list has left the screen.
        string screen = player.Run("click Harbor");
        Assert.Equal("Wardens,Syndicate", Pictures(Block(screen, "Sides")));
        Assert.Equal("", Block(screen, "Scenarios"));
        screen = player.Run("key Escape");
        Assert.Equal("", Block(screen, "Sides"));
        Assert.Contains("Name \"Harbor\"", screen);
        // Return on the side list is expected to open Picking for the default side, whose first
        // row starts with Vigil.
        screen = player.Run("click Harbor\nkey Return");
        Assert.StartsWith("Vigil,", Pictures(Block(screen, "Picking")));
    }

    [Fact]
    public void ChoosingASideShowsTheRowsToPickOrGoesStraightToTheRoster()
    {
        // Pictures flattens every row of the Players block into one list. The undimmed pictures,
        // Vigil, Sparrow and Guard, are the current pick of each row.
        string screen = Profiler().Run("click Harbor\nclick Wardens");
        Assert.Equal("Vigil,VigilArmored dim,Lynx dim,Sparrow,Finch dim,Guard,Sentry dim", Pictures(Block(screen, "Players")));
        Assert.Contains("Count \"3\"", Block(screen, "Belt"));
        Assert.Contains("Count \"1\"", Block(screen, "Goons"));
        Assert.NotEqual("", Block(screen, "Vehicle"));
        // The content height is read from the static BatProfiler.instance rather than from the
        // printed screen.
        Assert.Equal(600f, BatProfiler.instance.characterPickingPanel.playerScrollingContentTransform.sizeDelta.y);
        // The concatenation is empty only when neither a Belt block nor a Vehicle block is
        // printed.
        screen = Profiler().Run("click Harbor\nclick Syndicate");
        Assert.Equal("Kingpin,Smuggler dim", Pictures(Block(screen, "Players")));
        Assert.Equal("", Block(screen, "Belt") + Block(screen, "Vehicle"));
        // With NightShift the test expects no Picking block and the roster tabs at once.
        screen = Profiler().Run("click Museum\nclick NightShift");
        Assert.Equal("", Block(screen, "Picking"));
        Assert.Equal("Watchman", Pictures(Block(screen, "Tabs")));
    }

    [Fact]
    public void PickingAPlayerCharacterMovesTheHighlightAndTheCounts()
    {
        Player player = Profiler();
        string screen = player.Run("click Harbor\nclick Wardens\nclick VigilArmored");
        // Block with its default n of 1 takes only the first Row(Clone), so this checks that the
        // highlight moved within Vigil's row and that the Belt count went from 3 to 4.
        Assert.Equal("Vigil dim,VigilArmored,Lynx dim", Pictures(Block(screen, "Row(Clone)")));
        Assert.Contains("Count \"4\"", Block(screen, "Belt"));
        screen = player.Run("click Lynx\nclick Finch");
        // "Belt disabled" and a plain "Goons" line are expected together: with a Belt count of 0
        // the belt button is disabled while Goons is enabled.
        Assert.Contains("Belt disabled\n", screen);
        Assert.Contains("Count \"0\"", Block(screen, "Belt"));
        Assert.Contains("Goons\n", screen);
        // Picking Vigil again is expected to turn this around: Belt shows 2 and becomes enabled,
        // while Goons drops to 0 and is disabled.
        screen = player.Run("click Vigil");
        Assert.Contains("Count \"2\"", Block(screen, "Belt"));
        Assert.Contains("Goons disabled\n", screen);
        Assert.Contains("Count \"0\"", Block(screen, "Goons"));
    }

    [Fact]
    public void PickingAnOverlordCharacterMovesTheHighlightAndTheRoster()
    {
        Player player = Profiler();
        string screen = player.Run("click Harbor\nclick Wardens\nclick Sentry");
        // n = 3 selects the third Row(Clone), which is the overlord row holding Guard and Sentry.
        Assert.Equal("Guard dim,Sentry", Pictures(Block(screen, "Row(Clone)", 3)));
        // After Confirm the picked overlord is expected among the roster tabs.
        Assert.Contains("Sentry", Pictures(Block(player.Run("click Confirm"), "Tabs")));
    }

    [Fact]
    public void VehicleOptionsOfferThreeLevelsWithTheChosenOneFull()
    {
        Player player = Profiler();
        // Each option prints three level pictures, and only the first level starts undimmed.
        string screen = player.Run("click Harbor\nclick Wardens\nclick Vehicle");
        Assert.Equal("Engine,Engine dim,Engine dim,Armor,Armor dim,Armor dim", Pictures(Block(screen, "VehicleOptions")));
        // "click Engine 3" is expected to move the undimmed Engine picture to the third slot while
        // Armor stays unchanged.
        screen = player.Run("click Engine 3");
        Assert.Equal("Engine dim,Engine dim,Engine,Armor,Armor dim,Armor dim", Pictures(Block(screen, "VehicleOptions")));
    }

    [Fact]
    public void BeltGadgetsThatPassAreToggledOnAndOff()
    {
        Player player = Profiler();
        // Both gadgets start dimmed; each click on Taser flips only Taser.
        Assert.Equal("Smoke dim,Taser dim", Pictures(Block(player.Run("click Harbor\nclick Wardens\nclick Belt"), "BeltGadgets")));
        Assert.Equal("Smoke dim,Taser", Pictures(Block(player.Run("click Taser"), "BeltGadgets")));
        Assert.Equal("Smoke dim,Taser dim", Pictures(Block(player.Run("click Taser"), "BeltGadgets")));
    }

    [Fact]
    public void GoonsAreEnabledByTheCountsOrAreTheSidesOwnAllies()
    {
        Player player = Profiler();
        // The first Goon(Clone), Captain, is expected to be disabled with its Overlay shown, while
        // the third prints "Overlay off".
        string screen = player.Run("click Harbor\nclick Wardens\nclick Goons");
        string captain = Block(screen, "Goon(Clone)");
        Assert.Contains("disabled\n", captain);
        Assert.Contains("Overlay\n", captain);
        Assert.Contains("Overlay off\n", Block(screen, "Goon(Clone)", 3));
        // Clicking the disabled Captain after Grunt is expected to leave Grunt as the only
        // undimmed goon.
        Assert.Equal("Captain dim,Marshal dim,Grunt,Sniper dim", Pictures(Block(player.Run("click Grunt\nclick Captain"), "GoonPicking")));
        // For Syndicate the goons are expected to be enabled, so both Goon(Clone) blocks print
        // "Overlay off".
        screen = Profiler().Run("click Harbor\nclick Syndicate\nclick Goons\nclick Thug");
        Assert.Equal("Thug,Enforcer dim", Pictures(Block(screen, "GoonPicking")));
        Assert.All(new[] { 1, 2 }, n => Assert.Contains("Overlay off\n", Block(screen, "Goon(Clone)", n)));
    }

    [Fact]
    public void PickingKeysCloseASubPanelFirst()
    {
        Player player = Profiler();
        // With the vehicle sub-panel open, the first Return is expected to close only that panel
        // and leave Picking on screen. The second Return then opens the roster.
        string screen = player.Run("click Harbor\nclick Wardens\nclick Vehicle\nkey Return");
        Assert.Equal("", Block(screen, "VehicleOptions"));
        Assert.NotEqual("", Block(screen, "Picking"));
        Assert.NotEqual("", Block(player.Run("key Return"), "Roster"));
        // Escape follows the same order: the belt panel closes first, then a further Escape leaves
        // Picking for the side list.
        screen = player.Run("key Escape\nclick Belt\nkey Escape");
        Assert.Equal("", Block(screen, "BeltGadgets"));
        Assert.NotEqual("", Block(screen, "Picking"));
        Assert.NotEqual("", Block(player.Run("key Escape"), "Sides"));
    }

    [Fact]
    public void RosterTabsComeInOrderAndTheChosenTabIsRemembered()
    {
        Player player = Profiler();
        // The thirteen tabs are expected in this order, with only the first one undimmed.
        string screen = player.Run("click Harbor\nclick Wardens\nclick Lynx\nclick Goons\nclick Captain\nclick Grunt\nclick Close\nclick Belt\nclick Taser\nclick Close\nclick Confirm");
        Assert.Equal("Lynx,Sparrow dim,Hound dim,Deputy dim,Scout dim,Guard dim,Chief dim,Bailiff dim,Captain dim,Grunt dim,Interceptor dim,Items dim,Gadgets dim", Pictures(Block(screen, "Tabs")));
        Assert.Equal("Sneak", Pictures(Block(screen, "Abilities(Clone)")));
        screen = player.Run("click Hound");
        Assert.StartsWith("Lynx dim,Sparrow dim,Hound,", Pictures(Block(screen, "Tabs")));
        Assert.Equal("Strike", Pictures(Block(screen, "Abilities(Clone)")));
        // Leaving the roster with Escape and confirming again is expected to keep Hound as the
        // chosen tab.
        Assert.StartsWith("Lynx dim,Sparrow dim,Hound,", Pictures(Block(player.Run("key Escape\nclick Confirm"), "Tabs")));
        Assert.Equal("Radio,Command", Pictures(Block(player.Run("click Items"), "Abilities(Clone)")));
    }

    [Fact]
    public void AbilityPopupShowsTheOwnersVariantWithNameLevelAndToken()
    {
        Player player = Profiler();
        // The popup is expected to show Sparrow's own variant, with its level in the title and the
        // text prefixed by the language code. No Token line is expected because Leap has no token.
        string popup = Block(player.Run("click Harbor\nclick Wardens\nclick Confirm\nclick Sparrow\nclick Leap"), "AbilityPopup");
        Assert.Contains("Title \"Leap 1\"", popup);
        Assert.Contains("Description \"EN Leap d8: Sparrow +1\"", popup);
        Assert.Contains("Condition \"EN c5: Sparrow\"", popup);
        Assert.Contains("Effect \"EN e5: 1\"", popup);
        Assert.DoesNotContain("Token", popup);
        // Clicking the popup itself closes it. Return and Escape close it as well.
        Assert.Equal("", Block(player.Run("click AbilityPopup"), "AbilityPopup"));
        popup = Block(player.Run("click Deputy\nclick Shield"), "AbilityPopup");
        Assert.Contains("Token [Guard]", popup);
        Assert.Contains("TokenText \"EN Guard token of [possessor]: 1\"", popup);
        Assert.Equal("", Block(player.Run("key Return"), "AbilityPopup"));
        Assert.Equal("", Block(player.Run("click Shield\nkey Escape"), "AbilityPopup"));
    }

    [Fact]
    public void VehicleOptionShowsTheChosenValuesTextAndItsSkill()
    {
        Player player = Profiler();
        // Level 3 is chosen for Engine before confirming, so the Interceptor tab is expected to
        // show the Engine and Ram values at level 3.
        string screen = player.Run("click Harbor\nclick Wardens\nclick Vehicle\nclick Engine 3\nclick Close\nclick Confirm\nclick Interceptor");
        Assert.Equal("Engine,Ram,Armor,Shield", Pictures(Block(screen, "Abilities(Clone)")));
        string popup = Block(player.Run("click Engine"), "TextPopup");
        Assert.Contains("Title \"Engine3\"", popup);
        Assert.Contains("Description \"EN Engine at level 3\"", popup);
        // Escape is expected to close the TextPopup before Ram opens an AbilityPopup, leaving no
        // TextPopup on screen.
        screen = player.Run("key Escape\nclick Ram");
        Assert.Equal("", Block(screen, "TextPopup"));
        Assert.Contains("Title \"Ram 3\"", Block(screen, "AbilityPopup"));
    }

    [Fact]
    public void EscapeFromTheRosterGoesBackToPickingOrToTheSides()
    {
        Player player = Profiler();
        // The first Escape is expected to close only the ability popup and leave the roster on
        // screen; the second goes back to Picking.
        string screen = player.Run("click Harbor\nclick Wardens\nclick Confirm\nclick Leap\nkey Escape");
        Assert.NotEqual("", Block(screen, "Roster"));
        Assert.NotEqual("", Block(player.Run("key Escape"), "Picking"));
        // NightShift skips picking, so Escape from its roster is expected to go straight back to
        // the side list.
        screen = Profiler().Run("click Museum\nclick NightShift\nkey Escape");
        Assert.Equal("", Block(screen, "Roster"));
        Assert.NotEqual("", Block(screen, "Sides"));
    }

    [Fact]
    public void VersusSideShowsItsAddButtonsAndTheRanksPassingCharacters()
    {
        // Add0 prints its button sprite in brackets after the name, and List2 holds the rank's
        // characters that pass for the second versus side.
        string screen = Profiler().Run("click Versus2\nclick Add2");
        Assert.Contains("Add0 [AddRank0Side2]", screen);
        Assert.Equal("Warlord", Pictures(Block(screen, "List2")));
        Assert.Equal("Overseer,Tyrant,Drifter", Pictures(Block(Profiler().Run("click Versus1\nclick Add2"), "List2")));
    }

    [Fact]
    public void VersusListAddsReplacesAndRemovesWithoutDuplicates()
    {
        Player player = Profiler();
        // Picks with n = 2 is the second Picks block on screen. Adding Agent a second time is
        // expected to leave a single Agent, so Spy follows it.
        string screen = player.Run("click Versus1\nclick Add1\nclick Agent\nclick Add1\nclick Agent\nclick Add1\nclick Spy");
        Assert.Equal("Agent,Remove,Spy,Remove", Pictures(Block(screen, "Picks", 2)));
        // Clicking Agent and then the second Spy picture is expected to change nothing, because
        // Spy is already picked.
        Assert.Equal("Agent,Remove,Spy,Remove", Pictures(Block(player.Run("click Agent\nclick Spy 2"), "Picks", 2)));
        // Each Remove click takes the first pick, so one Remove leaves Spy and a second one
        // empties the block.
        Assert.Equal("Spy,Remove", Pictures(Block(player.Run("click Remove"), "Picks", 2)));
        Assert.Equal("", Pictures(Block(player.Run("click Remove"), "Picks", 2)));
        // This rank is expected to keep only its latest pick: Minion twice and then Lackey leaves
        // Lackey alone.
        screen = player.Run("click Add0\nclick Minion\nclick Minion\nclick Lackey");
        Assert.Equal("Lackey,Remove", Pictures(Block(screen, "Picks", 1)));
        screen = player.Run("click Add2\nclick Tyrant\nclick Add2\nclick Overseer");
        // Tyrant brings a fixed ColeBadge, printed after its Remove button and before the next
        // pick.
        Assert.Equal("Tyrant,Remove,ColeBadge,Overseer,Remove", Pictures(Block(screen, "Picks", 3)));
    }

    [Fact]
    public void TheBossesCompanionIsFixedChosenOrCleared()
    {
        Player player = Profiler();
        string screen = player.Run("click Versus1\nclick Add2\nclick Overseer");
        // Overseer has no fixed companion, so a chooser opens with its portrait and two badges.
        // Picking BexBadge is expected to close the chooser and append the badge to Overseer's
        // entry.
        Assert.Equal("OverseerPortrait,AdaBadge,BexBadge", Pictures(Block(screen, "Companions")));
        screen = player.Run("click BexBadge");
        Assert.Equal("", Block(screen, "Companions"));
        Assert.Equal("Overseer,Remove,BexBadge", Pictures(Block(screen, "Picks", 3)));
        // Removing Overseer leaves Tyrant, whose ColeBadge is expected to print disabled.
        screen = player.Run("click Add2\nclick Tyrant\nclick Remove 1");
        Assert.Contains("Badge(Clone) [ColeBadge] disabled", Block(screen, "Picks", 3));
        screen = player.Run("click Tyrant\nclick Drifter\nclick Confirm");
        // After the Tyrant entry is clicked and Drifter is chosen, the roster is expected to hold
        // Drifter alone.
        Assert.Equal("Drifter", Pictures(Block(screen, "Tabs")));
    }

    [Fact]
    public void VersusRosterShowsRanksWithTheBossesPowersAndItsCompanion()
    {
        Player player = Profiler();
        // The expected tab order puts the boss and its chosen companion first, then the other
        // ranks, and the first tab is expected to list the boss's powers and abilities.
        string screen = player.Run("click Versus1\nclick Add2\nclick Overseer\nclick BexBadge\nclick Add2\nclick Tyrant\nclick Add1\nclick Agent\nclick Add0\nclick Minion\nclick Confirm");
        Assert.Equal("Overseer,Bex dim,Tyrant dim,Agent dim,Minion dim", Pictures(Block(screen, "Tabs")));
        Assert.Equal("Decree,Setup1,Surge,Event1,Command", Pictures(Block(screen, "Abilities(Clone)")));
        Assert.Equal("Rally,Event1,Strike", Pictures(Block(player.Run("click Bex"), "Abilities(Clone)")));
        // With Tyrant and Drifter, Tyrant's fixed companion Cole is expected as the last tab even
        // though it was never clicked.
        screen = Profiler().Run("click Versus1\nclick Add2\nclick Tyrant\nclick Add2\nclick Drifter\nclick Confirm");
        Assert.Equal("Tyrant,Drifter dim,Cole dim", Pictures(Block(screen, "Tabs")));
        Assert.Equal("Domain,Permanent1,Strike", Pictures(Block(screen, "Abilities(Clone)")));
    }

    [Fact]
    public void PowerPopupShowsTextsTokensHackingAndItsAbilitiesUnderTheirUsers()
    {
        Player player = Profiler();
        // The doubled backslash matches the two printed characters backslash and n at the end of
        // the description. Numbered TokenText and TokenTitle lines give one entry for each token.
        string popup = Block(player.Run("click Versus1\nclick Add2\nclick Overseer\nclick AdaBadge\nclick Confirm\nclick Decree"), "PowerPopup");
        Assert.Contains("Description \"EN Decree d4: Overseer\\n\"", popup);
        Assert.Contains("Effect \"EN Decree e4: Overseer\"", popup);
        Assert.Contains("TokenText0 \"EN Alarm token of Overseer: [X]\"", popup);
        Assert.Contains("TokenTitle1 \"Lock\"", popup);
        Assert.Contains("Hacking [Hacking]", popup);
        // Block also works on the popup text alone, so Skills lists the popup's own ability
        // pictures.
        Assert.Equal("Leap,Strike", Pictures(Block(popup, "Skills")));
        string screen = player.Run("click Leap");
        Assert.Contains("Description \"EN Leap d2: Ada +1\"", Block(screen, "AbilityPopup"));
        // Escape is expected to close only the ability popup and leave the power popup open
        // beneath it.
        screen = player.Run("key Escape");
        Assert.Equal("", Block(screen, "AbilityPopup"));
        Assert.NotEqual("", Block(screen, "PowerPopup"));
        Assert.Contains("Description \"EN Strike d4: Overseer +2\"", Block(player.Run("click Strike"), "AbilityPopup"));
    }

    [Fact]
    public void VersusKeysCloseTheListsThenConfirmOrExit()
    {
        Player player = Profiler();
        // Return with List2 open is expected to close the list and stay on Versus. A second Return
        // confirms and opens VersusRoster.
        string screen = player.Run("click Versus1\nclick Add2\nkey Return");
        Assert.Equal("", Block(screen, "List2"));
        Assert.NotEqual("", Block(screen, "Versus"));
        Assert.NotEqual("", Block(player.Run("key Return"), "VersusRoster"));
        Assert.NotEqual("", Block(player.Run("key Escape"), "Versus"));
        // Escape follows the same order: the open list closes first, and the next Escape leaves
        // versus for the scenario list.
        screen = player.Run("click Add1\nkey Escape");
        Assert.Equal("", Block(screen, "List1"));
        Assert.NotEqual("", Block(player.Run("key Escape"), "Scenarios"));
        // The Back and Exit buttons are expected to close VersusRoster and Versus.
        screen = player.Run("click Versus1\nclick Confirm\nclick Back");
        Assert.Equal("", Block(screen, "VersusRoster"));
        Assert.Equal("", Block(player.Run("click Exit"), "Versus"));
    }

    [Fact]
    public void SettingsRelabelSaveSurviveARestartAndCancel()
    {
        string prefs = NewPrefs();
        Player player = Profiler(prefs);
        // The second Settings block is expected to change its title as soon as DE is clicked,
        // before anything is saved.
        Assert.Contains("Title \"Einstellungen\"", Block(player.Run("click Settings\nclick DE"), "Settings", 2));
        string screen = player.Run("click ExpansionBox\nclick Save");
        Assert.Equal("", Block(screen, "Settings", 2));
        Assert.Contains("Name \"Kanal\"", screen);
        // A new scene on the same prefs file is expected to read back the saved language, shown by
        // the scenario name Hafen.
        player = Profiler(prefs);
        Assert.Contains("Name \"Hafen\"", player.Show());
        // Cancel is expected to drop both the EN choice and the box change, so reopening shows EN
        // dimmed and the box still on.
        string settings = Block(player.Run("click Settings\nclick EN\nclick ExpansionBox\nclick Cancel\nclick Settings"), "Settings", 2);
        Assert.Contains("EN dim\n", settings);
        Assert.Contains("ExpansionBox (on)", settings);
        // Return is expected to save the French choice, like Save, while Escape is expected to
        // discard the EN click.
        Assert.Contains("Name \"Port\"", player.Run("click FR\nkey Return"));
        screen = player.Run("click Settings\nclick EN\nkey Escape");
        Assert.Equal("", Block(screen, "Settings", 2));
        Assert.Contains("Name \"Port\"", screen);
    }

    [Fact]
    public void LabelsFollowTheLanguageWhenTheAbilityPopupOrCompanionListOpens()
    {
        // Starting with Language 1 in the prefs, the ability popup's fixed labels are expected in
        // that language.
        string screen = Profiler(NewPrefs("Language\t1\n")).Run("click Port\nclick Gardiens\nclick Confirm\nclick Leap");
        Assert.Contains("TimingLabel \"Moment\"", Block(screen, "AbilityPopup"));
        Assert.Contains("Title \"Bond 2\"", Block(screen, "AbilityPopup"));
        // The companion chooser's title is expected to follow Language 2 when the chooser opens.
        screen = Profiler(NewPrefs("Language\t2\n")).Run("click Versus1\nclick Add2\nclick Overseer");
        Assert.Contains("Title \"Companero\"", Block(screen, "Companions"));
    }

    [Fact]
    public void DraggingARowMovesItAndTheListWhileTheWheelMovesOnlyTheList()
    {
        Player player = Profiler();
        // ScrollRect.Move keeps only the axes the rect allows. The drag is expected to split
        // between them: the Players list takes the vertical -20 and Sparrow's row, the second
        // Row(Clone), takes the horizontal -50.
        string screen = player.Run("click Harbor\nclick Wardens\ndrag Sparrow -50 -20");
        Assert.Contains("Players scrolled 0,-20", screen);
        Assert.Contains("Row(Clone) scrolled -50,0", Block(screen, "Row(Clone)", 2));
        // The wheel is expected to move only the list: -20 + 30 gives 10, and the row stays at
        // -50.
        screen = player.Run("scroll Finch 30");
        Assert.Contains("Players scrolled 0,10", screen);
        Assert.Contains("Row(Clone) scrolled -50,0", Block(screen, "Row(Clone)", 2));
    }

    [Fact]
    public void PlannerShowsOneScreenAndANewScreenDropsTheForwardEntries()
    {
        Player player = Planner();
        // Three Backs after two forward moves are expected to stop on Screen1. Next then returns
        // to Screen2.
        Assert.Equal("Screen1", Shown(player.Run("click To2\nclick To3\nclick Back\nclick Back\nclick Back")));
        Assert.Equal("Screen2", Shown(player.Run("click Next")));
        // Opening Screen3 from Screen1 is expected to drop Screen2 from the forward history, so
        // Next after Back goes to Screen3, and a further Next has nowhere to go.
        Assert.Equal("Screen3", Shown(player.Run("click Back\nclick To3\nclick Back\nclick Next")));
        Assert.Equal("Screen3", Shown(player.Run("click Next")));
    }

    [Fact]
    public void SwipesFireEastAndWest()
    {
        Player player = Planner();
        // A positive horizontal swipe is expected to act like Back and a negative one like Next;
        // the 10 vertical in the last swipe still counts.
        Assert.Equal("Screen1", Shown(player.Run("click To2\nswipe 100 0 5")));
        Assert.Equal("Screen2", Shown(player.Run("swipe -100 0 5")));
        Assert.Equal("Screen1", Shown(player.Run("swipe 100 10 5")));
    }

    public static string Shown(string screen)
    {
        // Only lines that start with exactly two spaces followed by ScreenN count, so one name in
        // the result means one screen is printed.
        return string.Join(",", System.Text.RegularExpressions.Regex.Matches(screen, @"^  (Screen\d)", System.Text.RegularExpressions.RegexOptions.Multiline).Select(m => m.Groups[1].Value));
    }
}
