/*
 * Keeps one persistent instance that unlocks suits when CheckAchievment is called with a suit's
 * id. Start caches the general progress list and the suit unlock list from SaveManager. Each case
 * checks the cached suit entry and, for some suits, tests progress entries. An unlock flips
 * isUnlocked, writes the suits to JSON, hands the list back to SaveManager, raises onAchievment
 * only when the MainMenu scene is loaded, and finally calls Achievement. CheckAchievment depends
 * on Start having run first, because saveMan and both lists are filled there.
 */
using UnityEngine;

using System.Collections.Generic;

public class AchievmentManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Start, and later instances destroy themselves. Callers such
    /// as Achievments reach the manager through this field.
    /// </summary>
    public static AchievmentManager achievment;
    /// <summary>
    /// Raised after a suit unlocks, but only while the scene named MainMenu is loaded.
    /// </summary>
    public static event OnAchievment onAchievment;
    public delegate void OnAchievment();

    SaveManager saveMan;

    /// <summary>
    /// Progress entries read by fixed index ranges. Cases 5 and 7 read indices 0 to 30, so the list
    /// needs at least 31 entries for them.
    /// </summary>
    private List<GeneralProperties> tmpGen = new List<GeneralProperties>();
    /// <summary>
    /// Indexed directly by the achievement id, so id n needs at least n + 1 entries. Index 0 is
    /// never read by CheckAchievment.
    /// </summary>
    private List<SuitUnlocker> tmpSuitUnlocker = new List<SuitUnlocker>();

    //Add the achievments ID's to match i.e. the actual achievment ID's
    string achievment_01 = "goldsuit";
    string achievment_02 = "beekeeper";
    string achievment_03 = "bobsuit";
    string achievment_04 = "chemicalsuit";
    string achievment_05 = "fatsuit";
    string achievment_06 = "whitesuit";
    string achievment_07 = "platinumsuit";

    void Start()
    {
        // Runs before the duplicate check, so even an instance that is about to be destroyed sets
        // the music volume.
        SoundManager.SetVolumeMusic(0.6f);

        if (achievment != null)//If another object tries to destroy me if i exist
        {
            Destroy(gameObject);
            return;
        }

        // Only the first instance reaches this line, so that one survives scene loads and becomes
        // the shared reference.
        DontDestroyOnLoad(gameObject);
        achievment = this;

        // Needs an object tagged SaveManager with a SaveManager component to exist when this Start
        // runs. If FindWithTag returns null, the GetComponent call throws here.
        saveMan = GameObject.FindWithTag("SaveManager").GetComponent<SaveManager>();

        tmpGen = saveMan.GetList();
        tmpSuitUnlocker = saveMan.GetSuitUnlockList();
    }

    /// <summary>
    /// Unlocks suit id only while its isUnlocked is 0. Ids 1, 3 and 6 unlock at once, ids 2, 4, 5
    /// and 7 only when their progress rule holds, and any other id does nothing. A suit already at
    /// 1 is skipped, so repeated calls never save again.
    /// </summary>
    public void CheckAchievment(int id)
    {
        switch (id)
        {
            case 1://Gold suit
                if (tmpSuitUnlocker[id].isUnlocked == 0)
                {
                    tmpSuitUnlocker[id].isUnlocked = 1;
                    SaveLoad.SaveJson(tmpSuitUnlocker, SaveLoad.Options.Suits);
                    saveMan.UpdateSuitList(tmpSuitUnlocker);
                    if (Application.loadedLevelName == "MainMenu")
                    {
                        onAchievment();
                    }
                    Achievement(achievment_01, 100);
                }
                break;
            case 2://Bee keeper
                if (tmpSuitUnlocker[id].isUnlocked == 0)
                {
                    int counter = 0;
                    // Counts Platinum medals in entries 18 to 22. The count reaches 5 only if all
                    // five entries match; for example, if entry 20 is Gold the count stops at 4
                    // and nothing unlocks.
                    for (int i = 18; i < 23; i++)
                    {
                        if (tmpGen[i].medalName == "Platinum")
                        {
                            counter++;
                            // The count can equal 5 only at i = 22, the last index of the range,
                            // after every earlier entry has counted.
                            if (counter == 5 && tmpSuitUnlocker[id].isUnlocked == 0)
                            {
                                tmpSuitUnlocker[id].isUnlocked = 1;
                                SaveLoad.SaveJson(tmpSuitUnlocker, SaveLoad.Options.Suits);
                                saveMan.UpdateSuitList(tmpSuitUnlocker);
                                if (Application.loadedLevelName == "MainMenu")
                                {
                                    onAchievment();
                                }
                                Achievement(achievment_02, 100);
                            }
                        }
                    }
                }
                break;
            case 3://Bub suit
                if (tmpSuitUnlocker[id].isUnlocked == 0)
                {
                    tmpSuitUnlocker[id].isUnlocked = 1;
                    SaveLoad.SaveJson(tmpSuitUnlocker, SaveLoad.Options.Suits);
                    saveMan.UpdateSuitList(tmpSuitUnlocker);
                    if (Application.loadedLevelName == "MainMenu")
                    {
                        onAchievment();
                    }
                    Achievement(achievment_03, 100);
                }
                break;
            case 4://Chemical suit
                if (tmpSuitUnlocker[id].isUnlocked == 0)
                {
                    int counter = 0;
                    // Same rule as the bee keeper case, applied to entries 3 to 7.
                    for (int i = 3; i < 8; i++)
                    {
                        if (tmpGen[i].medalName == "Platinum")
                        {
                            counter++;
                            if (counter == 5 && tmpSuitUnlocker[id].isUnlocked == 0)
                            {
                                tmpSuitUnlocker[id].isUnlocked = 1;
                                SaveLoad.SaveJson(tmpSuitUnlocker, SaveLoad.Options.Suits);
                                saveMan.UpdateSuitList(tmpSuitUnlocker);
                                if (Application.loadedLevelName == "MainMenu")
                                {
                                    onAchievment();
                                }
                                Achievement(achievment_04, 100);
                            }
                        }
                    }
                }
                break;
            case 5://Obese suit
                if (tmpSuitUnlocker[id].isUnlocked == 0)
                {
                    int counter = 0;
                    // Every entry from 0 to 30 must have hasDonut == 1. The count reaches 31 only
                    // at i = 30, and only if no entry was missed.
                    for (int i = 0; i < 31; i++)
                    {
                        if (tmpGen[i].hasDonut == 1)
                        {
                            counter++;
                            if (counter == 31 && tmpSuitUnlocker[id].isUnlocked == 0)
                            {
                                tmpSuitUnlocker[id].isUnlocked = 1;
                                SaveLoad.SaveJson(tmpSuitUnlocker, SaveLoad.Options.Suits);
                                saveMan.UpdateSuitList(tmpSuitUnlocker);
                                if (Application.loadedLevelName == "MainMenu")
                                {
                                    onAchievment();
                                }
                                Achievement(achievment_05, 100);
                            }
                        }
                    }
                }
                break;
            case 6://White Suit
                if (tmpSuitUnlocker[id].isUnlocked == 0)
                {
                    tmpSuitUnlocker[id].isUnlocked = 1;
                    SaveLoad.SaveJson(tmpSuitUnlocker, SaveLoad.Options.Suits);
                    saveMan.UpdateSuitList(tmpSuitUnlocker);
                    if (Application.loadedLevelName == "MainMenu")
                    {
                        onAchievment();
                    }
                    Achievement(achievment_06, 100);
                }
                break;
            case 7://Platinum suit
                if (tmpSuitUnlocker[id].isUnlocked == 0)
                {
                    int counter = 0;
                    // Like case 5, but all 31 entries from 0 to 30 must carry a Platinum medal.
                    for (int i = 0; i < 31; i++)
                    {
                        if (tmpGen[i].medalName == "Platinum")
                        {
                            counter++;
                            if (counter == 31 && tmpSuitUnlocker[id].isUnlocked == 0)
                            {
                                tmpSuitUnlocker[id].isUnlocked = 1;
                                SaveLoad.SaveJson(tmpSuitUnlocker, SaveLoad.Options.Suits);
                                saveMan.UpdateSuitList(tmpSuitUnlocker);
                                if (Application.loadedLevelName == "MainMenu")
                                {
                                    onAchievment();
                                }
                                Achievement(achievment_07, 100);
                            }
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    public void Achievement(string name, double progress)
    {
    }
}
