/*
 * A trigger that wakes level content on contact: objects tagged yellowPath, group or Jumpers have
 * their enable or activate method called.
 */
using UnityEngine;

public class Activator : MonoBehaviour 
{
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.tag == "yellowPath")
		{
			YellowPath path = col.gameObject.GetComponent<YellowPath>();
			path.EnablePath ();
		}
		
		if(col.tag == "group")
		{
			GroupFollow path = col.gameObject.GetComponent<GroupFollow>();
			path.EnableGroup ();
		}
        if (col.tag == "Jumpers")
        {
            JumpersPath path = col.gameObject.GetComponent<JumpersPath>();
            path.Activate();
        }
	}
}
