/*
 * Shows the player's saved gun and hides it while the game is paused. Start reads the choice from
 * the SaveManager found by tag, and the UIManager pause event turns it off or back on through
 * GunSelect.
 */
using UnityEngine;

public class GunManager : MonoBehaviour {
	public GameObject[] guns;
	SaveManager saveManager;

	private SuitGunProps.GunType selectedGun;



	// Use this for initialization
	void Start () {
		saveManager = GameObject.FindWithTag ("SaveManager").GetComponent<SaveManager> ();
		saveManager.RenewOptionList ();

		selectedGun = saveManager.GetGun ();
	
		GunSelect (selectedGun);
	}

	void OnEnable()
	{
		UIManager.onPause += HandleonPause;
	}

	void OnDisable()
	{
		UIManager.onPause -= HandleonPause;
	}

	void HandleonPause(bool _isPaused)
	{
		if (_isPaused) {
			// Indexes guns by the enum's integer value while GunSelect uses fixed indices 0 to 3,
			// so the array order must match both.
			guns[(int)selectedGun].SetActive(false);
		} else {
			GunSelect (selectedGun);
		}
	}

	void GunSelect(SuitGunProps.GunType _guntype)
	{
		switch (_guntype) {

		case SuitGunProps.GunType.Normal:
			guns[0].SetActive(true);
			break;
		case SuitGunProps.GunType.Shotgun:
			guns[1].SetActive(true);
			break;
		case SuitGunProps.GunType.Lazer:
			guns[2].SetActive(true);
			break;
		case SuitGunProps.GunType.gun04:
			guns[3].SetActive(true);
			break;
		}
	}
}
