using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : LevelTest
{
	static SaveManager Saves() { return Scene.Add<SaveManager>("SaveManager", "SaveManager"); }

	static void SaveLevels(System.Func<int, GeneralProperties> record)
	{
		SaveLoad.SaveJson(Enumerable.Range(0, 31).Select(record).ToList(), SaveLoad.Options.Levels);
	}

	static UICenterOnChild Carousel(string name, int items)
	{
		UICenterOnChild center = Scene.Add<UICenterOnChild>(name);
		for (int i = 0; i < items; i++)
		{
			GameObject item = Scene.Blank(i.ToString(), "Untagged", i * 2, 0, center.transform);
			item.AddComponent<UISprite>().spriteName = "item" + i;
			item.SetActive(true);
		}
		return center;
	}

	[Fact]
	public void TheSplashLoadsTheStartMenuAfterThreeSeconds()
	{
		StandIn.AddScene("Splash", () => Scene.Add<FirstSceneLoad>("Splash"));
		StandIn.AddScene("StartMenu", () => { });
		Application.LoadLevel("Splash");
		Run(2.9f);
		Assert.Equal("Splash", Application.loadedLevelName);
		Run(0.2f);
		Assert.Equal("StartMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ThePickerShowsLockedSuitsCentresTheSavedChoiceAndSavesANewOne()
	{
		SaveLoad.SaveJson(new List<SuitGunProps> { new SuitGunProps(SuitGunProps.GunType.Lazer, SuitGunProps.SuitType.Bee) }, SaveLoad.Options.Options);
		SaveLoad.SaveJson(Enumerable.Range(0, 8).Select(i => new SuitUnlocker { isUnlocked = i == 0 || i == 2 ? 1 : 0, suitLocked = i + "(locked)", suitUnlocked = i.ToString() }).ToList(), SaveLoad.Options.Suits);
		List<string> shown = new List<string>();
		ItemSelctionManager.OnGunChange gunShown = g => shown.Add("gun " + g);
		ItemSelctionManager.OnSuitChange suitShown = s => shown.Add("suit " + s);
		ItemSelctionManager.onGunChange += gunShown;
		ItemSelctionManager.onSuitChange += suitShown;
		try
		{
			Saves();
			UICenterOnChild guns = Carousel("Guns", 4), suits = Carousel("Suits", 8);
			ItemSelctionManager picker = Scene.Add<ItemSelctionManager>("Picker", setup: p => { p.onChildCenterGun = guns; p.onChildCenterSuit = suits; });
			picker.SelectionFrame.SetActive(true);
			picker.okButton.SetActive(true);
			Run(0.6f);

			Assert.Equal(new[] { "gun 2", "suit 2" }, shown);
			Assert.False(picker.SelectionFrame.activeSelf);
			string[] names = Enumerable.Range(0, 8).Select(i => suits.transform.GetChild(i).name + ":" + suits.transform.GetChild(i).GetComponent<UISprite>().spriteName).ToArray();
			Assert.Equal(new[] { "0:item0", "1(locked):Suit_Locked", "2:item2", "3(locked):Suit_Locked" }, names.Take(4));

			guns.CenterOn(guns.transform.GetChild(3));
			suits.CenterOn(suits.transform.GetChild(7));
			picker.okButton.SendMessage("OnClick");
			SuitGunProps saved = SaveLoad.LoadJson<SuitGunProps>(SaveLoad.Options.Options)[0];
			Assert.Equal((SuitGunProps.GunType.gun04, SuitGunProps.SuitType.Bee), (saved.gunType, saved.suitType));
			Assert.Contains("SaveSelection", SoundManager.playing);
			Assert.Equal("gun 3", shown.Last());
		}
		finally
		{
			ItemSelctionManager.onGunChange -= gunShown;
			ItemSelctionManager.onSuitChange -= suitShown;
		}
	}

	[Fact]
	public void TheGunManagerTurnsOnTheSavedGun()
	{
		Saves();
		SaveLoad.SaveJson(new List<SuitGunProps> { new SuitGunProps(SuitGunProps.GunType.Shotgun, SuitGunProps.SuitType.Normal) }, SaveLoad.Options.Options);
		GunManager manager = Scene.Add<GunManager>("Guns", setup: m => m.guns = Enumerable.Range(0, 4).Select(i => Scene.Blank("gun" + i)).ToArray());
		StandIn.Frame();
		Assert.Equal(new[] { false, true, false, false }, manager.guns.Select(g => g.activeSelf));
	}

	[Fact]
	public void AnAchievementUnlocksItsSuitSavesItAndRefreshesThePicker()
	{
		StandIn.AddScene("MainMenu", () => { });
		Application.LoadLevel("MainMenu");
		StandIn.Frame();
		Saves();
		UICenterOnChild suits = Carousel("Suits", 8);
		Scene.Add<ItemSelctionManager>("Picker", setup: p => { p.onChildCenterGun = Carousel("Guns", 4); p.onChildCenterSuit = suits; });
		Scene.Add<AchievmentManager>("Achievements");
		Scene.Add<Achievments>("Gold suit", setup: a => a.id = 1);
		StandIn.Frame();
		Assert.Equal("Suit_Locked", suits.transform.GetChild(1).GetComponent<UISprite>().spriteName);

		GUILayout.Press("Achieve");
		StandIn.Frame();
		Assert.Equal(1, SaveLoad.LoadJson<SuitUnlocker>(SaveLoad.Options.Suits)[1].isUnlocked);
		Assert.Equal(1, GameObject.FindWithTag("SaveManager").GetComponent<SaveManager>().GetSuitUnlockList()[1].isUnlocked);
		Assert.Equal(("1", "Suit_Gold"), (suits.transform.GetChild(1).name, suits.transform.GetChild(1).GetComponent<UISprite>().spriteName));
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
			SaveLevels(i => new GeneralProperties(i, "", "", "", "", i >= first && i <= last && (met || i != last) && medal != null ? medal : "Gold", i >= first && i <= last && (met || i != last) ? donut : 0, 1));
			SaveLoad.SaveJson(Enumerable.Range(0, 8).Select(i => new SuitUnlocker { isUnlocked = i == 0 ? 1 : 0, suitLocked = i + "(locked)", suitUnlocked = i.ToString() }).ToList(), SaveLoad.Options.Suits);
			Saves();
			AchievmentManager manager = Scene.Add<AchievmentManager>("Achievements");
			StandIn.Frame();
			manager.CheckAchievment(id);
			Assert.Equal(met ? 1 : 0, GameObject.FindWithTag("SaveManager").GetComponent<SaveManager>().GetSuitUnlockList()[id].isUnlocked);
		}
	}

	[Fact]
	public void TheLevelPopUpShowsTheRecordAndPlayLoadsTheLevel()
	{
		StandIn.AddScene("MainMenu", () => { });
		StandIn.AddScene("Level1", () => { });
		StandIn.AddScene("Level2", () => { });
		UILevelButton popUp = Scene.Add<UILevelButton>("LevelPopUp", setup: p => p.BlackSplit = Scene.Blank("BlackSplit"));
		popUp.PlayButton.SetActive(true);
		popUp.CancelButton.SetActive(true);
		Assert.True(popUp.BlackSplit.activeSelf);
		StandIn.Frame();
		Assert.False(popUp.gameObject.activeSelf || popUp.BlackSplit.activeSelf);

		popUp.InitLevel(1, "LevelIcon_2", "Area", "2", "0", 1, "Gold");
		popUp.gameObject.SetActive(true);
		Assert.True(popUp.BlackSplit.activeSelf);
		Assert.Equal(new[] { "LevelIcon_2", "Area", "2", "-", "LevelSelect_Donut(Full)", "LevelSelect_Medal(Gold)" },
			new[] { popUp.lvlIcon.spriteName, popUp.areaTop.text, popUp.areaNumTop.text, popUp.scoreTop.text, popUp.donut.spriteName, popUp.medal.spriteName });
		popUp.InitLevel(1, "LevelIcon_2", "Area", "2", "350", 0, "None");
		Assert.Equal(new[] { "350", "LevelSelect_Donut(Empty)", "LevelSelect_Medal(Empty)" }, new[] { popUp.scoreShadow.text, popUp.donut.spriteName, popUp.medal.spriteName });

		popUp.CancelButton.SendMessage("OnClick");
		Assert.False(popUp.gameObject.activeSelf);
		popUp.gameObject.SetActive(true);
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
		Assert.Equal(new[] { 1, 0 }, fresh.GetList().Take(2).Select(l => l.isUnlocked));
		Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0, 0 }, fresh.GetSuitUnlockList().Select(s => s.isUnlocked));
		Assert.Equal(SuitGunProps.GunType.Normal, fresh.GetGun());

		fresh.GetList()[4].score = 77;
		SaveLoad.SaveJson(fresh.GetList(), SaveLoad.Options.Levels);
		StandIn.Clear();
		Assert.Equal(77, Saves().GetList()[4].score);
	}
}
