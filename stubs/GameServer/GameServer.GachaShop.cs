// Stand-in for the game's server, part of GameServer: ガチャ・ショップ・金卵 (gacha/*, shop/*, payment/exchange_silver_egg).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
	public partial class GameServer
	{
		private void registerGachaShop()
		{
		}
	}
}
