/*
 * Holds a character's inspector-set data and works out which sprite to show and whether the
 * character is unlocked. Sprites fall back in the order sprite, rSprite, sSprite, oldSprite. The
 * unlock check reads one PlayerPrefs integer per requirement, keyed by that object's name.
 */
using UnityEngine;

public class CharacterData : MonoBehaviour
{
    public Sprite sprite;
    public Sprite rSprite;
    public Sprite sSprite;
    public Sprite oldSprite;
    public string[] names;
    public UnityEngine.GameObject[] requirements;
    public Gender[] genders;

    public CharacterData association;
    public CharacterData[] alternatives;
    public CharacterData lieutenant;
    public PowerData[] powers;

    [System.Serializable]
    public struct CharacterAbility
    {
        public AbilityData ability;
        public string level;
    };
    public CharacterAbility[] abilities;

    public int belt;
    public bool elite;
    public bool sbire;

    public bool isVersus = true;
    public int versusRank = 3;
    public int versusSide = 0;
    public int versusSize = 1;

    /// <summary>
    /// Returns the first non-null sprite along the chain; if all four are unset, the result is
    /// oldSprite, which is null.
    /// </summary>
    public Sprite GetSprite()
    {
        return sprite != null ? sprite : GetRSprite();
    }

    public Sprite GetRSprite()
    {
        return rSprite != null ? rSprite : GetSSprite();
    }

    public Sprite GetSSprite()
    {
        return sSprite != null ? sSprite : oldSprite;
    }

    /// <summary>
    /// Each requirement's PlayerPrefs value must be nonzero. An empty array passes, and a missing
    /// key reads as 0, so it fails.
    /// </summary>
    public bool CheckRequirements()
    {
        for (int i = 0; i < requirements.Length; ++i)
        {
            if (PlayerPrefs.GetInt(requirements[i].name) == 0)
            {
                return false;
            }
        }
        return true;
    }
}
