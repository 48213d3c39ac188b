using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ScreensTests
{
    public ScreensTests() { Engine.Reset(); }

    [Fact]
    public void TextAlertShowsItsTextUntilItsTimeIsUpAndANewMessageReplacesTheOld()
    {
        TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, "first", 1f);
        Engine.RunFrame(0.6f);
        TextAlertSystem.Instance.Show(TextAlertMessageType.SystemMessage, "second", 1f);
        Assert.Equal("second", TextAlertSystem.Instance.txtMessage.text);
        Assert.Equal(TextAlertMessageType.SystemMessage, TextAlertSystem.Instance.messageType);

        Engine.RunFrame(0.6f);
        Assert.True(TextAlertSystem.Instance.container.activeSelf);
        Engine.RunFrame(0.6f);
        Assert.False(TextAlertSystem.Instance.container.activeSelf);
    }
}
