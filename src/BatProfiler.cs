/*
 * Central state for the planner, reached through a static instance set in Awake. Awake builds
 * per-scenario and per-side selection records shaped like the scenario data, plus two versus sides
 * of three ranks each. The getters then index into these through selectedScenarioIndex, the stored
 * side index and the stored character indices, so a scenario must be selected before they are
 * used. The remaining methods move between panels by toggling which panel objects are active and
 * handing them the current selection.
 */
using System.Collections.Generic;
using UnityEngine;

public class BatProfiler : MonoBehaviour
{
	public static BatProfiler instance;
	public ScenarioData[] scenarios;
	public VersusData versusData;
	public AbilityData beltAbility;
	public ItemData[] gadgets;
	[HideInInspector]
	public CharacterData[] chefs;
	[HideInInspector]
	public CharacterData[] elites;
	[HideInInspector]
	public CharacterData[] sbires;
	[HideInInspector]
	public CharacterData[] vchefs;
	[HideInInspector]
	public CharacterData[] velites;
	[HideInInspector]
	public CharacterData[] vsbires;
	/// <summary>
	/// Sentinel for no selection; GetSelectedScenario treats any negative index as none.
	/// </summary>
	public static int NoScenarioIndex = -1;
	public static int NoSideIndex = -1;
	[HideInInspector]
	public int selectedScenarioIndex = NoScenarioIndex;
	[HideInInspector]
	public int filter;
	[HideInInspector]
	public PowerData displayedPower;
	[HideInInspector]
	public AbilityData displayedAbility;
	[HideInInspector]
	public bool pickingRequired = false;
	[HideInInspector]
	public ScenarioParameters[] scenarioParameters;
	[HideInInspector]
	public VersusParameters[] versusParameters;
	[HideInInspector]
	public int versusSelectedSideIndex = NoSideIndex;
	public ScenarioSelector scenarioSelector;
	public ScenarioSideSelector scenarioSideSelector;
	public CharacterPickingPanel characterPickingPanel;
	public CharacterDisplayPanel characterDisplayPanel;
	public VersusPickingPanel versusPickingPanel;
	public VersusDisplayPanel versusDisplayPanel;
	public PowerDisplayPanel powerDisplayPanel;
	public AbilityDisplayPanel abilityDisplayPanel;
	public TextDisplayPanel textDisplayPanel;
	public ParametersPanel parametersPanel;

	/// <summary>
	/// Only this getter checks for no selection. The other scenario getters index with
	/// selectedScenarioIndex directly and need a selected scenario.
	/// </summary>
	public ScenarioData GetSelectedScenario()
	{
		if (selectedScenarioIndex < 0)
		{
			return null;
		}

		return scenarios[selectedScenarioIndex];
	}

	public ScenarioData.Side GetScenarioSide(int scenarioIndex, int sideIndex)
	{
		return scenarios[scenarioIndex].sides[sideIndex];
	}

	public ScenarioData.Side GetSelectedScenarioSide(int sideIndex)
	{
		return scenarios[selectedScenarioIndex].sides[sideIndex];
	}

	/// <summary>
	/// The side comes from the selected scenario's stored selectedSideIndex, which starts at 0
	/// until SelectScenarioSide changes it.
	/// </summary>
	public ScenarioData.Side GetSelectedScenarioSelectedSide()
	{
		return scenarios[selectedScenarioIndex].sides[scenarioParameters[selectedScenarioIndex].selectedSideIndex];
	}

	/// <summary>
	/// Needs versusSelectedSideIndex set by SelectVersusSide, since its initial value is -1.
	/// </summary>
	public CharacterData[] GetVersusSelectedSideData(int rankIndex)
	{
		return versusData.sides[versusSelectedSideIndex].ranks[rankIndex].characters;
	}

	public ScenarioParameters GetSelectedScenarioParameters()
	{
		return scenarioParameters[selectedScenarioIndex];
	}

	public ScenarioParameters.SideParameters GetSelectedScenarioSideParameters(int sideIndex)
	{
		return scenarioParameters[selectedScenarioIndex].sideParameters[sideIndex];
	}

	public ScenarioParameters.SideParameters GetSelectedScenarioSelectedSideParameters()
	{
		return scenarioParameters[selectedScenarioIndex].sideParameters[scenarioParameters[selectedScenarioIndex].selectedSideIndex];
	}

	public CharacterData GetSelectedScenarioSelectedSideSelectedPlayerCharacterData(int playerIndex)
	{
		return GetSelectedScenarioSideSelectedPlayerCharacterData(scenarioParameters[selectedScenarioIndex].selectedSideIndex, playerIndex);
	}

