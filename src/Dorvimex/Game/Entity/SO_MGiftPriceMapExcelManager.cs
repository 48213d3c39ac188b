/*
 * Table of SO_MGiftPriceMapExcelEntity rows keyed by int sequenceMapId; all behavior is inherited
 * from DataWithIDManager.
 */
using Dorvimex.Core.Data;
using ProtoBuf;
using System.Xml.Serialization;
using UnityEngine;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
public class SO_MGiftPriceMapExcelManager : DataWithIDManager<SO_MGiftPriceMapExcelEntity,int>
{
}
}
