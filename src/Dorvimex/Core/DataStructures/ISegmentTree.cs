/*
 * Contract whose one method returns an instance typed only as object, so callers must cast.
 */
using UnityEngine;

namespace Dorvimex.Core.DataStructures
{
    public interface ISegmentTree {
        object CreateSegmentTreeInstance();
    }
}
