// The path mover of the NormalPath enemies is EnemyBaseMove: Move starts it.
public class NormalPathMove : EnemyBaseMove {

	public void Move(){
		OnMove();
	}
}
