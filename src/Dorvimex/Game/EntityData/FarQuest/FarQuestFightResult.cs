/*
 * Declares an empty result type for far quest fights, with no members.
 */
namespace Dorvimex.Game.EntityData.FarQuest
{
    public class FarQuestFightResult
    {
    }
}
