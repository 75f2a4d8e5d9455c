/*
 * Shows one cash-shop product cell, drawing its count and price as digit sprites, and runs its
 * real-money purchase as a chain of callbacks. A button press calls OnBuyStart, which asks the
 * server for a pre-order. On success, the order number and bill code go into the parent's billing
 * record and the Google in-app purchase starts. A successful purchase sends the receipt to the
 * server, finishes the order and then consumes the product; the failure paths after the record is
 * added remove it again. SetListener must be called before a purchase, because the pre-order step
 * registers its handlers on that listener.
 */
using System;
using UnityEngine;
using TapjoyUnity;

public class ShopCellCash : MonoBehaviour
{
	public UIButton m_btnBuy;

	/// <summary>
	/// Array sizes come from the constants declared below, which C# allows because they are
	/// compile-time values; index 0 is the sprite shown alone when every position reads zero.
	/// </summary>
	public PackedSprite[] m_numCount = new PackedSprite[MAX_COUNT_CIPHER];
	public PackedSprite[] m_numPrice = new PackedSprite[MAX_PRICE_CIPHER];

	const int MAX_COUNT_CIPHER = 6;
	const int MAX_PRICE_CIPHER = 6;

	public PackedSprite m_desc;
	public Transform m_transCount;
	public Transform m_transPrice;
	public PackedSprite m_priceComma;

	GlobalMgr m_global;
	ClientMgr m_client;
	UIShopCash m_parent;
	
	/// <summary>
	/// A null item makes Set hide the whole cell.
	/// </summary>
	ItemInfo m_item;
	string m_strError;
	GameMgr m_gameMgr;

	#region <GOOLGE_IAB VARIABLE>
		/// <summary>
		/// Store event source shared with the parent; this cell attaches its purchase and consume
		/// handlers to it just before each purchase.
		/// </summary>
		GoogleIABEventListener m_listener;
		String m_signature;
		String m_json;
		/// <summary>
		/// Order number and bill code from the pre-order reply, kept across the asynchronous
		/// callbacks to finish, consume and remove the billing record.
		/// </summary>
		string m_strOrderNo;
		string m_strBillCode;
    #endregion

    public void SetListener(GoogleIABEventListener listener)
    {
        m_listener = listener;
    }

    public void Set(ItemInfo item, UIShopCash parent, int seq)
	{
		// Runs before the null check, so the button is wired even for a hidden cell.
		Init();
		m_item = item;

		if(m_item == null)
		{
			gameObject.SetActive(false);
			return;
		}

		m_parent = parent;

		// seq picks the description frame, so the cell's slot in the list decides which
		// description is shown.
		m_desc.PlayAnim(0, seq);

		DrawCount();
		DrawPrice();
    }
	
	void Init()
	{
		m_btnBuy.scriptWithMethodToInvoke = this;
		// UIButton calls the method by this name, so renaming OnBuyStart silently breaks the
		// button.
		m_btnBuy.methodToInvoke = "OnBuyStart";

		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		m_transPrice = transform.FindChild("4_itemPrice");
		// A fresh GameMgr is made on each Set; here it only receives the cash-buy flag in the
		// purchase handlers.
		m_gameMgr = new GameMgr();
    }

	void DrawCount()
	{
		bool bInit = false;

		// Walks from the highest index down, and once Tools.GetCipherNum returns non-zero that
		// sprite and every lower one stay visible. For example, values 0,0,1,2,0,0 from index 5
		// down hide indices 5 and 4 and show 3 to 0.
		for(int i=MAX_COUNT_CIPHER-1; i>=0; --i)
		{
			int cipherNum = Tools.GetCipherNum(m_item.m_count, i);
			if(cipherNum != 0) bInit = true;

			m_numCount[i].Hide(!bInit);
			m_numCount[i].PlayAnim(0, cipherNum);
		}

		// When every position reads zero, nothing was revealed, so index 0 is shown with frame 0.
		if(!bInit)
		{
			m_numCount[0].Hide(false);
			m_numCount[0].PlayAnim(0, 0);
		}

		int maxCipher = Tools.GetMaxCipher(m_item.m_count);
		// Shifts the digit group left by 0.12 per unused position: maxCipher 2 gives -(6-3)*0.12 =
		// -0.36, and maxCipher 5 gives 0.
		m_transCount.localPosition = new Vector3(-(6-(maxCipher+1))*0.12f, -0.45f, -0.05f);
    }

