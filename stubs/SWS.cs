// Replacement for Simple Waypoint System's splineMove: not SWS, a small mover written from the
// game's calls. It moves its object through its waypoints, in order, at its speed.
using UnityEngine;

namespace SWS
{
	public class splineMove : MonoBehaviour
	{
		public Transform[] waypoints = new Transform[0];
		public float speed = 5;
		int next;
		bool moving;

		public void StartMove()
		{
			next = 0;
			moving = true;
		}

		public void Stop() { moving = false; }

		void Update()
		{
			if (!moving) return;
			if (next >= waypoints.Length) { moving = false; return; }
			transform.position = Vector3.MoveTowards(transform.position, waypoints[next].position, speed * Time.deltaTime);
			if ((transform.position - waypoints[next].position).magnitude < 0.001f) next++;
		}
	}
}
