// indexes into ItemAsset.ITEM, filled from character_info item_00..02_count
public enum ITEM { RECHARGE_GOLD, BOMB, COLOR_BOMB }
