/*
 * Shared helpers for the server classes: extracting the result and error text from a JSON reply,
 * canned reply strings, and the release step for finished requests. Each helper deserializes the
 * reply with MiniJSON on its own. It treats a null or empty string, a reply that is not a JSON
 * object, or a missing key as the failing case.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// サーバー通信の共通部分。
/// </summary>
public class BaseServer{

	public const string SUCCESS				= "SUCCESS";
	public const string FAILED				= "FAILED";
	public const string DATA_ERROR			= "DATA_ERROR";
	public const string MAINTAINCE			= "IN_MAINTAINCE";

	/// <summary>
	/// Canned replies holding only a result field, for code that must give on_finished a reply it
	/// built itself, as CollaboServer does with DATA_ERROR.
	/// </summary>
	public const string RES_STR_DEFAULT_SUCCESS	 	= "{\"result\":\"SUCCESS\"}";
	public const string RES_STR_DEFAULT_FAILED 		= "{\"result\":\"FAILED\"}";
	public const string RES_STR_DEFAULT_DATA_ERROR 	= "{\"result\":\"DATA_ERROR\"}";


	/// <summary>
	/// Receives the raw reply text, not a parsed result.
	/// </summary>
	public delegate void OnFinished(string res_str );
    private const string NAME_RESULT = "result";

    private const string NAME_ERROR_TITLE = "error_title";
    private const string NAME_ERROR_TEXT = "error_message";

    /// <summary>
    /// Returns the result field as text, so {"result":"DATA_ERROR"} gives "DATA_ERROR". No reply, a
    /// non-object such as a JSON array, or a missing result key gives FAILED.
    /// </summary>
    public static string GetResult(string res_str)
    {
        if( string.IsNullOrEmpty(res_str) )
	    {
		    return FAILED;
	    }

        IDictionary des_dict = MiniJSON.Json.Deserialize(res_str) as IDictionary;

        if( null == des_dict || des_dict[NAME_RESULT] == null )
        {
            return FAILED;
        }

        return des_dict[NAME_RESULT].ToString();
    }
	
	/// <summary>
	/// True only when result is exactly "SUCCESS". The string comparison is ordinal, so "success"
	/// or a missing result gives false.
	/// </summary>
	public static bool IsSuccess( string res_str )
	{
        if (string.IsNullOrEmpty(res_str))
		{
			return false;
		}
        
        IDictionary des_dict = MiniJSON.Json.Deserialize( res_str ) as IDictionary;

        if (null == des_dict || des_dict[NAME_RESULT] == null || des_dict[NAME_RESULT].ToString() != SUCCESS)
        {
            return false;
        }

		return true;
	}

	/// <summary>
	/// Runs the same checks as IsSuccess, but against IN_MAINTAINCE.
	/// </summary>
	public static bool IsMaintenance( string res_str )
	{
        if (string.IsNullOrEmpty(res_str))
        {
            return false;
        }

        IDictionary des_dict = MiniJSON.Json.Deserialize(res_str) as IDictionary;

        if (null == des_dict || des_dict[NAME_RESULT] == null || des_dict[NAME_RESULT].ToString() != MAINTAINCE )
        {
            return false;
        }

        return true;
    }



	/// <summary>
	/// Jsonからエラータイトルを抜き出し文字列で返す。
	/// </summary>
	public static string GetErrorTitle(string res_str)
	{
        // Returns an empty string, not null, when there is no reply or no error_title. Otherwise
        // the value is URL-unescaped, and each literal backslash-n pair becomes a real line break.
        string title_str = string.Empty;
		if( string.IsNullOrEmpty(res_str) )
		{
			return title_str;
		}

        IDictionary des_dict = MiniJSON.Json.Deserialize(res_str) as IDictionary;
        if (null == des_dict || des_dict[NAME_ERROR_TITLE] == null)
        {
            return title_str;
        }

        return WWW.UnEscapeURL(des_dict[NAME_ERROR_TITLE].ToString()).Replace("\\n", "\n");
	}

    /// <summary>
    /// Works like GetErrorTitle but reads error_message.
    /// </summary>
    public static string GetErrorText(string res_str)
    {
        string body_str = string.Empty;
        if (string.IsNullOrEmpty(res_str))
        {
            return body_str;
        }

        IDictionary des_dict = MiniJSON.Json.Deserialize(res_str) as IDictionary;
        if (null == des_dict || des_dict[NAME_ERROR_TEXT] == null)
        {
            return body_str;
        }

        return WWW.UnEscapeURL(des_dict[NAME_ERROR_TEXT].ToString()).Replace("\\n", "\n");
    }

	/// <summary>
	/// Kills the request gid once its callback has run, and clears the class's handle only while
	/// it still holds gid, so a request started meanwhile keeps its own handle.
	/// </summary>
	protected static void ReleaseRequest(ref uint handle, uint gid)
	{
		CWww.Kill(gid);
		if (handle == gid) { handle = 0; }
	}
}
