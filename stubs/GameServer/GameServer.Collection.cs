// Stand-in for the game's server, part of GameServer: 図鑑・実績・プレゼント・シリアル・アイテム・交換 (egg/*, achievement/*, present/*, serial_code/*, item/*, trade/*).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
	public partial class GameServer
	{
		private void registerCollection()
		{
		}
	}
}
