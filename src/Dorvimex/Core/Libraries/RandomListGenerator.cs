/*
 * Picks items at random in proportion to integer weights. The constructor turns the weighted list
 * into a table of running totals and keeps their sum in maxChance. getRandomOne draws a number
 * from zero up to that sum and returns the first item whose running total is above it. The table
 * is built once, so later changes to oriChanceList do not affect draws.
 */
using System.Collections.Generic;
using Dorvimex.Core.Exceptions;
using Dorvimex.Core.DataStructures;


namespace Dorvimex.Core.Libraries
{
    /// <summary>
    /// 根據指定機率生成一系列列表內容的工具
    /// </summary>
    /// <typeparam name="T">要產生列表內容的資料型態</typeparam>
    public class RandomListGenerator<T>
    {
        /// <summary>
        /// 傳入的機率上限
        /// </summary>
        public int maxChance;

        /// <summary>
        /// 傳入的機率列表，需注意裡頭item2加總有不應該低於1的情況發生
        /// </summary>
        public List<DorvimexTuple<T, int>> oriChanceList = new List<DorvimexTuple<T, int>>();

        /// <summary>
        /// 計算後可用來執行一次Random運算的機率表
        /// </summary>
        public List<DorvimexTuple<T, int>> afterTuneChanceList = new List<DorvimexTuple<T, int>>();

        /// <summary>
        /// 傳入机率列表並計算可用來隨機生成物件的累計機率表
        /// </summary>
        /// <param name="oriChanceList">傳入的机率列表</param>
        public RandomListGenerator(List<DorvimexTuple<T, int>> oriChanceList)
        {
            //Set oriChanceList
            this.oriChanceList = oriChanceList;

            //Do random list generate
            afterTuneChanceList = new List<DorvimexTuple<T, int>>();
            // maxChance doubles as the running total while the table is built and as the draw
            // limit afterwards.
            maxChance = 0;

            foreach (DorvimexTuple<T, int> itemPack in oriChanceList)
            {            
                // Zero or negative weights are skipped, so such items are never picked and do not
                // shift the totals of the others.
                if (itemPack.item2 > 0)
                {
                    maxChance += itemPack.item2;
                    // Stores the total so far rather than the weight, so the totals strictly
                    // increase; weights 3 and 5 become totals 3 and 8.
                    afterTuneChanceList.Add(new DorvimexTuple<T, int>(itemPack.item1, maxChance));
                }
            }

        }

        /// <summary>
        /// 根據之前計算好的机率，隨機生成一個物件
        /// </summary>
        /// <returns>隨機生成的物件</returns>
        public T getRandomOne()
        {
            // An empty list, or one with only non-positive weights, gives default(T) without
            // drawing.
            if (maxChance == 0)
            {
                return default(T);
            }

            int randomNumber = RandomGenerator.Instance.Next(0, maxChance);

            foreach (DorvimexTuple<T, int> itemPack in afterTuneChanceList)
            {
                // With totals 3 and 8, a draw of 2 returns the first item and a draw of 3 the
                // second.
                if (itemPack.item2 > randomNumber)
                {
                    return itemPack.item1;
                }
            }

            // Reached only when no running total is above the drawn number.
            return default(T);
        }

    }
}
