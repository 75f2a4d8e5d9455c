public class ValidChecker{

	public const int ID_LEN_MIN					=  6;
	public const int ID_LEN_MAX					= 40;
	
	public const int PWD_LEN_MIN				=  6;
	public const int PWD_LEN_MAX				= 40;



	// ID 가유효한지 체크
	public static bool CheckID( string strID )
	{
		// 문자 갯수
		if( strID.Length < ID_LEN_MIN )	return false;
		// A null ID throws on .Length here instead of returning false.
		if( strID.Length > ID_LEN_MAX )	return false;
		
		int iAt		= strID.IndexOf( "@" );
		int iDot	= strID.LastIndexOf( "." );
		
		// 형식에 맞지 않는 id
		if( iAt < 0 )			return false;
		if( iDot < 0 )			return false;
		if( iAt > iDot )		return false;
		return true;
	}

	// 패스워드 유효한지 체크
	public static bool CheckPwd( string strPwd )
	{
		if( strPwd.Length < PWD_LEN_MIN )	return false;
		if( strPwd.Length > PWD_LEN_MAX )	return false;
		return true;
	}
	
	// ID유효 범위 텍스트 가져오기
	public static string GetIDText()
	{
		// For example "6 ~ 40", for showing the allowed length range.
		return "" + ID_LEN_MIN + " ~ " + ID_LEN_MAX;
	}
	
	// 패스워드 유효 범위 텍스트 가져오기
	public static string GetPWDText()
	{
		return "" + PWD_LEN_MIN + " ~ " + PWD_LEN_MAX;
	}

}
