/*
 * Declares GameEnum, an empty class between CORE and GAME region markers.
 */
using ProtoBuf;
using UnityEngine;


#region         CORE   

namespace Dorvimex.Game.Utilities
{
    #region         GameEnum
    public class GameEnum
    {
    }
    #endregion


}

#endregion


#region         GAME

#endregion
