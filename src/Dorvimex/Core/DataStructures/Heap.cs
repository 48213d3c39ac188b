/*
 * Keeps the elements in a list laid out as a binary tree, where index i has children 2i+1 and 2i+2
 * and parent (i-1)/2, and each parent dominates its children. Add appends an element and sifts it
 * up; ExtractDominating moves the last element to the root and sifts it down. Subclasses supply
 * Dominates, and the comparer falls back to Comparer<T>.Default.
 */
using System.Collections.Generic;

namespace Dorvimex.Core.DataStructures
{
    /// <summary>
    /// Binary heap whose top is the element that dominates all others; MinHeap and MaxHeap say
    /// what dominating means through Dominates and the comparer they pass.
    /// </summary>
    public abstract class Heap<T>
    {
        private readonly List<T> m_items = new List<T>();

        protected IComparer<T> Comparer { get; private set; }

        protected Heap(IComparer<T> comparer)
        {
            Comparer = comparer ?? Comparer<T>.Default;
        }

        protected Heap(IEnumerable<T> collection) : this(collection, null) { }

        protected Heap(IEnumerable<T> collection, IComparer<T> comparer) : this(comparer)
        {
            foreach (var item in collection) {
                Add(item);
            }
        }

        protected abstract bool Dominates(T x, T y);

        public int Count { get { return m_items.Count; } }

        public void Clear() { m_items.Clear(); }

        public void Add(T item)
        {
            m_items.Add(item);
            var i = m_items.Count - 1;
            while (i > 0) {
                var parent = (i - 1) / 2;
                // Sifting up stops as soon as the parent dominates. For example, adding 1 to the
                // min heap [2,5] puts it at index 2; it is compared with its parent at index 0,
                // swapped, and stops at the root.
                if (Dominates(m_items[parent], m_items[i])) {
                    break;
                }
                Swap(i, parent);
                i = parent;
            }
        }

        /// <summary>
        /// The top element, left in place; throws when empty.
        /// </summary>
        public T GetMin()
        {
            if (m_items.Count == 0) {
                throw new System.InvalidOperationException("Heap is empty");
            }
            return m_items[0];
        }

        /// <summary>
        /// Removes and returns the top element; throws when empty.
        /// </summary>
        public T ExtractDominating()
        {
            var top = GetMin();
            var last = m_items.Count - 1;
            // The last element overwrites the root before it is removed, which keeps the list
            // dense. With a single element the list empties and the loop finds no children.
            m_items[0] = m_items[last];
            m_items.RemoveAt(last);
            var i = 0;
            while (true) {
                var left = i * 2 + 1;
                var right = left + 1;
                var best = i;
                // best moves to a child it fails to dominate, checking left and then right, so the
                // node swaps with the child that should rise.
                if (left < m_items.Count && !Dominates(m_items[best], m_items[left])) {
                    best = left;
                }
                if (right < m_items.Count && !Dominates(m_items[best], m_items[right])) {
                    best = right;
                }
                if (best == i) {
                    break;
                }
                Swap(i, best);
                i = best;
            }
            return top;
        }

        private void Swap(int a, int b)
        {
            var tmp = m_items[a];
            m_items[a] = m_items[b];
            m_items[b] = tmp;
        }
    }
}
