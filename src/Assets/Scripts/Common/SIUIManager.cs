/*
 * Holds a 480 by 800 reference resolution; its lifecycle methods do no lasting work.
 */
using UnityEngine;

public class SIUIManager : MonoBehaviour 
{
	public Vector2 m_standardResolution = new Vector2(480f, 800f);
	
	void Awake()
	{
		Vector2 resolution = new Vector2(Screen.width, Screen.height);
	}
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}
}
