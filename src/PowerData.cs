/*
 * Holds a power's inspector data: type, names, description and effect text groups, abilities with
 * optional users, tokens, extra characters and a hacking flag. PowerDisplayPanel indexes the text
 * groups by language, then by gender variant.
 */
using UnityEngine;

public class PowerData : MonoBehaviour
{
    public Sprite sprite;
    public string[] names;
    [System.Serializable]
    public struct MultiString
    {
        [TextArea(8, 8)]
        public string[] texts;
    }

    public enum PowerType
    {
        Setup,
        Permanent,
        Event
    }

    public PowerType type;

    public MultiString[] descriptions;
    public MultiString[] effects;

    [System.Serializable]
    public struct PowerAbilityUser
    {
        public string name;
        public Gender gender;
    }

    [System.Serializable]
    public struct PowerAbility
    {
        public AbilityData ability;
        public string level;
        /// <summary>
        /// When an entry exists for the current language, PowerDisplayPanel uses its name and
        /// gender instead of the boss's.
        /// </summary>
        public PowerAbilityUser[] users;
    }
    public PowerAbility[] abilities;

    public TokenData[] tokens;

    public CharacterData[] extraCharacters;
    public PowerData[] extraCharacterBonusPowers;
    public bool extraCharacterRanked;

    public bool hacking;
}
