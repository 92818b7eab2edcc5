// Stand-in for the feed service's SOAP endpoint and trial licence page (part of the stand-in feed
// server), on http://localhost:8080/.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace FeedServer
{
    class SoapServer
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private static readonly XNamespace Ns = FeedData.Ns;
        private FeedData data;

        public SoapServer(FeedData data)
        {
            this.data = data;
        }

        public void Run()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:8080/");
            listener.Start();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(delegate { Handle(context); });
            }
        }

        /// <summary>
        /// The registration page refuses every request; a SOAP call is answered for the user of
        /// its security header.
        /// </summary>
        private void Handle(HttpListenerContext context)
        {
            XElement reply;
            context.Response.StatusCode = 200;
            if (context.Request.Url.AbsolutePath == "/Register.aspx")
                reply = new XElement("RegistrationSoftwareResponse", new XAttribute("RegistrationResult", "Failed"));
            else if (context.Request.Url.AbsolutePath == "/PokerFeedsService.asmx" && context.Request.HttpMethod == "POST")
            {
                XElement envelope = XElement.Load(context.Request.InputStream);
                XElement call = envelope.Element(Soap + "Body").Elements().First();
                string user = (string)envelope.Descendants(Wsse + "Username").FirstOrDefault();
                XElement result;
                try
                {
                    result = new XElement(Ns + (call.Name.LocalName + "Response"), Answer(call.Name.LocalName, call, user));
                }
                catch (Exception e)
                {
                    context.Response.StatusCode = 500;
                    result = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Client"),
                        new XElement("faultstring", e.Message));
                }
                reply = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                    new XElement(Soap + "Body", result));
            }
            else
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString());
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private object Answer(string method, XElement call, string user)
        {
            switch (method)
            {
                case "Login":
                    return new XElement(Ns + "LoginResult", false);
                case "Logout":
                    return null;
                case "GetStars":
                    return new XElement(Ns + "GetStarsResult", data.List("Stars"));
                case "GetPokerNetworks":
                    return new XElement(Ns + "GetPokerNetworksResult", data.List("PokerNetworks"));
                case "FindPlayer":
                    return new XElement(Ns + "FindPlayerResult",
                        data.FindPlayer((int)call.Element(Ns + "pokerNetworkId"), (string)call.Element(Ns + "name")));
                case "SaveSmartBuddySettings":
                    data.SaveSettings(user, (string)call.Element(Ns + "data"));
                    return new XElement(Ns + "SaveSmartBuddySettingsResult", true);
                case "LoadSmartBuddySettings":
                    string settings = data.LoadSettings(user);
                    return settings == null ? null : new XElement(Ns + "LoadSmartBuddySettingsResult", settings);
                case "GetPlayersActivityZip":
                    byte[] request = Convert.FromBase64String((string)call.Element(Ns + "data"));
                    return new XElement(Ns + "GetPlayersActivityZipResult",
                        Convert.ToBase64String(FeedData.Zip(data.Activity(FeedData.Unzip(request)))));
            }
            throw new ArgumentException("Unknown method " + method);
        }
    }
}
