/*
 * Round-trips strings through GZip and Base64 with Ionic.Zlib; DecompressString returns null on
 * bad Base64 or GZip data instead of throwing.
 */
using System;
using Ionic.Zlib;

/// <summary>
/// 文字列のGZip圧縮・解凍。圧縮結果はBase64文字列。DotNetZipに渡す。
/// </summary>
public class DotNetZipHelper
{
	/// <summary>
	/// 文字列を圧縮してBase64文字列で返す。
	/// </summary>
	public static string CompressString( string str )
	{
		return Convert.ToBase64String( GZipStream.CompressString( str ) );
	}

	/// <summary>
	/// CompressStringの結果を元の文字列に戻す。解凍できないときはnull。
	/// </summary>
	public static string DecompressString( string compressed )
	{
		try
		{
			return GZipStream.UncompressString( Convert.FromBase64String( compressed ) );
		}
		catch ( Exception )
		{
			return null;
		}
	}
}
