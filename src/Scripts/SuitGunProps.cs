/// <summary>
/// One saved choice of gun and suit; SaveManager reads gunType from the first entry as the equipped
/// gun.
/// </summary>
public class SuitGunProps {

	public enum GunType { Normal, Shotgun, Lazer, gun04 }
	public enum SuitType { Normal, Gold, Bee, Bob, Chemical, Fat, Original, Platinum }

	public GunType gunType;
	public SuitType suitType;

	public SuitGunProps(GunType gunType, SuitType suitType)
	{
		this.gunType = gunType;
		this.suitType = suitType;
	}
}
