// Stand-in for the Rakuten SDK (SessionM): prints the region, activities, actions and portal
// it is asked for.
using UnityEngine;

public enum ServiceRegion
{
	Japan,
	Domestic
}

public enum ActivityType
{
	OnActive,
	PUSH
}

public class SessionM
{
	private static readonly SessionM instance = new SessionM();

	private SessionM()
	{
	}

	public static void SetServiceRegion(ServiceRegion region)
	{
		Debug.Log("SessionM: region " + region);
	}

	public static SessionM GetInstance()
	{
		return instance;
	}

	public void PresentActivity(ActivityType type)
	{
		Debug.Log("SessionM: present activity " + type);
	}

	public void LogAction(string action)
	{
		Debug.Log("SessionM: log action " + action);
	}

	public void ShowPortal()
	{
		Debug.Log("SessionM: show portal");
	}
}
