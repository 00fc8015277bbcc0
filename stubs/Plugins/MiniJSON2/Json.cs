// Stand-in for the second copy of the MiniJSON plug-in that some files name (namespace MiniJSON2):
// the same JSON conversion, handed on to MiniJSON.Json.
namespace MiniJSON2
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			return MiniJSON.Json.Deserialize(json);
		}

		public static string Serialize(object obj)
		{
			return MiniJSON.Json.Serialize(obj);
		}
	}
}
