/*
 * Signature of handlers for PokerFeedsServiceWse.GetPlayersActivityZipCompleted.
 */
namespace SmartBuddy.PokerFeedsServices
{
    public delegate void GetPlayersActivityZipCompletedEventHandler(object sender, GetPlayersActivityZipCompletedEventArgs e);
}
