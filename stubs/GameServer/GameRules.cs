// Stand-in for the game's server: the operations whose rule the project holds as a GOP class;
// each runs that rule on the server's copy of the player's data and answers with its result.
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace StandInServer
{
    public partial class ServerOperations
    {
        private void AddGameRules()
        {
        }
    }
}
