/// <summary>
/// データキャッシュ（DataCache）の暗号化（セーブと同じくCEncryptで暗号化する）
/// </summary>
public class ABEncrypt
{
	/// <summary>
	/// String→暗号化→Base64で変換してStringで返す.
	/// </summary>
	public static string EncryptString(string src_str)
	{
		return CEncrypt.EncryptString(src_str);
	}

	/// <summary>
	/// Base64でデコード→復号して文字列を返す.
	/// </summary>
	public static string DecryptString(string src_str)
	{
		return CEncrypt.DecryptString(src_str);
	}
}
