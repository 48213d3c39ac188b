/*
 * A heap that favours smaller elements: Dominates holds when the comparer ranks x at or below y,
 * so ties count as dominating.
 */
using System.Collections.Generic;

namespace Dorvimex.Core.DataStructures
{
    public class MinHeap<T> : Heap<T>
    {
        public MinHeap(IComparer<T> comparer) : base(comparer) {}

        public MinHeap(IEnumerable<T> collection) : base(collection) {}
        public MinHeap(IEnumerable<T> collection, IComparer<T> comparer) : base(collection, comparer) {}

        protected override bool Dominates(T x, T y) { return Comparer.Compare(x, y) <= 0; }
    }
}
