// Stand-in for the game's server, part of GameServer: ランチボックス・シェア (lunchbox/*, present/sns_share_present).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
	public partial class GameServer
	{
		private void registerLunchBox()
		{
		}
	}
}
