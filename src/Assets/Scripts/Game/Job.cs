/*
 * Wraps one job type in an object so JobList can queue it.
 */
using UnityEngine;

public class Job
{
	public enum JOB_TYPE
	{
		JOB_NONE			= -1,
		JOB_ARRANGE_V		= 0,
		JOB_ARRANGE_H		= 1,
		JOB_ADD_BLOCK		= 2,
		JOB_CONTINUE		= 3
	}

	public JOB_TYPE m_job;

	public Job() { }
	
	public Job(JOB_TYPE job)
	{
		m_job = job;
	}
}
