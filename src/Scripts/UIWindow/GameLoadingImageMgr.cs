/*
 * Loads loading-screen image entries from XML and picks one at random, weighted by show rate,
 * among those available for a game type and gender. It also checks by CRC whether an image's local
 * file needs patching.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml;

public class GameLoadingImageMgr {

    CRCTool				m_objCrc;

	public List<GameLoadingImage>		m_list = new List<GameLoadingImage> ();

	public GameLoadingImageMgr() {
	}
	public void Clear() {
		m_list.Clear ();
	}

	public void Set(XmlNodeList nodes) {
		Clear ();
		foreach (XmlNode node in nodes) {
			switch (node.Name) {
			case "loading_image_info":
				foreach (XmlNode child in node.ChildNodes) {
					switch (child.Name) {
					case "LOADING_IMAGE_INFO":
						GameLoadingImage obj = new GameLoadingImage(child.ChildNodes);
						Add(obj);
						break;
					}
				}
				break;
			}
		}
	}
	void Add(GameLoadingImage obj) {
		m_list.Add (obj);
	}
	public GameLoadingImage GetLoadingImage(int gameType, int gender) {

		int max = 0;
		// 사용가능한 개수 전체를 확인
		for (int i=0 ; i<m_list.Count ; i++) {
			if( m_list[i].isAvailable( gameType, gender ) == false ) continue;

			max += m_list[i].m_showRate;
		}

		// The integer Random.Range excludes max. With rates 3 and 1, rnd runs from 0 to 3: values
		// 0 to 2 return the first image and 3 returns the second. If no image is available, max is
		// 0, rnd is 0 and null is returned.
		int rnd = Random.Range( 0, max );

		max = 0;
		for (int i=0 ; i<m_list.Count ; i++) {
			if( m_list[i].isAvailable( gameType, gender ) == false ) continue;
				
			max += m_list[i].m_showRate;
			if( max > rnd ) {
				return m_list[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Returns true when the file at the client path is missing or its CRC differs from m_imgCRC.
	/// </summary>
	public bool CheckNeedPatch( GameLoadingImage obj ) {
		string path = obj.GetClientPath();
		m_objCrc = CRCTool.instance;

		if(File.Exists(path) == false) return true;

		int crc = m_objCrc.GetCrcValue( path );

		return ( obj.m_imgCRC != crc );

	}
}
