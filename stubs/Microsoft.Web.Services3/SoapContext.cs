// Stand-in for the web services enhancements' SoapContext (no registry serves that library):
// holds the security header of a client's requests.
namespace Microsoft.Web.Services3
{
    public class SoapContext
    {
        private Security.Security security = new Security.Security();

        public Security.Security Security
        {
            get { return security; }
        }
    }
}
