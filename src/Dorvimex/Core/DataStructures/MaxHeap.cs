/*
 * A heap that favours larger elements: Dominates holds when the comparer ranks x at or above y, so
 * equal elements also count as dominating.
 */
using System.Collections.Generic;

namespace Dorvimex.Core.DataStructures
{
    public class MaxHeap<T> : Heap<T>
    {
        public MaxHeap(IComparer<T> comparer) : base(comparer) {}

        public MaxHeap(IEnumerable<T> collection, IComparer<T> comparer) : base(collection, comparer) {}
        public MaxHeap(IEnumerable<T> collection) : base(collection) {}

        protected override bool Dominates(T x, T y) { return Comparer.Compare(x, y) >= 0; }
    }
}
