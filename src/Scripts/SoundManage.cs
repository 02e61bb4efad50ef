/// <summary>
/// Plays the "Explosion" and "EnemyHit" sound effects through SoundManager.PlaySFX.
/// </summary>
public static class SoundManage {

	public static void PlayExplosion(){
		SoundManager.PlaySFX("Explosion");
	}

	public static void PlayEnemyHit(){
		SoundManager.PlaySFX("EnemyHit");
	}
}
