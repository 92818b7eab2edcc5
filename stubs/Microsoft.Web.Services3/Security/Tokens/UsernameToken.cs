// Stand-in for the web services enhancements' UsernameToken (no registry serves that library):
// a user name and a plain text password, written as a WS-Security UsernameToken.
using System.Xml;

namespace Microsoft.Web.Services3.Security.Tokens
{
    public class UsernameToken : SecurityToken
    {
        private const string PasswordTextType = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordText";
        private string username;
        private string password;

        /// <summary>
        /// passwordOption is ignored and the password is always plain text, unlike WSE's SendHashed
        /// or SendNone.
        /// </summary>
        public UsernameToken(string username, string password, PasswordOption passwordOption)
        {
            this.username = username;
            this.password = password;
        }

        public string Username
        {
            get { return username; }
        }

        public override XmlElement GetXml(XmlDocument document)
        {
            XmlElement token = document.CreateElement("wsse", "UsernameToken", Security.WsseNamespace);
            token.SetAttributeNode(document.CreateAttribute("wsu", "Id", Security.WsuNamespace)).Value = Id;
            token.AppendChild(document.CreateElement("wsse", "Username", Security.WsseNamespace)).InnerText = username;
            XmlElement passwordElement = document.CreateElement("wsse", "Password", Security.WsseNamespace);
            passwordElement.SetAttribute("Type", PasswordTextType);
            passwordElement.InnerText = password;
            token.AppendChild(passwordElement);
            return token;
        }
    }
}
