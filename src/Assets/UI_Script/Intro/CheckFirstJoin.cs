using UnityEngine;

// first join/login on this device: marked once and reported to the Android host
public class CheckFirstJoin
{
	const string PREF_KEY = "First_Join";

	public void Check()
	{
		if (PlayerPrefs.GetInt(PREF_KEY, 0) > 0)
			return;

		PlayerPrefs.SetInt(PREF_KEY, 1);
		GlobalMgr.CallNativeFunc("CashTreeComplete", "FirstJoin", "1");
	}
}
