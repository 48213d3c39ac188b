/*
 * Builds the list of roulettes a player can use right now. It first collects the gacha names of
 * every enabled, working ExtraRoulette operation. It then keeps those whose roulette row uses the
 * XOpEnable rule, and adds every AlwaysEnable roulette under a locally built placeholder operation
 * with key 0. The build runs only while result is Fail; any other result makes execute return
 * NotExcute. rollback sets result back to Fail.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Entity
{
    public class AquireForRouletteGOP : GameOPBase
    {
        /// <summary>
        /// Each entry is an operation key, the roulette row and the operation that enables it. The
        /// key is generator_key for event entries and 0 for default entries.
        /// </summary>
        public List<DorvimexTuple<int, RouletteExcelEntity, XOperationBase>> avalibleRoulettes = new List<DorvimexTuple<int, RouletteExcelEntity, XOperationBase>>();
        // The list is built while result is Fail, as rollback leaves it.
        public AquireForRouletteGOP()
        {
            // Starting at Fail lets the first execute call build the list.
            result = GameOPResultCode.Fail;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.Roulette.ToString();
            }
        }
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (GameOPResultCode.Fail == result)
            {
                //先获取符合条件的xop
                List<DorvimexTuple<XOperationBase, string>> targets = new List<DorvimexTuple<XOperationBase, string>>();
                foreach (XOperationBase xopObj in XOperationBaseManager.Instance.GetList)
                {
                    // The status is judged at the player's synchronized clock, so it matches the
                    // time the player sees.
                    XOperationStatus status = xopObj.getOperationStatus(playerData.synchronizedNowTime, playerData);
                    #region XOperation Process
                    // All three conditions must hold. An operation listing several gachas adds one
                    // target per gacha.
                    if (xopObj.isEnable && status == XOperationStatus.Working && xopObj.opeationType == XOpeartionType.ExtraRoulette)
                    {
                        foreach (XOperation_Gacha gachaData in xopObj.gachaExtendList)
                        {
                            targets.Add(new DorvimexTuple<XOperationBase, string>(xopObj, gachaData.gachaName));
                        }
                    }
                    #endregion
                }
                // The list is cleared only after the targets are collected, so a rebuild replaces
                // the old entries instead of appending to them.
                avalibleRoulettes.Clear();

                #region Setup avalibleRoulettes
                foreach (DorvimexTuple<XOperationBase, string> pair in targets)
                {
                    // Target names with no roulette row are skipped.
                    var excelEntity = RouletteExcelManager.Instance.GetDataByID(pair.item2);
                    if (excelEntity != null)
                    {
                        // Only XOpEnable rows are taken here. An AlwaysEnable row named by an
                        // operation is left to the loop below, so it is listed once, with key 0.
                        // If two operations name the same XOpEnable roulette, it appears twice,
                        // once under each operation's key.
                        switch (excelEntity.enableRule)
                        {
                            case GachaEnableMode.XOpEnable:
                                {
                                    avalibleRoulettes.Add(new DorvimexTuple<int, RouletteExcelEntity, XOperationBase>(pair.item1.generator_key, excelEntity, pair.item1));
                                    break;
                                }
                        }
                    }
                }
                foreach (RouletteExcelEntity excelEntity in RouletteExcelManager.Instance.GetList)
                {
                    // Default gacha
                    if (excelEntity.enableRule == GachaEnableMode.AlwaysEnable)
                    {
                        // The placeholder has keys 0, the "AlwaysOpen" time judger and display
                        // time turned off, so default roulettes look like an open operation to
                        // callers.
                        XOperationBase xopObj = new XOperationBase();
                        xopObj.key = 0;
                        xopObj.generator_key = 0;
                        xopObj.strWorkingTimeJudger = "AlwaysOpen";
                        xopObj.isEnable = true;
                        xopObj.xOperationGenerator = new XOperationGenerator();
                        xopObj.xOperationGenerator.isDisplayTime = false;
                        avalibleRoulettes.Add(new DorvimexTuple<int, RouletteExcelEntity, XOperationBase>(0, excelEntity, xopObj));
                    }
                }
                #endregion
                return GameOPResultCode.Success;
            }
            return GameOPResultCode.NotExcute;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.Fail;
        }
    }
}
