/*
 * Table of SO_MGiftMainExcelEntity rows keyed by string id; all behavior is inherited from
 * DataWithIDManager.
 */
using Dorvimex.Core.Data;
using ProtoBuf;
using System.Xml.Serialization;
using UnityEngine;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
public class SO_MGiftMainExcelManager : DataWithIDManager<SO_MGiftMainExcelEntity,string>
{
}
}
