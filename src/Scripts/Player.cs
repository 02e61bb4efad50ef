/*
 * Tracks the player's score, hearts, chart count and gun level, and announces each change through
 * static events that the HUD, Medals and other scripts subscribe to. While enabled, it attaches
 * one score handler to the onScore event of every scoring enemy and prop, so any kill adds points.
 * Medals.updateScore supplies the saved best score, which lets onHighscore fire the first time
 * that score is beaten. Trigger contacts, chosen by the other collider's tag, collect pickups,
 * cost hearts and raise level events. The end door or a boss death raises onFinishScreen.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	public delegate void OnEvent();
	public delegate void OnValue(int value);
	public delegate void OnFlag(bool isActive);
	public delegate void OnParalaxDelta(float delta);
	public delegate void OnShoot(bool isShooting, int gunType);

	public static event OnValue onScore;
	public static event OnValue onChart;
	public static event OnValue onGunChange;
	public static event OnValue onHeartHit;
	public static event OnEvent onGameOver;
	public static event OnEvent onDonutGet;
	public static event OnEvent onHighscore;
	public static event OnEvent onFinishSign;
	public static event OnEvent onGotGunTut;
	public static event OnEvent onCameraShake;
	public static event OnEvent onHole;
	public static event OnEvent onHoleExit;
	public static event OnEvent onSewerEnter;
	public static event OnEvent onSewerStart;
	public static event OnEvent onSewerExit;
	public static event OnEvent onGiveCode;
	public static event OnEvent readyForCode;
	public static event OnFlag onFinishScreen;
	public static event OnFlag onTurboMode;
	public static event OnParalaxDelta onParalax;
	public static event OnParalaxDelta onParalaxLand;
	public static event OnShoot onShoot;

	/// <summary>
	/// Hearts left; Hit never takes this below 0.
	/// </summary>
	public int life = 3;
	int score;
	int highScore;
	/// <summary>
	/// Makes onHighscore fire only once for this component.
	/// </summary>
	bool gotHighscore;
	int charts;
	/// <summary>
	/// Base icon index of the equipped gun; the current gunLevel is added to it when the gun
	/// changes.
	/// </summary>
	int gunIcon;
	int gunLevel;
	/// <summary>
	/// The previous frame's height, used to compute the movement passed to the parallax events.
	/// </summary>
	float lastY;

	void OnEnable () {
		Enemy01.onScore += HandleonScore;
		Enemy02.onScore += HandleonScore;
		Enemy03.onScore += HandleonScore;
		Enemy04.onScore += HandleonScore;
		Enemy05.onScore += HandleonScore;
		Enemy06.onScore += HandleonScore;
		Enemy08.onScore += HandleonScore;
		Enemy09.onScore += HandleonScore;
		Enemy10.onScore += HandleonScore;
		Enemy11.onScore += HandleonScore;
		Enemy12.onScore += HandleonScore;
		Enemy13.onScore += HandleonScore;
		Enemy14.onScore += HandleonScore;
		Enemy15.onScore += HandleonScore;
		Enemy16.onScore += HandleonScore;
		Enemy17.onScore += HandleonScore;
		Enemy18.onScore += HandleonScore;
		Enemy19.onScore += HandleonScore;
		Enemy20.onScore += HandleonScore;
		Enemy21.onScore += HandleonScore;
		Enemy22.onScore += HandleonScore;
		Enemy23.onScore += HandleonScore;
		Enemy24.onScore += HandleonScore;
		Enemy25.onScore += HandleonScore;
		Enemy26.onScore += HandleonScore;
		Enemy27.onScore += HandleonScore;
		Enemy28.onScore += HandleonScore;
		Enemy29.onScore += HandleonScore;
		Enemy30.onScore += HandleonScore;
		Enemy31.onScore += HandleonScore;
		Enemy32.onScore += HandleonScore;
		Enemy33.onScore += HandleonScore;
		Enemy34.onScore += HandleonScore;
		Enemy35.onScore += HandleonScore;
		Enemy36.onScore += HandleonScore;
		Enemy37.onScore += HandleonScore;
		Enemy38.onScore += HandleonScore;
		Enemy39.onScore += HandleonScore;
		Enemy40.onScore += HandleonScore;
		Enemy41.onScore += HandleonScore;
		Enemy42.onScore += HandleonScore;
		Enemy43.onScore += HandleonScore;
		Enemy_07.onScore += HandleonScore;
		Boss.onScore += HandleonScore;
		Extinguisher.onScore += HandleonScore;
		CanBlue.onScore += HandleonScore;
		CanRed.onScore += HandleonScore;
		Computer.onScore += HandleonScore;
		Creat.onScore += HandleonScore;
		ElectricBox.onScore += HandleonScore;
		Boss.onBossDeath += HandleonBossDeath;
		Medals.updateScore += HandleupdateScore;
	}

	/// <summary>
	/// Static events hold their handlers until removed, so every subscription made in OnEnable is
	/// removed here. Otherwise a disabled player would keep receiving calls.
	/// </summary>
	void OnDisable () {
		Enemy01.onScore -= HandleonScore;
		Enemy02.onScore -= HandleonScore;
		Enemy03.onScore -= HandleonScore;
		Enemy04.onScore -= HandleonScore;
		Enemy05.onScore -= HandleonScore;
		Enemy06.onScore -= HandleonScore;
		Enemy08.onScore -= HandleonScore;
		Enemy09.onScore -= HandleonScore;
		Enemy10.onScore -= HandleonScore;
		Enemy11.onScore -= HandleonScore;
		Enemy12.onScore -= HandleonScore;
		Enemy13.onScore -= HandleonScore;
		Enemy14.onScore -= HandleonScore;
		Enemy15.onScore -= HandleonScore;
		Enemy16.onScore -= HandleonScore;
		Enemy17.onScore -= HandleonScore;
		Enemy18.onScore -= HandleonScore;
		Enemy19.onScore -= HandleonScore;
		Enemy20.onScore -= HandleonScore;
		Enemy21.onScore -= HandleonScore;
		Enemy22.onScore -= HandleonScore;
		Enemy23.onScore -= HandleonScore;
		Enemy24.onScore -= HandleonScore;
		Enemy25.onScore -= HandleonScore;
		Enemy26.onScore -= HandleonScore;
		Enemy27.onScore -= HandleonScore;
		Enemy28.onScore -= HandleonScore;
		Enemy29.onScore -= HandleonScore;
		Enemy30.onScore -= HandleonScore;
		Enemy31.onScore -= HandleonScore;
		Enemy32.onScore -= HandleonScore;
		Enemy33.onScore -= HandleonScore;
		Enemy34.onScore -= HandleonScore;
		Enemy35.onScore -= HandleonScore;
		Enemy36.onScore -= HandleonScore;
		Enemy37.onScore -= HandleonScore;
		Enemy38.onScore -= HandleonScore;
		Enemy39.onScore -= HandleonScore;
		Enemy40.onScore -= HandleonScore;
		Enemy41.onScore -= HandleonScore;
		Enemy42.onScore -= HandleonScore;
		Enemy43.onScore -= HandleonScore;
		Enemy_07.onScore -= HandleonScore;
		Boss.onScore -= HandleonScore;
		Extinguisher.onScore -= HandleonScore;
		CanBlue.onScore -= HandleonScore;
		CanRed.onScore -= HandleonScore;
		Computer.onScore -= HandleonScore;
		Creat.onScore -= HandleonScore;
		ElectricBox.onScore -= HandleonScore;
		Boss.onBossDeath -= HandleonBossDeath;
		Medals.updateScore -= HandleupdateScore;
	}

	void Start () {
		SaveManager saveMan = GameObject.FindWithTag("SaveManager").GetComponent<SaveManager>();
		// Re-reads the options file, so a gun chosen since SaveManager.Awake is the one used.
		saveMan.RenewOptionList();
		// The Normal gun matches no case and keeps icon 0. For example, a Shotgun starts at icon
		// 6, which becomes 8 at gun level 2.
		switch (saveMan.GetGun()) {
		case SuitGunProps.GunType.Lazer:
			gunIcon = 3;
			break;
		case SuitGunProps.GunType.Shotgun:
			gunIcon = 6;
			break;
		case SuitGunProps.GunType.gun04:
			gunIcon = 9;
			break;
		}
		if (onGunChange != null) onGunChange(gunIcon);
		// Starting from the real height keeps the first Update from reporting a jump from 0.
		lastY = transform.position.y;
	}

	/// <summary>
	/// Upward movement goes to onParalax as a positive delta and downward movement to onParalaxLand
	/// as a negative one. For example, a move from 2.0 to 2.3 sends onParalax(0.3); an unchanged
	/// height sends nothing.
	/// </summary>
	void Update () {
		float y = transform.position.y;
		if (y > lastY && onParalax != null) onParalax(y - lastY);
		if (y < lastY && onParalaxLand != null) onParalaxLand(y - lastY);
		lastY = y;
	}

	/// <summary>
	/// onScore carries the running total, not the points. For example, kills worth 100 and then 50
	/// send 100 and then 150.
	/// </summary>
	void HandleonScore (int points) {
		score += points;
		if (onScore != null) onScore(score);
		// The comparison uses highScore, which holds the value Medals.updateScore delivered in
		// Medals.Start.
		if (!gotHighscore && score > highScore) {
			gotHighscore = true;
			if (onHighscore != null) onHighscore();
		}
	}

	void HandleupdateScore (int savedScore) {
		highScore = savedScore;
	}

	void HandleonBossDeath () {
		if (onFinishScreen != null) onFinishScreen(true);
	}

	/// <summary>
	/// The guard stops lives from going negative, so onGameOver fires only once. For example, with
	/// 3 lives a hit sends onHeartHit(2).
	/// </summary>
	void Hit () {
		if (life < 1) return;
		life--;
		if (onHeartHit != null) onHeartHit(life);
		if (onCameraShake != null) onCameraShake();
		if (life == 0 && onGameOver != null) onGameOver();
	}

	/// <summary>
	/// Invokes the event passed in, or does nothing when it has no subscribers.
	/// </summary>
	void Raise (OnEvent playerEvent) {
		if (playerEvent != null) playerEvent();
	}

	/// <summary>
	/// The case is chosen by the tag of the other collider's object. Tags not listed here are
	/// ignored.
	/// </summary>
	void OnTriggerEnter2D (Collider2D col) {
		switch (col.tag) {
		case "chart":
			col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
			charts++;
			// Every 100 charts raise the gun one level, up to level 2, and reset the count. For
			// example, the 100th chart sends onGunChange(gunIcon + 1) and then onChart(0). At
			// level 2 the count keeps rising past 100.
			if (charts >= 100 && gunLevel < 2) {
				charts = 0;
				gunLevel++;
				if (onGunChange != null) onGunChange(gunIcon + gunLevel);
			}
			if (onChart != null) onChart(charts);
			break;
		case "donut":
			// The donut is hidden but not returned to the pool.
			col.gameObject.SetActive(false);
			Raise(onDonutGet);
			break;
		case "enemyBullet":
			col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
			Hit();
			break;
		// Enemies and hardware cost a heart but are not removed.
		case "enemy":
		case "hardware":
			Hit();
			break;
		case "hole":
			Raise(onHole);
			break;
		case "sewerEnter":
			Raise(onSewerEnter);
			break;
		case "sewerStart":
			Raise(onSewerStart);
			break;
		case "sewerExit":
			Raise(onSewerExit);
			break;
		case "code":
			Raise(onGiveCode);
			break;
		case "finishSign":
			Raise(onFinishSign);
			break;
		case "endDoor":
			// The door component is optional; the finish screen is raised either way, and Medals
			// saves on it.
			EndDoor door = col.GetComponent<EndDoor>();
			if (door != null) door.OpenDoor();
			if (onFinishScreen != null) onFinishScreen(false);
			break;
		case "gunTut":
			Raise(onGotGunTut);
			break;
		}
	}

	/// <summary>
	/// Leaving a hole raises onHoleExit, and leaving a code trigger raises readyForCode.
	/// </summary>
	void OnTriggerExit2D (Collider2D col) {
		if (col.tag == "hole") Raise(onHoleExit);
		if (col.tag == "code") Raise(readyForCode);
	}
}
