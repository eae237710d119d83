// Tests of the rules that the jobs rest on: requirement checks, sprite fallbacks, when picking is
// required, counts on re-picks, popup variants and languages, the versus boss and companion, the
// settings' effect on versus picks and their first-run defaults, and the swipe's limits.
using System.IO;
using UnityEngine;
using Xunit;
using static Drive;

/// <summary>
/// Each test starts its own scene or sets PLAYERPREFS_PATH itself, so stored flags come only from
/// the file the test writes.
/// </summary>
public class RuleTests
{
    [Fact]
    public void RequirementChecksReadTheStoredFlags()
    {
        // The prefs give Owned 1, Zero 0 and Negative -1; Missing has no entry. Characters and
        // scenarios are expected to pass with an empty list and to fail on Zero or Missing, and
        // characters also pass on Negative. An item is expected to fail on Negative.
        System.Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", NewPrefs("Owned\t1\nZero\t0\nNegative\t-1\n"));
        GameObject owned = new GameObject("Owned"), zero = new GameObject("Zero"), negative = new GameObject("Negative"), missing = new GameObject("Missing");
        CharacterData character = new GameObject("Character").AddComponent<CharacterData>();
        character.requirements = new GameObject[0];
        Assert.True(character.CheckRequirements());
        character.requirements = new[] { owned, negative };
        Assert.True(character.CheckRequirements());
        character.requirements = new[] { owned, missing };
        Assert.False(character.CheckRequirements());
        character.requirements = new[] { zero };
        Assert.False(character.CheckRequirements());
        ScenarioData scenario = new GameObject("Scenario").AddComponent<ScenarioData>();
        scenario.requirements = new GameObject[0];
        Assert.True(scenario.CheckRequirements());
        scenario.requirements = new[] { owned, zero };
        Assert.False(scenario.CheckRequirements());
        ItemData item = new GameObject("Item").AddComponent<ItemData>();
        item.requirement = owned;
        Assert.True(item.CheckRequirement());
        item.requirement = negative;
        Assert.False(item.CheckRequirement());
        item.requirement = missing;
        Assert.False(item.CheckRequirement());
    }

    [Fact]
    public void SpritesFallBackInOrder()
    {
        // The expected fallbacks are traced step by step: with only oldSprite set, GetSprite gives
        // old; once sSprite is set, GetRSprite gives s; once rSprite is set, GetSprite gives r
        // while GetSSprite still gives s.
        Sprite r = Scenes.Picture("R"), s = Scenes.Picture("S"), old = Scenes.Picture("Old");
        CharacterData character = new GameObject("Character").AddComponent<CharacterData>();
        character.oldSprite = old;
        Assert.Equal(old, character.GetSprite());
        character.sSprite = s;
        Assert.Equal(s, character.GetRSprite());
        character.rSprite = r;
        Assert.Equal(r, character.GetSprite());
        Assert.Equal(s, character.GetSSprite());
        ItemData item = new GameObject("Item").AddComponent<ItemData>();
        item.oldSprite = old;
        Assert.Equal(old, item.GetSprite());
        ScenarioData scenario = new GameObject("Scenario").AddComponent<ScenarioData>();
        scenario.oldSprite = old;
        Assert.Equal(old, scenario.GetSprite());
        Assert.Equal(old, new ScenarioData.Side { oldSprite = old }.GetSprite());
    }

    /// <summary>
    /// Builds a row with a single character and no partners or items, so the row offers no choice.
    /// </summary>
    static ScenarioData.IndividualPlayer.PickableCharacter[] Only(CharacterData character)
    {
        return new[] { new ScenarioData.IndividualPlayer.PickableCharacter { character = character, partners = new CharacterData[0], items = new ItemData[0] } };
    }

