public class PlayerInfo
{
	public const int MAX_LIFE_POINT = 5;
}