	/// <summary>
	/// A stored alternative of 0 means the base character, and a value n above 0 picks
	/// alternatives[n - 1]. A stored 2 therefore returns alternatives[1] of the chosen character.
	/// </summary>
	public CharacterData GetSelectedScenarioSideSelectedPlayerCharacterData(int sideIndex, int playerIndex)
	{
		CharacterData result = GetSelectedScenarioSide(sideIndex).players[playerIndex].characters[GetSelectedScenarioSideParameters(sideIndex).selectedPlayerCharacters[playerIndex]].character;
		if (GetSelectedScenarioSideParameters(sideIndex).selectedPlayerAlternatives[playerIndex] > 0)
		{
			result = result.alternatives[GetSelectedScenarioSideParameters(sideIndex).selectedPlayerAlternatives[playerIndex] - 1];
		}
		return result;
	}

	public CharacterData GetSelectedScenarioSelectedSidePlayerCharacterData(int playerIndex, int characterIndex, int alternativeIndex)
	{
		CharacterData result = GetSelectedScenarioSelectedSide().players[playerIndex].characters[characterIndex].character;
		if (alternativeIndex > 0)
		{
			result = result.alternatives[alternativeIndex - 1];
		}
		return result;
	}

	public CharacterData GetSelectedScenarioSelectedSideSelectedOverlordCharacterData(int playerIndex)
	{
		return GetSelectedScenarioSideSelectedOverlordCharacterData(scenarioParameters[selectedScenarioIndex].selectedSideIndex, playerIndex);
	}

	/// <summary>
	/// Each overlord slot has its own character list, and the stored index for that slot picks from
	/// it. There is no alternative lookup here.
	/// </summary>
	public CharacterData GetSelectedScenarioSideSelectedOverlordCharacterData(int sideIndex, int playerIndex)
	{
		return GetSelectedScenarioSide(sideIndex).characters[playerIndex].characters[GetSelectedScenarioSideParameters(sideIndex).selectedOverlordCharacters[playerIndex]];
	}

	public CharacterData GetSelectedScenarioSelectedSideOverlordCharacterData(int playerIndex, int characterIndex)
	{
		return GetSelectedScenarioSelectedSide().characters[playerIndex].characters[characterIndex];
	}

	/// <summary>
	/// For both versus sides, resets the panel index and drops selected characters whose
	/// requirements no longer hold. Each rank's list is walked from the end so removals do not
	/// shift entries still to be visited. The boss becomes the first remaining character of rank 2,
	/// or null when that rank is empty. The extra character is cleared only when it is set and
	/// fails its requirements.
	/// </summary>
	public void RefreshVersusParameters()
	{
		for (int i = 0; i < versusParameters.Length; i++)
		{
			versusParameters[i].selectedPanelIndex = 0;
			for (int j = 0; j < versusParameters[i].rankParameters.Length; j++)
			{
				for (int k = versusParameters[i].rankParameters[j].selectedCharacters.Count - 1; k >= 0; k--)
				{
					CharacterData cd = versusParameters[i].rankParameters[j].selectedCharacters[k];
					if (!cd.CheckRequirements())
					{
						versusParameters[i].rankParameters[j].selectedCharacters.Remove(cd);
					}
				}
			}
			versusParameters[i].currentBoss = versusParameters[i].rankParameters[2].selectedCharacters.Count > 0 ? versusParameters[i].rankParameters[2].selectedCharacters[0] : null;
			if (versusParameters[i].currentExtraCharacter != null && !versusParameters[i].currentExtraCharacter.CheckRequirements())
			{
				versusParameters[i].currentExtraCharacter = null;
			}
		}
	}

	public VersusParameters GetVersusSelectedSideParameters()
	{
		return versusParameters[versusSelectedSideIndex];
	}

	public List<CharacterData> GetVersusSelectedSideSelectedCharacters(int rankIndex)
	{
		return versusParameters[versusSelectedSideIndex].rankParameters[rankIndex].selectedCharacters;
	}

