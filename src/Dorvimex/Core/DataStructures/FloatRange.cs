/*
 * Describes a float interval stored as a start and a length, both serialized by protobuf-net. End
 * and GetRandom derive from those two fields, and clone builds a new range from start and End.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using ProtoBuf;

namespace Dorvimex.Core.DataStructures
{
    [ProtoContract]
    public class FloatRange : DataBase, IRange<float>
    {
        [ProtoMember(10)]
        public float m_start;
        [ProtoMember(20)]
        public float m_length;

        public FloatRange()
        { }

        /// <summary>
        /// start가 end보다 작은 수가 들어갔을때도 exception이 발생하지 않도록 swap
        /// </summary>
        public FloatRange(float start, float end)
        {
            if (start > end)
            {
                var tmp = start;

                start = end;
                end = tmp;
            }

            m_start = start;
            // For arguments (5, 2) the swap gives start 2, length 3 and End 5, so the length is
            // never negative.
            m_length = end - start;
        }

        public float End { get { return m_start + m_length; } }

        public float GetRandom() { return m_start + (float)RandomGenerator.Instance.NextDouble() * m_length; }

        public FloatRange clone() { return new FloatRange(m_start, this.End); }
    }
}
