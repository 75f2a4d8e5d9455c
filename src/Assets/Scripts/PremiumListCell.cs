/*
 * A selectable premium condition row, for either age or location, used by the game mode screens.
 * Set stores the condition and mode, then Init restores the last value saved in Setting for that
 * condition index and shows its description from the code table. In the by-life mode, Init also
 * draws the price and resets the toggle to unchecked. OnClickInput opens a scroll selector, and a
 * pick updates the condition, saves it to Setting and sets the label. Callers read IsChecked,
 * GetCode and GetPrice; the code and price are 0 whenever the row is unchecked.
 */
using UnityEngine;

public class PremiumListCell : MonoBehaviour 
{
	const int MAX_CIPHER = 2;

	const int STATE_BTN_NOT_USE = 0;
	const int STATE_BTN_USE = 1;

	public PackedSprite[] m_priceNum = new PackedSprite[MAX_CIPHER];
	public UIButton m_btnInput;
	public SpriteText m_txt;
	public UIStateToggleBtn m_btnUse;

	GlobalMgr m_global;

	UIGameModeGold m_parent;

	PremiumConditionInfo m_condition;

	Setting m_setting;

	int m_premiumMode;

	void Init()
	{
		m_global = GlobalMgr.instance;
		m_setting = Setting.instance;

		m_btnInput.scriptWithMethodToInvoke = this;
		m_btnInput.methodToInvoke = "OnClickInput";

		// Overwrites the value passed in with the one saved under the same condition index, so the
		// last pick persists across Set calls and saves.
		m_condition.m_val = m_setting.m_lastSelectedGoldCondition[m_condition.m_index];

		switch(m_premiumMode)
		{
		case (int)PremiumConditionInfo.PREMIUM_TYPE.PRT_BY_LIFE:
			
			m_btnUse.scriptWithMethodToInvoke = this;
			m_btnUse.methodToInvoke = "OnCheckChanged";
			m_btnUse.SetToggleState(STATE_BTN_NOT_USE);
			
			// The price is drawn with at most MAX_CIPHER (2) digit sprites.
			Tools.DrawSpriteNum(m_condition.m_price, MAX_CIPHER, m_priceNum, true);
			
			break;
		case (int)PremiumConditionInfo.PREMIUM_TYPE.PRT_NONE:

			break;
		}

		switch(m_condition.m_index)
		{
		case (int)PremiumConditionInfo.PREMIUM_CONDITION_TYPE.PRC_AGE:
			// Minor users get a separate age range table. OnClickInput checks the same flag, so
			// codes and descriptions come from one table.
			if (m_global.m_myInfo.m_bMinorAge)			
				m_txt.Text = m_global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_AGE_RANGE_MINOR, m_condition.m_val);
			else
				m_txt.Text = m_global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_AGE_RANGE, m_condition.m_val);
			break;
		case (int)PremiumConditionInfo.PREMIUM_CONDITION_TYPE.PRC_LOCATION:
			m_txt.Text = m_global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_AREA, m_condition.m_val);
			break;
		}
	}

	public void Set(UIGameModeGold parent, PremiumConditionInfo condition, int premiumMode)
	{
		m_parent = parent;
		m_condition = condition;
		m_premiumMode = premiumMode;

		Init();
	}

	public void Set(PremiumConditionInfo condition, int premiumMode)
	{
		m_condition = condition;
		m_premiumMode = premiumMode;
		
		Init();
	}

	public bool IsChecked()
	{
		// Any mode other than by-life counts as checked, so the row always contributes its code
		// and price.
		switch(m_premiumMode)
		{
		case (int)PremiumConditionInfo.PREMIUM_TYPE.PRT_BY_LIFE:
			return m_btnUse.StateNum == STATE_BTN_USE;
		case (int)PremiumConditionInfo.PREMIUM_TYPE.PRT_NONE:
			return true;
		}

		return true;
	}

	public void OnCheckChanged()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		// m_parent is null when the two-argument Set was used; a toggle then only plays the sound.
		if ( m_parent != null )
			m_parent.UpdateCondition();
	}

	public void OnClickInput()
	{
		switch(m_condition.m_index)
		{
		case (int)PremiumConditionInfo.PREMIUM_CONDITION_TYPE.PRC_AGE:
			{
				UIScrollSelector ss = Tools.ShowSelector();
				if (m_global.m_myInfo.m_bMinorAge)
				{
					ss.Set(m_global.m_codeTable.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_AGE_RANGE_MINOR),
				       	OnSelectAge, transform, false);
				}
				else
				{
				    ss.Set(m_global.m_codeTable.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_AGE_RANGE),
				       	OnSelectAge, transform, false);
				}
			}
			break;
		case (int)PremiumConditionInfo.PREMIUM_CONDITION_TYPE.PRC_LOCATION:
			{
				UIScrollSelector ss = Tools.ShowSelector();
				ss.Set(m_global.m_address.GetAddressList1(), OnSelectArea, transform, false, true);
			}
			break;
		}
	}

	public void OnSelectAge(bool bSelect, int code, string strDesc)
	{
		if ( bSelect )
		{
			m_condition.m_val = code;

			m_setting.m_lastSelectedGoldCondition[m_condition.m_index] = code;
			m_setting.Save();

			m_txt.Text = strDesc;
		}
	}

	public void OnSelectArea(bool bSelect, int code, string strDesc)
	{
		if ( bSelect )
		{
			m_condition.m_val = code;
			
			m_setting.m_lastSelectedGoldCondition[m_condition.m_index] = code;
			m_setting.Save();

			m_txt.Text = strDesc;
		}
	}

	public int GetCode()
	{
		// 0 means both "not used" and "nothing chosen". The VIP screen treats a checked row
		// returning 0 as having no selection.
		if ( ! IsChecked() )
			return 0;

		return m_condition.m_val;
	}

	public int GetPrice()
	{
		if ( IsChecked() )
			return m_condition.m_price;

		return 0;
	}
}
