// item codes of ItemAsset: owned items by character_info item_0X slot, period items by item_group (0..4)
public enum ITEM_CODE
{
	HEART = 0,
	COIN = 1,
	COSTUME_TICKET = 2,

	SKILL_ITEM_HEAVY_TIME = 0,
	SKILL_ITEM_FULL_GAUGE = 1,
	SKILL_ITEM_X2_SCORE = 2,
	EVENT_PIECE = 3,
	REWARD_RANDOMBOX = 4,
	MAX_PERIOD_ITEM_COUNT = 5,
}
