/*
 * Declares a client data factory that adds nothing to DataFactoryBase beyond calling its
 * parameterless constructor.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;
using ProtoBuf;


namespace Dorvimex.Game.Factory
{
    public class ClientDataFactory : DataFactoryBase
    {

        public ClientDataFactory() : base()
        {
            
        }


    }
}
