/*
 * Encrypts and decrypts strings with AES-256 in CBC mode with PKCS7 padding, and carries the
 * ciphertext as uppercase hex text. One RijndaelManaged instance holds the settings and the
 * current key. AES2SetKey must run before AES2Encrypt or AES2Decrypt. The PL methods derive a key
 * from a site code and write it into that same instance, so that key stays in effect for later
 * plain calls. Failures are swallowed and return an empty string, or null from AES2Decrypt.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

class AES2
{
	private const int AES2_KEY_SIZE = 256;		// 키 사이즈 32바이트 256비트임.
	
	private const int AES2_BLOCK_SIZE = 128;	// AES 암호화 표준

	private Encoding Encording;			 		// 안드로이드와 동일하게 하기위해
	private RijndaelManaged rijndael;					// AES :: 이녀석이 C#의 암호화 핵심 클래스이다.

	public AES2 ()
	{
		Encording = Encoding.Default;

		rijndael = new RijndaelManaged();

		// CBC 모드, PKCS7 패딩
		rijndael.Mode = System.Security.Cryptography.CipherMode.CBC;
		rijndael.Padding = PaddingMode.PKCS7;
		rijndael.KeySize = AES2_KEY_SIZE;
		rijndael.BlockSize = AES2_BLOCK_SIZE;
		rijndael.IV = new byte[16];				// 고정 IV (0): 다른 인스턴스/기기에서도 복호화 가능
	}
	
	// 목적 : C#에서 AES2로 암호화가 가능하게 하려고
	// <param name="lstrKey">AES256 암호화에 필요한 키, 최소 길이 32(256비트), 키가 32바이트 보다 크거나 작으면 원하는 크기로 변환함.</param>
	public void AES2SetKey(string lstrKey)
	{
		// The key is cut to 32 characters and padded with '\0' to 32 characters. It is then
		// encoded, and if that gives more than 32 bytes, as multi-byte characters can, only the
		// first 32 are kept. A null key throws here.
		if (lstrKey.Length > 32)
		{
			lstrKey = lstrKey.Substring(0,32);
		}
		
		lstrKey = lstrKey.PadRight(32, '\0');         // 한글 포함 
		byte[] lbytKey = new byte[32];
		Array.Copy(Encording.GetBytes(lstrKey), lbytKey, 32);	// 바이트 기준 32바이트로 자름
		rijndael.Key   = lbytKey; // 안드로이드와 동일
	}
	
	// 목적 : C#의 문자열 암호화, Byte[]로 내보내면 DB인서트할 때 바이트가 0이면 문제가 생겨서 HEX로 바꿈.
	public string AES2Encrypt(string lstrData)
	{
		string lstrResult = string.Empty;
		byte[] lbytResult = null;
		ICryptoTransform lobjCryptoTransform = null;

		// Null is encrypted as empty text, which PKCS7 still pads to one 16-byte block, giving 32
		// hex characters.
		if (lstrData == null)
		{
			lstrData = string.Empty;
		}

		try
		{
			lbytResult = new byte[0];
			lobjCryptoTransform = rijndael.CreateEncryptor();

			byte[] lbyt = Encording.GetBytes(lstrData);
			lbytResult = lobjCryptoTransform.TransformFinalBlock(lbyt, 0, lbyt.Length);

			// Ciphertext is a whole number of 16-byte blocks: 20 bytes of plaintext become 32
			// bytes, or 64 hex characters.
			lstrResult = byte2Hex(lbytResult);
		}
		catch 
		{
			lstrResult = string.Empty;
		}
		finally	
		{
			if (lobjCryptoTransform != null)
				lobjCryptoTransform.Dispose();
		}
		return lstrResult;
	}

	// 목적 : C#의 문자열 말그대로 복호화
	public string AES2Decrypt(string lstrEncData)
	{
		string lstrResult = string.Empty;
		byte[] lbytResult = null;
		ICryptoTransform lobjCryptoTransform = null;
		
		try 
		{
			lbytResult = new byte[0];
			lobjCryptoTransform = rijndael.CreateDecryptor();

			byte[] lbyt = hex2Byte(lstrEncData);
			lbytResult = lobjCryptoTransform.TransformFinalBlock(lbyt, 0, lbyt.Length);
			
			lstrResult = Encording.GetString(lbytResult);
		} 
		catch
		{
			// Bad hex, a wrong key or bad padding all end up here.
			lstrResult = null;
		}
		finally	
		{
			if (lobjCryptoTransform != null)
				lobjCryptoTransform.Dispose();
		}
		
		return lstrResult;
	}

	// 사이트 코드별 동적 키를 넣어서 암호화한다.
	public string PLAES2Encrypt(string lstrData, string lstrSiteCode = "NOWGM", string lstrBaseKey = "")
	{
		string lstrResult = string.Empty;
		byte[] lbytResult = null;

		// Overwrites the key on the shared instance and does not restore it.
		rijndael.Key = PLAES2GetSiteCodePVKey(lstrSiteCode, lstrBaseKey);
		ICryptoTransform lobjCryptoTransform = null;
		
		if (lstrData == null)
		{
			lstrData = string.Empty;
		}
		
		try
		{
			lbytResult = new byte[0];
			lobjCryptoTransform = rijndael.CreateEncryptor();
			
			byte[] lbyt = Encording.GetBytes(lstrData);
			lbytResult = lobjCryptoTransform.TransformFinalBlock(lbyt, 0, lbyt.Length);
			
			lstrResult = byte2Hex(lbytResult);
		}
		catch 
		{
			lstrResult = string.Empty;
		}
		finally	
		{
			if (lobjCryptoTransform != null)
				lobjCryptoTransform.Dispose();
		}
		return lstrResult;
	}

	public string PLAES2Decrypt(string lstrEncData, string lstrSiteCode = "NOWGM", string lstrBaseKey = "")
	{
		string lstrResult = string.Empty;
		byte[] lbytResult = null;

		rijndael.Key = PLAES2GetSiteCodePVKey(lstrSiteCode, lstrBaseKey);
		ICryptoTransform lobjCryptoTransform = null;
		
		try 
		{
			lbytResult = new byte[0];
			lobjCryptoTransform = rijndael.CreateDecryptor();
			
			byte[] lbyt = hex2Byte(lstrEncData);
			lbytResult = lobjCryptoTransform.TransformFinalBlock(lbyt, 0, lbyt.Length);
			
			lstrResult = Encording.GetString(lbytResult);
		} 
		catch
		{
			lstrResult = string.Empty;
		}
		finally	
		{
			if (lobjCryptoTransform != null)
				lobjCryptoTransform.Dispose();
		}

		return lstrResult;
	}

	private byte[] hex2Byte(string hex)
	{
		// Each two characters make one byte, in either letter case. A trailing odd character is
		// ignored, and non-hex text throws, which the callers catch.
		byte[] bytes = new byte[hex.Length / 2];
		for (int i = 0; i < bytes.Length; i++)
		{
			bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
		}
		return bytes;
	}
	
	private string byte2Hex(byte[] bytes)
	{
		string lstrData = string.Empty;
		
		if (bytes != null)
		{
			for (int i = 0; i < bytes.Length; i++)
			{
				lstrData += (bytes[i]).ToString("X2");
			}
		}
		
		return lstrData;
	}

	// SiteCode 받아서 PV키를 리턴하는 함수
	private byte[] PLAES2GetSiteCodePVKey(string lstrSiteCode, string lstrBaseKey)
	{
		int lintIdx = 0;
		// Lowercasing makes the index ignore letter case. For "ab", bytes 97 and 98 give
		// 97*100+11+0 = 9711 and 98*100+12+1 = 9813. The sum is 19524, so the index is 524.
		lstrSiteCode = lstrSiteCode.ToLower();

		byte[] lbytIdx = Encording.GetBytes(lstrSiteCode);

		for(int i=0;i<lbytIdx.Length;i++)
		{
			lintIdx += lbytIdx[i]*100 + (i*i*i+11) + i;
		}
		lintIdx %= 1000;
		return PLAES2GetPVKey(lintIdx, lstrBaseKey);
	}

	// 인덱스를 받아서 PV키를 리턴하는 함수
	private byte[] PLAES2GetPVKey(int lintEncIdx, string lstrBaseKey)
	{
		byte[] lbytPVKey = new byte[32];
		
		// 키 자리표시자
		byte[] base_key1 = new byte[16]{0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00};
		byte[] base_key2 = new byte[16]{0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00};
		
		byte lbytKeyVal;
		
		// Only a base key of exactly 16 characters replaces base_key1, encoded as ASCII. Any other
		// length keeps the built-in bytes.
		if (lstrBaseKey.Length.Equals(16))
		{
			System.Text.ASCIIEncoding lobjAsciiEncoding = new System.Text.ASCIIEncoding();
			base_key1 = lobjAsciiEncoding.GetBytes(lstrBaseKey);
		}
		
		for(int i=0;i<32;i++)
		{
			if (i < 16)
			{
				lbytPVKey[i] = base_key2[i];
			}
			else
			{
				// Key bytes 0 to 15 are copied from base_key2. Bytes 16 to 31 are each base_key1
				// byte times (index+1), keeping the low 8 bits, so index 524 multiplies by 525.
				lbytKeyVal = (byte)(base_key1[i-16] * (lintEncIdx+1));
				lbytPVKey[i] = lbytKeyVal.Equals(null)?(byte)0x50:lbytKeyVal;				
			}
		}
		
		return lbytPVKey;
	}
}
