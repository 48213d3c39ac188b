// Stand-in for the Photon client library's Hashtable (ExitGames.Client.Photon): a table of
// properties keyed by any object.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
    }
}
