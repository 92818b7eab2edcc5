/*
 * Hands an asynchronous GetPlayersActivityZip reply to its handlers, keeping the reply values
 * alongside the error, cancel flag and user state.
 */
using System;
using System.ComponentModel;

namespace SmartBuddy.PokerFeedsServices
{
    public partial class GetPlayersActivityZipCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetPlayersActivityZipCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// The gzip reply; throws the call's error if it failed.
        /// </summary>
        public byte[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // The call above throws on error or cancellation, so index 0 is read only after a
                // successful call.
                return (byte[])this.results[0];
            }
        }
    }
}
