/*
 * Tests the menus and saves: the splash timer, the suit and gun picker, the gun manager,
 * achievements that unlock suits, the level-select pop-up, and save defaults that outlast a
 * restart. Saved lists are written with SaveLoad before the scripts that read them are created,
 * then the scripts are driven by clicks, centring, frames and Run. Saves adds a SaveManager tagged
 * so other scripts can find it, and SaveLevels writes all 31 level records from a function of the
 * index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : LevelTest
{
	/// <summary>
	/// The object's tag lets later lookups find the manager with FindWithTag.
	/// </summary>
	static SaveManager Saves() { return Scene.Add<SaveManager>("SaveManager", "SaveManager"); }

	static void SaveLevels(System.Func<int, GeneralProperties> record)
	{
		SaveLoad.SaveJson(Enumerable.Range(0, 31).Select(record).ToList(), SaveLoad.Options.Levels);
	}

	[Fact]
	public void TheSplashLoadsTheStartMenuAfterThreeSeconds()
	{
		StandIn.AddScene("Splash", () => Scene.Add<FirstSceneLoad>("Splash"));
		StandIn.AddScene("StartMenu", () => { });
		Application.LoadLevel("Splash");
		// The splash still shows at 2.9 seconds and has given way to the start menu by 3.1.
		Run(2.9f);
		Assert.Equal("Splash", Application.loadedLevelName);
		Run(0.2f);
		Assert.Equal("StartMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ThePickerShowsLockedSuitsPreviewsTheSavedChoiceAndSavesANewOne()
	{
		SaveLoad.SaveJson(new List<SuitGunProps> { new SuitGunProps(SuitGunProps.GunType.Lazer, SuitGunProps.SuitType.Bee) }, SaveLoad.Options.Options);
		// Eight suits, of which only 0 and 2 are unlocked; locked ones carry a "(locked)" name.
		SaveLoad.SaveJson(Enumerable.Range(0, 8).Select(i => new SuitUnlocker { isUnlocked = i == 0 || i == 2 ? 1 : 0, suitLocked = i + "(locked)", suitUnlocked = i.ToString() }).ToList(), SaveLoad.Options.Suits);
		Scene.Menu();
		ItemSelctionManager picker = Scene.picker;
		Run(0.6f);

		// The saved lazer and bee choice shows up in the preview as child "2" of both lists.
		Assert.Equal(("2", "2"), (Scene.Shown(Scene.preview.guns), Scene.Shown(Scene.preview.suits)));
		Assert.False(picker.SelectionFrame.activeSelf);
		Transform guns = picker.onChildCenterGun.transform, suits = picker.onChildCenterSuit.transform;
		string[] names = Enumerable.Range(0, 8).Select(i => suits.GetChild(i).name + ":" + suits.GetChild(i).GetComponent<UISprite>().spriteName).ToArray();
		// Locked suits take their locked name and the Suit_Locked sprite; unlocked ones take the
		// plain index and their own sprite.
		Assert.Equal(new[] { "0:Suits0", "1(locked):Suit_Locked", "2:Suits2", "3(locked):Suit_Locked" }, names.Take(4));

		picker.onChildCenterGun.CenterOn(guns.GetChild(3));
		// Suit 7 is locked, so after OK the gun changes to gun04 while the saved suit stays Bee.
		picker.onChildCenterSuit.CenterOn(suits.GetChild(7));
		picker.okButton.SendMessage("OnClick");
		SuitGunProps saved = SaveLoad.LoadJson<SuitGunProps>(SaveLoad.Options.Options)[0];
		Assert.Equal((SuitGunProps.GunType.gun04, SuitGunProps.SuitType.Bee), (saved.gunType, saved.suitType));
		Assert.Contains("SaveSelection", SoundManager.playing);
		Assert.Equal(("3", "2"), (Scene.Shown(Scene.preview.guns), Scene.Shown(Scene.preview.suits)));

		StandIn.AddScene("Level1", () => Scene.Level(0));
		Application.LoadLevel("Level1");
		Run(0.1f);
		// Loading a level after the pick shows only the level-1 machine-gun icon.
		Assert.Equal(new[] { "machineGun_01" }, GunIcons());
	}

	[Fact]
	public void TheGunManagerTurnsOnTheSavedGun()
	{
		Saves();
		SaveLoad.SaveJson(new List<SuitGunProps> { new SuitGunProps(SuitGunProps.GunType.Shotgun, SuitGunProps.SuitType.Normal) }, SaveLoad.Options.Options);
		GunManager manager = Scene.Add<GunManager>("Guns", setup: m => m.guns = Enumerable.Range(0, 4).Select(i => Scene.Blank("gun" + i)).ToArray());
		StandIn.Frame();
		// With the shotgun saved, the manager leaves only the second of its four gun objects
		// active.
		Assert.Equal(new[] { false, true, false, false }, manager.guns.Select(g => g.activeSelf));
	}

	[Fact]
	public void AnAchievementUnlocksItsSuitSavesItAndRefreshesThePicker()
	{
		StandIn.AddScene("MainMenu", Scene.Menu);
		Application.LoadLevel("MainMenu");
		Run(0.1f);
		Transform gold = Scene.picker.onChildCenterSuit.transform.GetChild(1);
		Assert.Equal("Suit_Locked", gold.GetComponent<UISprite>().spriteName);

		// Presses the on-screen button labelled "Achieve", which unlocks suit 1.
		GUILayout.Press("Achieve");
		StandIn.Frame();
		Assert.Equal(1, SaveLoad.LoadJson<SuitUnlocker>(SaveLoad.Options.Suits)[1].isUnlocked);
		Assert.Equal(1, GameObject.FindWithTag("SaveManager").GetComponent<SaveManager>().GetSuitUnlockList()[1].isUnlocked);
		// The unlock reaches the saved file, the live SaveManager and the picker, whose child is
		// renamed "1" with its unlocked sprite.
		Assert.Equal(("1", "Suit_Gold"), (gold.name, gold.GetComponent<UISprite>().spriteName));
	}

	[Theory]
	[InlineData(2, 18, 22, "Platinum", 0)]
	[InlineData(4, 3, 7, "Platinum", 0)]
	[InlineData(5, 0, 30, null, 1)]
	[InlineData(7, 0, 30, "Platinum", 0)]
	public void EachAchievementNeedsItsWholeCondition(int id, int first, int last, string medal, int donut)
	{
		foreach (bool met in new[] { false, true })
		{
			StandIn.Clear();
			// Levels first to last get the row's medal and donut, but with met false the last
			// level gets Gold and no donut; a null medal gives Gold to every level, so the test
			// for id 5 rests on donuts alone.
			SaveLevels(i => new GeneralProperties(i, "", "", "", "", i >= first && i <= last && (met || i != last) && medal != null ? medal : "Gold", i >= first && i <= last && (met || i != last) ? donut : 0, 1));
			SaveLoad.SaveJson(Enumerable.Range(0, 8).Select(i => new SuitUnlocker { isUnlocked = i == 0 ? 1 : 0, suitLocked = i + "(locked)", suitUnlocked = i.ToString() }).ToList(), SaveLoad.Options.Suits);
			Saves();
			AchievmentManager manager = Scene.Add<AchievmentManager>("Achievements");
			StandIn.Frame();
			manager.CheckAchievment(id);
			// Only the suit with the achievement's id is checked: unlocked when the whole
			// condition holds, still locked otherwise.
			Assert.Equal(met ? 1 : 0, GameObject.FindWithTag("SaveManager").GetComponent<SaveManager>().GetSuitUnlockList()[id].isUnlocked);
		}
	}

	[Fact]
	public void AnUnlockedLevelsButtonOpensThePopUpWithItsRecordAndPlayLoadsTheLevel()
	{
		StandIn.AddScene("MainMenu", () => { });
		StandIn.AddScene("Level1", () => { });
		StandIn.AddScene("Level2", () => { });
		// Levels 0 and 1 are unlocked; level 1 has gold, its donut and 350 points, and the rest
		// have nothing.
		SaveLevels(i => new GeneralProperties(i, "LevelIcon_" + (i + 1), "Area", (i + 1).ToString(), "LevelIcon_Locked", i == 1 ? "Gold" : "None", i == 1 ? 1 : 0, i < 2 ? 1 : 0, i == 1 ? 350 : 0));
		Scene.Menu();
		StandIn.Frame();
		UILevelButton popUp = Scene.levelSelect.popUp;
		UISprite[] buttons = Scene.levelSelect.levelButtons;
		System.Func<string[]> shown = () => new[] { popUp.lvlIcon.spriteName, popUp.areaTop.text, popUp.areaNumShadow.text, popUp.scoreTop.text, popUp.scoreShadow.text, popUp.donut.spriteName, popUp.medal.spriteName };
		Assert.Equal(new[] { "LevelIcon_1", "LevelIcon_2", "LevelIcon_Locked" }, buttons.Take(3).Select(b => b.spriteName));
		Assert.False(popUp.gameObject.activeSelf || popUp.BlackSplit.activeSelf);

		// Clicking the locked third level opens no pop-up.
		buttons[2].gameObject.SendMessage("OnClick");
		Assert.False(popUp.gameObject.activeSelf);
		buttons[0].gameObject.SendMessage("OnClick");
		Assert.True(popUp.BlackSplit.activeSelf);
		// A level with no record shows "-" for its score and empty donut and medal sprites.
		Assert.Equal(new[] { "LevelIcon_1", "Area", "1", "-", "-", "LevelSelect_Donut(Empty)", "LevelSelect_Medal(Empty)" }, shown());
		popUp.CancelButton.SendMessage("OnClick");
		Assert.False(popUp.gameObject.activeSelf || popUp.BlackSplit.activeSelf);

		buttons[1].gameObject.SendMessage("OnClick");
		Assert.Equal(new[] { "LevelIcon_2", "Area", "2", "350", "350", "LevelSelect_Donut(Full)", "LevelSelect_Medal(Gold)" }, shown());
		// Play shows the loading screen and sound, and the next frame loads the level named after
		// the area number, here Level2.
		popUp.PlayButton.SendMessage("OnClick");
		Assert.True(popUp.LoadingScreen.activeSelf);
		Assert.Contains("GeneralButton", SoundManager.playing);
		StandIn.Frame();
		Assert.Equal("Level2", Application.loadedLevelName);
	}

	[Fact]
	public void SavesSurviveARestartAndDefaultsStandWithoutThem()
	{
		SaveManager fresh = Saves();
		Assert.Equal(31, fresh.GetList().Count);
		// Without a save file there are 31 levels with only the first unlocked, only suit 0
		// unlocked, and the normal gun.
		Assert.Equal(new[] { 1, 0 }, fresh.GetList().Take(2).Select(l => l.isUnlocked));
		Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0, 0 }, fresh.GetSuitUnlockList().Select(s => s.isUnlocked));
		Assert.Equal(SuitGunProps.GunType.Normal, fresh.GetGun());

		fresh.GetList()[4].score = 77;
		SaveLoad.SaveJson(fresh.GetList(), SaveLoad.Options.Levels);
		// Clearing the world and making a new SaveManager must read the edited score back from
		// disk.
		StandIn.Clear();
		Assert.Equal(77, Saves().GetList()[4].score);
	}
}
