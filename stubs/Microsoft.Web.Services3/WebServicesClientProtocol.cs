// Stand-in for the web services enhancements' WebServicesClientProtocol (no registry serves that
// library): a SOAP client whose every request carries the WS-Security header of its
// RequestSoapContext.
using System.Web.Services.Protocols;
using System.Xml;

namespace Microsoft.Web.Services3
{
    public class WebServicesClientProtocol : SoapHttpClientProtocol
    {
        private SoapContext requestSoapContext = new SoapContext();

        /// <summary>
        /// The context whose security header goes with each request; changes apply from the next
        /// call on.
        /// </summary>
        public SoapContext RequestSoapContext
        {
            get { return requestSoapContext; }
        }

        /// <summary>
        /// Adds the security header, built from the tokens current at this call, to the message
        /// before its envelope is written.
        /// </summary>
        protected override XmlWriter GetWriterForMessage(SoapClientMessage message, int bufferSize)
        {
            SoapUnknownHeader header = new SoapUnknownHeader();
            header.Element = requestSoapContext.Security.GetXml(new XmlDocument());
            message.Headers.Add(header);
            return base.GetWriterForMessage(message, bufferSize);
        }
    }
}
