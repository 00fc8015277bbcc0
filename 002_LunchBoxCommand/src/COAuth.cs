/*
 * Builds a request signature. The input string is URL-encoded in a fixed way and signed with
 * HMAC-SHA256 under a key made from a static key plus an optional GUID, and the hex digest is then
 * URL-encoded again. These encoding steps decide the exact bytes that are signed, so any side that
 * checks the signature must apply the same ones.
 */
using System;

using System.Text;
using System.Security.Cryptography;

public class COAuth
{
	
	//-------------------------------------------------------------------------------------
	// 認証ハッシュ用のキー.
	//-------------------------------------------------------------------------------------
	public static string mHashHmacEncodeKey = "YOUR_HMAC_ENCODE_KEY";

	//-------------------------------------------------------------------------------------
	// [dataToSign]を[keyBody](UTF-8)でHMAC256して得たハッシュを返します。
	//-------------------------------------------------------------------------------------
	private static string signWithHMAC256( byte[] dataToSign, byte[] keyBody  )
	{
		HMACSHA256 hmac = new HMACSHA256( keyBody );
		byte[] hashBytes = hmac.ComputeHash( dataToSign );
		string signture = string.Empty;
		foreach ( byte hashByte in hashBytes )
		{
			// Each byte becomes two lowercase hex digits, giving a 64-character string for the
			// 32-byte digest.
			signture += string.Format( "{0,0:x2}", hashByte );
		}
		return signture;
	}

	//-------------------------------------------------------------------------------------
	// URLエンコード.
	//-------------------------------------------------------------------------------------
	private static string urlEncode( string str, Encoding enc )
	{
		StringBuilder result = new StringBuilder();
		foreach ( byte b in enc.GetBytes( str ) )
		{
			// A space becomes '+', ASCII letters and digits pass through, and every other byte,
			// including each byte of a multi-byte UTF-8 character, becomes %XX in uppercase hex.
			if ( b == 0x20 )
			{
				result.Append( '+' );
			} else if ( ( 0x30 <= b && b <= 0x39 ) ||
						( 0x41 <= b && b <= 0x5a ) ||
						( 0x61 <= b && b <= 0x7a ) )
			{
				result.Append( (char)b );
			} else
			{
				result.Append( '%' + b.ToString( "X2" ) );
			}
		}
		return result.ToString();
	}
	
	//-------------------------------------------------------------------------------------
	// 認証ハッシュの作成.
	//-------------------------------------------------------------------------------------
	public static string CreateHashCode( string str, string guid = null )
	{
		// URLエンコードしているのは、PHP側の時にゴチャゴチャになって合わないので一時的に修正してしまう.
		string url_encode = urlEncode( str.Replace( "?", string.Empty ), Encoding.UTF8 );
		// Hyphen, underscore and dot are put back after encoding, so they are signed as literal
		// characters; for example 'a-b c?' becomes 'a-b+c', since every '?' was removed first.
		url_encode = url_encode.Replace( "%2D", "-" );
		url_encode = url_encode.Replace( "%5F", "_" );
		url_encode = url_encode.Replace( "%2E", "." );

		// GUID も加算してエンコード.
		string code = mHashHmacEncodeKey;
		// The GUID is appended to the key, not to the data, so the same string signed for
		// different GUIDs gives different signatures.
		if ( !string.IsNullOrEmpty( guid ) ) code += guid;

		// 暗号化キーをURLエンコード(使用禁止コード対策).
		string pass_urlEncode = urlEncode( code, Encoding.UTF8 );
		
		// HMAC256の暗号化.
		byte[] data = Encoding.UTF8.GetBytes( url_encode );
		byte[] keyb = Encoding.UTF8.GetBytes( pass_urlEncode );
		// The key is URL-encoded too, so the HMAC uses its encoded form rather than its raw text.
		string signture = signWithHMAC256( data, keyb );
		
		// 暗号キーのURLエンコード文字と、実際の文字が重複している場合があるのでURLエンコードを行う.
		// ※注:HMACの暗号化を行った後も必要.
		signture = urlEncode( signture, Encoding.UTF8 );
		
		return signture;
	}
}