    [Theory]
    [InlineData("none", false)]
    [InlineData("belt", true)]
    [InlineData("belt without access", false)]
    [InlineData("elite", true)]
    [InlineData("sbire", true)]
    [InlineData("alternative", true)]
    [InlineData("blocked alternative", false)]
    [InlineData("overlords", true)]
    [InlineData("blocked overlord", false)]
    public void PickingIsRequiredOnlyWithAChoiceOrAPickToMake(string change, bool picking)
    {
        // The scene starts before its data is changed, and the clicks come after the changes, so
        // the test relies on the side's screen being built from the changed values. Each case
        // changes one thing on the first side of the first scenario.
        Player player = Profiler();
        ScenarioData.Side[] sides = BatProfiler.instance.scenarios[0].sides;
        CharacterData plain = BatProfiler.instance.sbires[0], other = BatProfiler.instance.sbires[1];
        // The test expects this versus character not to create a choice when it is an alternative
        // or a second overlord.
        CharacterData blocked = BatProfiler.instance.versusData.sides[0].ranks[2].characters[3];
        sides[0].beltAccess = change == "belt";
        sides[0].freeCommand = change == "elite" || change == "sbire";
        sides[0].players[0].characters = Only(plain);
        sides[0].players[1].characters = Only(other);
        sides[0].characters[0].characters = change == "overlords" ? new[] { plain, other } : change == "blocked overlord" ? new[] { plain, blocked } : new[] { plain };
        sides[0].characters[1].characters = new[] { other };
        plain.belt = change.StartsWith("belt") ? 1 : 0;
        plain.elite = change == "elite";
        plain.sbire = change == "sbire";
        plain.alternatives = change == "alternative" ? new[] { other } : change == "blocked alternative" ? new[] { blocked } : new CharacterData[0];
        string screen = player.Run("click Harbor\nclick Wardens");
        // Picking on screen and roster on screen are expected never to coincide.
        Assert.Equal(picking, Block(screen, "Picking") != "");
        Assert.Equal(picking, Block(screen, "Roster") == "");
    }

    [Fact]
    public void CountsFollowRePicksAndAStoredPickThatFailsFallsBackToTheBase()
    {
        Player player = Profiler();
        // Clicking the already picked Vigil, and Sparrow twice, is expected to leave the counts at
        // 3 and 1.
        string screen = player.Run("click Harbor\nclick Wardens\nclick Vigil\nclick Sparrow\nclick Sparrow");
        Assert.Contains("Count \"3\"", Block(screen, "Belt"));
        Assert.Contains("Count \"1\"", Block(screen, "Goons"));
        Assert.Contains("Count \"4\"", Block(player.Run("click VigilArmored\nclick VigilArmored"), "Belt"));
        // With the expansion on, VigilShadow and Raven are picked and stored. Turning the
        // expansion off makes those stored picks fail, and the rows are expected to fall back to
        // Vigil and Sparrow with the base counts.
        player.Run("key Escape\nkey Escape\nclick Settings\nclick ExpansionBox\nclick Save\nclick Harbor\nclick Wardens\nclick VigilShadow\nclick Raven");
        screen = player.Run("key Escape\nkey Escape\nclick Settings\nclick ExpansionBox\nclick Save\nclick Harbor\nclick Wardens");
        Assert.Equal("Vigil,VigilArmored dim,Lynx dim", Pictures(Block(screen, "Row(Clone)")));
        Assert.Equal("Sparrow,Finch dim", Pictures(Block(screen, "Row(Clone)", 2)));
        Assert.Contains("Count \"3\"", Block(screen, "Belt"));
        Assert.Contains("Count \"1\"", Block(screen, "Goons"));
    }

    [Fact]
    public void PopupsShiftTheGenderIndexAndFallBackToTheDefaultVariant()
    {
        string popup = Block(Profiler().Run("click Harbor\nclick Wardens\nclick Confirm\nclick Leap"), "AbilityPopup");
        // The expected variant numbers differ by owner: Vigil gives d0 and c0, Warlord d8 with e5,
        // and Tyrant d0 with e0.
        Assert.Contains("Description \"EN Leap d0: Vigil +2\"", popup);
        Assert.Contains("Condition \"EN c0: Vigil\"", popup);
        popup = Block(Profiler().Run("click Versus2\nclick Add2\nclick Warlord\nclick Confirm\nclick Surge"), "PowerPopup");
        Assert.Contains("Description \"EN Surge d8: Warlord\\n\"", popup);
        Assert.Contains("Effect \"EN Surge e5: Warlord\"", popup);
        popup = Block(Profiler().Run("click Versus1\nclick Add2\nclick Tyrant\nclick Confirm\nclick Domain"), "PowerPopup");
        Assert.Contains("Description \"EN Domain d0: Tyrant\\n\"", popup);
        Assert.Contains("Effect \"EN Domain e0: Tyrant\"", popup);
    }

