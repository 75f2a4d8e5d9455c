// Stand-in for Prime31's Etcetera Android plugin (EtceteraAndroid, EtceteraAndroidEventListener): dialogs are logged, nothing shown.
using UnityEngine;

public class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton) { Debug.Log("Alert: " + title + ": " + message + " [" + positiveButton + "]"); }
	public static void askForReviewNow(string title, string message, bool isAmazonAppStore) { Debug.Log("Review prompt (not shown): " + title + ": " + message); }
	public static void resetAskForReview() { Debug.Log("EtceteraAndroid.resetAskForReview"); }
}

public class EtceteraAndroidEventListener : MonoBehaviour { }
