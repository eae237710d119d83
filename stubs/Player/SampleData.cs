// Sample data for the stand-in scenes: invented scenarios, sides, characters, abilities and powers in
// four languages (in the order of AbilityDisplayPanel's placeholders), with blank sprites.
using System.Linq;
using UnityEngine;

public static class SampleData
{
    static readonly string[] Languages = Scenes.Languages;
    static readonly string[] Owners = { "[possessor]", "[possesseur]", "[poseedor]", "[Anwender]" };

    static T Data<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    static string[] Same(string text)
    {
        return new[] { text, text, text, text };
    }

    /// <summary>
    /// One text per language and variant; variant 0 and the listed ones are filled, the rest empty.
    /// </summary>
    static T[] Texts<T>(int count, int[] filled, System.Func<int, int, string> text, System.Func<string[], T> wrap)
    {
        return Enumerable.Range(0, 4).Select(language => wrap(Enumerable.Range(0, count).Select(variant => variant == 0 || filled.Contains(variant) ? text(language, variant) : "").ToArray())).ToArray();
    }

    static TokenData Token(string name)
    {
        TokenData token = Data<TokenData>(name);
        token.sprite = Scenes.Picture(name);
        token.names = Same(name);
        token.descriptions = Enumerable.Range(0, 4).Select(language => Languages[language] + " " + name + " token of " + Owners[language] + ": [X]").ToArray();
        return token;
    }

    /// <summary>
    /// names: one word a language. Descriptions have 10 gender variants, conditions and effects 7.
    /// </summary>
    static AbilityData Ability(string names, int[] descriptionVariants = null, int[] otherVariants = null, TokenData token = null)
    {
        string[] name = names.Split(' ');
        AbilityData ability = Data<AbilityData>(name[0]);
        ability.sprite = Scenes.Picture(name[0]);
        ability.names = name;
        ability.descriptions = Texts(10, descriptionVariants ?? new int[0], (l, v) => Languages[l] + " " + name[l] + " d" + v + ": " + Owners[l] + " +[X]", texts => new AbilityData.MultiString { texts = texts });
        ability.conditions = Texts(7, otherVariants ?? new int[0], (l, v) => Languages[l] + " c" + v + ": " + Owners[l], texts => new AbilityData.MultiString { texts = texts });
        ability.effects = Texts(7, otherVariants ?? new int[0], (l, v) => Languages[l] + " e" + v + ": [X]", texts => new AbilityData.MultiString { texts = texts });
        ability.timmings = Languages.Select(language => language + " timing").ToArray();
        ability.token = token;
        return ability;
    }

    static PowerData Power(string name, PowerData.PowerType type, params int[] variants)
    {
        PowerData power = Data<PowerData>(name);
        power.sprite = Scenes.Picture(name);
        power.names = Same(name);
        power.type = type;
        power.descriptions = Texts(10, variants, (l, v) => Languages[l] + " " + name + " d" + v + ": " + Owners[l], texts => new PowerData.MultiString { texts = texts });
        power.effects = Texts(7, variants, (l, v) => Languages[l] + " " + name + " e" + v + ": " + Owners[l], texts => new PowerData.MultiString { texts = texts });
        power.abilities = new PowerData.PowerAbility[0];
        power.tokens = new TokenData[0];
        power.extraCharacters = new CharacterData[0];
        power.extraCharacterBonusPowers = new PowerData[0];
        return power;
    }

    static CharacterData Character(string name, Gender gender, params (AbilityData ability, string level)[] abilities)
    {
        CharacterData character = Data<CharacterData>(name);
        character.sprite = Scenes.Picture(name);
        character.names = Same(name);
        character.genders = new[] { gender, gender, gender, gender };
        character.requirements = new GameObject[0];
        character.alternatives = new CharacterData[0];
        character.powers = new PowerData[0];
        character.abilities = abilities.Select(a => new CharacterData.CharacterAbility { ability = a.ability, level = a.level }).ToArray();
        return character;
    }

    static ItemData Item(string name, GameObject requirement, params (AbilityData ability, string level)[] abilities)
    {
        ItemData item = Data<ItemData>(name);
        item.sprite = Scenes.Picture(name);
        item.requirement = requirement;
        item.abilities = abilities.Select(a => new ItemData.ItemAbility { ability = a.ability, level = a.level }).ToArray();
        return item;
    }

    static VehicleData.VehicleOption Option(string name, AbilityData skill)
    {
        return new VehicleData.VehicleOption
        {
            sprite = Scenes.Picture(name),
            names = Same(name),
            values = Enumerable.Range(1, 3).Select(level => new VehicleData.VehicleOptionValue
            {
                names = Same(name + level),
                descriptions = Languages.Select(language => language + " " + name + " at level " + level).ToArray(),
                skills = new[] { new VehicleData.VehicleSkill { skill = skill, level = level.ToString() } }
            }).ToArray()
        };
    }