	void DrawPrice()
	{
		bool bInit = false;
		
		for(int i=MAX_PRICE_CIPHER-1; i>=0; --i)
		{
			int cipherNum = Tools.GetCipherNum(m_item.m_price, i);
			if(cipherNum != 0) bInit = true;
			
			m_numPrice[i].Hide(!bInit);
			m_numPrice[i].PlayAnim(0, cipherNum);
		}

		// Prices under 100 always show the sprite at index 2 with frame 0, on top of whatever the
		// loop revealed.
		if(m_item.m_price < 100)
		{
			m_numPrice[2].PlayAnim(0, 0);
			m_numPrice[2].Hide(false);
		}

		if(!bInit)
		{
			m_numPrice[0].Hide(false);
			m_numPrice[0].PlayAnim(0, 0);
		}

		int maxCipher = Tools.GetMaxCipher(m_item.m_price);
		// Unlike the other shop cells, the comma here is shown whatever the price.
		m_priceComma.Hide(false);
    }

	public void OnBuyStart()
	{
		// Cleared so a failed pre-order leaves no order number from an earlier purchase.
		m_strOrderNo = string.Empty;
		m_strBillCode = string.Empty;
		// The loading popup stays up until one of the callbacks below closes it.
		Tools.ShowPopupLoading(transform, -5.0f);

		Debug.Log(m_item.m_index);

        m_client.DoBuyCashPreOrder(m_item, "NONE", OnPreOrderResult);
    }

	public void OnPreOrderResult(bool bSuccess, string strOutput)
	{
		string[] strInfo;
		
		if(bSuccess)
		{
			// The reply is split on commas: the first field becomes the order number and the
			// second the bill code, so a reply with fewer than two fields throws here.
			strInfo = strOutput.Split(',');
            m_strOrderNo = strInfo[0];
			m_strBillCode = strInfo[1];


            // Saved before the store flow begins, so the pending order is already on disk while
            // the purchase is under way.
            m_parent.m_billingInfo.Add(m_strOrderNo, m_strBillCode, string.Empty, string.Empty);
			m_parent.m_billingInfo.Save();

			// Handlers are attached before purchaseProduct is called, so the store's result comes
			// back to this cell.
			m_listener.setReceiver_purchaseSuccess (OnPurchaseSuccess);
			m_listener.setReceiver_purchaseError (OnPurchaseError);
			m_listener.setReceiver_comsumeSuccess (OnConsumeSuccess);
			m_listener.setReceiver_comsumeError (OnConsumeError);

			GoogleIAB.purchaseProduct(m_strBillCode);
        }
        else
        {
            Tools.ClosePopupLoading();

            // Only the default case exists, so every failure code is turned into a message and
            // shown with an OK popup.
            switch (strOutput)
			{
				default:
					strOutput = Tools.GetErrorMsg(strOutput);
					Tools.ShowCommonPopupSmall (UICommonPopupSmall.POPUP_TYPE.PT_OK, strOutput, null, transform, -5f);
					break;
			}
		}
	}

