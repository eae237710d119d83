/*
 * Shows one button per side of the chosen scenario and hides itself when given null. SetScenario
 * clears the old buttons first, and each new button reports its side index to
 * BatProfiler.SelectScenarioSide. Return picks the default side, and Escape deselects the scenario
 * through BatProfiler.NoScenarioIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScenarioSideSelector : MonoBehaviour
{
    public RectTransform contentTransform;
    public GameObject scenarioSideButtonPrefab;

    private System.Collections.Generic.List<GameObject> buttons = new System.Collections.Generic.List<GameObject>();

    public void SetScenario(ScenarioData scenario)
    {
        gameObject.SetActive(scenario != null);

        //Clear buttons
        foreach (GameObject button in buttons)
        {
            Destroy(button);
        }
        buttons.Clear();

        if (scenario != null)
        {
            // Height is 130 per side plus 10, matching the -130 * i - 10 offsets; three sides give
            // 400 units.
            contentTransform.sizeDelta = new Vector2(0, 130 * scenario.sides.Length + 10);

            for (int i = 0; i < scenario.sides.Length; ++i)
            {
                GameObject button = Instantiate(scenarioSideButtonPrefab, contentTransform);
                button.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -130 * i - 10);
                button.GetComponentInChildren<Text>().text = scenario.sides[i].names[ApplicationManager.instance.language];
                button.GetComponentsInChildren<Image>()[1].sprite = scenario.sides[i].GetSprite();
                button.GetComponent<ButtonGenericMessenger>().Set(gameObject, "OnSelectScenarioSide", new int[] { i });
                buttons.Add(button);
            }
        }
    }

    void OnSelectScenarioSide(int[] parameters)
    {
        BatProfiler.instance.SelectScenarioSide(parameters[0]);
    }

    /// <summary>
    /// Keys act only while the object is active, and SetScenario(null) deactivates it, which stops
    /// Update.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            BatProfiler.instance.SelectDefaultScenarioSide();
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BatProfiler.instance.SelectScenario(BatProfiler.NoScenarioIndex);
        }
    }
}
