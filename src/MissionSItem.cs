/*
 * A mission record scroll item whose initialize and setData overrides leave the view unchanged.
 */
using UnityEngine;
using Dorvimex.Game.Entity;

public class MissionSItem : AbstractScrollViewItem<MissionRecordDBEntity>
{
    public override void initialize()
    {
         
    }

    public override void setData(MissionRecordDBEntity tData)
    {
               
    }

}