	/// <summary>
	/// Sets the instance first and calls parametersPanel.Initialize before the parameter arrays are
	/// built from scenarios, gadgets, elites and sbires.
	/// </summary>
	void Awake()
	{
		instance = this;

		parametersPanel.Initialize();

		scenarioParameters = new ScenarioParameters[scenarios.Length];
		for (int i = 0; i < scenarios.Length; i++)
		{
			scenarioParameters[i] = new ScenarioParameters();
			// Side records are index-parallel with scenarios[i].sides, and the player and overlord
			// arrays match each side's players and characters. Every selection index starts at 0.
			scenarioParameters[i].sideParameters = new ScenarioParameters.SideParameters[scenarios[i].sides.Length];
			for (int j = 0; j < scenarios[i].sides.Length; j++)
			{
				scenarioParameters[i].sideParameters[j] = new ScenarioParameters.SideParameters();
				scenarioParameters[i].sideParameters[j].selectedPlayerCharacters = new int[scenarios[i].sides[j].players.Length];
				scenarioParameters[i].sideParameters[j].selectedPlayerAlternatives = new int[scenarios[i].sides[j].players.Length];
				scenarioParameters[i].sideParameters[j].selectedOverlordCharacters = new int[scenarios[i].sides[j].characters.Length];
				// selectedVehicleOptions stays null for sides without a vehicle.
				if(scenarios[i].sides[j].vehicle != null)
				{
					scenarioParameters[i].sideParameters[j].selectedVehicleOptions = new int[scenarios[i].sides[j].vehicle.options.Length];
				}
				// Gadget, elite and sbire flags are sized from the global lists and shared by
				// every side, while ally flags follow each side's own allies.
				scenarioParameters[i].sideParameters[j].selectedGadgets = new bool[gadgets.Length];
				scenarioParameters[i].sideParameters[j].selectedElites = new bool[elites.Length];
				scenarioParameters[i].sideParameters[j].selectedSbires = new bool[sbires.Length];
				scenarioParameters[i].sideParameters[j].selectedAllies = new bool[scenarios[i].sides[j].allies.Length];

				// Counts start from each player's first character, the same entry the zeroed
				// selection points to. Two players with belt values 1 and 2, one of them elite,
				// give beltCount 3 and eliteCount 1.
				for (int k = 0; k < scenarios[i].sides[j].players.Length; k++)
				{
					scenarioParameters[i].sideParameters[j].beltCount += scenarios[i].sides[j].players[k].characters[0].character.belt;
					if (scenarios[i].sides[j].players[k].characters[0].character.elite)
					{
						scenarioParameters[i].sideParameters[j].eliteCount += 1;
					}
					if (scenarios[i].sides[j].players[k].characters[0].character.sbire)
					{
						scenarioParameters[i].sideParameters[j].sbireCount += 1;
					}
				}
			}
		}

		// Versus state is fixed at 2 sides with 3 ranks each, which is why RefreshVersusParameters
		// can read rankParameters[2].
		versusParameters = new VersusParameters[2];
		for (int i = 0; i < 2; i++)
		{
			versusParameters[i] = new VersusParameters();
			versusParameters[i].rankParameters = new VersusParameters.RankParameters[3];
			for (int j = 0; j < 3; j++)
			{
				versusParameters[i].rankParameters[j] = new VersusParameters.RankParameters();
				versusParameters[i].rankParameters[j].selectedCharacters = new List<CharacterData>();
			}
		}
	}

	/// <summary>
	/// Runs after every Awake, so the scenario parameters already exist. UnselectScenario then
	/// shows the scenario selector and passes a null scenario to the side selector.
	/// </summary>
	void Start()
	{
		scenarioSelector.Initialize();

		UnselectScenario();
	}

	/// <summary>
	/// The scenario selector stays visible only while the index equals NoScenarioIndex. The side
	/// selector always receives the current scenario, which is null when none is selected.
	/// </summary>
	public void SelectScenario(int scenarioIndex)
	{
		selectedScenarioIndex = scenarioIndex;
		scenarioSelector.gameObject.SetActive(scenarioIndex == NoScenarioIndex);
		scenarioSideSelector.GetComponent<ScenarioSideSelector>().SetScenario(GetSelectedScenario());
	}

	public void UnselectScenario()
	{
		SelectScenario(NoScenarioIndex);
	}

	/// <summary>
	/// Stores the side in the selected scenario's parameters before hiding the side selector and
	/// handing the index to the picking panel.
	/// </summary>
	public void SelectScenarioSide(int scenarioSideIndex)
	{
		GetSelectedScenarioParameters().selectedSideIndex = scenarioSideIndex;
		scenarioSideSelector.gameObject.SetActive(false);
		characterPickingPanel.SetScenarioSide(scenarioSideIndex);
	}

	/// <summary>
	/// Reopens the side last stored for this scenario, or side 0 if none was chosen.
	/// </summary>
	public void SelectDefaultScenarioSide()
	{
		SelectScenarioSide(GetSelectedScenarioParameters().selectedSideIndex);
	}

	public void BackToScenarioSideSelection()
	{
		scenarioSideSelector.gameObject.SetActive(true);
		characterPickingPanel.gameObject.SetActive(false);
	}

	public void ConfirmIndividualCharacterPicking()
	{
		characterPickingPanel.gameObject.SetActive(false);
		characterDisplayPanel.gameObject.SetActive(true);
		characterDisplayPanel.GetComponent<CharacterDisplayPanel>().InitialiseCharacters();
	}

