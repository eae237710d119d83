/*
 * Holds a token's sprite and per-language names and descriptions, read by PowerDisplayPanel.
 */
using UnityEngine;

public class TokenData : MonoBehaviour
{
    public Sprite sprite;
    public string[] names;
    [TextArea(5,5)]
    public string[] descriptions;
}
