/*
 * Shows one shop entry as sprite digits for its quantity and price, and for gold entries runs an
 * in-app purchase that ends in a server call. Set must run first: it caches the managers, the item
 * and the reply delegate, picks a sprite set for each number by shop type, and draws both numbers
 * through DrawSpriteNum. SetListener must also run before OnBuy, because OnBuy registers this
 * object's four callbacks on the stored listener. A gold purchase then goes through purchase, then
 * consume, and finally ClientMgr.DoBuyGem with the signature and JSON saved in the purchase step.
 */
using UnityEngine;
using System;

public class PopupShopItem : MonoBehaviour
{
	/// <summary>
	/// Number of digit positions drawn per number; both digit arrays are sized to it, and
	/// DrawSpriteNum indexes them from MAX_CIPHER-1 down to 0.
	/// </summary>
	const int		MAX_CIPHER = 6;

	ItemInfo		m_item;
	int				m_shopType;

	public PackedSprite[]		m_imgItemCount = new PackedSprite[MAX_CIPHER];
	public PackedSprite			m_imgItem;
	
	public Transform			m_transItemCount;
	public PackedSprite			m_imgItemCountComma;
	
	public PackedSprite[]		m_imgItemPrice = new PackedSprite[MAX_CIPHER];
	public PackedSprite			m_imgPaymethod;
	
	public Transform			m_transItemPrice;
	public PackedSprite			m_imgItemPriceComma;
	
	/// <summary>
	/// Reply delegate from Set, passed on to DoBuyGem once the purchase has been consumed.
	/// </summary>
	ClientMgr.delReturn			m_del;
	
	GlobalMgr 					m_global;
	ClientMgr 					m_client;
	GameMgr						m_gameMgr;
	
	GoogleIABEventListener		m_listener;
	
	private String[]			m_skus;
	/// <summary>
	/// Purchase signature and raw JSON kept from OnPurchaseSuccess until OnConsumeSuccess sends
	/// them to the server.
	/// </summary>
	private String 				m_signature;
	private String 				m_json;
	
	public void SetListener(GoogleIABEventListener listener, string[] sku)
	{
		m_listener = listener;
		m_skus = sku;
	}
	
	//	shopType	:	ESHOP_TYPE
	public void	Set(int shopType, ItemInfo item, ClientMgr.delReturn del)
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		
		m_item = item;
		m_shopType = shopType;
		m_del = del;
		
		m_imgItem.		PlayAnim(m_shopType);
		m_imgPaymethod.	PlayAnim(m_shopType);
		
		//				  상품 수량 |       금액
		//	leftSpriteType 		left 		right
		//		2:골드				 3
		//		3:젬					 2
		//		4:상자											2
		int leftSpriteType = 0;
		int rightSpriteType = 0;

		// The price offset stays at -0.2 for every type; only the item box case moves the count
		// group, to -0.5.
		float posX_itemCount = -0.2f;
		float posX_itemPrice = -0.2f;

		m_gameMgr = new GameMgr();

		// A shop type outside these three cases keeps sprite type 0 for both numbers.
		switch(m_shopType)
		{
		case (int)GlobalDefine.ESHOP_TYPE.BUY_GOLD:
			leftSpriteType = 2;
			rightSpriteType = 3;
			break;
			
		case (int)GlobalDefine.ESHOP_TYPE.BUY_GEM:
			leftSpriteType = 3;
			rightSpriteType = 2;
			break;
			
		case (int)GlobalDefine.ESHOP_TYPE.BUY_ITEM140002:
			posX_itemCount = -0.5f;
			leftSpriteType = 4;
			rightSpriteType = 2;
			break;
		}
		
		int left = 0;
		int right = 0;

		left = DrawSpriteNum(leftSpriteType, m_item.m_count, MAX_CIPHER, m_imgItemCount, m_imgItemCountComma);

		m_transItemCount.localPosition = new Vector3(posX_itemCount, 0, -0.1f);
		
		right = DrawSpriteNum(rightSpriteType, m_item.m_price, MAX_CIPHER, m_imgItemPrice, m_imgItemPriceComma);

