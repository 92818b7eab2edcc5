// Stand-in for the web services enhancements' MessageSignature (no registry serves that library):
// names the token a request is signed with; the stand-in writes no signature.
using Microsoft.Web.Services3.Security.Tokens;

namespace Microsoft.Web.Services3.Security
{
    public class MessageSignature
    {
        private SecurityToken securityToken;

        public MessageSignature(SecurityToken securityToken)
        {
            this.securityToken = securityToken;
        }
    }
}
