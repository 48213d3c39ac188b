using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using ProtoBuf;

namespace Dorvimex.Core.DataStructures
{
    [ProtoContract]
    public class IntRange : DataBase, IRange<int>
    {
        [ProtoMember(10)]
        public int m_start;
        [ProtoMember(20)]
        public int m_length;

        public IntRange()
        { }

        /// <summary>
        /// The larger value always becomes the excluded end, whatever order the arguments came in.
        /// </summary>
        public IntRange(int start, int exclusiveEnd)
        {
            if (start > exclusiveEnd)
            {
                var tmp = start;

                start = exclusiveEnd;
                exclusiveEnd = tmp;
            }

            m_start = start;
            // (7, 3) stores start 3, length 4, so the range covers 3 to 6.
            m_length = exclusiveEnd - start;
        }

        /// <summary>
        /// range에 속하는 시작 숫자
        /// </summary>
        public int Start { get { return m_start; } }

        /// <summary>
        /// range에 속하는 전체 숫자 개수
        /// </summary>
        public int Length { get { return m_length; } }

        /// <summary>
        /// range에 속하지 않는 끝 숫자
        /// 시작숫자부터 Length만큼의 연속된 숫자를 표현한다
        /// </summary>
        public int End { get { return m_start + m_length; } }

        /// <summary>
        /// range 내부의 임의의 숫자 선택
        /// </summary>
        public int GetRandom() { return RandomGenerator.Instance.Next(m_start, m_start + m_length); }
    }
}
