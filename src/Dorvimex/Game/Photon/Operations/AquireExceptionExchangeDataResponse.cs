/*
 * Carries the reply to the AquireExceptionExchangeData operation: a result code, an integer main
 * id and an ExceptionExchangeDBEntity. These use protobuf tags 10, 20 and 30.
 * CreateInstanceFromString builds an empty instance and then fills it from a serialized string
 * through Deserialize.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class AquireExceptionExchangeDataResponse : ResponseBase
    {
        [ProtoMember(10)]
        public Game.Utilities.GameOPResultCode resultCode;
        [ProtoMember(20)]
        public int mainId;
        [ProtoMember(30)]
        public ExceptionExchangeDBEntity dbData;

        /// <summary>
        /// The private constructor leaves resultCode at its default, mainId at 0 and dbData null
        /// until Deserialize or the public constructor sets them.
        /// </summary>
        AquireExceptionExchangeDataResponse() { }

        public AquireExceptionExchangeDataResponse(
            Dorvimex.Game.Utilities.GameOPResultCode resultCode,
            int mainId,
            ExceptionExchangeDBEntity dbData)
        {
            this.resultCode = resultCode;
            this.mainId = mainId;
            this.dbData = dbData;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.AquireExceptionExchangeData;
            }
        }
        public override ResponseBase CreateInstanceFromString(string str)
        {
            AquireExceptionExchangeDataResponse ret = new AquireExceptionExchangeDataResponse();
            ret.Deserialize(str);
            return ret;
        }
        public override string Serialize()
        {
            return OperationBase.Serialize<AquireExceptionExchangeDataResponse>(this);
        }
        /// <summary>
        /// When the string yields no object, all three fields keep their prior values. Otherwise
        /// dbData takes the reference held by the deserialized object.
        /// </summary>
        public override void Deserialize(string str)
        {
            AquireExceptionExchangeDataResponse obj = OperationBase.Deserialize<AquireExceptionExchangeDataResponse>(str);
            if (obj != null)
            {
                this.resultCode = obj.resultCode;
                this.mainId = obj.mainId;
                this.dbData = obj.dbData;
            }
        }
    }
}
