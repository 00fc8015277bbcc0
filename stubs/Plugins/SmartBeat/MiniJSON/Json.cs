// Stand-in for the MiniJSON copy that the SmartBeat crash-reporting plug-in carries: its namespace
// SmartBeat.MiniJSON, which SmartBeatBehaviour.cs and SmartBeatIOSBinding.cs name in using directives
// without using any of its types; this class keeps the namespace there.
namespace SmartBeat.MiniJSON
{
	public static class Json
	{
	}
}
