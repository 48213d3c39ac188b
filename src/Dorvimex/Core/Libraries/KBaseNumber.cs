using System.Collections.Generic;
using System.Text;

namespace Dorvimex.Core.Libraries
{
    /// <summary>
    /// A non-negative number written with a fixed count of base-k digits, most significant first
    /// (realData[0]), and shown with one character of the alphabet per digit. Sums keep the length
    /// of the longer operand and drop the carry out of the top digit, so arithmetic is modulo
    /// k^length and getPlusInverse undoes plus.
    /// </summary>
    public class KBaseNumber
    {
        public readonly int k;
        public readonly string alphabet;
        public List<int> realData;

        public int length {
            get { return realData.Count; }
        }

        /// <summary>
        /// Zero with the given count of digits.
        /// </summary>
        public KBaseNumber(int k, int length, string alphabet)
        {
            this.k = k;
            this.alphabet = alphabet;
            realData = new List<int>(new int[length]);
        }

        /// <summary>
        /// The value with as many digits as it needs (one for zero).
        /// </summary>
        public KBaseNumber(int k, string alphabet, int value)
        {
            this.k = k;
            this.alphabet = alphabet;
            realData = new List<int>();
            do {
                realData.Insert(0, value % k);
                value /= k;
            } while (value > 0);
        }

        /// <summary>
        /// Writes the value into the digits this number has, dropping what does not fit.
        /// </summary>
        public void setValue(int value)
        {
            for (int i = realData.Count - 1; i >= 0; i--) {
                realData[i] = value % k;
                value /= k;
            }
        }

        /// <summary>
        /// Gives every digit a random value; with noZero, a value from 1 up.
        /// </summary>
        public void randomAllValus(bool noZero = false)
        {
            for (int i = 0; i < realData.Count; i++) {
                realData[i] = RandomGenerator.Instance.Next(noZero ? 1 : 0, k);
            }
        }

        public KBaseNumber plus(KBaseNumber other)
        {
            var result = new KBaseNumber(k, System.Math.Max(length, other.length), alphabet);
            int carry = 0;
            for (int i = 1; i <= result.length; i++) {
                int sum = carry + digitFromEnd(i) + other.digitFromEnd(i);
                result.realData[result.length - i] = sum % k;
                carry = sum / k;
            }
            return result;
        }

        /// <summary>
        /// The number that added to this one gives zero in this many digits.
        /// </summary>
        public KBaseNumber getPlusInverse()
        {
            var result = new KBaseNumber(k, length, alphabet);
            int borrow = 0;
            for (int i = length - 1; i >= 0; i--) {
                int digit = -realData[i] - borrow;
                borrow = digit < 0 ? 1 : 0;
                result.realData[i] = digit + borrow * k;
            }
            return result;
        }

        public int getIntValue()
        {
            int value = 0;
            foreach (var digit in realData) {
                value = value * k + digit;
            }
            return value;
        }

        /// <summary>
        /// Reads the digits from text in this alphabet; the length becomes the text's. A character
        /// outside the alphabet reads as 0.
        /// </summary>
        public void parseString(string text)
        {
            realData = new List<int>();
            foreach (var c in text) {
                realData.Add(System.Math.Max(0, alphabet.IndexOf(c)));
            }
        }

        public override string ToString()
        {
            var text = new StringBuilder();
            foreach (var digit in realData) {
                text.Append(alphabet[digit]);
            }
            return text.ToString();
        }

        private int digitFromEnd(int i)
        {
            return i <= length ? realData[length - i] : 0;
        }
    }
}
