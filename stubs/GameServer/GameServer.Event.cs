// Stand-in for the game's server, part of GameServer: イベント・ミニゲーム・かくれんぼ・リフォーム・広告 (event/*, mini_game/*, egg/hide_seek_*, user/set_user_reform, ad/*).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
	public partial class GameServer
	{
		private void registerEvent()
		{
		}
	}
}
