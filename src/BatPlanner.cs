/*
 * Keeps a browser-like history of screen objects with one active at a time. GoScreen drops any
 * entries ahead of the current one before appending, while GoBack and GoNext only move the cursor
 * and swap which screen is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class BatPlanner : MonoBehaviour
{
	public GameObject initialScreen;

	private List<GameObject> screenHistory = new();
	private int currentIndex;

	void Awake()
	{
		initialScreen.SetActive(true);
		screenHistory.Add(initialScreen);
	}

	public void GoScreen(GameObject screen)
	{
		if (screen != null)
		{
			screenHistory[currentIndex].SetActive(false);

			currentIndex++;
			// With history A, B, C at index 0, going to D disables A, removes B and C, and leaves
			// A, D at index 1.
			while (screenHistory.Count > currentIndex)
			{
				screenHistory.RemoveAt(currentIndex);
			}

			screenHistory.Add(screen);
			screen.SetActive(true);
		}
	}

	public void GoBack()
	{
		if (currentIndex > 0)
		{
			screenHistory[currentIndex].SetActive(false);

			currentIndex--;
			screenHistory[currentIndex].SetActive(true);
		}
	}

	public void GoNext()
	{
		if (currentIndex < screenHistory.Count - 1)
		{
			screenHistory[currentIndex].SetActive(false);

			currentIndex++;
			screenHistory[currentIndex].SetActive(true);
		}
	}
}
