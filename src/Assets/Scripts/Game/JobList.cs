/*
 * Queues job types first in, first out; GetJob peeks at the front without removing it and returns
 * JOB_NONE when empty, and Dequeue then drops that job.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JobList
{
	public Queue<Job> m_list = new Queue<Job>();
	
	public void Clear()
	{
		m_list.Clear();
	}
	
	public void AddJob(Job.JOB_TYPE job)
	{
		Job worker = new Job(job);

		m_list.Enqueue(worker);
	}

	public Job.JOB_TYPE GetJob()
	{
		if(m_list.Count <= 0) return Job.JOB_TYPE.JOB_NONE;

		return m_list.Peek().m_job;
	}

	public void Dequeue()
	{
		if(m_list.Count <= 0) return;

		m_list.Dequeue();
	}
}
