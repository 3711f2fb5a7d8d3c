/*
 * Checks the game's BigInteger against exact decimal results: arithmetic beyond long with int
 * operands on either side, Percent and MutiplyFloat cut to whole numbers, ToUnitDecimal's short
 * form with a unit, and a round trip through JsonUtility inside a serializable class.
 */
using System;
using UnityEngine;
using Xunit;

public class BigIntegerTests
{
    [Serializable]
    class Save
    {
        public BigInteger MONEY;
    }

    [Fact]
    public void ArithmeticIsExactBeyondLongWithIntsOnEitherSide()
    {
        BigInteger big = new BigInteger("123456789012345678901234567890");
        BigInteger money = 5;
        // big × 3 is 370370367037037036703703703670; minus 1 and plus the starting 5 gives the
        // ...674 below.
        money += big * 3 - 1;
        Assert.Equal("370370367037037036703703703674", money.ToString());
        Assert.Equal("123456789012345678901234567", (big / 1000).ToString());
        Assert.Equal("-5", (-(BigInteger)5).ToString());
        Assert.True(money > big && money >= big && 2 < money && money != 0 && 4 == (BigInteger)4);
        Assert.Equal("1000000000000000", ((BigInteger)10).pow(15).ToString());
    }

    [Fact]
    public void PercentAndFloatMultiplyCutToWholeNumbers()
    {
        BigInteger need = 300;
        // 100 out of 300 is 33.3 percent, returned as 33.
        Assert.Equal(33, need.Percent(100));
        Assert.Equal("70", ((BigInteger)100).MutiplyFloat(0.7f).ToString());
        Assert.Equal("1500000000000000000000", new BigInteger("1000000000000000000000").MutiplyFloat(1.5f).ToString());
    }

    /// <summary>
    /// 1234567890123456 leads with 1.234567 in the aa unit and shows 1.234 with 3 digits, so the
    /// rest is cut, not rounded.
    /// </summary>
    [Theory]
    [InlineData("999", 2, "999")]
    [InlineData("5000000000000", 0, "5T")]
    [InlineData("1234567890123456", 3, "1.234aa")]
    [InlineData("-1500", 1, "-1.5K")]
    public void ToUnitDecimalShowsLeadingGroupWithUnit(string value, int digits, string shown)
    {
        Assert.Equal(shown, new BigInteger(value).ToUnitDecimal(digits));
    }

    [Fact]
    public void ToUnitDecimalDefaultsToTwoDigitsAndKeepsTheLastUnitPastTheList()
    {
        Assert.Equal("1.23M", new BigInteger("1234567").ToUnitDecimal());
        Assert.Equal("1000.00AE", ((BigInteger)10).pow(222).ToUnitDecimal());
    }

    [Fact]
    public void SurvivesJsonUtilityExactly()
    {
        Save save = new Save();
        save.MONEY = new BigInteger("98765432109876543210987654321");
        string json = JsonUtility.ToJson(save);
        // The number is written as a decimal string named value, so every digit survives the trip.
        Assert.Contains("\"value\":\"98765432109876543210987654321\"", json);

        Save loaded = JsonUtility.FromJson<Save>(json);
        Assert.Equal(save.MONEY, loaded.MONEY);
        Assert.Equal("98765432109876543210987654322", (loaded.MONEY + 1).ToString());
    }
}
