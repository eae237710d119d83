/*
 * Holds an item's sprites, gadget flag and ability list, and reports whether its single unlocking
 * requirement is met.
 */
using UnityEngine;

public class ItemData : MonoBehaviour
{
    public Sprite sprite;
    public Sprite oldSprite;
    public UnityEngine.GameObject requirement;
    public bool gadget = false;

    [System.Serializable]
    public struct ItemAbility
    {
        public AbilityData ability;
        public string level;
    }
    public ItemAbility[] abilities;

    public Sprite GetSprite()
    {
        return sprite != null ? sprite : oldSprite;
    }

    /// <summary>
    /// Passes only when the PlayerPrefs value keyed by the requirement's object name is positive;
    /// an absent key reads as 0 and fails.
    /// </summary>
    public bool CheckRequirement()
    {
        return PlayerPrefs.GetInt(requirement.name) > 0;
    }
}