    [Fact]
    public void AnAlternativesRosterShowsItsOwnAbilitiesAndBelt()
    {
        Player player = Profiler();
        // VigilArmored's roster is expected to show its own Strike and Belt entries at level 3.
        Assert.Contains("Title \"Strike 3\"", Block(player.Run("click Harbor\nclick Wardens\nclick VigilArmored\nclick Confirm\nclick Strike"), "AbilityPopup"));
        Assert.Contains("Title \"Belt 3\"", Block(player.Run("key Escape\nclick Belt"), "AbilityPopup"));
    }

    [Fact]
    public void PowerPopupReplacesTheOwnerInTheFourthLanguage()
    {
        // With Language 3 the expected texts carry the DE prefix and still put the owner's name in
        // place.
        string popup = Block(Profiler(NewPrefs("Language\t3\n")).Run("click Versus1\nclick Add2\nclick Overseer\nclick AdaBadge\nclick Confirm\nclick Decree"), "PowerPopup");
        Assert.Contains("Description \"DE Decree d4: Overseer\\n\"", popup);
        Assert.Contains("TokenText0 \"DE Alarm token of Overseer: [X]\"", popup);
    }

    [Fact]
    public void RemovingTheLastBossClearsItsCompanion()
    {
        // The second Remove takes out the boss, and its chosen companion Ada is expected to go
        // with it, leaving Agent alone.
        string screen = Profiler().Run("click Versus1\nclick Add2\nclick Overseer\nclick AdaBadge\nclick Add1\nclick Agent\nclick Remove 2\nclick Confirm");
        Assert.Equal("Agent", Pictures(Block(screen, "Tabs")));
    }

    [Fact]
    public void SavingSettingsDropsVersusPicksThatNoLongerPass()
    {
        Player player = Profiler();
        // The first save turns the expansion on, so DaxBadge and Phantom can be picked.
        player.Run("click Settings\nclick ExpansionBox\nclick Save\nclick Versus1\nclick Add2\nclick Overseer\nclick DaxBadge\nclick Add2\nclick Phantom\nclick Exit");
        // The second save turns the expansion off. Versus is then expected to drop Phantom and the
        // Dax companion, keep Overseer and offer the chooser again.
        string screen = player.Run("click Settings\nclick ExpansionBox\nclick Save\nclick Versus1");
        Assert.Equal("Overseer,Remove", Pictures(Block(screen, "Picks", 3)));
        Assert.Equal("OverseerPortrait,AdaBadge,BexBadge", Pictures(Block(screen, "Companions")));
    }

    [Fact]
    public void SettingsWriteTheSceneDefaultsOnlyOnFirstRun()
    {
        string prefs = NewPrefs();
        // Starting on an empty prefs file is expected to write the scene's default for
        // ExpansionBox, while prefs that already hold values are kept as they stand.
        Profiler(prefs);
        Assert.Contains("ExpansionBox\t0", File.ReadAllText(prefs));
        string screen = Profiler(NewPrefs("BaseBox\t0\nExpansionBox\t1\n")).Run("click Settings");
        Assert.Contains("Sewers", screen);
        Assert.Contains("BaseBox (off)", screen);
        Assert.Contains("ExpansionBox (on)", screen);
    }

    [Fact]
    public void ASwipeNeedsTheDistanceAngleAndTimeWithThePointerHeld()
    {
        // Each of the first three swipes changes one number of the passing -100 0 5 and is
        // expected to leave Screen1 shown.
        Player player = Planner();
        player.Run("click To2\nclick Back");
        Assert.Equal("Screen1", JobTests.Shown(player.Run("swipe -30 0 3")));
        Assert.Equal("Screen1", JobTests.Shown(player.Run("swipe -100 70 5")));
        Assert.Equal("Screen1", JobTests.Shown(player.Run("swipe -100 0 150")));
        player.Run("swipe -20 0 2");
        // After a short swipe, Input.mousePosition is set directly and two frames run. No
        // navigation is expected, and a later swipe of -50 in one step is expected to reach
        // Screen2.
        Input.mousePosition = new Vector3(100, 400, 0);
        Assert.Equal("Screen1", JobTests.Shown(player.Run("frames 2")));
        Assert.Equal("Screen2", JobTests.Shown(player.Run("swipe -50 0 1")));
    }
}
