// client gender codes (UserInfo.m_gender, Game/SamplePhoto/<gender>)
public class Gender
{
	public const int GENDER_M = 0;
	public const int GENDER_F = 1;
}
