/*
 * Builds the scrollable list of scenario buttons from BatProfiler.scenarios, keeping those that
 * match the size filter and whose requirements are met. Initialize rebuilds from scratch, and each
 * button carries its scenario's array index into OnSelectScenario. OnSelectFilter toggles the
 * filter and rebuilds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScenarioSelector : MonoBehaviour
{
    public RectTransform contentTransform;
    public GameObject scenarioButtonPrefab;
    public Image[] filterImages;

    private System.Collections.Generic.List<GameObject> buttons = new System.Collections.Generic.List<GameObject>();

    public void Initialize()
    {
        foreach (GameObject button in buttons)
        {
            Destroy(button);
        }
        buttons.Clear();
        for (int i = 0; i < BatProfiler.instance.scenarios.Length; ++i)
        {
            // Filter 0 shows every size. The bound index is the array index, not the list
            // position, so skipped scenarios don't shift the selection.
            if (BatProfiler.instance.filter == 0 || BatProfiler.instance.scenarios[i].size == BatProfiler.instance.filter)
            {
                if (BatProfiler.instance.scenarios[i].CheckRequirements())
                {
                    GameObject button = Instantiate(scenarioButtonPrefab, contentTransform);
                    // Positions follow the count of shown buttons, 130 apart after a 10-unit
                    // margin, so the third shown button sits at y = -270.
                    button.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -130 * buttons.Count - 10);
                    button.GetComponentInChildren<Text>().text = BatProfiler.instance.scenarios[i].names[ApplicationManager.instance.language];
                    button.GetComponentsInChildren<Image>()[1].sprite = BatProfiler.instance.scenarios[i].GetSprite();
                    button.GetComponent<ButtonGenericMessenger>().Set(gameObject, "OnSelectScenario", new int[] { i });
                    buttons.Add(button);
                }
            }
        }
        // Content height is 130 per button plus 140, but no less than the panel height; three
        // buttons give 530.
        contentTransform.sizeDelta = new Vector2(0, Mathf.Max(130 * buttons.Count + 140, (transform as RectTransform).rect.height));
    }

    void OnSelectScenario(int[] parameters)
    {
        BatProfiler.instance.SelectScenario(parameters[0]);
    }

    public void OnSelectFilter(int filter)
    {
        // Picking the active filter again clears it to 0.
        BatProfiler.instance.filter = BatProfiler.instance.filter != filter ? filter : 0;
        for (int i = 0; i < filterImages.Length; ++i)
        {
            // filterImages[i] stands for filter value i + 2, so image 0 lights for size 2.
            filterImages[i].color = i + 2 == BatProfiler.instance.filter ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.5f);
        }
        Initialize();
    }
}