	/// <summary>
	/// pickingRequired decides whether going back lands on the picking panel or on the side
	/// selector.
	/// </summary>
	public void BackToIndividualCharacterSelection()
	{
		scenarioSideSelector.gameObject.SetActive(!pickingRequired);
		characterPickingPanel.gameObject.SetActive(pickingRequired);
		characterDisplayPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Passing null hides the panel and clears displayedPower. Any other power shows the panel and
	/// fills it.
	/// </summary>
	public void DisplayPower(PowerData power, string character = "", Gender gender = Gender.Default)
	{
		displayedPower = power;
		powerDisplayPanel.gameObject.SetActive(power != null);
		if (power != null)
		{
			powerDisplayPanel.SetPower(power, character, gender);
		}
	}

	/// <summary>
	/// Same pattern as DisplayPower. AbilityDisplayPanel closes itself by calling this with null.
	/// </summary>
	public void DisplayAbility(AbilityData ability, string level = "", string character = "", Gender gender = Gender.Default)
	{
		displayedAbility = ability;
		abilityDisplayPanel.gameObject.SetActive(ability != null);
		if (ability != null)
		{
			abilityDisplayPanel.SetAbility(ability, level, character, gender);
		}
	}

	/// <summary>
	/// Visibility depends only on the sprite; a null sprite hides the panel whatever text is given.
	/// </summary>
	public void DisplayText(Sprite sprite, string title = "", string description = "", string level = "", string character = "")
	{
		textDisplayPanel.gameObject.SetActive(sprite != null);
		if (sprite != null)
		{
			textDisplayPanel.SetText(sprite, title, description, level, character);
		}
	}

	/// <summary>
	/// Records the versus side before the picking panel is set up, since the getters read
	/// versusSelectedSideIndex.
	/// </summary>
	public void SelectVersusSide(int sideIndex)
	{
		versusSelectedSideIndex = sideIndex;
		scenarioSelector.gameObject.SetActive(false);
		versusPickingPanel.SetSide(sideIndex);
	}

	public void ConfirmVersusCharacterPicking()
	{
		versusPickingPanel.gameObject.SetActive(false);
		versusDisplayPanel.gameObject.SetActive(true);
		versusDisplayPanel.InitialiseCharacters();
	}

	public void BackToVersusCharacterPicking()
	{
		versusDisplayPanel.gameObject.SetActive(false);
		versusPickingPanel.gameObject.SetActive(true);
	}

	public void ExitVersus()
	{
		versusPickingPanel.gameObject.SetActive(false);
		scenarioSelector.gameObject.SetActive(true);
	}

	/// <summary>
	/// Selection state for one scenario, stored at the same index as the scenario in scenarios.
	/// </summary>
	public class ScenarioParameters
	{
		public SideParameters[] sideParameters;
		public int selectedSideIndex;

		public class SideParameters
		{
			public int[] selectedPlayerCharacters;
			public int[] selectedPlayerAlternatives;
			public int[] selectedOverlordCharacters;
			public int[] selectedVehicleOptions;
			public int beltCount;
			public bool[] selectedGadgets;
			public int eliteCount;
			public int sbireCount;
			public bool[] selectedElites;
			public bool[] selectedSbires;
			public bool[] selectedAllies;
			public int selectedPanelIndex;

			/// <summary>
			/// Character and alternative for a player are written together. IsPlayerSelection is
			/// true only when both match, so the same character with another alternative does not
			/// count.
			/// </summary>
			public void SetPlayerSelection(int p, int c, int a)
			{
				selectedPlayerCharacters[p] = c;
				selectedPlayerAlternatives[p] = a;
			}

			public bool IsPlayerSelection(int p, int c, int a)
			{
				return selectedPlayerCharacters[p] == c && selectedPlayerAlternatives[p] == a;
			}

			public void SetOverlordSelection(int p, int c)
			{
				selectedOverlordCharacters[p] = c;
			}

			public bool IsOverlordSelection(int p, int c)
			{
				return selectedOverlordCharacters[p] == c;
			}
		}
	}

	/// <summary>
	/// Selection state for one versus side. currentBoss and currentExtraCharacter are kept in step
	/// with the rank lists by RefreshVersusParameters.
	/// </summary>
	public class VersusParameters
	{
		public CharacterData currentBoss;
		public CharacterData currentExtraCharacter;
		public RankParameters[] rankParameters;
		public int selectedPanelIndex;

		public class RankParameters
		{
			public List<CharacterData> selectedCharacters;
		}
	}

	/// <summary>
	/// Serializable so the versus roster can be set in the inspector as sides, then ranks, then
	/// characters.
	/// </summary>
	[System.Serializable]
	public struct VersusData
	{
		public VersusSide[] sides;
	}

	[System.Serializable]
	public struct VersusSide
	{
		public VersusRank[] ranks;
	}

	[System.Serializable]
	public struct VersusRank
	{
		public CharacterData[] characters;
	}
}
