using UnityEngine;

public class PhotoInfo
{
	public enum PHOTO_TYPE
	{
		PHOTO_SMALL,
		PHOTO_MIDDLE,
		PHOTO_BIG,
		PHOTO_HIGH_QUALITY,
	}

	static readonly string[] PHOTO_DIR = { "small", "middle", "big", "high" };

	// pixel size of an edited profile photo
	public static Vector2 PHOTO_STANDARD_SIZE = new Vector2(480f, 640f);

	// photos are kept by file name on the image server (where img_process.php uploads them)
	public static string GetPhotoURL(string strFile, PHOTO_TYPE type)
	{
		if (string.IsNullOrEmpty(strFile))
			return string.Empty;

		string strUpload = ServerInfo.GetPhotoUploadURL();
		return strUpload.Substring(0, strUpload.LastIndexOf("/")) + "/photo/" + PHOTO_DIR[(int)type] + "/" + strFile;
	}
}
