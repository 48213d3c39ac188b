/*
 * Builds and reads 20-character legacy codes. The first 12 digits hold the player key, offset by
 * baseNumber and reordered by codeRearrange; the last 8 digits are random. getPlayerKey reads only
 * the first 12 characters and reverses both steps. The alphabet is the 32-symbol set of digits and
 * letters without I, L, O and U.
 */
using System.Collections.Generic;
using Dorvimex.Core.Libraries;

namespace Dorvimex.Game.Utilities
{
    public class LegacyCodeGenerator
    {
        public const int K_BASE = 32;
        public const string B32_STR = "0123456789ABCDEFGHJKMNPQRSTVWXYZ";

        static LegacyCodeGenerator _instance;
        List<int> codeRearrange;
        /// <summary>
        /// Fixed offset with digits 1 to 12, added to every key when encoding and removed through
        /// its inverse when decoding.
        /// </summary>
        public KBaseNumber baseNumber;

        public static LegacyCodeGenerator Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LegacyCodeGenerator();
                }
                return _instance;
            }
        }

        private LegacyCodeGenerator()
        {
            baseNumber = new KBaseNumber(K_BASE, 12, B32_STR);
            baseNumber.realData = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
            codeRearrange = new List<int>() { 1, 5, 8, 3, 11, 0, 9, 6, 2, 7, 4, 10 };
        }

        public string generateCode(int playerKey)
        {
            //驗證碼，12bytes
            var CRC = new KBaseNumber(K_BASE, B32_STR, playerKey);
            CRC = baseNumber.plus(CRC);

            //隨機部分，8Bytes
            var random = new KBaseNumber(K_BASE, 8, B32_STR);
            // getPlayerKey ignores this tail, so codes for the same key with different tails
            // decode to the same key.
            random.randomAllValus(true);

            var legacyCode = new KBaseNumber(K_BASE, 12, B32_STR);
            for (int i = 0; i < codeRearrange.Count; i++)
            {
                legacyCode.realData[i] = CRC.realData[codeRearrange[i]];
            }

            return legacyCode.ToString() + random.ToString();
        }

        public int getPlayerKey(string legacyCode)
        {
            var CRC = new KBaseNumber(K_BASE, B32_STR, 0);
            // Substring(0, 12) throws ArgumentOutOfRangeException for input shorter than 12
            // characters.
            var Key = legacyCode.Substring(0, 12);
            CRC.parseString(Key);

            var playerkey = CRC.plus(new KBaseNumber(K_BASE, B32_STR, 0));

            for (int i = 0; i < codeRearrange.Count; i++)
            {
                // Reverses the generateCode reordering: code digit i goes back to position
                // codeRearrange[i].
                playerkey.realData[codeRearrange[i]] = CRC.realData[i];
            }

            playerkey = playerkey.plus(baseNumber.getPlusInverse());

            //解碼playerkey
            return playerkey.getIntValue();
        }

    }
}
