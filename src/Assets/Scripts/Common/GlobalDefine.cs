public class GlobalDefine
{
	public enum ESHOP_TYPE { BUY_GOLD, BUY_GEM, BUY_ITEM140002 }
}
