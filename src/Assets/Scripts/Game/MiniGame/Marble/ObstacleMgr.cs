/*
 * ObstacleList maps names to obstacles. ObstacleMgr loads the prefab once and builds a grid of 8
 * rows by 7 columns, 56 pegs in all, each with a random bounce and named "Obs_row_col". The pegs
 * are placed under the given parent and registered so they can be found by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleList
{
	public Dictionary<string, Obstacle> m_list = new Dictionary<string, Obstacle>();
	
	public void Add(string name, Obstacle obj)
	{
		// Dictionary.Add throws on a duplicate name, so running Init twice on the same manager
		// throws, because the names repeat.
		m_list.Add(name, obj);
		
	}
	
	public Obstacle Get(string name)
	{
		Obstacle obj= null;
		if(m_list.TryGetValue(name, out obj))
			return obj;
		
		return null;
	}
}
public class ObstacleMgr 
{
	const int MAX_COL = 7;
	const int MAX_ROW = 8;
	readonly Vector2 START_POS = new Vector2(-2.76f, 2.975f);
	const float GAP_X = 0.92f;
	const float GAP_Y = -0.92f;
	
	Transform m_transParent;
	GameObject m_prefObstacle;
	ObstacleList m_obstacleList =  new ObstacleList();
	
	// Use this for initialization
	public void Init (Transform transParent)
	{
		m_transParent = transParent;
		MakeStandardObstacle();
	}
	
	void MakeStandardObstacle()
	{
		if(m_prefObstacle == null)
		{
			m_prefObstacle = Resources.Load("Game_marble/pref/prefObstacle") as GameObject;
		}
		
		for(int y=0; y<MAX_ROW; y++)
			for(int x=0; x<MAX_COL; x++)
			{
				// The float range 0.3 to 1.0 matches Obstacle's MIN_BOUNCY and MAX_BOUNCY.
				float bouncy = Random.RandomRange(0.3f, 1.0f);
				GameObject obj = Object.Instantiate(m_prefObstacle) as GameObject;
				string name = "Obs_" + y + "_" + x;
				obj.name = name;
				Obstacle obstacle = obj.GetComponent<Obstacle>();
				// The offset term is -0.46 on odd rows and 0 on even rows. For example, row 1,
				// column 0 lands at x = -2.76 - 0.46 = -3.22 and y = 2.975 - 0.92 = 2.055.
				obstacle.Set(START_POS.x + x*GAP_X + ((y%2)*GAP_X/2.0f)*(y%2)*-1.0f, 
					START_POS.y + y*GAP_Y, bouncy, m_transParent);
				m_obstacleList.Add(name, obstacle);
			}
	}
	
	public Obstacle GetObstacle(string name)
	{
		return m_obstacleList.Get(name);
	}
}
