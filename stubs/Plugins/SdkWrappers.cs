// Stand-in for the project's SDK wrappers CFaceBookManager (Facebook sign-in), CFlurryManager (Flurry analytics), TapjoyMgr (Tapjoy offerwall): no such services here.
using UnityEngine;

public class CFaceBookManager
{
	public static readonly CFaceBookManager Instance = new CFaceBookManager();
	bool m_loggedIn;
	int m_appRequestCount;	// invites sent through Facebook dialogs: none can open here

	public void FBInit_Call() { Debug.Log("Facebook: init"); }
	public void FBLogin_Call() { Debug.Log("Facebook: login failed (no Facebook here)"); }
	public bool FBLogin_Check_Call() { return m_loggedIn; }
	public void FBLogout_Call() { m_loggedIn = false; Debug.Log("Facebook: logout"); }
	public int Get_AppRequestCount() { return m_appRequestCount; }
}

public class CFlurryManager
{
	public static readonly CFlurryManager Instance = new CFlurryManager();
	public void LogUserID(string userId) { Debug.Log("Flurry: user id " + userId); }
	public void LogUserAge(int age) { Debug.Log("Flurry: user age " + age); }
}

public class TapjoyMgr
{
	static readonly TapjoyMgr s_instance = new TapjoyMgr();
	public static TapjoyMgr getInstance() { return s_instance; }

	// The offerwall is not shown and pays nothing, like the other ad stand-ins.
	public void ShowOffer() { Debug.Log("Tapjoy: offerwall (nothing shown)"); }
}
