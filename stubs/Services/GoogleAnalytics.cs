// Stand-in for the Google Analytics component (CGoogleAnalytics): its tracker prints the sessions
// and appviews it is asked to track.
using UnityEngine;

public class CGoogleAnalytics : MonoBehaviour
{
	public class Tracker
	{
		public void TrackSession(bool start)
		{
			Debug.Log("Analytics: session " + (start ? "start" : "end"));
		}

		public void TrackAppview(string view)
		{
			Debug.Log("Analytics: appview " + view);
		}
	}

	public string appname;
	public string appversion;
	public Tracker analytics = new Tracker();
}
