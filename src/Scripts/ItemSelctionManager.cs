/*
 * Drives the suit and gun pickers. When an object tagged SaveManager exists, Start reads the saved
 * choice and unlock states, gives locked suits the locked sprite, and the INIT coroutine then
 * centres each carousel on the saved item. Centering a child sets the pending gun or suit from its
 * digit name and raises onGunChange or onSuitChange. The OK button saves that pair through
 * SaveLoad, and achievement events re-read the unlock states and swap locked and normal sprites
 * and names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemSelctionManager : MonoBehaviour {
	
	public UICenterOnChild onChildCenterGun;
	public UICenterOnChild onChildCenterSuit;
	
	public UIGrid gunGrid;
	public UIGrid suitGrid;
	public GameObject SelectionFrame;

	/// <summary>
	/// Indexed by child order, which must match the digit names and NormalSuitSprites; more than 8
	/// suit or 4 gun children would overrun these arrays.
	/// </summary>
	GameObject[] suitArray = new GameObject[8];
	GameObject[] gunArray = new GameObject[4];

	public GameObject okButton;

	private SuitGunProps.GunType gun;
	private SuitGunProps.SuitType suit;

	public Transform GunGo;
	public Transform SuitGo;
	
	GameObject SaveManagerGO;
	SaveManager saveMan;
	
	List<SuitGunProps> startList = new List<SuitGunProps>();

	List<SuitUnlocker> suitUnlocker = new List<SuitUnlocker> ();

	public delegate void OnGunChange(int gun);
	public static event OnGunChange onGunChange;

	/// <summary>
	/// Parallel to suitArray: entry i is the sprite restored when suit i becomes unlocked.
	/// </summary>
	string[] NormalSuitSprites = new string[] {"Suit_WorkerIcon","Suit_Gold","Suit_BeeKeeper","Suit_Bob", "Suit_Chemical", "Suit_FatSuit", "Suit_Science", "Suit_Platinum"};
	string lockedSuitSprite = "Suit_Locked";

	public delegate void OnSuitChange(int suit);
	public static event OnSuitChange onSuitChange;

	// Use this for initialization
	void Start () {
		SaveManagerGO = GameObject.FindWithTag ("SaveManager");

		if (SaveManagerGO != null) 
		{
			saveMan = SaveManagerGO.GetComponent<SaveManager>();

			startList = saveMan.GetSuitGunList();

			suitUnlocker = saveMan.GetSuitUnlockList();

			for(int i = 0; i < onChildCenterGun.gameObject.transform.childCount; i++)
			{
				gunArray[i] = onChildCenterGun.gameObject.transform.GetChild(i).gameObject;
			}


			for(int i = 0; i < onChildCenterSuit.gameObject.transform.childCount; i++)
			{
				suitArray[i] = onChildCenterSuit.gameObject.transform.GetChild(i).gameObject;
			}
		
			// Starts at 1, so the first suit is never marked locked; locked suits take the unlock
			// list's locked name, which SuitCentered checks.
			for(int i = 1; i < suitUnlocker.Count; i++)
			{

				if(suitUnlocker[i].isUnlocked == 0)
				{
					suitArray[i].name = suitUnlocker[i].suitLocked;
					UISprite suitSprite = suitArray[i].GetComponent<UISprite>();
					suitSprite.spriteName = lockedSuitSprite;
				}
			}
			// Only the first saved entry is used; its enum name picks the carousel child to centre
			// on, and an unmatched name keeps the inspector value of GunGo.
			switch (startList[0].gunType.ToString())
			{
				
				case "Normal":
					GunGo = gunArray[0].transform;
				break;
				
				case "Shotgun":
					GunGo = gunArray[1].transform;
				break;
				
				case "Lazer":
					 
					GunGo = gunArray[2].transform;
				break;
				
				case "gun04":
					
					GunGo = gunArray[3].transform;
				break;
			}

			switch(startList[0].suitType.ToString()){

			case "Normal":
				SuitGo = suitArray[0].transform;
				break;
			case "Gold":
				SuitGo = suitArray[1].transform;
				break;
			case "Bee":
				SuitGo = suitArray[2].transform;
				break;
			case "Bob":
				SuitGo = suitArray[3].transform;
				break;
			case "Chemical":
				SuitGo = suitArray[4].transform;
				break;
			case "Fat":
				SuitGo = suitArray[5].transform;
				break;
			case "Original":
				SuitGo = suitArray[6].transform;
				break;
			case "Platinum":
				SuitGo = suitArray[7].transform;
				break;
			}
		}
		
		// Assignment replaces any earlier onCenter handler rather than adding to it.
		onChildCenterGun.onCenter = GunCentered;
		onChildCenterSuit.onCenter = SuitCentered;
		
		UIEventListener.Get(okButton).onClick += SaveSelection;
		
		StartCoroutine("INIT");
	}


	void OnEnable()
	{
		AchievmentManager.onAchievment += HandleonAchievment;
	}

	void OnDisable()
	{
		AchievmentManager.onAchievment -= HandleonAchievment;
	}
	
	void HandleonAchievment ()
	{
		// Re-reads unlock states and, from index 1, either applies the locked sprite and name or
		// restores NormalSuitSprites[i] and the unlocked name, so a suit can also go back to
		// locked.
		suitUnlocker = saveMan.GetSuitUnlockList();
		
		for(int i = 1; i < suitUnlocker.Count; i++)
		{
			
			if(suitUnlocker[i].isUnlocked == 0)
			{
				
				suitArray[i].name = suitUnlocker[i].suitLocked;
				UISprite suitSprite = suitArray[i].GetComponent<UISprite>();
				suitSprite.spriteName = lockedSuitSprite;

			} else {
				
				UISprite suitSprite = suitArray[i].GetComponent<UISprite>();
				suitSprite.spriteName = NormalSuitSprites[i];
				suitArray[i].name = suitUnlocker[i].suitUnlocked;

			}
		}
	}

	IEnumerator INIT()
	{
		yield return new WaitForSeconds(0.1f);
		
		onChildCenterGun.CenterOn(GunGo);
		onChildCenterSuit.CenterOn(SuitGo);
		
		yield return new WaitForSeconds(0.4f);
		
		SelectionFrame.SetActive(false);
		SelectionFrame.transform.localPosition = new Vector3(0f,0f, 700f);
	}
	
	void SaveSelection(GameObject Go)
	{	
		// Saves a fresh one-entry list holding the currently centred gun and suit to the Options
		// slot.
		List<SuitGunProps> gunList = new List<SuitGunProps> ();
		SuitGunProps gunprop = new SuitGunProps (gun, suit);
		gunList.Add (gunprop);
		SaveLoad.SaveJson (gunList, SaveLoad.Options.Options);
		
		
		SelectionFrame.SetActive(false);
		
		SoundManager.PlaySFX("SaveSelection", false, 0f, float.MaxValue, float.MaxValue, new Vector3(), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
	}

	void GunCentered(GameObject go){
		switch(go.name){
		case "0":
			gun = SuitGunProps.GunType.Normal;
			break;
		case "1":
			gun = SuitGunProps.GunType.Shotgun;
			break;
		case "2":
			gun = SuitGunProps.GunType.Lazer;
			break;
		case "3":
			gun = SuitGunProps.GunType.gun04;
			break;
		}
		// The event argument is the child's name parsed as an int, so gun children need the names
		// "0" to "3".
		onGunChange (int.Parse (go.name));
	}

	void SuitCentered(GameObject go){

		switch (go.name) {

		case "0":
			suit = SuitGunProps.SuitType.Normal;
			break;
		case "1":
			suit = SuitGunProps.SuitType.Gold;
			break;
		case "2":
			suit = SuitGunProps.SuitType.Bee;
			break;
		case "3":
			suit = SuitGunProps.SuitType.Bob;
			break;
		case "4":
			suit = SuitGunProps.SuitType.Chemical;
			break;
		case "5":
			suit = SuitGunProps.SuitType.Fat;
			break;
		case "6":
			suit = SuitGunProps.SuitType.Original;
			break;
		case "7":
			suit = SuitGunProps.SuitType.Platinum;
			break;

		}

		// A name outside "0"–"7" leaves the previous suit value, and the event fires only for
		// names without "(locked)", so locked suits never announce a change.
		if (!go.name.Contains ("(locked)")) {
			onSuitChange (int.Parse (go.name));
		}

	}
	
}