		m_transItemPrice.localPosition = new Vector3(posX_itemPrice, 0, -0.1f);
	}
	
	/// <summary>
	/// Walks positions from maxCipher-1 down to 0 and hides sprites until the first nonzero value
	/// from Tools.GetCipherNum, so leading zeros vanish but later zeros show. Returns the index of
	/// that first nonzero position, or 0 when there is none. For example, if positions 5 to 0 yield
	/// 0,0,1,5,0,0, sprites 5 and 4 are hidden, sprites 3 to 0 show, the comma shows and 3 is
	/// returned. img needs at least maxCipher entries.
	/// </summary>
	public int	DrawSpriteNum(int type, int num, int maxCipher, PackedSprite[] img, PackedSprite comma)
	{
		bool bStarted = false;
		int ret = 0;
		
		for (int i = maxCipher - 1; 0 <= i; --i )
		{
			int cipher = Tools.GetCipherNum(num, i);
			if (0 != cipher && !bStarted)
			{
				ret = i;
				bStarted = true;
			}
			
			img[i].Hide(!bStarted);
			img[i].PlayAnim(type, cipher);
			
			//	3자리 조사
			if (3 == i)
			{
				// The comma shows only when drawing has started at position 3 or higher.
				comma.PlayAnim(type);
				comma.Hide(!bStarted);
			}
			
		}
		if (!bStarted)		//	0の場合
		{
			// With no nonzero position every sprite is hidden, so position 0 is shown alone as a
			// zero; it uses animation set 0 rather than the given type.
			img[0].Hide(false);
			img[0].PlayAnim(0,0);
		}
		
		return ret;
	}

	/// <summary>
	/// Shows the loading popup, then for gold hooks this object's callbacks into the listener and
	/// starts the purchase with m_item.m_note as the product id.
	/// </summary>
	public void OnBuy()
	{
		Tools.ShowPopupLoading(transform, -50);
		
		switch(m_shopType)
		{
		case (int)GlobalDefine.ESHOP_TYPE.BUY_GOLD:
			m_listener.setReceiver_purchaseSuccess(new GoogleIABEventListener.P_ReciverSuccess(OnPurchaseSuccess));
			m_listener.setReceiver_purchaseError(new GoogleIABEventListener.P_ReciverError(OnPurchaseError));
			m_listener.setReceiver_comsumeSuccess(new GoogleIABEventListener.P_ReciverSuccess(OnConsumeSuccess));
			m_listener.setReceiver_comsumeError(new GoogleIABEventListener.P_ReciverError(OnConsumeError));
		
			//	google API호출
			GoogleIAB.purchaseProduct(m_item.m_note);
			
			break;
		case (int)GlobalDefine.ESHOP_TYPE.BUY_GEM:
			break;
		case (int)GlobalDefine.ESHOP_TYPE.BUY_ITEM140002:
			break;
		}
	}
	
	// ゴールド
	public void OnPurchaseSuccess(GooglePurchase purchase)
	{
		// Records the cash purchase in GameMgr and in PlayerPrefs and keeps the receipt data, then
		// consumes the product; the server call waits for the consume callback.
		m_gameMgr.Set_CashBuy(true);
		PlayerPrefs.SetInt("Cash_Buy", 1);
		
		m_signature = purchase.signature;
		m_json = purchase.originalJson;
		
		GoogleIAB.consumeProduct(m_item.m_note);
	}
	
	public void OnPurchaseError(string value)
	{
		// A failed purchase clears the same flags and takes down the loading popup opened in
		// OnBuy.
		m_gameMgr.Set_CashBuy(false);
		PlayerPrefs.SetInt("Cash_Buy", 0);
		
		Tools.ClosePopupLoading();
	}
	
	public void OnConsumeSuccess(GooglePurchase purchase)
	{
		// Uses the signature and JSON stored in OnPurchaseSuccess, so that callback must have run
		// first.
		m_client.DoBuyGem(m_signature, m_json, m_del);
	}
	
	public void OnConsumeError(string value)
	{
		Tools.ClosePopupLoading();
	}
	
	/// <summary>
	/// Consumes the current item's product; m_item must already be set by Set.
	/// </summary>
	public void  OnInitResult (bool bSuccess)
	{
		GoogleIAB.consumeProduct(m_item.m_note); 
	}
}
