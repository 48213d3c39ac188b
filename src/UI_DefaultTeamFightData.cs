/*
 * Fight data that carries only a team index; CreateData builds an instance and sets that index.
 */
using UnityEngine;
using Dorvimex.Game.IngameData;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;

public class UI_DefaultTeamFightData : FightDataBase
{
    public int TeamIndex;

    public static UI_DefaultTeamFightData CreateData( int _teamIndex )
    {
        UI_DefaultTeamFightData data = new UI_DefaultTeamFightData();

        data.TeamIndex = _teamIndex;

        return data;
    }
}
