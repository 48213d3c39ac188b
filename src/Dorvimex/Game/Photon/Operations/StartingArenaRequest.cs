/*
 * Defines only the request message for starting the arena, with no response type alongside it. The
 * request carries nothing but the tagged page list and reports ArenaPage as its level constraint.
 * It round-trips through OperationBase, with Deserialize copying the page list from a temporary
 * instance.
 */
using System;
using System.Collections.Generic;

using ExitGames.Client.Photon;
using ProtoBuf;

using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;


using Dorvimex.Game.Utilities;

using Dorvimex.Game.Photon.Operations;

using Dorvimex.Game.Entity;


namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class StartingArenaRequest : RequestBase
    {
        #region private fields

        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>() ;

        #endregion private fields

        #region constructor
        private StartingArenaRequest()
        {
            // use to proto buff parcing
        }

        /// <summary>
        /// The argument is ignored; the request is otherwise empty.
        /// </summary>
        public StartingArenaRequest(int dummy)
        {
        }

        #endregion constructor

        #region public properties 

        public override byte Code { get { return (byte)GameOperationCodes.StartingArena; } }
        public override string levelConstraintName
        {
            get
            {
                return SubSystemType.ArenaPage.ToString();
            }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get
            {
                return _pageList;
            }

            set
            {
                _pageList = value ;
            }
        }

        #endregion public properties

        #region public methods   
        public override RequestBase CreateInstanceFromString(string str)
        {
           // Built with the private constructor, so the page list starts empty before Deserialize
           // overwrites it.
           StartingArenaRequest newInstance = new StartingArenaRequest();
           newInstance.Deserialize(str);
           return newInstance;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<StartingArenaRequest>(this);
        }

        public override void Deserialize(string str)
        {
            StartingArenaRequest tmp = OperationBase.Deserialize<StartingArenaRequest>(str);
            if (tmp != null)
            {
                // The page list is the only field copied. A null temporary leaves it as it was.
                this.pageList = tmp.pageList ;
            }
        }
        #endregion public methods
    }

}
