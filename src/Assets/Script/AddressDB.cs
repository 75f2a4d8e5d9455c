using System;
using System.Collections.Generic;
using UnityEngine;


// 지역 코드 관련
public class AddressDB
{
  #region VARIABLES

  /// <summary>
  /// Resources.Load gives null when the asset is missing, and reading text then throws; the file
  /// must sit under a Resources folder.
  /// </summary>
  private const string ADDR_FILE = "Data/Address";    // 주소 파일 이름

  public List<string> m_addr1;                        // 최초 주소들 (시, 도 정보)
  public List<string>[] m_addr2;                      // 최초 주소에 대한 2차 주소들 (구, 군 정보)

  private static string[] SPLITTER_0 = new string[] { "\n" };
  private static string[] SPLITTER_1 = new string[] { "," };

  // Context: 주소 정보 관련
  public AddressDB()
  {
    TextAsset asset = Resources.Load(ADDR_FILE) as TextAsset;
    string tmp = asset.text;
    string[] addrs_str = tmp.Split(SPLITTER_0, StringSplitOptions.None);

    int addr1_count = addrs_str.Length;

    m_addr1 = new List<string>();
    // One slot per line, so every first-column number must be below the line count or the
    // assignment to that index throws.
    m_addr2 = new List<string>[addr1_count];

    foreach( var addr_str in addrs_str )
    {
      string[] tmp_addr = addr_str.Split(SPLITTER_1, StringSplitOptions.None);

      int tmp_addr_count = tmp_addr.Length;

      // 빈 줄은 건너뛴다.
      if( tmp_addr_count < 2 )
        continue;

      int addr1_index = Tools.GetIntVal(tmp_addr[0], 0);
      // m_addr1 grows in file order but m_addr2 is indexed by the first column, so lookups assume
      // the first column counts 0, 1, 2 down the lines.
      m_addr1.Add(tmp_addr[1]);

      m_addr2[addr1_index] = new List<string>();

      for( int index=2; index<tmp_addr_count; index++ )
      {
        m_addr2[addr1_index].Add(tmp_addr[index]);
      }
    }
  }

  // 최초 주소 리스트 가져오기
  public List<string> GetAddressList1()
  {
    return m_addr1;
  }

  // 두번째 주소 리스트 가져오기
  public List<string> GetAddressList2( int first )
  {
    return m_addr2[first];
  }

  // 1차 주소 가져오기
  public string GetAddr1( int addr1)
  {
    if( addr1 < 0 || addr1 >= m_addr1.Count )
      return string.Empty;

    return m_addr1[addr1];
  }

  // 1,2차 주소를 종합해서 리턴한다.
  public string GetAddr2( int addr1, int addr2)
  {
    if( addr1 < 0 || addr1 >= m_addr1.Count )
      return string.Empty;

    if( addr2 < 0 || addr2 >= m_addr2[addr1].Count )
      return string.Empty;

    // Returns the second-level name alone.
    return m_addr2[addr1][addr2];
  }
  #endregion
}
