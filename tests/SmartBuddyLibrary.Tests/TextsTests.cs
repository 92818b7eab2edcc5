/*
 * Checks that the Table and Tournament text properties turn their enum values into display text
 * from the resources. Values without a text, including enum values left at their defaults, give
 * "".
 */
using Xunit;

namespace SmartBuddyLibrary.Tests
{
    public class TextsTests
    {
        [Fact]
        public void TableTextsComeFromTheResources()
        {
            Table table = new Table();
            table.PokerType = PokerType.RoyalHoldem;
            table.LimitType = LimitType.PotLimit;

            Assert.Equal("Royal Holdem", table.PokerTypeText);
            Assert.Equal("Pot Limit", table.LimitTypeText);
        }

        [Fact]
        public void TournamentTextsComeFromTheResources()
        {
            Tournament tournament = new Tournament();
            tournament.PokerType = PokerType.SevenCardStudHiLo;
            tournament.LimitType = LimitType.NoLimit;
            tournament.PaymentType = PaymentType.PlayMoney;
            tournament.TournamentGroup = TournamentGroup.SitAndGo;
            tournament.TournamentType = TournamentType.HeadsUp;

            Assert.Equal("Seven Card Stud HiLo", tournament.PokerTypeText);
            Assert.Equal("No Limit", tournament.LimitTypeText);
            Assert.Equal("In Play Money", tournament.PaymentTypeText);
            Assert.Equal("Sit and Go", tournament.TournamentGroupText);
            Assert.Equal("Head's Up", tournament.TournamentTypeText);
        }

        [Fact]
        public void UnmappedValuesGiveEmptyTexts()
        {
            Table table = new Table();
            table.PokerType = PokerType.Badugi;
            Tournament tournament = new Tournament();
            tournament.PokerType = PokerType.RoyalHoldem;

            // Badugi has no table text.
            Assert.Equal("", table.PokerTypeText);
            // The limit type was never set and has no text.
            Assert.Equal("", table.LimitTypeText);
            // Royal Holdem has a text for tables but not for tournaments.
            Assert.Equal("", tournament.PokerTypeText);
            Assert.Equal("", tournament.PaymentTypeText);
            Assert.Equal("", tournament.TournamentGroupText);
            Assert.Equal("", tournament.TournamentTypeText);
        }
    }
}
