/*
 * Keeps a binary tree of float intervals whose leaves divide the root range, and each leaf holds
 * data merged from the inserted segments covering it. Insert splits a leaf at a new segment's min
 * and then at its max. A segment that straddles two children is cut at their boundary before
 * recursing. Subclasses supply children through CreateSegmentTreeInstance, and Find walks down to
 * the leaf whose interval (Min, Max] holds a point. The node and both children are protobuf-net
 * members, so the whole tree serializes recursively.
 */
using System;
using ProtoBuf;

namespace Dorvimex.Core.DataStructures
{
    [ProtoContract]
    public abstract class SegmentTree<T> : ISegmentTree where T : ICloneable, IMergeable<T>, new()
    {
        [ProtoMember(20)]
        private SegmentTree<T> m_left;
        [ProtoMember(30)]
        private SegmentTree<T> m_right;

        /// <summary>
        /// 이 객체를 상속할때는 그 자리에 본인을 넣어줌
        /// public override object CreateSegmentTreeInstance() { return new ~~~<T>(); }
        /// </summary>
        public abstract object CreateSegmentTreeInstance();

        protected SegmentTree() { }

        public SegmentTree(float min, float max)
        {
            Node = new Segment<T>();
            Node.Initialize(min, max);
        }

        /// <summary>
        /// 이 세그먼트 트리 자신을 나타내는 세그먼트
        /// </summary>
        [ProtoMember(10)]
        public Segment<T> Node { get; set; }

        /// <summary>
        /// 세그먼트 트리에 세그먼트를 입력한다.
        /// 만들어지지 않은 트리가 있으면 생성하고 트리를 분할함
        /// </summary>
        public void Insert(Segment<T> segment)
        {
            // A segment must lie inside this node's range: [3, 5] fits a node [0, 10], but [8, 12]
            // throws.
            if (Node.Min > segment.Min || Node.Max < segment.Max)
            {
                throw new Exception("Segment tree Error");
            }

            if (m_left == null)
            {
                if (Node.Min == segment.Min && Node.Max == segment.Max)
                {
                    Node.Add(segment.Data);
                }

                else if (Node.Min < segment.Min)
                {
                    // Example: a leaf [0, 10] receiving [3, 5] with data d splits at 3 into [0, 3]
                    // and [3, 10], both cloning the leaf's data. The right child then splits at 5
                    // and merges d into [3, 5].
                    m_left = (SegmentTree<T>)CreateSegmentTreeInstance();
                    m_right = (SegmentTree<T>)CreateSegmentTreeInstance();

                    var left = new Segment<T>();
                    var right = new Segment<T>();

                    // Split clones this node's Data into both halves and then clears its own Data,
                    // so after splitting only the leaves carry data.
                    Node.Split(segment.Min, ref left, ref right);

                    // Children must have their Node before Insert is called on them, because
                    // Insert reads Node.Min and Node.Max.
                    m_left.Node = left;
                    m_right.Node = right;
                    m_right.Insert(segment);
                }

                else if (Node.Min == segment.Min)
                {
                    m_left = (SegmentTree<T>)CreateSegmentTreeInstance();
                    m_right = (SegmentTree<T>)CreateSegmentTreeInstance();

                    var left = new Segment<T>();
                    var right = new Segment<T>();

                    Node.Split(segment.Max, ref left, ref right);

                    m_left.Node = left;
                    m_right.Node = right;
                    m_left.Insert(segment);
                }

                else
                {
                    throw new Exception("Segment tree Error");
                }
            }

            else if (segment.Min >= m_left.Node.Max)
            {
                m_right.Insert(segment);
            }

            else if (segment.Max <= m_right.Node.Min)
            {
                m_left.Insert(segment);
            }

            else
            {
                var tmp_lSegment = new Segment<T>();
                var tmp_rSegment = new Segment<T>();

                // The incoming segment is cut at the children's boundary. Split clones its Data
                // into both halves and clears the Data of the segment the caller passed in.
                segment.Split(m_left.Node.Max, ref tmp_lSegment, ref tmp_rSegment);

                m_left.Insert(tmp_lSegment);
                m_right.Insert(tmp_rSegment);
            }
        }

        /// <summary>
        /// 해당 위치의 세그먼트를 찾는다
        /// </summary>
        public Segment<T> Find(float point)
        {
            if (m_left == null)
            {
                // Intervals are open at Min and closed at Max. A point of 3 lying between [0, 3]
                // and [3, 10] goes to the left piece, and a point equal to the root's Min always
                // throws.
                if (point > Node.Min && point <= Node.Max)
                {
                    return Node;
                }

                throw new Exception("Segment tree error.");
            }

            if (point > m_left.Node.Min && point <= m_left.Node.Max)
            {
                return m_left.Find(point);
            }

            if (point > m_right.Node.Min && point <= m_right.Node.Max)
            {
                return m_right.Find(point);
            }

            throw new Exception("Segment tree error.");
        }
    }
}
