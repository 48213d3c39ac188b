/*
 * Contract exposing Merge, which takes a single value of type T.
 */
using UnityEngine;

namespace Dorvimex.Core.DataStructures
{
  public interface IMergeable<T>{
    void Merge(T data);
  }
}
