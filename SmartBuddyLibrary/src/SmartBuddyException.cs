/*
 * A library exception carrying only a message, derived from ApplicationException.
 */
using System;


namespace SmartBuddyLibrary
{
    public class SmartBuddyException : ApplicationException
    {
        public SmartBuddyException(string message) : base(message) { }
    }
}
