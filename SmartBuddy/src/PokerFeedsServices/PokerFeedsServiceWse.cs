/*
 * Calls the poker feeds SOAP operations. Each synchronous method passes its operation name and an
 * argument array to Invoke, which finds the method by that name and uses its SoapDocumentMethod
 * attribute for the action, namespaces and wrapped literal format; index 0 of the returned array
 * is then cast to the method's type. The async path runs from GetPlayersActivityZipAsync through
 * InvokeAsync to OnGetPlayersActivityZipOperationCompleted, which raises
 * GetPlayersActivityZipCompleted with the reply. A handler must be attached before the call, or
 * the reply is dropped.
 */
using System.ComponentModel;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace SmartBuddy.PokerFeedsServices
{
    /// <summary>
    /// Client of the poker feeds web service, in the form a web reference generates; its address
    /// comes from the program's settings and every call carries the current username token.
    /// </summary>
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "PokerFeedsServiceSoap", Namespace = Namespace)]
    public partial class PokerFeedsServiceWse : Microsoft.Web.Services3.WebServicesClientProtocol
    {
        /// <summary>
        /// Serves as the XML namespace of every data class here and as the prefix of each SOAP
        /// action, which is this value followed by the operation name.
        /// </summary>
        public const string Namespace = "http://www.pplserver.com/PokerFeedsServices/";
        /// <summary>
        /// Built on the first async call and reused by every later one.
        /// </summary>
        private SendOrPostCallback getPlayersActivityZipOperationCompleted;

        public PokerFeedsServiceWse()
        {
            // The setting is read once per instance; an existing client keeps this Url unless it
            // is reassigned.
            this.Url = Properties.Settings.Default.SmartBuddy_PokerFeedsServices_PokerFeedsServiceWse;
        }

        /// <summary>
        /// With no subscriber, the completion callback does nothing and the reply is lost.
        /// </summary>
        public event GetPlayersActivityZipCompletedEventHandler GetPlayersActivityZipCompleted;

        [SoapDocumentMethod(Namespace + "Login", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool Login(long[] physicalAddresses)
        {
            // Wrapped style sends one request element named after the operation, with one child
            // per argument in array order.
            object[] results = this.Invoke("Login", new object[] { physicalAddresses });
            return (bool)results[0];
        }

        [SoapDocumentMethod(Namespace + "Logout", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void Logout()
        {
            // There is no return value, but a SOAP fault still comes back as an exception from
            // Invoke.
            this.Invoke("Logout", new object[0]);
        }

        [SoapDocumentMethod(Namespace + "GetStars", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public PokerPlayer[] GetStars()
        {
            // An empty or missing list in the reply may come back as null rather than as an empty
            // array.
            object[] results = this.Invoke("GetStars", new object[0]);
            return (PokerPlayer[])results[0];
        }

        [SoapDocumentMethod(Namespace + "GetPokerNetworks", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public PokerNetwork[] GetPokerNetworks()
        {
            object[] results = this.Invoke("GetPokerNetworks", new object[0]);
            return (PokerNetwork[])results[0];
        }

        /// <summary>
        /// base64Binary makes the byte array travel as base64 text inside the XML element.
        /// </summary>
        [SoapDocumentMethod(Namespace + "LoadSmartBuddySettings", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElement(DataType = "base64Binary")]
        public byte[] LoadSmartBuddySettings()
        {
            object[] results = this.Invoke("LoadSmartBuddySettings", new object[0]);
            return (byte[])results[0];
        }

        [SoapDocumentMethod(Namespace + "SaveSmartBuddySettings", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool SaveSmartBuddySettings([System.Xml.Serialization.XmlElement(DataType = "base64Binary")] byte[] data)
        {
            // The byte array goes out base64 encoded; the bool is the service's own reply value.
            object[] results = this.Invoke("SaveSmartBuddySettings", new object[] { data });
            return (bool)results[0];
        }

        [SoapDocumentMethod(Namespace + "FindPlayer", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int FindPlayer(int pokerNetworkId, string name)
        {
            // pokerNetworkId and name are sent in this order, as children of the wrapped request.
            object[] results = this.Invoke("FindPlayer", new object[] { pokerNetworkId, name });
            return (int)results[0];
        }

        /// <summary>
        /// Sends a gzip request body; GetPlayersActivityZipCompleted is raised on the calling
        /// thread's context with the gzip reply.
        /// </summary>
        public void GetPlayersActivityZipAsync(byte[] data)
        {
            // Creating the callback lazily means instances that never use the async call never
            // allocate it.
            if (this.getPlayersActivityZipOperationCompleted == null)
                this.getPlayersActivityZipOperationCompleted = new SendOrPostCallback(this.OnGetPlayersActivityZipOperationCompleted);
            // InvokeAsync captures the caller's synchronization context, so on the UI thread the
            // completion runs there; the user state is null, so handlers always see a null
            // UserState.
            this.InvokeAsync("GetPlayersActivityZip", new object[] { data }, this.getPlayersActivityZipOperationCompleted, null);
        }

        /// <summary>
        /// The call GetPlayersActivityZipAsync makes; InvokeAsync reads its description here.
        /// </summary>
        [SoapDocumentMethod(Namespace + "GetPlayersActivityZip", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElement(DataType = "base64Binary")]
        public byte[] GetPlayersActivityZip([System.Xml.Serialization.XmlElement(DataType = "base64Binary")] byte[] data)
        {
            // Invoke and InvokeAsync locate this method by the name "GetPlayersActivityZip", so
            // that name must keep matching the string used in both calls.
            object[] results = this.Invoke("GetPlayersActivityZip", new object[] { data });
            return (byte[])results[0];
        }

        private void OnGetPlayersActivityZipOperationCompleted(object arg)
        {
            // The check comes first, so a completion with no handler never builds event args.
            if (this.GetPlayersActivityZipCompleted != null)
            {
                // arg is the InvokeCompletedEventArgs that InvokeAsync hands to the callback; the
                // error and cancel flag are passed on, so Result throws instead of reading Results
                // when the call failed.
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetPlayersActivityZipCompleted(this, new GetPlayersActivityZipCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
