/*
 * Brings a player's energy up to date for the time between the stored energyTime and the
 * synchronized now, applying recovery bonuses from enabled energy-ratio XOperations. It pairs each
 * matching operation with its next working-time event, then walks time in slices that end at the
 * nearest event or at now. In each slice the ratio starts at 100 and adds the bonus of every
 * operation working at that moment. Energy grows by the elapsed seconds divided by the per-energy
 * recovery time, scaled by the ratio, and is capped at the level maximum. On success or at the
 * cap, energyTime moves to now so the same span isn't counted twice.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
    public class RefreshEnergyGOP:GameOPBase
    {
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            // The work runs only while result is still none, so a second execute on the same
            // instance just returns the stored code.
            if (result == GameOPResultCode.none)
            {     
                if(!playerData.isSubSystemAvalible(levelConstriantName))
                {
                    return result = GameOPResultCode.PlayerLevelIsNotEnough;
                }

                PlayerLevelExpData localLevelData = playerData.playerDBEntity.levelData;
                if(localLevelData == null)
                {
                    return result = GameOPResultCode.LocalLevelDataIsNull;
                }
                // When energy is already full, only the clock moves forward, so the time spent at
                // the cap cannot turn into energy later.
                if (playerData.playerDBEntity.currentEnergy >= localLevelData.playerLevelData.maximumEnergy )
                {
                    playerData.playerDBEntity.energyTime = playerData.synchronizedNowTime;
                    return result = GameOPResultCode.IsMaxEnergy;
                }

                // Maps each bonus operation to its next working-time event; only the DateTime
                // part, item1, is read here.
                var ActivityDataWithEnergyRatio = new Dictionary<XOperationBase,DorvimexTuple<DateTime,string>>();
                foreach(XOperationBase  xop in XOperationBaseManager.Instance.GetList)
                {
                    if(xop.opeationType == XOpeartionType.IncreaseRatio && xop.isEnable && xop.ratioExtend != null
                        && xop.ratioExtend.ratioType == ActivityFunctionType.Ratio_EnergyRecorvery)
                    {
                        // Each operation's first event is looked up from the stored energyTime,
                        // which is where the walk starts.
                        ActivityDataWithEnergyRatio.Add(xop,xop.workingTimeJudger.getNextEvent(playerData.playerDBEntity.energyTime));
                    }
                }


                DateTime energyTime = playerData.playerDBEntity.energyTime;
                DateTime nowTime = playerData.synchronizedNowTime;
                // Each pass consumes one slice from energyTime up to nextEventTime and then
                // advances energyTime to that point.
                while(energyTime < nowTime)
                {
                    float ratio = 100f;
                    DateTime nextEventTime = DateTime.MaxValue;
                    XOperationBase nextXOp = null;

                    foreach(KeyValuePair<XOperationBase,DorvimexTuple<DateTime,string>> kvp in ActivityDataWithEnergyRatio)
                    {
                        // Status is taken half a second into the slice, so an event at the slice
                        // start already counts and each slice uses the bonus active during it.
                        XOperationStatus status = kvp.Key.getOperationStatus(energyTime.AddSeconds(0.5),playerData);
                        if(status == XOperationStatus.Working)
                        {
                            ratio += kvp.Key.ratioExtend.ratio;
                        }

                        // Picks the nearest pending event across all operations; with no
                        // operations it stays MaxValue and the slice runs to now.
                        if(kvp.Value.item1 < nextEventTime)
                        {
                            nextXOp = kvp.Key;
                            nextEventTime = kvp.Value.item1;
                        }
                    }

                    // Only the operations whose event is this one are advanced, and the lookup
                    // starts half a second later so the same event isn't returned again;
                    // operations that share the same event time all advance together.
                    if(nextEventTime < nowTime)
                    {
                        var NewActivityDataWithEnergyRatio = new Dictionary<XOperationBase,DorvimexTuple<DateTime,string>>();

                        foreach(KeyValuePair<XOperationBase,DorvimexTuple<DateTime,string>> kvp in ActivityDataWithEnergyRatio)
                        {
                            DorvimexTuple<DateTime,string> localTuple = null;
                            if(kvp.Value.item1 == nextEventTime)
                            {
                                localTuple = kvp.Key.workingTimeJudger.getNextEvent(nextEventTime.AddSeconds(0.5));
                            }
                            else
                            {
                                localTuple = kvp.Value;
                            }

                            NewActivityDataWithEnergyRatio.Add(kvp.Key,localTuple);
                        }

                        ActivityDataWithEnergyRatio = NewActivityDataWithEnergyRatio;
                    }
                    else
                    {
                        // No event falls before now, so this is the last slice.
                        nextEventTime = nowTime;
                    }


                    TimeSpan distanceSpan = nextEventTime.Subtract(energyTime);
                    // Example: SECONDS_TO_RECOVERY_ONE_ENERGY 300, a 600-second slice and one
                    // bonus of 50 give a ratio of 150, so 600/300*150*0.01 = 3 energy.
                    float increaseEnergy = (float) distanceSpan.TotalSeconds / GameDefinitions.Instance.SECONDS_TO_RECOVERY_ONE_ENERGY * ratio * 0.01f;
                    playerData.playerDBEntity.currentEnergy += increaseEnergy;
                    // Reaching the cap ends the walk early, and the remaining slices are dropped
                    // rather than stored.
                    if(playerData.playerDBEntity.currentEnergy >= localLevelData.playerLevelData.maximumEnergy)
                    {
                        playerData.playerDBEntity.currentEnergy = localLevelData.playerLevelData.maximumEnergy;
                        playerData.playerDBEntity.energyTime = nowTime;
                        nextEventTime = playerData.synchronizedNowTime;
                        return result = GameOPResultCode.IsMaxEnergy;
                    }

                    energyTime = nextEventTime;
                }

                // The clock is moved only after every slice has been applied, so each span is
                // counted once.
                playerData.playerDBEntity.energyTime = playerData.synchronizedNowTime;

                return result = GameOPResultCode.Success;
            }     
            return result;
        }
        
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.none;
        }
    }
}