    static ScenarioData.IndividualPlayer Seat(params ScenarioData.IndividualPlayer.PickableCharacter[] characters)
    {
        return new ScenarioData.IndividualPlayer { characters = characters };
    }

    static ScenarioData.IndividualPlayer.PickableCharacter Pick(CharacterData character, CharacterData[] partners = null, ItemData[] items = null)
    {
        return new ScenarioData.IndividualPlayer.PickableCharacter { character = character, partners = partners ?? new CharacterData[0], items = items ?? new ItemData[0] };
    }

    static ScenarioData.Side Side(string names, ScenarioData.IndividualPlayer[] players, params CharacterData[][] overlords)
    {
        return new ScenarioData.Side
        {
            sprite = Scenes.Picture(names.Split(' ')[0]),
            names = names.Split(' '),
            players = players,
            characters = overlords.Select(characters => new ScenarioData.CollectiveCharacter { characters = characters }).ToArray(),
            allies = new CharacterData[0],
            items = new ItemData[0]
        };
    }

    static ScenarioData Scenario(string names, int size, GameObject requirement, params ScenarioData.Side[] sides)
    {
        ScenarioData scenario = Data<ScenarioData>(names.Split(' ')[0]);
        scenario.sprite = Scenes.Picture(names.Split(' ')[0]);
        scenario.names = names.Split(' ');
        scenario.requirements = new[] { requirement };
        scenario.size = size;
        scenario.sides = sides;
        return scenario;
    }

    static BatProfiler.VersusSide Ranks(params CharacterData[][] ranks)
    {
        return new BatProfiler.VersusSide { ranks = ranks.Select(characters => new BatProfiler.VersusRank { characters = characters }).ToArray() };
    }

