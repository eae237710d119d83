/*
 * Holds inspector-visible lists for recording data problems. These cover characters missing
 * sprites, RTokens or STokens, items missing sprites, bad RToken sprites, and ability texts that
 * are missing or extra.
 */
using UnityEngine;

public class DatabaseChecker : MonoBehaviour
{
    public BatProfiler batProfiler;

    public System.Collections.Generic.List<GameObject> characterMissingSprites = new System.Collections.Generic.List<GameObject>();
    public System.Collections.Generic.List<GameObject> characterMissingRTokens = new System.Collections.Generic.List<GameObject>();
    public System.Collections.Generic.List<GameObject> characterMissingSTokens = new System.Collections.Generic.List<GameObject>();
    public System.Collections.Generic.List<GameObject> itemMissingSprites = new System.Collections.Generic.List<GameObject>();
    /// <summary>
    /// Unlike the other character lists, this one collects Sprite references rather than
    /// GameObjects.
    /// </summary>
    public System.Collections.Generic.List<Sprite> characterBadRTokens = new System.Collections.Generic.List<Sprite>();
    public System.Collections.Generic.List<string> abilityMissingTexts = new System.Collections.Generic.List<string>();
    public System.Collections.Generic.List<string> abilityExtraTexts = new System.Collections.Generic.List<string>();
}
