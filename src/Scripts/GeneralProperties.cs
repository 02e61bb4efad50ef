/// <summary>
/// Plain data holder for one level's entry: score, level number, unlock and donut flags as ints,
/// plus sprite, area and medal names.
/// </summary>
public class GeneralProperties {
	public int score,
	levelNum,
	isUnlocked,
	hasDonut;
	public string spriteName,
	lvlArea,
	lvlAreaNum,
	spriteNameLocked,
	medalName;

	/// <summary>
	/// Optional flags and score default to 0 when omitted.
	/// </summary>
	public GeneralProperties(int _levelNum,string _spriteName, string _lvlArea, string _lvlAreaNum, string _spriteNameLocked, string _medalName,int _hasDonut = 0, int _isUnlocked = 0, int _score = 0)
	{
		score = _score;
		levelNum = _levelNum;
		isUnlocked = _isUnlocked;
		spriteName = _spriteName;
		lvlArea = _lvlArea;
		lvlAreaNum = _lvlAreaNum;
		spriteNameLocked = _spriteNameLocked;
		medalName = _medalName;
		hasDonut = _hasDonut;
	}

	public GeneralProperties (){
		
	}

}
