using Newtonsoft.Json;

/// <summary>
/// JSON文字列とクラス（publicフィールド）の相互変換。Newtonsoft.Jsonに渡す。
/// </summary>
public class MiniJsonWrapper
{
	/// <summary>
	/// JSON文字列からT型のオブジェクトを作る。
	/// </summary>
	public static T ToObject<T>( string json_str )
	{
		return JsonConvert.DeserializeObject<T>( json_str );
	}

	/// <summary>
	/// オブジェクトをJSON文字列にする。
	/// </summary>
	public static string ToJson( object obj )
	{
		return JsonConvert.SerializeObject( obj );
	}
}