    public static void Fill(BatProfiler profiler, GameObject baseBox, GameObject expansion)
    {
        AbilityData leap = Ability("Leap Bond Salto Sprung", new[] { 2, 8 }, new[] { 5 });
        AbilityData climb = Ability("Climb Grimpe Trepa Klettern", new[] { 1 }, new[] { 1 });
        AbilityData shield = Ability("Shield Bouclier Escudo Schild", null, null, Token("Guard"));
        AbilityData strike = Ability("Strike Frappe Golpe Schlag", new[] { 4 });
        AbilityData sneak = Ability("Sneak Furtif Sigilo Schleichen");
        AbilityData command = Ability("Command Ordre Mando Befehl");
        profiler.beltAbility = Ability("Belt Ceinture Cinturon Guertel");

        CharacterData vigil = Character("Vigil", Gender.NamedMan, (leap, "2"), (climb, "1"));
        vigil.belt = 2;
        CharacterData vigilArmored = Character("VigilArmored", Gender.NamedMan, (strike, "3"));
        vigilArmored.belt = 3;
        CharacterData vigilShadow = Character("VigilShadow", Gender.NamedMan, (sneak, "3"));
        vigilShadow.requirements = new[] { expansion };
        vigil.alternatives = new[] { vigilArmored, vigilShadow };
        CharacterData lynx = Character("Lynx", Gender.NamedFem, (sneak, "1"));
        lynx.elite = true;
        CharacterData sparrow = Character("Sparrow", Gender.CommonFem, (leap, "1"));
        sparrow.belt = 1;
        sparrow.sbire = true;
        sparrow.association = Character("Hound", Gender.CommonMan, (strike, "1"));
        sparrow.lieutenant = Character("Deputy", Gender.TitledFem, (shield, "1"));
        CharacterData finch = Character("Finch", Gender.TitledMan, (climb, "2"));
        CharacterData raven = Character("Raven", Gender.NamedNeut, (strike, "1"));
        raven.requirements = new[] { expansion };
        CharacterData chief = Character("Chief", Gender.TitledMan, (command, "1"));
        chief.association = Character("Bailiff", Gender.TitledMan, (shield, "2"));

        VehicleData interceptor = Data<VehicleData>("Interceptor");
        interceptor.sprite = Scenes.Picture("Interceptor");
        interceptor.names = Same("Interceptor");
        interceptor.genders = new[] { Gender.TitledNeut, Gender.TitledNeut, Gender.TitledNeut, Gender.TitledNeut };
        interceptor.options = new[] { Option("Engine", Ability("Ram Belier Embestida Rammen")), Option("Armor", shield) };

        ScenarioData.Side wardens = Side("Wardens Gardiens Guardianes Waechter",
            new[] { Seat(Pick(vigil, null, new[] { Item("Grapnel", baseBox, (climb, "2")) }), Pick(lynx)), Seat(Pick(sparrow, new[] { Character("Scout", Gender.NamedFem, (sneak, "2")) }), Pick(finch), Pick(raven)) },
            new[] { Character("Guard", Gender.CommonMan, (shield, "1")), Character("Sentry", Gender.CommonNeut, (strike, "2")) }, new[] { chief });
        wardens.items = new[] { Item("Radio", baseBox, (command, "1")), Item("Rope", baseBox) };
        wardens.beltAccess = true;
        wardens.freeCommand = true;
        wardens.vehicle = interceptor;

        CharacterData kingpin = Character("Kingpin", Gender.NamedMan, (command, "3"));
        kingpin.elite = true;
        ScenarioData.Side syndicate = Side("Syndicate Syndicat Sindicato Syndikat", new[] { Seat(Pick(kingpin), Pick(Character("Smuggler", Gender.NamedFem, (sneak, "1")))) });
        CharacterData enforcer = Character("Enforcer", Gender.CommonFem, (shield, "2"));
        CharacterData fixer = Character("Fixer", Gender.CommonMan, (sneak, "2"));
        fixer.requirements = new[] { expansion };
        syndicate.allies = new[] { Character("Thug", Gender.CommonMan, (strike, "1")), enforcer, fixer };
        syndicate.freeCommand = true;

        ScenarioData.Side nightShift = Side("NightShift Veilleurs Vigilantes Nachtwache", new[] { Seat(Pick(Character("Watchman", Gender.CommonMan, (shield, "1"), (climb, "1")))) });
        profiler.scenarios = new[]
        {
            Scenario("Harbor Port Puerto Hafen", 2, baseBox, wardens, syndicate),
            Scenario("Sewers Egouts Cloacas Kanal", 3, expansion, nightShift),
            Scenario("Museum Musee Museo Museum", 3, baseBox, nightShift)
        };

        profiler.gadgets = new[] { Item("Smoke", baseBox, (sneak, "1")), Item("Taser", baseBox, (strike, "2")), Item("Drone", expansion, (command, "1")) };
        profiler.elites = new[] { Character("Captain", Gender.TitledFem, (command, "2")), Character("Marshal", Gender.TitledMan, (strike, "2")) };
        profiler.sbires = new[] { Character("Grunt", Gender.CommonMan, (strike, "1")), Character("Sniper", Gender.CommonFem, (leap, "1")) };

        CharacterData[] companions = new[] { Character("Ada", Gender.NamedFem, (leap, "1")), Character("Bex", Gender.NamedMan, (strike, "1")), Character("Cole", Gender.CommonMan, (shield, "1")), Character("Dax", Gender.NamedNeut, (sneak, "1")) };
        foreach (CharacterData companion in companions)
        {
            companion.sSprite = Scenes.Picture(companion.name + "Badge");
        }
        companions[3].requirements = new[] { expansion };

        PowerData decree = Power("Decree", PowerData.PowerType.Setup, 4);
        decree.tokens = new[] { Token("Alarm"), Token("Lock") };
        decree.hacking = true;
        decree.abilities = new[]
        {
            new PowerData.PowerAbility { ability = leap, level = "1", users = Languages.Select(language => new PowerData.PowerAbilityUser { name = "Ada", gender = Gender.NamedFem }).ToArray() },
            new PowerData.PowerAbility { ability = strike, level = "2", users = new PowerData.PowerAbilityUser[0] }
        };
        decree.extraCharacters = new[] { companions[0], companions[1], companions[3] };
        decree.extraCharacterBonusPowers = new[] { Power("Rally", PowerData.PowerType.Event) };
        decree.extraCharacterRanked = true;
        PowerData domain = Power("Domain", PowerData.PowerType.Permanent);
        domain.extraCharacters = new[] { companions[2], companions[3] };
        PowerData surge = Power("Surge", PowerData.PowerType.Event, 5, 8);

        CharacterData overseer = Character("Overseer", Gender.TitledMan, (command, "2"));
        overseer.powers = new[] { decree, surge };
        CharacterData tyrant = Character("Tyrant", Gender.NamedFem, (strike, "2"));
        tyrant.powers = new[] { domain };
        CharacterData warlord = Character("Warlord", Gender.CommonFem, (strike, "3"));
        warlord.powers = new[] { surge };
        CharacterData phantom = Character("Phantom", Gender.NamedNeut, (sneak, "2"));
        phantom.requirements = new[] { expansion };
        foreach (CharacterData boss in new[] { overseer, tyrant, warlord, phantom })
        {
            boss.rSprite = Scenes.Picture(boss.name + "Portrait");
        }
        profiler.versusData = new BatProfiler.VersusData
        {
            sides = new[]
            {
                Ranks(new[] { Character("Minion", Gender.CommonMan, (strike, "1")), Character("Lackey", Gender.CommonFem, (sneak, "1")) },
                    new[] { Character("Agent", Gender.NamedMan, (sneak, "2")), Character("Spy", Gender.NamedFem, (climb, "2")) },
                    new[] { overseer, tyrant, Character("Drifter", Gender.CommonMan, (sneak, "1")), phantom }),
                Ranks(new[] { Character("Rat", Gender.CommonNeut, (sneak, "1")) }, new[] { Character("Brute", Gender.CommonMan, (strike, "2")) }, new[] { warlord })
            }
        };
    }
}
