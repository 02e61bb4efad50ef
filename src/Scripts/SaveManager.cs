/*
 * Holds the level, suit and option lists for the whole game. The first instance survives scene
 * loads, and any later copy destroys itself. Awake loads each list from its save, or builds
 * defaults when none exists: 31 levels and 8 suits with only the first of each unlocked. The
 * getters return the live lists, so changes callers make, as Medals does, are what the next save
 * writes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveManager : MonoBehaviour {

	static SaveManager instance;

	List<GeneralProperties> levels;
	List<SuitUnlocker> suits;
	List<SuitGunProps> options;

	void Awake () {
		if (instance != null) {
			// A copy arriving with a new scene leaves without loading anything, so the first
			// instance's lists stay in use.
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		levels = SaveLoad.LoadJson<GeneralProperties>(SaveLoad.Options.Levels);
		if (levels == null) {
			levels = new List<GeneralProperties>();
			for (int i = 0; i < 31; i++) {
				levels.Add(new GeneralProperties(i, "LevelIcon_" + (i + 1), "Area", (i + 1).ToString(), "LevelIcon_Locked", "None", 0, i == 0 ? 1 : 0));
			}
		}

		suits = SaveLoad.LoadJson<SuitUnlocker>(SaveLoad.Options.Suits);
		if (suits == null) {
			suits = new List<SuitUnlocker>();
			for (int i = 0; i < 8; i++) {
				suits.Add(new SuitUnlocker { isUnlocked = i == 0 ? 1 : 0, suitLocked = i + "(locked)", suitUnlocked = i.ToString() });
			}
		}

		RenewOptionList();
	}

	public List<GeneralProperties> GetList () {
		return levels;
	}

	public List<SuitUnlocker> GetSuitUnlockList () {
		return suits;
	}

	public List<SuitGunProps> GetSuitGunList () {
		return options;
	}

	public SuitGunProps.GunType GetGun () {
		return options[0].gunType;
	}

	/// <summary>
	/// This only replaces the list in memory; nothing is written to disk here.
	/// </summary>
	public void UpdateSuitList (List<SuitUnlocker> newList) {
		suits = newList;
	}

	/// <summary>
	/// When no options file exists, a single Normal gun and Normal suit entry is used, and GetGun
	/// returns entry 0.
	/// </summary>
	public void RenewOptionList () {
		options = SaveLoad.LoadJson<SuitGunProps>(SaveLoad.Options.Options);
		if (options == null) {
			options = new List<SuitGunProps> { new SuitGunProps(SuitGunProps.GunType.Normal, SuitGunProps.SuitType.Normal) };
		}
	}
}
