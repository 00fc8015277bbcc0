// Stand-in for the MiniJSON copy that the SmartBeat crash-reporting plug-in carries
// (namespace SmartBeat.MiniJSON): the same JSON conversion, handed on to MiniJSON.Json.
namespace SmartBeat.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			return global::MiniJSON.Json.Deserialize(json);
		}

		public static string Serialize(object obj)
		{
			return global::MiniJSON.Json.Serialize(obj);
		}
	}
}
