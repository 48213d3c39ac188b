/*
 * Turns a player key into a 12-digit base-32 invite code and back, and generates batches of gift
 * codes. getInviteCode adds the fixed offset baseInviteCode to the key and reorders the 12 digits
 * by inviteCodeRearrange. getPlayerKeyFromInviteCode puts the digits back in place and applies the
 * offset's inverse. getGiftCodes builds each code from a 3-digit type prefix and a random start
 * value that is stepped by a random amount per code. All digit work goes through KBaseNumber with
 * the alphabet B32_STR.
 */
using Dorvimex.Core.Libraries;
using System.Collections.Generic;
using UnityEngine;

namespace Dorvimex.Game.Utilities
{
    public class GiftCodeGenerator
    {
        public const int K_BASE = 32;
        public const string B32_STR = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

        const int INVITE_CODE_INIT_VALUE = 123456780;
        const string INVITE_CODE_REARRANGE = "674813250";

        static GiftCodeGenerator _instance;

        /// <summary>
        /// Fixed 12-digit offset with digits 1 to 12, added to every player key before the digits
        /// are reordered.
        /// </summary>
        KBaseNumber baseInviteCode;
        /// <summary>
        /// Lists each index 0 to 11 exactly once, so the reordering can be reversed digit by digit.
        /// </summary>
        List<int> inviteCodeRearrange;

        public static GiftCodeGenerator Instace
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GiftCodeGenerator();
                }
                return _instance;
            }
        }

        private GiftCodeGenerator()
        {
            baseInviteCode = new KBaseNumber(K_BASE, 12, B32_STR);
            baseInviteCode.realData = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
            inviteCodeRearrange = new List<int>() { 1, 5, 8, 3, 11, 0, 9, 6, 2, 7, 4, 10 };
        }

        public string getInviteCode(int playerKey)
        {
            //驗證碼，12bytes
            var result = new KBaseNumber(K_BASE, B32_STR, playerKey);
            result = baseInviteCode.plus(result);

            var inviteCode = new KBaseNumber(K_BASE, 12, B32_STR);
            for (int i = 0; i < inviteCodeRearrange.Count; i++)
            {
                // Output digit i comes from sum digit inviteCodeRearrange[i]: digit 0 from digit
                // 1, digit 1 from digit 5.
                inviteCode.realData[i] = result.realData[inviteCodeRearrange[i]];
            }

            return inviteCode.ToString();
        }

        public int getPlayerKeyFromInviteCode(string inviteCode)
        {
            var result = new KBaseNumber(K_BASE, B32_STR, 0);
            result.parseString(inviteCode);

            var showUpNumber = result.plus(new KBaseNumber(K_BASE, B32_STR, 0));
            // Only input that fills exactly 12 digit positions is decoded; any other length
            // returns -1.
            if (result.length == showUpNumber.length && showUpNumber.realData.Count == inviteCodeRearrange.Count)
            {
                for (int i = 0; i < inviteCodeRearrange.Count; i++)
                {
                    showUpNumber.realData[inviteCodeRearrange[i]] = result.realData[i];
                }
                showUpNumber = showUpNumber.plus(baseInviteCode.getPlusInverse());
                return showUpNumber.getIntValue();
            }
            else
            {
                return -1;
            }
        }

        public List<string> getGiftCodes(int type, int count, int length)
        {
            List<string> result = new List<string>();
            var codeA = new KBaseNumber(K_BASE, length, B32_STR);
            codeA.randomAllValus();

            var codeC = new KBaseNumber(K_BASE, 3, B32_STR);
            codeC.setValue(type);

            // CB_length is the number of base-32 digits needed to count the codes: count 1000
            // gives log32 ≈ 1.99, so 2 digits. Count 0 makes Math.Log return negative infinity,
            // and Convert.ToInt32 then throws OverflowException.
            double power = System.Math.Log(count, K_BASE);
            int CB_length = System.Convert.ToInt32(System.Math.Ceiling(power));
            KBaseNumber CB = null;

            var CA_length = length - CB_length;
            // With length 8 and count 1000, the random step has 6 digits. If length leaves no
            // spare digits, the step is 1; if length is too short, an empty list is returned.
            if (CA_length > 0)
            {
                CB = new KBaseNumber(K_BASE, CA_length, B32_STR);
                CB.randomAllValus(true);
            }
            else if (CA_length == 0)
            {
                CB = new KBaseNumber(K_BASE, B32_STR, 1);
            }
            else { return new List<string>() { }; }


            for (int i = 0; i < count; i++)
            {
                // Each code is the type prefix followed by the current value of codeA.
                result.Add(codeC.ToString() + codeA.ToString());
                codeA = codeA.plus(CB);
            }

            return result;
        }

    }
}
