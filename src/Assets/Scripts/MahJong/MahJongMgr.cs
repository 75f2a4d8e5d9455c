using UnityEngine;

public class MahJongMgr : MonoBehaviour {
	/// <summary>
	/// Created in the field initializer, so m_block is non-null before Start runs.
	/// </summary>
	public MahJongObjSet 					m_block = new MahJongObjSet();
	public MahJongMgr()
	{
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
