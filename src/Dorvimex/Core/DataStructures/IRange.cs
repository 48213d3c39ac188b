/*
 * Contract exposing GetRandom, which returns a value of type T.
 */
using UnityEngine;
namespace Dorvimex.Core.DataStructures
{
public interface IRange<T>
{
    T GetRandom();
}
}
