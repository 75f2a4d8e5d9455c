/*
 * Remembers when each banner key was last hidden so that NeedShow suppresses that banner for
 * DONT_SHOW_GAP hours. Entries live in m_data and in a file under the local path, with every line
 * passed through m_encrypt. The constructor runs Load, which reads the file, drops expired entries
 * through Arrange and writes the rest back with Save. The one-argument Add stamps the current time
 * and saves at once; the two-argument Add only fills memory and is what Load uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;


// 키 히스토리 리스트 데이터
public class BannerHiddenInfo
{
  #region VARIABLES

  public BannerHiddenInfo()
  {
  }
  #endregion

  #region PRIVATE_VARIABLES

  public long m_key;
  public DateTime m_time;

  #endregion
}

// 배너 숨기기 데이터
public class BannerHidden
{
  #region CONST_VARIABLES

  /// <summary>
  /// Compared with TimeSpan.TotalHours, so a banner hidden at 10:00 shows again from 10:00 the next
  /// day, when the span reaches exactly 24.
  /// </summary>
  public const int DONT_SHOW_GAP = 24;                      // 배너 숨기기 시간

  #endregion


  #region VARIABLES

  public Dictionary<long, BannerHiddenInfo> m_data = new Dictionary<long, BannerHiddenInfo>();   // 배너 키 히스토리 리스트

  private readonly string FILE_NAME;                 // 기록 파일 이름
  private Des m_encrypt;                             // 암호화 및 복호화 객체

  #endregion

  #region PRIVATE_METHODS

  // Context: 생성자
  public BannerHidden()
  {
    FILE_NAME = Tools.GetDefaultLocalPath() + "/banner.dat";
    m_encrypt = Des.instance;
    Load();
  }

  // Context: 기록들을 날린다.
  public void Clear()
  {
    m_data.Clear();
  }

  public bool NeedShow( long key )
  {
    DateTime now = DateTime.Now;

    BannerHiddenInfo info;

    if( m_data.TryGetValue(key, out info) )
    {
      // A stamp later than now, as after a clock change, gives a negative span and keeps the
      // banner hidden.
      TimeSpan span = now - info.m_time;

      if( span.TotalHours < DONT_SHOW_GAP )
      {
        return false;
      }

      return true;
    }

    return true;
  }

  // Context: 배너 키 기록들을 정리한다.
  private void Arrange()
  {
    DateTime now = DateTime.Now;
    List<long> delete_key = new List<long>();

    // Keys are gathered first and removed in a second loop, since removing from a Dictionary while
    // enumerating it throws.
    foreach( var elm in m_data )
    {
      TimeSpan span = now - elm.Value.m_time;

      if( span.TotalHours >= DONT_SHOW_GAP )   // DONT_SHOW_GAP 이상이 됐을 때 기존 기록건을 정리
      {
        delete_key.Add(elm.Key);              // 지워낼 키 기록
      }
    }

    foreach( var elm in delete_key ) 
    {
      m_data.Remove(elm);
    }

  }

  // Context: 배너키 추가
  public void Add( long key )
  {
    BannerHiddenInfo info;

    if( m_data.TryGetValue(key, out info) )
    {
      info.m_time = DateTime.Now;
    }
    else
    {
      info = new BannerHiddenInfo();
      info.m_key = key;
      info.m_time = DateTime.Now;

      m_data.Add(key, info);
    }

    Save();
  }

  // Context: 배너키 추가
  // param0: key 키 고유번호
  // param1: time 추가 날짜
  public void Add( long key, DateTime time )
  {
    BannerHiddenInfo info;

    if( m_data.TryGetValue(key, out info) )
    {
      info.m_time = time;
    }
    else
    {
      info = new BannerHiddenInfo();

      info.m_key = key;
      info.m_time = time;

      m_data.Add(key, info);
    }
  }

  // Context: 배너 키 기록들을 저장한다.
  public void Save()
  {
    string file_path = FILE_NAME;

    using( StreamWriter sw = new StreamWriter(file_path, false) )
    {
      string str;

      // Layout is one count line, then a key line and a time line per entry; Load reads them back
      // in the same order.
      str = m_encrypt.Encrypt( m_data.Count.ToString() );
      sw.WriteLine(str);

      foreach( var elm in m_data )
      {
        str = m_encrypt.Encrypt( elm.Value.m_key.ToString() );
        sw.WriteLine(str);
        // DateTime.ToString uses the current culture and drops fractions of a second; Load reads
        // it back with TryParse.
        str = m_encrypt.Encrypt( elm.Value.m_time.ToString() );
        sw.WriteLine(str);
      }

      sw.Flush();
      sw.Close();
    }

  }

  // Context: 배너 키 히스토리 목록 읽어오기
  public void Load()
  {
    Clear();
    string file_path = FILE_NAME;

    if( File.Exists(file_path) == false )
    {
      Clear();
      return;
    }

    string line;
    int count=0;
    long key=0;

    try
    {
      using( StreamReader sr = new StreamReader(file_path) )
      {
        // count
        line = sr.ReadLine();
        if( line != null && line.Length > 0 )
        {
          line = m_encrypt.Decrypt(line);
          count = Tools.GetIntVal(line, 0);
        }

        // Both lines of a pair are read even when one is missing or unparsable, which keeps later
        // pairs aligned; such a pair is skipped.
        for( int i = 0; i < count; i ++ )
        {
          DateTime dateTime = DateTime.Now;
          int filled_count = 0;

          // key
          line = sr.ReadLine();
          if( line != null && line.Length > 0 )
          {
            key = Tools.GetInt64Val(m_encrypt.Decrypt(line));
            filled_count ++;
          }

          // 마지막 기록 리젠 일자
          line = sr.ReadLine();
          if( line != null && line.Length > 0 && DateTime.TryParse( m_encrypt.Decrypt(line), out dateTime ) == true )
          {
            filled_count ++;
          }

          if( filled_count == 2 )
          {
            Add( key,  dateTime );
          }
        } // for
      }

      // Expired entries are removed and the file rewritten right away; with no count line this
      // writes a count of zero.
      Arrange();
      Save();
    }
    catch( Exception )
    {
      // Any exception while reading discards every entry, so all banners show again.
      Clear();
    }
  }  // Load()

  #endregion
}
