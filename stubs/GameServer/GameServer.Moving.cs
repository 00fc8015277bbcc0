// Stand-in for the game's server, part of GameServer: 引き継ぎ (user/moving_*).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
	public partial class GameServer
	{
		private void registerMoving()
		{
		}
	}
}
