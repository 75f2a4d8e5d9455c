// Stand-in for Prime31's Google IAB plugin (GoogleIAB, GoogleIABEventListener, GooglePurchase): no Google Play here, purchases stay unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIAB
{
	static bool s_billing, s_nextPaid;
	static readonly List<GooglePurchase> s_owned = new List<GooglePurchase>();

	// Test hook: the next purchaseProduct is paid and succeeds. Only a test calls this; nothing else makes a purchase succeed.
	public static void TestMakeNextPurchaseSucceed() { s_nextPaid = true; }

	// A new app start: billing not set up yet; Google keeps no purchase from another run here.
	internal static void Reset() { s_billing = s_nextPaid = false; s_owned.Clear(); }

	public static void init(string publicKey) { s_billing = true; Debug.Log("GoogleIAB.init: billing supported"); }

	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> owned = s_billing ? new List<GooglePurchase>(s_owned) : null;
		Debug.Log("GoogleIAB.queryInventory: " + (owned == null ? "billing not set up" : owned.Count + " owned"));
		GoogleIABEventListener.Send(l => { if (l.m_initResult != null) l.m_initResult(owned != null, owned); });
	}

	public static void purchaseProduct(string sku) { purchaseProduct(sku, ""); }
	public static void purchaseProduct(string sku, string developerPayload)
	{
		bool paid = s_billing && s_nextPaid;
		s_nextPaid = false;
		if (!paid)
		{
			Debug.Log("GoogleIAB.purchaseProduct(" + sku + "): not paid");
			GoogleIABEventListener.Send(l => { if (l.m_purchaseError != null) l.m_purchaseError("Purchase not completed (response: 1:User canceled)"); });
			return;
		}
		GooglePurchase p = new GooglePurchase(sku, developerPayload);
		s_owned.Add(p);
		Debug.Log("GoogleIAB.purchaseProduct(" + sku + "): purchased");
		GoogleIABEventListener.Send(l => { if (l.m_purchaseSuccess != null) l.m_purchaseSuccess(p); });
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase p = s_owned.Find(x => x.productId == sku);
		Debug.Log("GoogleIAB.consumeProduct(" + sku + "): " + (p != null ? "consumed" : "not owned"));
		if (p == null)
			GoogleIABEventListener.Send(l => { if (l.m_consumeError != null) l.m_consumeError("Item not owned (response: 8:Item not owned)"); });
		else
		{
			s_owned.Remove(p);
			GoogleIABEventListener.Send(l => { if (l.m_consumeSuccess != null) l.m_consumeSuccess(p); });
		}
	}
}

public class GoogleIABEventListener : MonoBehaviour
{
	public delegate void P_ReciverSuccess(GooglePurchase purchase);
	public delegate void P_ReciverError(string error);

	static GoogleIABEventListener s_current;
	internal Action<bool, List<GooglePurchase>> m_initResult;
	internal P_ReciverSuccess m_purchaseSuccess, m_consumeSuccess;
	internal P_ReciverError m_purchaseError, m_consumeError;

	void Awake() { s_current = this; }
	public void setReceiver_InitResult(Action<bool, List<GooglePurchase>> del) { m_initResult = del; }
	public void setReceiver_purchaseSuccess(P_ReciverSuccess del) { m_purchaseSuccess = del; }
	public void setReceiver_purchaseError(P_ReciverError del) { m_purchaseError = del; }
	public void setReceiver_comsumeSuccess(P_ReciverSuccess del) { m_consumeSuccess = del; }
	public void setReceiver_comsumeError(P_ReciverError del) { m_consumeError = del; }

	// The plugin's answers reach the listener on a later frame, as from the Java side.
	internal static void Send(Action<GoogleIABEventListener> answer) { if (s_current != null) s_current.StartCoroutine(s_current.Deliver(answer)); }
	IEnumerator Deliver(Action<GoogleIABEventListener> answer) { yield return null; answer(this); }
}

public class GooglePurchase
{
	public string productId, developerPayload, orderId, purchaseToken, originalJson, signature;

	// A test purchase: Google's purchase JSON, signed as the server stand-in checks it (GameServer.Server.GoogleSign).
	public GooglePurchase(string sku, string payload)
	{
		productId = sku;
		developerPayload = payload;
		orderId = "TEST." + Guid.NewGuid().ToString("N");
		purchaseToken = Guid.NewGuid().ToString("N");
		originalJson = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + sku + "\",\"purchaseTime\":" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
			+ ",\"purchaseState\":0,\"developerPayload\":\"" + payload + "\",\"purchaseToken\":\"" + purchaseToken + "\"}";
		signature = GameServer.Server.GoogleSign(originalJson);
	}
}
