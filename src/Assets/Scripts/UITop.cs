/*
 * Draws the top bar's life, cash, coin and friend counters as digit sprites read from the shared
 * character info, and opens shop popups from four add buttons. Start finds the digit sprites by
 * name and draws once. After that, Update redraws at most every half second, and only the counters
 * whose values changed, as tracked in m_lastAssetInfo and m_lastPeriodCount. Life is the
 * exception: below 5 it shows a countdown that is rebuilt on every refresh.
 */
using UnityEngine;

public class UITop : MonoBehaviour {
	const int	MAX_LIFE_CIPHER = 4;
	const int	MAX_CIPHER = 6;
	const float	UPDATE_GAP	= 0.5f;
	const int	MAX_SHOW_COUNT = 999999;
	public UIButton m_btnAddLife;
	public Transform m_transNumLife;
	public Transform m_transTimeLife;	
	public PackedSprite m_lifeSubCount;	
	public UIButton m_btnAddCash;
	public Transform m_transNumCash;
	public UIButton m_btnAddCoin;
	public Transform m_transNumCoin;	
	public UIButton m_btnAddFriend;
	public Transform m_transNumFriend;
	public PackedSprite m_iconPeriod;
	private UserInfo	m_myInfo;
	private CharacterInfo	m_myCharInfo;	
	
	public	float	m_lastUpdateTime;
	private	PackedSprite[]	m_numLife = new PackedSprite[MAX_LIFE_CIPHER];
	private	PackedSprite[]	m_timeLife = new PackedSprite[MAX_LIFE_CIPHER];
	private PackedSprite[]	m_numCash = new PackedSprite[MAX_CIPHER];
	private PackedSprite[]	m_numCoin = new PackedSprite[MAX_CIPHER];
	private PackedSprite[]	m_numFriend = new PackedSprite[MAX_CIPHER];
	Color COLOR_ON	= new Color(1.0f, 1.0f, 1.0f, 1.0f );
	Color COLOR_OFF	= new Color(1.0f, 1.0f, 1.0f, 0.7f );
	
