/*
 * Checks Number parsing of plain and suffixed text, its short formatting, comparisons and
 * arithmetic, reading results back through their groups of three digits.
 */
using Xunit;

public class NumberTests
{
    /// <summary>
    /// Writes the groups from numbers[units] down to numbers[0], the top one unpadded and the rest
    /// as three digits, so 12345 held as 12 and 345 reads back as 12345.
    /// </summary>
    static string Digits(Number n)
    {
        string text = "";
        for (int i = (int)n.units; i >= 0; i--) text += i == (int)n.units ? n.numbers[i].ToString() : n.numbers[i].ToString("000");
        return text;
    }

    [Fact]
    public void Job24_NumbersParseCompareAndCalculate()
    {
        Assert.Equal("12345", Digits(new Number("12345")));
        Assert.Equal("1500", Digits(new Number("1.5 K")));
        Assert.Equal("1.5K", new Number("1500").ToString());
        Assert.Equal("0", Number.Zero.ToString());
        Assert.Equal("1000", Digits(new Number("999") + new Number("1")));
        Assert.Equal("999001", Digits(new Number("1000000") - new Number("999")));
        // A difference below zero comes out equal to Zero.
        Assert.True(Number.Zero == new Number("5") - new Number("6"));
        Assert.True(new Number("1 M") > new Number("999999"));
        Assert.True(new Number("1000") >= new Number("1 K") && new Number("1000") <= new Number("1 K"));
        Assert.True(new Number("999") < new Number("1 K") && new Number("5") != new Number("6"));
        Assert.Equal("400", Digits(new Number("800") / 2f));
        Assert.Equal("30", Digits(new Number("150") / 5f));
    }

    [Theory]
    [InlineData("999", 7200f, "7192800")]
    [InlineData("13637", 0.7f, "9545")]
    [InlineData("32858978965153", 0.913f, "30000247795184")]
    [InlineData("999", 1f / 3f, "333")]
    [InlineData("1500", 1.5f, "2250")]
    [InlineData("1000000", 0.0001f, "100")]
    public void MultiplicationKeepsEveryGroupFractionAndCarry(string a, float b, string product)
    {
        Number result = new Number(a) * b;
        Assert.Equal(product, Digits(result));
        // Every used group must stay in 0..999, so carries are moved up: 999 × 7200 ends as the
        // groups 7, 192 and 800.
        Assert.All(result.numbers.GetRange(0, (int)result.units + 1), group => Assert.InRange(group, 0, 999));
    }
}
