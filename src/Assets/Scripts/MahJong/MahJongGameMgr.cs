using UnityEngine;

//게임 진행 제어 매니저 
public class MahJongGameMgr : MonoBehaviour {
	

	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
