// Stand-in for the Simple Waypoint System Unity asset (SWS): paths of waypoints and a mover that walks them over frames.
using UnityEngine;

namespace SWS
{
	/// <summary>
	/// A path: its waypoints are the children of its transform, in order.
	/// </summary>
	public class PathManager : MonoBehaviour
	{
		public Vector3[] GetPathPoints(bool local)
		{
			Vector3[] points = new Vector3[transform.childCount];
			for (int i = 0; i < points.Length; i++)
				points[i] = local ? transform.GetChild(i).localPosition : transform.GetChild(i).position;
			return points;
		}
	}

	public class WaypointManager : MonoBehaviour
	{
		public static float GetPathLength(Vector3[] waypoints)
		{
			float length = 0f;
			for (int i = 1; i < waypoints.Length; i++)
				length += Vector3.Distance(waypoints[i - 1], waypoints[i]);
			return length;
		}
	}

	/// <summary>
	/// Walks the points of pathContainer, from the first to the last, at speed units a second. At the
	/// end it stops and, with sendReachMessage, sends ReachedEnd to its GameObject.
	/// </summary>
	public class splineMove : MonoBehaviour
	{
		public PathManager pathContainer;
		public float speed;
		public bool sendReachMessage;
		Vector3[] points;
		int next;

		public void StartMove()
		{
			points = pathContainer.GetPathPoints(false);
			next = 1;
			transform.position = points[0];
		}

		public void Stop()
		{
			points = null;
		}

		public void ChangeSpeed(float value)
		{
			speed = value;
		}

		void Update()
		{
			if (points == null)
				return;
			Vector3 pos = transform.position;
			float step = speed * Time.deltaTime;
			while (next < points.Length)
			{
				float d = Vector3.Distance(pos, points[next]);
				if (d > step)
				{
					pos += (points[next] - pos) * (step / d);
					break;
				}
				step -= d;
				pos = points[next++];
			}
			transform.position = pos;
			if (next < points.Length)
				return;
			points = null;
			if (sendReachMessage)
				gameObject.SendMessage("ReachedEnd", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
