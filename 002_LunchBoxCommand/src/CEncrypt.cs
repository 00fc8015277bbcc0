/*
 * Symmetric encryption of byte arrays and strings, with the key and IV both derived from a
 * password, so the same password on both sides gives matching results. Encrypt and Decrypt each
 * build a new Rijndael instance and derive the key material the same way. The string variants wrap
 * them with UTF-16 (Encoding.Unicode) conversion and Base64. Exceptions thrown by the transform
 * are logged as warnings and turn into a null result.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class CEncrypt
{
    public const string CONTENTS_PASSWORD = "YOUR_CONTENTS_PASSWORD";
    private const string SALT_STRING = "暗号化用salt(8バイト以上)";

	/// -----------------------------------------------------------
	/// <summary>
	/// KeyとIVを生成.
	/// </summary>
	/// <param name="password">パスワード</param>
	/// <param name="keySize">Keyサイズ</param>
	/// <param name="key">Key</param>
	/// <param name="blockSize">ブロックサイズ</param>
	/// <param name="iv">IV</param>
    /// -----------------------------------------------------------
	private static void generateKeyFromPassword( string password, int keySize, out byte[] key, int blockSize, out byte[] iv )
	{
		// The salt is fixed, so a given password always yields the same key and IV; Encrypt and
		// Decrypt rely on that to match.
		byte[] saltValue = Encoding.UTF8.GetBytes( SALT_STRING );
		Rfc2898DeriveBytes rfc = new Rfc2898DeriveBytes( password, saltValue );
		rfc.IterationCount = 1000;
		// Sizes are given in bits, so dividing by 8 gives bytes: the default 256-bit key needs 32
		// bytes and the 128-bit block needs 16.
		key = rfc.GetBytes( keySize / 8 );
		// Read from the same derivation stream right after the key, so the IV is the next 16
		// bytes, not a copy of the key's first bytes.
		iv  = rfc.GetBytes( blockSize / 8 );
	}


	/// -----------------------------------------------------------
	/// <summary>
	/// データを暗号化.
	/// </summary>
	/// -----------------------------------------------------------
	public static byte[] Encrypt( byte[] src_bytes, string password = CONTENTS_PASSWORD )
	{
		if( src_bytes == null ) return null;

		RijndaelManaged rijndael = new RijndaelManaged();
		byte[] keySrc; byte[] iv;
		generateKeyFromPassword( password, rijndael.KeySize, out keySrc, rijndael.BlockSize, out iv );
		rijndael.Key = keySrc;
		rijndael.IV  = iv;

		// With default settings this is CBC mode with PKCS7 padding, so the output is rounded up
		// to whole 16-byte blocks; 20 bytes in gives 32 bytes out.
		ICryptoTransform encrypt = rijndael.CreateEncryptor();

		byte[] encrypted = null;
		try{
			encrypted = encrypt.TransformFinalBlock( src_bytes, 0, src_bytes.Length );
		} catch ( System.Exception e )
		{
			Debug.LogWarning( "CEncrypt/Encrypt/Exception=[" + e.ToString() + "]" );
		}

		encrypt.Dispose();

		if( encrypted == null ) return null;

		return encrypted;
	}

	/// -----------------------------------------------------------
	/// <summary>
	/// String→暗号化→Base64で変換してStringで返す.
	/// </summary>
	/// -----------------------------------------------------------
	public static string EncryptString( string src_str, string password = CONTENTS_PASSWORD )
	{
		byte[] src_bytes = null;
		try {
			// UTF-16 takes two bytes for most characters; DecryptString must decode with the same
			// encoding.
			src_bytes = System.Text.Encoding.Unicode.GetBytes( src_str );
		} catch( System.Exception e )
		{
			Debug.LogWarning( "CEncrypt/EncryptString/Exception=[" + e.ToString() + "]" );
			return null;
		}
		byte[] dst_bytes = Encrypt( src_bytes, password );
		
		// Base64 turns the binary cipher text into a string that can be stored or sent as text.
		return System.Convert.ToBase64String( dst_bytes );	
	}


	/// -----------------------------------------------------------
	/// <summary>
	/// データを復号.
	/// </summary>
	/// -----------------------------------------------------------
	public static byte[] Decrypt( byte[] src_bytes, string password = CONTENTS_PASSWORD )
	{
		if( src_bytes == null ) return null;

		RijndaelManaged rijndael = new RijndaelManaged();
		byte[] keySrc; byte[] iv;
		generateKeyFromPassword( password, rijndael.KeySize, out keySrc, rijndael.BlockSize, out iv );
		rijndael.Key = keySrc;
		rijndael.IV  = iv;

		ICryptoTransform decrypt = rijndael.CreateDecryptor();

		byte[] decrypted = null;
		try {
			// A wrong password or damaged data usually shows up here as a padding error, which is
			// logged and turns into null.
			decrypted = decrypt.TransformFinalBlock( src_bytes, 0, src_bytes.Length );
		} catch ( System.Exception e )
		{
			Debug.LogWarning( "CEncrypt/DecryptString/Exception=[" + e.ToString() + "] Line:141" );
		}
		
		decrypt.Dispose();
		
		if( decrypted == null ) return null;

		return decrypted;
	}
	
	/// -----------------------------------------------------------
	/// <summary>
	/// Base64でデコード→復号して文字列を返す.
	/// </summary>
	/// -----------------------------------------------------------
	public static string DecryptString( string src_str, string password = CONTENTS_PASSWORD )
	{
		byte[] src_bytes = null;
		try{
			// Input that is not valid Base64 returns null here, before any decryption is
			// attempted.
			src_bytes = System.Convert.FromBase64String( src_str );
		} catch ( System.Exception e )
		{
			Debug.LogWarning( "CEncrypt/DecryptString/Exception=[" + e.ToString() + "] Line:163" );
			return null;
		}
		byte[] dst_bytes = Decrypt( src_bytes, password );
		if( dst_bytes == null ) return null;
		// Must stay Encoding.Unicode to mirror EncryptString.
		return System.Text.Encoding.Unicode.GetString( dst_bytes );
	}
}
