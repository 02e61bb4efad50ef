/*
 * Shows one gun and one suit. While enabled, it listens to ItemSelctionManager's change events and
 * activates only the item at the chosen index, hiding the rest.
 */
using UnityEngine;

public class ItemPreview : MonoBehaviour {

	public GameObject[] guns;
	public GameObject[] suits;

	void OnEnable()
	{
		ItemSelctionManager.onGunChange += HandleonGunChange;
		ItemSelctionManager.onSuitChange += HandleonSuitChange;
	}

	void OnDisable()
	{
		ItemSelctionManager.onGunChange -= HandleonGunChange;
		ItemSelctionManager.onSuitChange -= HandleonSuitChange;
	}

	void HandleonGunChange(int gun)
	{
		Show(guns, gun);
	}

	void HandleonSuitChange(int suit)
	{
		Show(suits, suit);
	}

	void Show(GameObject[] items, int shown)
	{
		for (int i = 0; i < items.Length; i++)
		{
			// An index outside the array leaves every item hidden.
			items[i].SetActive(i == shown);
		}
	}
}
