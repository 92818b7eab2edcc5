// Stand-in for the web services enhancements' Security header (no registry serves that library):
// writes the timestamp and the username tokens as a WS-Security header.
using System;
using System.Collections.Generic;
using System.Xml;
using Microsoft.Web.Services3.Security.Tokens;

namespace Microsoft.Web.Services3.Security
{
    public class Security
    {
        public const string WsseNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        public const string WsuNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        private Timestamp timestamp = new Timestamp();
        private List<SecurityToken> tokens = new List<SecurityToken>();
        private List<MessageSignature> elements = new List<MessageSignature>();

        public Timestamp Timestamp
        {
            get { return timestamp; }
        }

        public List<SecurityToken> Tokens
        {
            get { return tokens; }
        }

        /// <summary>
        /// Signatures are kept but not written: the stand-in service checks only the token.
        /// </summary>
        public List<MessageSignature> Elements
        {
            get { return elements; }
        }

        /// <summary>
        /// The header element: a timestamp created now, expiring after TtlInSeconds when that is
        /// positive, then each token.
        /// </summary>
        public XmlElement GetXml(XmlDocument document)
        {
            XmlElement security = document.CreateElement("wsse", "Security", WsseNamespace);
            XmlElement stamp = document.CreateElement("wsu", "Timestamp", WsuNamespace);
            DateTime created = DateTime.UtcNow;
            stamp.AppendChild(document.CreateElement("wsu", "Created", WsuNamespace)).InnerText =
                XmlConvert.ToString(created, XmlDateTimeSerializationMode.Utc);
            if (timestamp.TtlInSeconds > 0)
                stamp.AppendChild(document.CreateElement("wsu", "Expires", WsuNamespace)).InnerText =
                    XmlConvert.ToString(created.AddSeconds(timestamp.TtlInSeconds), XmlDateTimeSerializationMode.Utc);
            security.AppendChild(stamp);
            foreach (SecurityToken token in tokens)
                security.AppendChild(token.GetXml(document));
            return security;
        }
    }
}
