/*
 * Holds a registration reply whose two values XmlSerializer reads and writes as attributes.
 * CustomerId starts at -1, so it stays -1 when the attribute is missing from the XML.
 */
using System.Xml.Serialization;

namespace SmartBuddy
{
    public class RegistrationSoftwareResponse
    {
        #region Member Variables

        RegistrationResult registrationResult;
        int customerId = -1;
        #endregion

        #region Properties

        [XmlAttribute]
        public RegistrationResult RegistrationResult
        {
            get { return registrationResult; }
            set { registrationResult = value; }
        }
        [XmlAttribute]
        public int CustomerId
        {
            get { return customerId; }
            set { customerId = value; }
        }
        #endregion
    }
}
