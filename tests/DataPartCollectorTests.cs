/*
 * Feeds parts of code 7 out of order, with index 2 flagged and a code-9 part in between, and
 * expects full only once indexes 0 to 2 give "abc".
 */
using Dorvimex.Core.Photon;
using Xunit;

public class DataPartCollectorTests
{
    [Fact]
    public void JoinsPartsThatArriveInAnyOrder()
    {
        var collector = new DataPartCollector();
        collector.Insert(7, "c", 2, true);
        Assert.False(collector.IsFull);
        collector.Insert(7, "a", 0, false);
        collector.Insert(9, "x", 1, false);
        Assert.False(collector.IsFull);
        collector.Insert(7, "b", 1, false);
        Assert.True(collector.IsFull);
        Assert.Equal("abc", collector.Data);
        Assert.Equal(7, collector.Code);
    }
}
