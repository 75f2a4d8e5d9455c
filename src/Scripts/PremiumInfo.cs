/*
 * Builds a list of premium condition prices from XML for a game mode. The node names it matches
 * are generated from a mode prefix and a two-digit index.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class PremiumConditionInfo {
	public enum PREMIUM_TYPE { PRT_BY_LIFE = 1, PRT_NONE = 2 }
	public enum PREMIUM_CONDITION_TYPE { PRC_LOCATION, PRC_AGE }
	public int m_index = 0;
	public int m_price = 0;
	public int m_val = 0;
	public PremiumConditionInfo() {
		
	}
}

public class PremiumConditionInfoList {
	private List<PremiumConditionInfo> m_list = new List<PremiumConditionInfo>();
	public PremiumConditionInfoList() {
		
	}

	/// <summary>
	/// Uses the List indexer directly, so an index outside the list throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public PremiumConditionInfo GetAt(int index) {
		return m_list[index];
	}

	/// <summary>
	/// Only GOLD mode sets a count and a prefix; any other mode leaves max at 0, so no names are
	/// generated and nothing is added. For i=3 the name is gold_mode_03_gem, and the matched i
	/// becomes m_index. The list is not cleared first, so repeated calls append.
	/// </summary>
	public void Set(XmlNodeList nodes, int gameMode) {
		// 모드별 개수
		int max = 0;
		
		string prefix = string.Empty;
		switch(gameMode) {
		case (int)GAME_MODE_TYPE.GOLD:
			max = (int)PREM_CONDITION.GM_MAX;
			prefix = "gold_mode_";
			break;
		}
		
		// 특정 노드 이름 카운트만큼 배열에 저장
		string[] nodeNames = new string[max];
		for (int i=0 ;i<max ;i++) {
			nodeNames[i] = prefix+i.ToString("00")+"_gem";
		}
		
		// 노드 이름이 일치할때 노드 정보입력
		foreach(XmlNode node in nodes) {
			for (int i=0 ;i<max ;i++) {
				if(node.Name == nodeNames[i]) {
					PremiumConditionInfo obj = new PremiumConditionInfo();
					obj.m_index = i;
					obj.m_price = Tools.GetIntVal(node,0);
					m_list.Add(obj);
					break;
				}
			}
		}
	}

	public void Clear() {
		m_list.Clear();
	}

	public void Add(PremiumConditionInfo obj) {
		m_list.Add(obj); 
	}

}

public class PremiumInfo
{

	public const int PRE_MODE_GOLD = 0;
	public const int PRE_MODE_VIP = 1;
	public const int MAX_PREM_MODE = 2;
	
	public PremiumInfo () {
		
	}
	void Start () {
		
	}
	
	void Update () {
		
	}

	
	
}
