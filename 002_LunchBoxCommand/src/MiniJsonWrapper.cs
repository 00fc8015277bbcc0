/*
 * Converts between JSON and objects with Newtonsoft.Json; deserializing replaces collections and
 * objects set in constructors instead of adding to them.
 */
using Newtonsoft.Json;

/// <summary>
/// JSON文字列とクラス（publicフィールド）の相互変換。Newtonsoft.Jsonに渡す。
/// </summary>
public class MiniJsonWrapper
{
	/// <summary>
	/// JSON文字列からT型のオブジェクトを作る。コンストラクタが入れた値（リストなど）は書かれた値で置き換える。
	/// </summary>
	public static T ToObject<T>( string json_str )
	{
		return JsonConvert.DeserializeObject<T>( json_str, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace } );
	}

	/// <summary>
	/// オブジェクトをJSON文字列にする。
	/// </summary>
	public static string ToJson( object obj )
	{
		return JsonConvert.SerializeObject( obj );
	}
}
