/// <summary>
/// None is 0 and the default; four popup functions follow at 10 to 40.
/// </summary>
public enum TutorialSpecialFunctionEnum
{
    None = 0,

    OpenDailyBonusPopup = 10,

    OpenMonthXOPPopup = 20,

    OpenGainItemByFlagPopup = 30,

    OpenInviteXOPPopup = 40
}
