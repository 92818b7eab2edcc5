/*
 * Checks the host's ParseMoney, which turns money text into a double. Currency marks and thousands
 * separators drop out, a separator followed by exactly two final digits becomes the decimal point,
 * and text with no digits gives NaN.
 */
using System;
using Xunit;

namespace NetPPLScriptHost.Tests
{
    public class ParseMoneyTests
    {
        private readonly NetPPLScriptHost host = new NetPPLScriptHost();

        [Fact]
        public void LastSeparatorBeforeTwoDigitsIsTheDecimalPoint()
        {
            Assert.Equal(1234.56, host.ParseMoney("$1,234.56"));
            // The comma is followed by two digits, so "12,50" reads as 12.5.
            Assert.Equal(12.5, host.ParseMoney("EUR 12,50"));
        }

        [Fact]
        public void SeparatorBeforeThreeDigitsIsDropped()
        {
            // Three digits follow the dot, so it counts as a thousands separator, giving 1234.
            Assert.Equal(1234, host.ParseMoney("1.234"));
        }

        [Fact]
        public void TrailingTextAfterTheLastDigitIsDropped()
        {
            Assert.Equal(5, host.ParseMoney("5 $$"));
        }

        [Fact]
        public void TextWithoutDigitsIsNaN()
        {
            Assert.True(double.IsNaN(host.ParseMoney("")));
            Assert.True(double.IsNaN(host.ParseMoney("$ -")));
        }

        [Fact]
        public void RepeatedDecimalSeparatorThrows()
        {
            // Two dots each followed by digits cannot both be the decimal point.
            Assert.Throws<FormatException>(() => host.ParseMoney("1.2.34"));
        }
    }
}
