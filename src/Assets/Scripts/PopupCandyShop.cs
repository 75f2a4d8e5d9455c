using System.Collections;

using UnityEngine;

public class PopupCandyShop : UIPopup {

	public const int MAX_CELL = 4;

	public GameObject m_goPopup;
	public UIButton m_btnClose;
	public UIButton m_btnPrev;
	public UIButton m_btnNext;
	public SpriteText m_txtPage;
	public SpriteText m_txtMyCandy;

	public UIButton[] m_btnBuy = new UIButton[MAX_CELL];
	public SpriteText[] m_txtDesc = new SpriteText[MAX_CELL];
	public SpriteText[] m_txtPrice = new SpriteText[MAX_CELL];
	public SimpleSprite[] m_imgGoods = new SimpleSprite[MAX_CELL];

	private GlobalMgr m_global;
	private ClientMgr m_client;
	private CandyGoodsList m_goodsList;
	private CandyGoods m_buyGoods;
	private int m_page;
	private int m_maxPage;

	public void ShowPopup(Transform transParent, float zPos) {
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		m_goodsList = m_global.m_candyGoodsInfo;

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);

		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "ClosePopup";
		m_btnPrev.scriptWithMethodToInvoke = this;
		m_btnPrev.methodToInvoke = "OnPrev";
		m_btnNext.scriptWithMethodToInvoke = this;
		m_btnNext.methodToInvoke = "OnNext";
		for (int i=0; i<MAX_CELL; i++) {
			m_btnBuy[i].scriptWithMethodToInvoke = this;
			m_btnBuy[i].methodToInvoke = "OnBuy_" + i;
		}

		transform.position = new Vector3(0f, 0f, transParent.position.z + zPos);
		m_global.AddPopup(this);
		m_goPopup.animation.Play("PopupAppearVertical");

		m_goodsList.Clear();
		m_page = 0;
		SetPage();

		Tools.ShowPopupLoading(transform, -5f);
		m_client.DoGetCandyGoodsInfo(OnGoodsResult);
	}

	public void OnGoodsResult(bool bSuccess, string strError) {
		Tools.ClosePopupLoading();
		m_page = 0;
		SetPage();
		if (!bSuccess) Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(strError), null, transform, -5f);
	}

	private void SetPage() {
		m_maxPage = Mathf.Max(1, Mathf.CeilToInt(m_goodsList.Count / (float)MAX_CELL));
		m_txtPage.Text = (m_page + 1) + " / " + m_maxPage;
		m_txtMyCandy.Text = m_global.m_myCharInfo.m_assetInfo.m_candy.ToString();

		for (int i=0; i<MAX_CELL; i++) {
			CandyGoods goods = GetGoods(i);
			m_btnBuy[i].gameObject.SetActive(goods != null);
			m_imgGoods[i].Hide(true);
			if (goods == null) {
				m_txtDesc[i].Text = string.Empty;
				m_txtPrice[i].Text = string.Empty;
				continue;
			}

			m_txtDesc[i].Text = goods.m_desc;
			m_txtPrice[i].Text = goods.m_price.ToString();
			m_global.GetDownloader().Download(goods.m_imgURL, OnImageDownload, null, m_page * MAX_CELL + i);
		}
	}

	private CandyGoods GetGoods(int cell) {
		int index = m_page * MAX_CELL + cell;
		return index < m_goodsList.Count ? m_goodsList.GetAt(index) : null;
	}

	public void OnImageDownload(bool bSuccess, WWW www, int delSeq) {
		if (!bSuccess || delSeq / MAX_CELL != m_page || www.texture == null) return;

		SimpleSprite img = m_imgGoods[delSeq % MAX_CELL];
		Texture2D tex = www.texture;
		img.Hide(false);
		img.SetTexture(tex);
		img.Setup(tex.width * 0.01f, tex.height * 0.01f, new Vector2(0, tex.height - 1), new Vector2(tex.width, tex.height));
	}

	public void OnPrev() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		if (m_page > 0) m_page--;
		SetPage();
	}

	public void OnNext() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		if (m_page < m_maxPage - 1) m_page++;
		SetPage();
	}

	public void OnBuy_0(){OnBuy(0);}
	public void OnBuy_1(){OnBuy(1);}
	public void OnBuy_2(){OnBuy(2);}
	public void OnBuy_3(){OnBuy(3);}

	private void OnBuy(int cell) {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		m_buyGoods = GetGoods(cell);
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, m_buyGoods.m_desc + " (" + m_buyGoods.m_price + ") ?", OnBuyConfirm, transform, -5f);
	}

	public void OnBuyConfirm(UICommonPopupSmall.POPUP_ANSWER_TYPE answer) {
		if (answer != UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES) return;

		Tools.ShowPopupLoading(transform, -5f);
		m_client.DoBuyCandyGoods(m_buyGoods, OnBuyResult);
	}

	public void OnBuyResult(bool bSuccess, string strError) {
		Tools.ClosePopupLoading();
		m_txtMyCandy.Text = m_global.m_myCharInfo.m_assetInfo.m_candy.ToString();

		string msg = bSuccess ? m_buyGoods.m_successMsg : Tools.GetErrorMsg(strError);
		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, msg, null, transform, -5f);
		if (bSuccess) Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_ITEM_BUY_SUCCESS);
	}

	public void ClosePopup() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		m_global.PopPopup();
		StartCoroutine(coClosePopup());
	}

	IEnumerator coClosePopup() {
		m_goPopup.animation.Play("PopupDisappearVertical");
		yield return new WaitForSeconds(0.3f);
		DestroyImmediate(gameObject, false);
	}

	public override void OnEscape() {
		ClosePopup();
	}
}