	#region <GOOLE_IAB HANDLER>
		public void OnPurchaseSuccess(GooglePurchase purchase){ 
			Debug.Log ("################### OnPurchaseSuccess");
			// Records the cash-buy flag both in GameMgr and in PlayerPrefs as 1; the error path
			// sets both to false and 0.
			m_gameMgr.Set_CashBuy(true);
			PlayerPrefs.SetInt("Cash_Buy",1);
			m_signature = purchase.signature;
			m_json = purchase.originalJson;
			// Sends the store's signature and raw JSON with the order number to the server; the
			// reply arrives in OnOrderResult.
			m_client.DoBuyCashOrder(m_signature, m_json, m_strOrderNo, OnOrderResult);
			//Adbrix Tag
			string item_name = m_item.m_price.ToString () + "_원";
			AdpopcornPluginAOS.GetInstance().AdbrixBuy(item_name,item_name);			
		}
		public void OnPurchaseError(string value){
			m_gameMgr.Set_CashBuy(false);
			PlayerPrefs.SetInt("Cash_Buy",0);
			Debug.Log ("################### OnPurchaseError");
			// Reports the order as finished with "F"; its callback only closes the loading popup,
			// and the billing record is removed right away.
			m_client.DoBuyCashOrderFinish(m_strOrderNo, "F", "N", OnOrderFinishFailResult);
			m_parent.m_billingInfo.RemoveByOrderNo(m_strOrderNo);
			m_parent.m_billingInfo.Save();
		}
		public void OnOrderResult(bool bSuccess, string strError)
		{
			Debug.Log ("################### OnOrderResult");

			if (bSuccess){
				// Server accepted the receipt, so the order is finished with "S"; consuming the
				// product waits for that reply.
				m_client.DoBuyCashOrderFinish(m_strOrderNo, "S", "N", OnOrderFinishResult);

			}else{
				Tools.ClosePopupLoading();
				m_parent.m_billingInfo.RemoveByOrderNo(m_strOrderNo);
				m_parent.m_billingInfo.Save();
				m_strError = strError;
				switch(m_strError)
				{
					// This one code gets a yes/no popup, while every other code gets an OK popup;
					// both use Tools.GetErrorMsg for the text.
					case "-2012101" :
						strError = Tools.GetErrorMsg(strError);
						Tools.ShowCommonPopupSmall (UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strError, null, transform, -5f);
						break;					
					default:
						Tools.ShowCommonPopupSmall (UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, -5f);
						break;
				}
			}
		}

		public void OnOrderFinishResult(bool bSuccess, string strError)
		{
			Debug.Log ("################### OnOrderFinishResult");
			if (bSuccess){
				// Tapjoy Purchase Event Tracking
				Tapjoy.TrackPurchase(m_strBillCode, "IDR", m_item.m_price, null);
				// Consuming is the last step; its result arrives in OnConsumeSuccess or
				// OnConsumeError, and both of them clear the billing record.
				GoogleIAB.consumeProduct(m_strBillCode);
			
			}else{
				Tools.ClosePopupLoading();
				m_strError = strError;
				m_parent.m_billingInfo.RemoveByOrderNo(m_strOrderNo);
				m_parent.m_billingInfo.Save();

				switch(m_strError)
				{
					case "-2012101" :
						strError = Tools.GetErrorMsg(strError);
						Tools.ShowCommonPopupSmall (UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strError, null, transform, -5f);
						break;					
					default:
						Tools.ShowCommonPopupSmall (UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, -5f);
						break;
				}
			}
		}
		/// <summary>
		/// End of the failure path started in OnPurchaseError; the result itself is ignored.
		/// </summary>
		public void OnOrderFinishFailResult(bool bSuccess, string strError)
		{
			Tools.ClosePopupLoading();
		}
		public void OnConsumeSuccess(GooglePurchase purchase){
			Debug.Log ("################### OnConsumeSuccess");
			Tools.ClosePopupLoading();
			// The purchase is complete, so the pending record is removed and saved, and the parent
			// reloads its product list through InitSKU.
			m_parent.m_billingInfo.RemoveByOrderNo(m_strOrderNo);
			m_parent.m_billingInfo.Save();
			m_parent.InitSKU();
			Tools.ShowCommonPopupSmall (UICommonPopupSmall.POPUP_TYPE.PT_OK, "Sukses", null, transform, -5f);
			Tools.PlayCommonSound (CommonSoundMgr.SOUND.LS_ITEM_BUY_SUCCESS);
		}
		public void OnConsumeError(string value){
			Debug.Log ("################### OnConsumeError");
			Tools.ClosePopupLoading();
			// Cleans up like the success path but shows no popup.
			m_parent.m_billingInfo.RemoveByOrderNo(m_strOrderNo);
			m_parent.m_billingInfo.Save();
			m_parent.InitSKU();
		}
	#endregion

}
