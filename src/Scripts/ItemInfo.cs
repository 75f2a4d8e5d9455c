using System;

public class ItemAsset
{
	public ItemInfo[]							ITEM = new ItemInfo[]		//영구적으로 가지고 있는 count
	{
		new ItemInfo(  (int)ITEM_CODE.HEART, 100, 0 ),
		new ItemInfo(  (int)ITEM_CODE.COIN, 500, 0 ),
		new ItemInfo( (int)ITEM_CODE.COSTUME_TICKET, 250, 0 ),
	};
	
	public ItemInfo[]							ITEM_PERIOD = new ItemInfo[]	//기간제
	{
		new ItemInfo ( (int)ITEM_CODE.SKILL_ITEM_HEAVY_TIME, 0, 0 ),					//기간내 영구적으로 가지고 있는 count
		new ItemInfo ( (int)ITEM_CODE.SKILL_ITEM_FULL_GAUGE, 0, 0 ),
		new ItemInfo ( (int)ITEM_CODE.SKILL_ITEM_X2_SCORE, 0, 0 ),
		new ItemInfo ( (int)ITEM_CODE.EVENT_PIECE, 0, 0 ),
		new ItemInfo ( (int)ITEM_CODE.REWARD_RANDOMBOX, 0, 0 ),
	};
	
	public void			InitPeriodItem() {
		for (int i = 0; i < (int)ITEM_CODE.MAX_PERIOD_ITEM_COUNT; i++) {
			ITEM_PERIOD [i].m_count = 0;
			ITEM_PERIOD [i].m_periodEndTime = DateTime.MinValue;
		}
	}
}
