using System;
using ProtoBuf;

namespace Dorvimex.Core.DataStructures
{
    [ProtoContract]
    public class Segment<T> where T : ICloneable, IMergeable<T>, new()
    {
        [ProtoMember(10)]
        private float m_min;
        [ProtoMember(20)]
        private float m_max;

        // 직렬화때문에
        public Segment()
        {
            // Data starts as a fresh T so Add can merge into it right away.
            Data = new T();
        }

        /// <summary>
        /// 공개 되어 있는 범위의 최소점
        /// </summary>
        public float Min { get { return m_min; } }

        /// <summary>
        /// 공개 되어 있는 범위의 최대점
        /// </summary>
        public float Max { get { return m_max; } }

        /// <summary>
        /// 세그먼트에 대한 정보가 담겨있는 객체
        /// </summary>
        [ProtoMember(30)]
        public T Data { get; set; }

        /// <summary>
        /// 세그먼트의 범위 초기화
        /// </summary>
        public void Initialize(float min, float max)
        {
            this.m_min = min;
            this.m_max = max;
        }

        /// <summary>
        /// 세그먼트에 대한 정보를 추가한다.
        /// 새로 추가된 정보는 기존의 정보들과의 연산을 통해 누적된다
        /// 예를들어 누적될 정보가 float라면 float.add를 통해 누적됨
        /// </summary>
        public void Add(T data)
        {
            Data.Merge(data);
        }

        /// <summary>
        /// 특정점을 기준으로, 경계에 존재하는 세그먼트를 분할한다.
        /// 세그먼트의 정보는 각 값으로부터 복사된다
        /// point는 min과 max 사이에 있어야 된다
        /// </summary>
        public void Split(float point, ref Segment<T> left, ref Segment<T> right)
        {
            // point must lie strictly inside, or one half would have zero width.
            if (point <= m_min || point >= m_max)
            {
                throw new Exception("Segment tree Error");
            }

            left.Initialize(m_min, point);
            // Each half gets its own clone, so a later merge into one leaves the other unchanged.
            left.Data = (T)Data.Clone();

            right.Initialize(point, m_max);
            right.Data = (T)Data.Clone();

            // After a split this segment holds no data; only the halves do.
            Data = default(T);
        }
    }
}
