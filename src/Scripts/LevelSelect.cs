/*
 * Sets each level button's sprite from the saved level list, and opens the pop-up with a level's
 * record when an unlocked level is clicked.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelect : MonoBehaviour {

	public UILevelButton popUp;
	public UISprite[] levelButtons;

	List<GeneralProperties> levels;

	void Start () {
		levels = GameObject.FindWithTag ("SaveManager").GetComponent<SaveManager> ().GetList ();

		for (int i = 0; i < levelButtons.Length; i++)
		{
			levelButtons[i].spriteName = levels[i].isUnlocked == 1 ? levels[i].spriteName : levels[i].spriteNameLocked;
			UIEventListener.Get (levelButtons[i].gameObject).onClick += LevelClicked;
		}
	}

	void LevelClicked (GameObject go)
	{
		// The clicked button is matched to its record by its index in levelButtons, so the buttons
		// and the records must be in the same order. A click on a locked level does nothing.
		GeneralProperties level = levels[System.Array.IndexOf (levelButtons, go.GetComponent<UISprite> ())];

		if (level.isUnlocked == 0)
			return;

		popUp.gameObject.SetActive (true);
		popUp.InitLevel (level.levelNum, level.spriteName, level.lvlArea, level.lvlAreaNum, level.score.ToString (), level.hasDonut, level.medalName);
	}
}