	AssetInfo	m_lastAssetInfo = new AssetInfo();
	int			m_lastPeriodCount = -1;
	void Init()
	{			
		m_btnAddLife.scriptWithMethodToInvoke = this;
		m_btnAddCash.scriptWithMethodToInvoke = this;
		m_btnAddCoin.scriptWithMethodToInvoke = this;
		m_btnAddFriend.scriptWithMethodToInvoke = this;
		

		m_btnAddLife.methodToInvoke = "OnBuyLife";
		m_btnAddCash.methodToInvoke = "OnBuyCash";
		m_btnAddCoin.methodToInvoke = "OnBuyCoin";
		m_btnAddFriend.methodToInvoke = "OnBuyFriend";
	
		string objName;
		for( int i = 0; i < MAX_LIFE_CIPHER; i++ )
		{
			objName = "numTop_0_" + i;
			// Each container must have a child named numTop_0_i for every slot in its array.
			m_numLife[i] = m_transNumLife.FindChild( objName ).GetComponent<PackedSprite>();	
		}
		
		for( int i = 0; i < MAX_LIFE_CIPHER; i++ )
		{
			objName = "numTop_0_" + i;
			m_timeLife[i] = m_transTimeLife.FindChild( objName ).GetComponent<PackedSprite>();	
		}
				
		for( int i = 0; i < MAX_CIPHER; i++ )
		{
			objName = "numTop_0_" + i;
			m_numCash[i] = m_transNumCash.FindChild( objName ).GetComponent<PackedSprite>();
		}
				
		for( int i = 0; i < MAX_CIPHER; i++ )
		{
			objName = "numTop_0_" + i;
			m_numCoin[i] = m_transNumCoin.FindChild( objName ).GetComponent<PackedSprite>();
		}
		
		for( int i = 0; i < MAX_CIPHER; i++ )
		{
			objName = "numTop_0_" + i;
			m_numFriend[i] = m_transNumFriend.FindChild( objName ).GetComponent<PackedSprite>();
		}
		
		// Set to -1 so the first UpdateInfo sees a change and draws cash, coin and friends, unless
		// a real value is itself -1.
		m_lastAssetInfo.m_life = -1;
		m_lastAssetInfo.m_cash = -1;
		m_lastAssetInfo.m_coin = -1;
		m_lastAssetInfo.m_accept = -1;
		
	}
	// Use this for initialization
	void Start () 
	{
		m_myInfo = GlobalMgr.instance.m_myInfo;
		m_myCharInfo = GlobalMgr.instance.m_myCharInfo;
		Init();
		UpdateInfo();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( needUpdate() )
		{
			UpdateInfo();
		}
		
		
	}
	/// <summary>
	/// True once more than UPDATE_GAP (0.5 s) has passed since the last UpdateInfo.
	/// </summary>
	bool needUpdate()
	{
		float fTime = Time.time;
		if( fTime - m_lastUpdateTime > UPDATE_GAP )
		{
			return true;
		}
		return false;
	}
	void UpdateInfo()
	{
		SetLife();
		if( m_myCharInfo.m_assetInfo.m_cash != m_lastAssetInfo.m_cash )
		{
			SetCash();
		}
		if( m_myCharInfo.m_assetInfo.m_coin!= m_lastAssetInfo.m_coin )
		{
			SetCoin();
		}
		// The period count is compared too, so the friend counter is redrawn when the slot 4 item
		// appears or runs out, even if the accept count is unchanged.
		if( m_myCharInfo.m_assetInfo.m_accept != m_lastAssetInfo.m_accept ||
			m_lastPeriodCount != m_myCharInfo.m_itemAsset.ITEM_PERIOD[4].m_count )
		{
			SetFriend();
		}
			
		m_lastUpdateTime = Time.time;
	}
	void SetRemainTime()
	{

		
	}
	/// <summary>
	/// At 5 or more lives, the count digits show, the timer and sub-count are hidden, and the
	/// digits are redrawn only on change. Below 5, the timer and sub-count show instead, and the
	/// sub-count animation frame is set to the life value.
	/// </summary>
	void SetLife()
	{	
		if( m_myCharInfo.m_assetInfo.m_life >= 5 )
		{
			if( !m_transNumLife.gameObject.activeInHierarchy )
			{
				m_transNumLife.gameObject.SetActive(true);
			}			
			if( m_transNumLife.gameObject.activeInHierarchy )
			{
				m_transTimeLife.gameObject.SetActive(false);
			}
			
			if( m_lifeSubCount.gameObject.activeInHierarchy )
			{
				m_lifeSubCount.gameObject.SetActive(false);
			}		
			if( m_myCharInfo.m_assetInfo.m_life != m_lastAssetInfo.m_life )
			{
				int life = m_myCharInfo.m_assetInfo.m_life;
				if( life > MAX_SHOW_COUNT)
				{
					life = MAX_SHOW_COUNT;
				}				
				Tools.DrawSpriteNum( life, MAX_LIFE_CIPHER, m_numLife, false );
				m_lastAssetInfo.m_life = m_myCharInfo.m_assetInfo.m_life;
			}
		}else{
			if( m_transNumLife.gameObject.activeInHierarchy )
			{
				m_transNumLife.gameObject.SetActive(false);
			}	
			if( !m_transNumLife.gameObject.activeInHierarchy  )
			{
				m_transTimeLife.gameObject.SetActive(true);
			}
			
			if( !m_lifeSubCount.gameObject.activeInHierarchy )
			{
				m_lifeSubCount.gameObject.SetActive(true);
			}	
			
			m_lifeSubCount.PlayAnim( 0, m_myCharInfo.m_assetInfo.m_life );
			int duration =	Life.GetRemainTime(m_myCharInfo);
			// Splits duration into its /60 and %60 parts, packed as hundreds and units. For
			// example, 125 gives 2*100 + 5 = 205, so the low two digits hold the remainder.
			int durTime = (duration/60)*100 + (duration%60);
					
			Tools.DrawSpriteNum( durTime, MAX_LIFE_CIPHER, m_timeLife, true );
		}
		
	}
	/// <summary>
	/// Values above 999999 are drawn as 999999 to fit six digits, but the unclamped value is stored
	/// for change detection.
	/// </summary>
	void SetCash()
	{
		int cash = m_myCharInfo.m_assetInfo.m_cash;
		if( cash > MAX_SHOW_COUNT)
		{
			cash = MAX_SHOW_COUNT;
		}
		Tools.DrawSpriteNum( cash, MAX_CIPHER, m_numCash, false );
		m_lastAssetInfo.m_cash = m_myCharInfo.m_assetInfo.m_cash;
	}
	void SetCoin()
	{
		int coin = m_myCharInfo.m_assetInfo.m_coin;
		if( coin > MAX_SHOW_COUNT)
		{
			coin = MAX_SHOW_COUNT;
		}
		Tools.DrawSpriteNum( coin, MAX_CIPHER, m_numCoin, false );
		m_lastAssetInfo.m_coin = m_myCharInfo.m_assetInfo.m_coin;
	}
	/// <summary>
	/// While the slot 4 period item is held, the period icon shows and the friend digits drop to
	/// 0.7 alpha. Otherwise the icon is hidden and the digits are opaque.
	/// </summary>
	void SetFriend()
	{	
		m_iconPeriod.Hide(m_myCharInfo.m_itemAsset.ITEM_PERIOD[4].m_count <= 0 );
		Color color = COLOR_ON;
		if( m_myCharInfo.m_itemAsset.ITEM_PERIOD[4].m_count > 0 )
		{
			color = COLOR_OFF;
		}
		for( int i = 0; i < MAX_CIPHER; i++ )
		{
			m_numFriend[i].SetColor( color );
		}
		
		int friend = m_myCharInfo.m_assetInfo.m_accept;
		if( friend > MAX_SHOW_COUNT)
		{
			friend = MAX_SHOW_COUNT;
		}
		Tools.DrawSpriteNum( friend, MAX_CIPHER, m_numFriend, false );
		m_lastPeriodCount = m_myCharInfo.m_itemAsset.ITEM_PERIOD[4].m_count;
		m_lastAssetInfo.m_accept = m_myCharInfo.m_assetInfo.m_accept;
	}
	public void OnBuyLife()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );	
		Tools.ShowShopPopup( 4, null, -50.0f );		
	}
	public void OnBuyCash()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );
		Tools.ShowShopPopup( 2, null, -50.0f );
	}
	public void OnBuyCoin()
	{		
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );
		Tools.ShowShopPopup( 3, null, -50.0f );
	}
	public void OnBuyFriend()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );
		Tools.ShowShopPopup( 5, null, -50.0f );
	}	
}
