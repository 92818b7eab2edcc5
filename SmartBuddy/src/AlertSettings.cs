/*
 * Holds one alert's options (whether to play a sound, which sound file, whether to show a message,
 * and a player type) in a shape XmlSerializer can save. The two flags are written as attributes,
 * and the name is left out. Clone returns a copy that shares nothing mutable, because every field
 * is a bool or a string.
 */
using System;
using System.Xml.Serialization;

namespace SmartBuddy
{
    public class AlertSettings : ICloneable    
	{
		#region Members

        bool playAlertSound = true;
        string alertSoundFilePath = string.Empty;
        bool showMessage = true;
        string name = string.Empty;
        string playerType = string.Empty;

		#endregion

        #region Properties

        [XmlIgnore]
        public string	Name
		{
            get { return name; }
            set { name = value; }
		}

        /// <summary>
        /// Builds the name from the resource format and PlayerType only while the name is empty,
        /// then keeps it. A loaded object therefore gets its name here, and a later PlayerType
        /// change leaves an already built name unchanged.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(name))
            {
                name = string.Format(Properties.Resources.soundalert_text, PlayerType);
            }
            return name;
        }

        public string PlayerType
        {
            get { return playerType; }
            set { playerType = value; }
        }

        [XmlAttribute]
        public bool PlayAlertSound
        {
            get { return playAlertSound; }
            set { playAlertSound = value; }
        }
        [XmlAttribute]
        public bool ShowMessage
        {
            get { return showMessage; }
            set { showMessage = value; }
        }

        public string AlertSoundFilePath
        {
            get { return alertSoundFilePath; }
            set { alertSoundFilePath = value; }
        }

        #endregion	

        #region IClonable

        public object Clone()
		{
            return this.MemberwiseClone();
		}

        #endregion	
        
    }
}
