using UnityEngine;

public class CAttendanceManager
{
	private const int MAX_ATTEND_DAY = 6;

	public void OneDay_Attend_Draw()	{ Attend_Draw(1); }
	public void TwoDay_Attend_Draw()	{ Attend_Draw(2); }
	public void ThreeDay_Attend_Draw()	{ Attend_Draw(3); }
	public void FourDay_Attend_Draw()	{ Attend_Draw(4); }
	public void FiveDay_Attend_Draw()	{ Attend_Draw(5); }
	public void SixDay_Attend_Draw()	{ Attend_Draw(6); }

	//출석한 날짜까지 도장을 찍는다
	private void Attend_Draw(int loginCount)
	{
		Transform board = GameObject.Find("DailyAttendance").transform;

		for (int day = 1; day <= MAX_ATTEND_DAY; day++)
		{
			PackedSprite stamp = board.FindChild("Attend_Stamp_" + day).GetComponent<PackedSprite>();
			stamp.Hide(day > loginCount);
		}
	}
}
