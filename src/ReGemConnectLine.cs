/*
 * Ordered list of gem containers paired with their grid slots that form a connected line, marked
 * for protobuf serialization.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using ProtoBuf;

[ProtoContract]
public class ReGemConnectLine
{
    [ProtoMember(10)] public List<DorvimexTuple<ReGemContainer, ReGemGridSlot>> list = new List<DorvimexTuple<ReGemContainer, ReGemGridSlot>>();

    public ReGemConnectLine()
    {

    }

    /// <summary>
    /// Copies the entries in order into a new list, so adding to or removing from the copy leaves
    /// this line's list unchanged.
    /// </summary>
    public ReGemConnectLine clone()
    {
        var line = new ReGemConnectLine();
        foreach(var pair in list)
        {
            line.list.Add(pair);
        }
        return line;
    }

    public bool isEmpty()
    {
        return list.Count == 0;
    }
}
