/*
 * Lets another component fire the linked Enemy41 by calling HelpShoot, which forwards to Shoot.
 */
using UnityEngine;

public class BlueMineShootHelper : MonoBehaviour 
{
	
	public Enemy41 enemyMain;
	
	public void HelpShoot()
	{
		enemyMain.Shoot ();
	}
	
}
