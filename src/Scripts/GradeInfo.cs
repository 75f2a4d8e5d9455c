/*
 * Holds a grade and a participation count; Init resets both to zero.
 */
using UnityEngine;

public class GradeInfo
{
	public float							m_grade;
	public int								m_participatedNum;
	
	public GradeInfo(){
	}

	public void Init() {
		m_grade = 0f;
		m_participatedNum = 0;
	}

}
