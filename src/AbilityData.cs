/*
 * Stores an ability's sprite, name strings, grouped description, condition and effect texts, two
 * timing strings and a linked token, all set in the inspector.
 */
using UnityEngine;

public class AbilityData : MonoBehaviour
{
    public Sprite sprite;
    public string[] names;

    [System.Serializable]
    public struct MultiString
    {
        [TextArea(8, 8)]
        public string[] texts;
    }

    public MultiString[] descriptions;
    public MultiString[] conditions;
    public MultiString[] effects;

    [TextArea(2, 2)]
    public string[] timmings = new string[2];
    public TokenData token;
}
