public class GameDefine
{
	public enum CHARGED_COIN { COIN = 1 }
	public enum CHATTING { CHAT = 1 }
	public enum GAME_ITEM_GROUP { BOMB, TIME, SHUFFLE }
	public enum INVITE { FRIEND = 1, BLOCKED = 2, INVITED = 3, INVITE = 4 }
	public enum RESULT_CODE { UNKNOWN = -10001 }

	// footer menu index -> scene; 4 is the Facebook button, not a scene
	public static readonly string[] MENU_SCENE_NAME = { "Lobby", "Profile", "Friend", "Chat", "", "More" };

	// per game mode: 0 silver, 1 gold, 2 vip
	public static readonly int[] LEVEL_BLOCK_COUNT = { 150, 130, 110 };
	public static readonly float[] LEVEL_GAME_TIME = { 60f, 60f, 60f };
	public static readonly int[] MODE_INDEX = { 1, 2, 3 };
	public static readonly int[] MODE_HEART_PRICE = { 1, 1, 1 };

	// MemberItemSend item_sort / item_log_sort, MemberAttend attend_sort
	public static readonly int[] GH_TYPE = { 1 };
	public static readonly int[] TF_TYPE = { 1 };
	public static readonly int[] GOOGLE_TYPE = { 2 };
	public static readonly int[] FACEBOOK_TYPE = { 3, 4 };
	public static readonly int[] MEMBER_ATTEND_TYPE = { 0, 1, 2, 3, 4, 5 };

	public const string GCM_SENDER_ID = "wedate-gcm-sender";
	public const string IN_APP_KEY = "wedate-google-play-public-key";
	public static readonly string[] m_skus = { "gem_10", "gem_30", "gem_50", "gem_100" };

	public const string PAY_LETTER_CODE = "WEDATE";
	public const string PAY_LETTER_KEY = "wedate-payletter-key";
}
