// Stand-in for the game's server, part of GameServer: チュートリアル (user/tutorial_*, cooking/cooking_tutorial_finish).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
	public partial class GameServer
	{
		private void registerTutorial()
		{
		}
	}
}
