// Stand-in for the web services enhancements' SecurityToken (no registry serves that library).
using System;
using System.Xml;

namespace Microsoft.Web.Services3.Security.Tokens
{
    public abstract class SecurityToken
    {
        private string id = "SecurityToken-" + Guid.NewGuid().ToString();

        public string Id
        {
            get { return id; }
        }

        /// <summary>
        /// The token as an element of the security header.
        /// </summary>
        public abstract XmlElement GetXml(XmlDocument document);
    }
}
