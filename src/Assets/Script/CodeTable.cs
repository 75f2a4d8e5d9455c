/*
 * Loads lookup tables that map an integer code to a text description, one table per CODE_TYPE,
 * from tab-separated text resources. The constructor runs Init, which calls one loader per type;
 * each loader replaces only its own slot of the CODE array, so the calls may run in any order and
 * Init may be rerun to reload. Most loaders then sort their list by code through CodeSort, while
 * the ETC, gender and height lists keep file order. Callers read a whole list with GetCodeTable or
 * one description with GetDesc.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


// 코드 정보
public class Code
{
  /// <summary>
  /// Leaves m_code at 0 and m_desc null until Set is called.
  /// </summary>
  public Code()
  {
  }

  /// <summary>
  /// Delegates to Set so both construction paths fill the same two fields.
  /// </summary>
  public Code( int code, string desc )
  {
    Set( code, desc );
  }

  public void Set(int code, string desc)
  {
    m_code = code;
    m_desc = desc;
  }

  /// <summary>
  /// m_code is the key that CodeSort orders by and GetDesc matches on; m_desc is what GetDesc
  /// returns unchanged.
  /// </summary>
  public int m_code;
  public string m_desc;
}


// 코드표 관련
public class CodeTable
{
  #region VARIABLES

  /// <summary>
  /// One list per CODE_TYPE, indexed by the enum value; the array has MAX_CODE_TYPE (15) slots,
  /// each null until its loader runs.
  /// </summary>
  private List<Code>[] CODE = new List<Code>[(int)CODE_TYPE.MAX_CODE_TYPE];

  /// <summary>
  /// Values must stay contiguous from 0 because they index CODE directly; a new type goes before
  /// MAX_CODE_TYPE and needs a loader called from Init, or its slot stays null, GetCodeTable
  /// returns null and GetDesc throws.
  /// </summary>
  public enum CODE_TYPE 
  {
    CODE_TYPE_BLOOD       = 0,  // 혈액형
    CODE_TYPE_RELIGION    = 1,  // 종교
    CODE_TYPE_ATTAINMENT  = 2,  // 학력
    CODE_TYPE_JOB         = 3,  // 직업
    CODE_TYPE_KEYWORD     = 4,  // 키워드
    CODE_TYPE_HEIGHT      = 5,  // 키
    CODE_TYPE_FAVORITE    = 6,  // 좋아하는 것
    CODE_TYPE_IDEAL       = 7,  // 이상형
    CODE_TYPE_PROUD       = 8,  // 자부심
    CODE_TYPE_GENDER      = 9,  // 성별
    CODE_TYPE_AGE_RANGE   = 10, // 나이대

    CODE_TYPE_AGE_RANGE_MINOR   = 11, // 미성년 나이대

    CODE_TYPE_AREA        = 12, // 지역
    CODE_TYPE_QNA         = 13, // QnA 질문
    CODE_TYPE_ETC         = 14, // 기타
    MAX_CODE_TYPE
  }

  // ETC CODE =================================================
  public const int ETC_CODE_FORENOON    = 10;  // 10: 오전
  /// <summary>
  /// Nothing in this class reads these constants; GetDesc with CODE_TYPE_ETC finds a description
  /// for one only if the ETC data file holds the same code.
  /// </summary>
  public const int ETC_CODE_AFTERNOON   = 11;  // 11: 오후

  public const int ETC_CODE_DAY         = 20;  // 20: 일
  public const int ETC_CODE_HOUR        = 21;  // 21: 시간
  public const int ETC_CODE_MIN         = 22;  // 22: 분
  public const int ETC_CODE_SEC         = 23;  // 23: 초

  public const int ETC_CODE_TEXT_REMAIN = 24;  // 24: '-' text

  public const int ETC_CODE_AGE_MAN     = 1;   // 1:  N세
  public const int ETC_CODE_AGE_COUNT   = 2;   // 2:  N명
  public const int ETC_CODE_USER_COUNT  = 3;   // 3:  N
  public const int ETC_CODE_WEEKDAY_MON = 100; // 월
  public const int ETC_CODE_WEEKDAY_TUE = 101; // 화
  public const int ETC_CODE_WEEKDAY_WED = 102; // 수
  public const int ETC_CODE_WEEKDAY_THURS = 103; // 목
  public const int ETC_CODE_WEEKDAY_FRI = 104; // 금
  public const int ETC_CODE_WEEKDAY_SAT = 105; // 토
  public const int ETC_CODE_WEEKDAY_SUN = 106; // 일

  public const int ETC_CODE_REVIEW_TITLE = 200;  // 이벤트 댓글 상단제목
  public const int ETC_CODE_REVIEW_CONTENT = 201;  // 이벤트 댓글 상단내용
  public const int ETC_CODE_REVIEW_SUCCESS = 202;  // 이벤트 댓글 작성성공

  public const int ETC_CODE_PROFILE_NAME = 1000;
  public const int ETC_CODE_PROFILE_GENDER = 1001;
  public const int ETC_CODE_PROFILE_AGE = 1002;
  public const int ETC_CODE_PROFILE_REGION = 1003;
  public const int ETC_CODE_PROFILE_BASIC_INFO = 1004;

  /// <summary>
  /// A single comparer with no state, shared by every loader that sorts.
  /// </summary>
  readonly CodeSort m_sort = new CodeSort();

  #endregion

  #region PRIVATE_METHODS 

  // Context: 생성자
  public CodeTable()
  {
    Init();
  }

  // Context: 코드 데이터들을 로딩한다.
  public void Init()
  {
    // Fifteen loaders, one for each CODE_TYPE below MAX_CODE_TYPE, so every slot is filled on
    // return; a missing resource throws here and leaves the slots of later loaders unset.
    SetBloodCode();
    SetReligionCode();
    SetAttainmentCode();
    SetJobCode();
    SetKeywordCode();
    SetHeightCode();
    SetGenderCode();
    SetAreaCode();
    SetAgeRangeCode();
    SetMinorAgeRangeCode();

    SetQnACode();
    SetETCCode();

    SetFavoriteCode();
    SetIdealCode();
    SetProudCode();
  }

  /// <summary>
  /// Records are split on '\n' only, so a '\r' from CRLF line endings stays at the end of the
  /// description field.
  /// </summary>
  private static string[] SPLITTER_0 = new string[] { "\n" };
  private static string[] SPLITTER_1 = new string[] { "\t" };

  // Context: ETC 양식의 코드 데이터를 로딩한다.
  public void SetETCCode()
  {
    // Replacing the list first makes a rerun start empty instead of appending duplicates.
    CODE[(int)CODE_TYPE.CODE_TYPE_ETC] = new List<Code>();

    string file_name = "Data/ETC_CODE";

    // Resources.Load takes the path without extension and returns null when no asset is found, and
    // the as cast gives null for a non-text asset; reading text then throws
    // NullReferenceException.
    TextAsset asset = Resources.Load(file_name) as TextAsset;

    string tmp = asset.text;
    // StringSplitOptions.None keeps empty pieces, which is what lets an empty line end the loop
    // below.
    string[] code_strs = tmp.Split(SPLITTER_0, StringSplitOptions.None);

    int code_count = code_strs.Length;

    for( int index=0; index<code_count; index++ )
    {
      // Loading stops at the first line without exactly two tab fields, such as the empty last
      // piece after a final newline, and later lines are never read even if well formed; for
      // example, a resource of 5, a tab, A and a newline yields one Code (5, A).
      string[] code_str =  code_strs[index].Split(SPLITTER_1, StringSplitOptions.None);

      // 마지막이 끝
      if( code_str.Length != 2 )
        break;

      // The ETC list is left in file order; unlike most tables it is not sorted.
      CODE[(int)CODE_TYPE.CODE_TYPE_ETC].Add( new Code( Tools.GetIntVal( code_str[0], 0), code_str[1] ) );
    }
  }

  // Context: QnA 양식 코드 데이터를 로딩한다.
  public void SetQnACode()
  {
    // Same format and stop rule as SetETCCode, but the list is sorted by code afterwards.
    CODE[(int)CODE_TYPE.CODE_TYPE_QNA] = new List<Code>();

    string file_name = "Data/QNA_CODE";

    TextAsset asset = Resources.Load(file_name) as TextAsset;

    string tmp = asset.text;
    string[] code_strs = tmp.Split(SPLITTER_0, StringSplitOptions.None);

    int code_count = code_strs.Length;

    for( int index=0; index<code_count; index++ )
    {
      string[] code_str =  code_strs[index].Split(SPLITTER_1, StringSplitOptions.None);

      // 마지막이 끝
      if( code_str.Length != 2 )
        break;

      CODE[(int)CODE_TYPE.CODE_TYPE_QNA].Add( new Code( Tools.GetIntVal( code_str[0], 0), code_str[1] ) );
    }

    // List.Sort is not stable, so two lines with the same code may swap places, and GetDesc
    // returns whichever ends up first.
    CODE[(int)CODE_TYPE.CODE_TYPE_QNA].Sort(m_sort);
  }

  // Context: 혈액형 코드 데이터를 로딩한다.
  public void SetBloodCode()
  {
    CODE[(int)CODE_TYPE.CODE_TYPE_BLOOD] = new List<Code>();

    string file_name = "Data/PROFILE_CODE_BLOOD";

    TextAsset asset = Resources.Load(file_name) as TextAsset;

    string tmp = asset.text;
    string[] code_strs = tmp.Split(SPLITTER_0, StringSplitOptions.None);

    int code_count = code_strs.Length;

    for( int index=0; index<code_count; index++ )
    {
      string[] code_str =  code_strs[index].Split(SPLITTER_1, StringSplitOptions.None);

      // 마지막이 끝
      if( code_str.Length != 2 )
        break;

      CODE[(int)CODE_TYPE.CODE_TYPE_BLOOD].Add( new Code( Tools.GetIntVal( code_str[0], 0), code_str[1] ) );
    }

    CODE[(int)CODE_TYPE.CODE_TYPE_BLOOD].Sort(m_sort);
  }

  // Context: 종교 코드 데이터를 로딩한다.
  public void SetReligionCode()
  {
    CODE[(int)CODE_TYPE.CODE_TYPE_RELIGION] = new List<Code>();

    string file_name = "Data/PROFILE_CODE_RELIGION";

    TextAsset asset = Resources.Load(file_name) as TextAsset;

    string tmp = asset.text;
    string[] code_strs = tmp.Split(SPLITTER_0, StringSplitOptions.None);

    int code_count = code_strs.Length;

    for( int index=0; index<code_count; index++ )
    {
      string[] code_str =  code_strs[index].Split(SPLITTER_1, StringSplitOptions.None);

      // 마지막이 끝
      if( code_str.Length != 2 )
        break;

      CODE[(int)CODE_TYPE.CODE_TYPE_RELIGION].Add( new Code( Tools.GetIntVal( code_str[0], 0), code_str[1] ) );
    }

    CODE[(int)CODE_TYPE.CODE_TYPE_RELIGION].Sort(m_sort);
  }

  // Context: 직업 코드 데이터를 로딩한다.
  public void SetJobCode()
  {
    CODE[(int)CODE_TYPE.CODE_TYPE_JOB] = new List<Code>();

    string file_name = "Data/PROFILE_CODE_JOB";

    TextAsset asset = Resources.Load(file_name) as TextAsset;

    string tmp = asset.text;
    string[] code_strs = tmp.Split(SPLITTER_0, StringSplitOptions.None);

    int code_count = code_strs.Length;

    for( int index=0; index<code_count; index++ )
    {
      string[] code_str =  code_strs[index].Split(SPLITTER_1, StringSplitOptions.None);

      // 마지막이 끝
      if( code_str.Length != 2 )
        break;

      CODE[(int)CODE_TYPE.CODE_TYPE_JOB].Add( new Code( Tools.GetIntVal( code_str[0], 0), code_str[1] ) );
    }

    CODE[(int)CODE_TYPE.CODE_TYPE_JOB].Sort(m_sort);
  }

  // Context: 학력 코드 데이터를 로딩한다.
  public void SetAttainmentCode()
  {
    CODE[(int)CODE_TYPE.CODE_TYPE_ATTAINMENT] = new List<Code>();

    string file_name = "Data/PROFILE_CODE_ATTAINMENT";

    TextAsset asset = Resources.Load(file_name) as TextAsset;

    string tmp = asset.text;
    string[] code_strs = tmp.Split(SPLITTER_0, StringSplitOptions.None);

    int code_count = code_strs.Length;

    for( int index=0; index<code_count; index++ )
    {
      string[] code_str =  code_strs[index].Split(SPLITTER_1, StringSplitOptions.None);

      // 마지막이 끝
      if( code_str.Length != 2 )
        break;

      CODE[(int)CODE_TYPE.CODE_TYPE_ATTAINMENT].Add( new Code( Tools.GetIntVal( code_str[0], 0), code_str[1] ) );
    }

    CODE[(int)CODE_TYPE.CODE_TYPE_ATTAINMENT].Sort(m_sort);
  }

  // Context: 좋아하는 것 코드 데이터를 로딩한다.
  public void SetFavoriteCode()
  {
    CODE[(int)CODE_TYPE.CODE_TYPE_FAVORITE] = new List<Code>();

    string file_name = "Data/PROFILE_CODE_FAVORITE";

    TextAsset asset = Resources.Load(file_name) as TextAsset;

    string tmp = asset.text;
    string[] code_strs = tmp.Split(SPLITTER_0, StringSplitOptions.None);

    int code_count = code_strs.Length;

    for( int index=0; index<code_count; index++ )
    {
      string[] code_str =  code_strs[index].Split(SPLITTER_1, StringSplitOptions.None);

      // 마지막이 끝
      if( code_str.Length != 2 )
        break;

      CODE[(int)CODE_TYPE.CODE_TYPE_FAVORITE].Add( new Code( Tools.GetIntVal( code_str[0], 0), code_str[1] ) );
    }

    CODE[(int)CODE_TYPE.CODE_TYPE_FAVORITE].Sort(m_sort);
  }

  // Context: 이상형 코드 데이터를 로딩한다.
  public void SetIdealCode()
  {
    CODE[(int)CODE_TYPE.CODE_TYPE_IDEAL] = new List<Code>();

    string file_name = "Data/PROFILE_CODE_IDEAL";

    TextAsset asset = Resources.Load(file_name) as TextAsset;

    string tmp = asset.text;
    string[] code_strs = tmp.Split(SPLITTER_0, StringSplitOptions.None);

    int code_count = code_strs.Length;

    for( int index=0; index<code_count; index++ )
    {
      string[] code_str =  code_strs[index].Split(SPLITTER_1, StringSplitOptions.None);

      // 마지막이 끝
      if( code_str.Length != 2 )
        break;

      CODE[(int)CODE_TYPE.CODE_TYPE_IDEAL].Add( new Code( Tools.GetIntVal( code_str[0], 0), code_str[1] ) );
    }

    CODE[(int)CODE_TYPE.CODE_TYPE_IDEAL].Sort(m_sort);
  }

  // Context: 자부심 코드 데이터를 로딩한다.
  public void SetProudCode()
  {
    CODE[(int)CODE_TYPE.CODE_TYPE_PROUD] = new List<Code>();

    string file_name = "Data/PROFILE_CODE_PROUD";

    TextAsset asset = Resources.Load(file_name) as TextAsset;

    string tmp = asset.text;
    string[] code_strs = tmp.Split(SPLITTER_0, StringSplitOptions.None);

    int code_count = code_strs.Length;

    for( int index=0; index<code_count; index++ )
    {
      string[] code_str =  code_strs[index].Split(SPLITTER_1, StringSplitOptions.None);

      // 마지막이 끝
      if( code_str.Length != 2 )
        break;

      CODE[(int)CODE_TYPE.CODE_TYPE_PROUD].Add( new Code( Tools.GetIntVal( code_str[0], 0), code_str[1] ) );
    }

    CODE[(int)CODE_TYPE.CODE_TYPE_PROUD].Sort(m_sort);
  }

  // Context: 나이대 코드 데이터를 로딩한다.
  public void SetAgeRangeCode()
  {
    // Age range codes are sorted, so a caller listing them gets ascending code order whatever the
    // line order in the file.
    CODE[(int)CODE_TYPE.CODE_TYPE_AGE_RANGE] = new List<Code>();

    string file_name = "Data/AGE_RANGE_CODE";

    TextAsset asset = Resources.Load(file_name) as TextAsset;

    string tmp = asset.text;
    string[] code_strs = tmp.Split(SPLITTER_0, StringSplitOptions.None);

    int code_count = code_strs.Length;

    for( int index=0; index<code_count; index++ )
    {
      string[] code_str =  code_strs[index].Split(SPLITTER_1, StringSplitOptions.None);

      // 마지막이 끝
      if( code_str.Length != 2 )
        break;

      CODE[(int)CODE_TYPE.CODE_TYPE_AGE_RANGE].Add( new Code( Tools.GetIntVal( code_str[0], 0), code_str[1] ) );
    }

    CODE[(int)CODE_TYPE.CODE_TYPE_AGE_RANGE].Sort(m_sort);
  }

/// <summary>
/// Fills the separate CODE_TYPE_AGE_RANGE_MINOR slot from its own resource and leaves the
/// CODE_TYPE_AGE_RANGE list untouched.
/// </summary>
public void SetMinorAgeRangeCode()
  {
    CODE[(int)CODE_TYPE.CODE_TYPE_AGE_RANGE_MINOR] = new List<Code>();

    string file_name = "Data/AGE_RANGE_CODE_MINOR";

    TextAsset asset = Resources.Load(file_name) as TextAsset;

    string tmp = asset.text;
    string[] code_strs = tmp.Split(SPLITTER_0, StringSplitOptions.None);

    int code_count = code_strs.Length;

    for( int index=0; index<code_count; index++ )
    {
      string[] code_str =  code_strs[index].Split(SPLITTER_1, StringSplitOptions.None);

      // 마지막이 끝
      if( code_str.Length != 2 )
        break;

      CODE[(int)CODE_TYPE.CODE_TYPE_AGE_RANGE_MINOR].Add( new Code( Tools.GetIntVal( code_str[0], 0), code_str[1] ) );
    }

    CODE[(int)CODE_TYPE.CODE_TYPE_AGE_RANGE_MINOR].Sort(m_sort);
  }

  // Context: 지역 코드 데이터를 로딩한다.
  public void SetAreaCode()
  {
    CODE[(int)CODE_TYPE.CODE_TYPE_AREA] = new List<Code>();

    string file_name = "Data/AREA_CODE";

    TextAsset asset = Resources.Load(file_name) as TextAsset;

    string tmp = asset.text;
    string[] code_strs = tmp.Split(SPLITTER_0, StringSplitOptions.None);

    int code_count = code_strs.Length;

    for( int index=0; index<code_count; index++ )
    {
      string[] code_str =  code_strs[index].Split(SPLITTER_1, StringSplitOptions.None);

      // 마지막이 끝
      if( code_str.Length != 2 )
        break;

      CODE[(int)CODE_TYPE.CODE_TYPE_AREA].Add( new Code( Tools.GetIntVal( code_str[0], 0), code_str[1] ) );
    }

    CODE[(int)CODE_TYPE.CODE_TYPE_AREA].Sort(m_sort);
  }


  // Context: 신체 키워드 코드 데이터를 로딩한다.
  public void SetKeywordCode()
  {
    CODE[(int)CODE_TYPE.CODE_TYPE_KEYWORD] = new List<Code>();

    string file_name = "Data/KEYWORD_CODE";

    TextAsset asset = Resources.Load(file_name) as TextAsset;

    string tmp = asset.text;
    string[] code_strs = tmp.Split(SPLITTER_0, StringSplitOptions.None);

    int code_count = code_strs.Length;

    for( int index=0; index<code_count; index++ )
    {
      string[] code_str =  code_strs[index].Split(SPLITTER_1, StringSplitOptions.None);

      // 마지막이 끝
      if( code_str.Length != 2 )
        break;

      CODE[(int)CODE_TYPE.CODE_TYPE_KEYWORD].Add( new Code( Tools.GetIntVal( code_str[0], 0), code_str[1] ) );
    }

    CODE[(int)CODE_TYPE.CODE_TYPE_KEYWORD].Sort(m_sort);
  }

  // Context: 성별 코드 데이터를 로딩한다.
  public void SetGenderCode()
  {
    // The gender list is not sorted and keeps the order of lines in its resource, so reordering
    // that file changes the order GetCodeTable returns.
    CODE[(int)CODE_TYPE.CODE_TYPE_GENDER] = new List<Code>();

    string file_name = "Data/GENDER_CODE";

    TextAsset asset = Resources.Load(file_name) as TextAsset;

    string tmp = asset.text;
    string[] code_strs = tmp.Split(SPLITTER_0, StringSplitOptions.None);

    int code_count = code_strs.Length;

    for( int index=0; index<code_count; index++ )
    {
      string[] code_str =  code_strs[index].Split(SPLITTER_1, StringSplitOptions.None);

      // 마지막이 끝
      if( code_str.Length != 2 )
        break;

      CODE[(int)CODE_TYPE.CODE_TYPE_GENDER].Add( new Code( Tools.GetIntVal( code_str[0], 0), code_str[1] ) );
    }
  }


  // Context: 신체 Height 코드 데이터를 로딩한다.
  public void SetHeightCode()
  {
    // Like the gender list, the height list is left unsorted and follows file order.
    CODE[(int)CODE_TYPE.CODE_TYPE_HEIGHT] = new List<Code>();

    string file_name = "Data/PROFILE_CODE_HEIGHT";

    TextAsset asset = Resources.Load(file_name) as TextAsset;

    string tmp = asset.text;
    string[] code_strs = tmp.Split(SPLITTER_0, StringSplitOptions.None);

    int code_count = code_strs.Length;

    for( int index=0; index<code_count; index++ )
    {
      string[] code_str =  code_strs[index].Split(SPLITTER_1, StringSplitOptions.None);

      // 마지막이 끝
      if( code_str.Length != 2 )
        break;

      CODE[(int)CODE_TYPE.CODE_TYPE_HEIGHT].Add( new Code( Tools.GetIntVal( code_str[0], 0), code_str[1] ) );
    }
  }

  // Context: 코드 데이터 리스트를 가져온다.
  public List<Code> GetCodeTable( CODE_TYPE type )
  {
    // Returns the stored list itself, not a copy, so a caller that adds, removes or sorts items
    // changes what later GetDesc calls see; passing MAX_CODE_TYPE indexes past the array and
    // throws.
    return CODE[(int)type];
  }

  // Context: 코드에 적당한 설명 글 찾기
  // return: 적당한 설명
  public string GetDesc( CODE_TYPE type, int code )
  {
    // Linear search where the first match wins; with (1, A) and (2, B) loaded, GetDesc(type, 2)
    // returns B and GetDesc(type, 9) falls through to an empty string.
    List<Code> codeList = CODE[(int)type];

    for( int index=0; index<codeList.Count; index++ )
    {
      if( codeList[index].m_code == code )
      {
        return codeList[index].m_desc;
      }
    }

    return string.Empty;
  }

  #endregion
}


/// <summary>
/// Orders codes ascending for List.Sort using the sign of a minus b; for example, codes 3 and 7
/// give -4, so 3 sorts before 7, and equal codes give 0.
/// </summary>
public class CodeSort : IComparer<Code> 
{
  public int Compare( Code a, Code b )
  {
    return a.m_code - b.m_code;
  }
}
