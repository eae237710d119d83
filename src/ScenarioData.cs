/*
 * Holds a scenario's inspector data: names, size, unlock requirements and sides. Each side carries
 * its own sprite pair, per-player pickable characters with partners and items, collective
 * characters, allies, items, two access flags and a vehicle. Both the scenario and each side fall
 * back to oldSprite when the primary sprite is unset.
 */
using UnityEngine;

public class ScenarioData : MonoBehaviour
{
    public Sprite sprite;
    public Sprite oldSprite;
    public string[] names;
    public UnityEngine.GameObject[] requirements;
    /// <summary>
    /// ScenarioSelector compares this against BatProfiler.filter.
    /// </summary>
    public int size;

    [System.Serializable]
    public struct IndividualPlayer
    {
        [System.Serializable]
        public struct PickableCharacter
        {
            public CharacterData character;
            public CharacterData[] partners;
            public ItemData[] items;
        }
        public PickableCharacter[] characters;
    }

    [System.Serializable]
    public struct CollectiveCharacter
    {
        public CharacterData[] characters;
    }

    [System.Serializable]
    public struct Side
    {
        public Sprite sprite;
        public Sprite oldSprite;
        public string[] names;
        public IndividualPlayer[] players;
        public CollectiveCharacter[] characters;
        public CharacterData[] allies;
        public ItemData[] items;
        public bool beltAccess;
        public bool freeCommand;
        public VehicleData vehicle;

        public Sprite GetSprite()
        {
            return sprite != null ? sprite : oldSprite;
        }
    }

    public Side[] sides;

    public Sprite GetSprite()
    {
        return sprite != null ? sprite : oldSprite;
    }

    /// <summary>
    /// Every requirement's PlayerPrefs value, keyed by object name, must be nonzero; an empty array
    /// means unlocked.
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
