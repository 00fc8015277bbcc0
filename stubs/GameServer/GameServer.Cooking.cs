// Stand-in for the game's server, part of GameServer: 調理 (cooking/*).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
	public partial class GameServer
	{
		private void registerCooking()
		{
		}
	}
}
