// Stand-in for the web services enhancements' Timestamp (no registry serves that library).
namespace Microsoft.Web.Services3.Security
{
    public class Timestamp
    {
        /// <summary>
        /// Lifetime of a request; zero or less writes no expiry.
        /// </summary>
        public long TtlInSeconds { get; set; }
    }
}
