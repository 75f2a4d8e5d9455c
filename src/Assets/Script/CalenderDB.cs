using System;
using System.Collections.Generic;

// string lists for the join birthday pickers
public class CalenderDB
{
	const int FIRST_YEAR = 1940;

	public static List<string> GetYearList()
	{
		List<string> list = new List<string>();
		for (int year = FIRST_YEAR; year <= DateTime.Now.Year; year++)
			list.Add(year.ToString());
		return list;
	}

	public static List<string> GetMonthList()
	{
		List<string> list = new List<string>();
		for (int month = 1; month <= 12; month++)
			list.Add(month.ToString("00"));
		return list;
	}

	// days of the month; a year not picked yet counts as a leap year
	public static List<string> GetDateList(int year, int month)
	{
		List<string> list = new List<string>();
		int days = DateTime.DaysInMonth(year > 0 ? year : 2000, month);
		for (int day = 1; day <= days; day++)
			list.Add(day.ToString("00"));
		return list;
	}
}
