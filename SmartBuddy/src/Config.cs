/*
 * Keeps the application's per-user settings in one lazily created shared object that is read from
 * and written to XML files, and attaches a WS-Security username token and signature to the
 * web-service proxy's requests. Instance reads config.xml once under a lock. The network list,
 * icons, players and groups load lazily through the SmartBuddyConfig and SmartBuddySettings
 * getters, and those getters may call the server the first time they are read. Login swaps the
 * guest token for the user's credentials, then for a session token, and pulls the remote groups
 * and icons. Save writes both XML files and, when asked, uploads groups and icons as gzip data
 * followed by a length trailer, which LoadSettingsFromServer reads back; Logout uploads, logs out
 * and puts the guest token back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.NetworkInformation;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Windows;
using Microsoft.Win32;
using SmartBuddy.PokerFeedsServices;
using System.Threading;
using Microsoft.Web.Services3;
using Microsoft.Web.Services3.Security.Tokens;
using Microsoft.Web.Services3.Security;
using NetPPLScriptHost;

namespace SmartBuddy
{
	public class Config : ICloneable
	{
		/// <summary>
		/// Fallback icon name; DefaultPlayerIconName returns it whenever the stored name is null or
		/// empty.
		/// </summary>
		static string UnknownPlayerIconName = "Yellow";
		
		/// <summary>
		/// Compared with LocalDataVersion after config.xml loads. A file written with another
		/// value, or one without the attribute (which leaves localDataVersion at 0), has its
		/// server-derived data reset.
		/// </summary>
		public const int RemoteDataVersion = 3;
		/// <summary>
		/// Positions in AlertsSettings. The default array and the two-element upgrade in its setter
		/// both keep the online, offline and joined-table entries in this order.
		/// </summary>
		public const int OnlineAlertIndex = 0;
		public const int OfflineAlertIndex = 1;
		public const int JoinedAlertIndex = 2;
		/// <summary>
		/// Credentials for the token that the constructor and Logout install when no user is logged
		/// in.
		/// </summary>
		public const string GuestUserName = "Guest";
		public const string GuestPassword = "SmartBuddy";
		public const string StarIconName = "Star";

		public const string ConfigFileName = "config.xml";
		public const string SmartBuddyConfigFileName = "SmartBuddyConfig.xml";
        /// <summary>
        /// Created by Instance, replaced by SetConfig and cleared by Reload.
        /// </summary>
        private static Config instance;

        private static object lockFlag = new object();

        int defaultPokerClientId = -1;
        int defaultPokerNetworkId = -1;
        string defaultPlayerIconName = UnknownPlayerIconName;
        string userId = String.Empty;
        string password = String.Empty;
        SmartBuddyLibrary.SmartBuddySettings smartBuddySettings;
        SmartBuddyLibrary.SmartBuddyConfig smartBuddyConfig;
        PokerFeedsServiceWse pokerFeedsService;
        bool savePassword;
        bool autoLogin;
        bool autoStartup;
        bool evaluationVersion = true;
        bool enableAlertSounds = true;
        /// <summary>
        /// The current token and the signature built on it. Login and Logout remove both from the
        /// request context before adding new ones, so only one pair stays attached.
        /// </summary>
        UsernameToken userToken;
        MessageSignature messageSignature;
        bool showActivePlayers;
        /// <summary>
        /// When true, the next read of SmartBuddySettings fetches the star list once and then
        /// clears the flag. The cleared value is written out by the next Save.
        /// </summary>
        bool updateStars = true;
        bool showStars = true;
        bool applyFilters;
        bool skipUpdate;
        /// <summary>
        /// Stays at MinValue until the first Save that uploads; it is sent to the server as the
        /// remote settings' save time.
        /// </summary>
        DateTime saveTime = DateTime.MinValue;
        AlertSettings[] alertsSettings;
        AlertSettings[] extendedAlertsSettings;
        FiltersSettings filtersSettings;
        DatabaseSettings[] databasesSettings;
        bool alphabeticOrder;
        int localDataVersion;

        /// <summary>
        /// XmlIgnore keeps this static accessor out of config.xml. The lock makes concurrent first
        /// callers share one object rather than each loading the file.
        /// </summary>
        [XmlIgnore]
        public static Config Instance
		{
			get
            {
                lock (lockFlag)
                {
                    if (instance == null)
                    {
                        try
                        {
                            // LocalUserAppDataPath ends in a version folder. GetDirectoryName
                            // drops it, so the file sits in the product folder and is found again
                            // after the version number changes.
                            string cfgFileName = Path.Combine(Path.GetDirectoryName(Application.LocalUserAppDataPath), ConfigFileName);
                            using (FileStream fs = new FileStream(cfgFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                XmlSerializer xs = new XmlSerializer(typeof(Config));
                                instance = (Config)xs.Deserialize(fs);
                            }
                            // On a data version mismatch, the server-derived parts of both objects
                            // are reset, the current version is stamped, and the file is rewritten
                            // locally without an upload. Reading SmartBuddySettings here may run
                            // the star update first.
                            if (instance.LocalDataVersion != RemoteDataVersion)
                            {
                                instance.SmartBuddyConfig.ResetServerData();
                                instance.SmartBuddySettings.ResetServerData();
                                instance.LocalDataVersion = RemoteDataVersion;
                                instance.Save(false);
                            }
                        }
                        catch (Exception)
                        {
                            // A failure after the file loaded keeps the loaded configuration.
                            if (instance == null)
                            {
                                // Reached when the file is missing, unreadable or not valid XML.
                                // InitializeDefault has an empty body, so the defaults come from
                                // the field initializers and the lazy getters.
                                instance = new Config();
                                Instance.InitializeDefault();
                            }
                        }
                    }      
                }
                return instance;
			}
		}

        private Config()
        {
            pokerFeedsService = new PokerFeedsServiceWse();
            // 10 × 60 × 1000 = 600,000 milliseconds, that is, ten minutes per call.
            pokerFeedsService.Timeout = 10 * 60 * 1000;

            // Create the Security Elements

            userToken = new UsernameToken(GuestUserName, GuestPassword, PasswordOption.SendPlainText);      // Create Username token
            messageSignature = new MessageSignature(userToken);             // Sign with the username token
            
            
            // Setup the Soap request
            SoapContext soapContext = pokerFeedsService.RequestSoapContext;

            soapContext.Security.Timestamp.TtlInSeconds = -1;                               // Set the TTL to be a long time in the future
            // The token and signature added here stay on the proxy's shared request context until
            // Login or Logout swap them.
            soapContext.Security.Tokens.Add(userToken);
            soapContext.Security.Elements.Add(messageSignature);
        }


		/// <summary>
		/// Clears the field without taking the lock. The next Instance read reloads config.xml,
		/// while references already held keep pointing at the old object.
		/// </summary>
		public static void Reload()
		{
			instance = null;
		}

        private void InitializeDefault()
        {
        }

		/// <summary>
		/// Expects the layout SaveOnServer produces: a gzip stream followed by a four-byte
		/// little-endian uncompressed length. Returns null when the server returns no data.
		/// </summary>
		public SmartBuddyLibrary.SmartBuddyRemoteSettings LoadSettingsFromServer()
		{
			SmartBuddyLibrary.SmartBuddyRemoteSettings settings = null;
			byte[] data = null;
			
			data = PokerFeedsService.LoadSmartBuddySettings();
			if (data != null)
			{
				int dataLen;
				
				// Reads only the trailer. For example, a 2,000-byte payload keeps the length in
				// bytes 1996–1999; if that length is 8,192, an 8,192-byte buffer is allocated.
				using (MemoryStream ms = new MemoryStream(data, data.Length - 4, 4))
                {
					using (BinaryReader br = new BinaryReader(ms))
					{
						dataLen = br.ReadInt32();
					}
				}
				
				byte[] xmlData = new byte[dataLen];
				
				using (MemoryStream ms = new MemoryStream(data))
                {
					using (GZipStream gz = new GZipStream(ms, CompressionMode.Decompress))
					{
						int offset = 0;
						int read;
						// Loops because Read may return fewer bytes than asked for. It stops once
						// dataLen bytes have arrived or the stream ends, so a short stream leaves
						// the rest of xmlData zeroed.
						while (offset < dataLen && (read = gz.Read(xmlData, offset, dataLen - offset)) > 0)
						{
							offset += read;
						}
					}
				}
				
				using (MemoryStream ms = new MemoryStream(xmlData))
				{
					using (System.Xml.XmlTextReader xr = new System.Xml.XmlTextReader(ms))
					{
				    	XmlSerializer xs = new XmlSerializer(typeof(SmartBuddyLibrary.SmartBuddyRemoteSettings));
						settings = (SmartBuddyLibrary.SmartBuddyRemoteSettings)xs.Deserialize(xr);
						
					}
				}
			}
			
			return settings;
			
		}

		/// <summary>
		/// Uploads only the icons and groups, together with the product version and the last save
		/// time, and returns the server's answer.
		/// </summary>
		public bool SaveOnServer()
		{
			SmartBuddyLibrary.SmartBuddyRemoteSettings settings = new SmartBuddyLibrary.SmartBuddyRemoteSettings();
			
			settings.ProductVersion = AboutSmartBuddyForm.ProductVersion;
			settings.SaveTime = saveTime;
			settings.PlayerIcons = SmartBuddyConfig.Icons;
			settings.PlayersGroups = SmartBuddySettings.PlayersGroups;
			
			byte[] data;
			
			using (MemoryStream ms = new MemoryStream())
            {
				StreamWriter sw = new StreamWriter(ms, Encoding.UTF8);
				XmlSerializer xs = new XmlSerializer(typeof(SmartBuddyLibrary.SmartBuddyRemoteSettings));
				xs.Serialize(sw, settings);
				data = ms.ToArray();
			}
			
			byte[] compressedData;
			
			using (MemoryStream ms = new MemoryStream())
            {
				// leaveOpen is true so that closing the gzip stream flushes its footer while ms
				// stays usable for the length trailer that follows.
				using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress, true))
                {
                    gz.Write(data, 0, data.Length);
                    gz.Close();
				}
				// Appends the uncompressed length as four little-endian bytes after the gzip data,
				// where LoadSettingsFromServer looks for it. For example, 1,996 compressed bytes
				// become a 2,000-byte upload.
				new BinaryWriter(ms).Write(data.Length);
				compressedData = ms.ToArray();
			}
			
			return PokerFeedsService.SaveSmartBuddySettings(compressedData);
			
		}
		
		/// <summary>
		/// SaveTime is stamped only when uploading, so the time sent to the server is the time of
		/// that upload. Order: config.xml, then the icon and network file, then the optional
		/// upload.
		/// </summary>
		public void Save(bool saveOnServer)
		{
			if (saveOnServer)
			{
				saveTime = DateTime.Now;
			}
			
			string cfgFileName = Path.Combine(Path.GetDirectoryName(Application.LocalUserAppDataPath), ConfigFileName);
			// FileMode.Create truncates any existing file, so each save fully replaces the
			// previous one.
			using (FileStream fs = new FileStream(cfgFileName, FileMode.Create))
			{
				XmlSerializer xs = new XmlSerializer(typeof(Config));
				xs.Serialize(fs, instance);
			}
			
			string smartBuddyConfigFileName = Path.Combine(Path.GetDirectoryName(Application.LocalUserAppDataPath), SmartBuddyConfigFileName);
			// SmartBuddyConfig is XmlIgnore and so is kept in its own file. Reading the property
			// may first load that file and query the server for networks.
			SmartBuddyLibrary.SmartBuddyConfig sbcfg = SmartBuddyConfig;
			
			using (FileStream fs = new FileStream(smartBuddyConfigFileName, FileMode.Create))
			{
				XmlSerializer xs = new XmlSerializer(typeof(SmartBuddyLibrary.SmartBuddyConfig));
				xs.Serialize(fs, sbcfg);
			}
			if (saveOnServer)
			{
				SaveOnServer();
			}
			
		}
		
		/// <summary>
		/// A shallow copy: the clone shares the service proxy, token, settings objects and arrays
		/// with the original, so changes made through nested objects show in both.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}

        /// <summary>
        /// Replaces the shared object without taking the lock; later Instance reads return cfg.
        /// </summary>
        public static void SetConfig(Config cfg)
        {
            instance = cfg;
        }
		
		/// <summary>
		/// Adds server-listed stars to a group named by a resource string, creating the group if
		/// needed. Players already present, matched by network id and name, are left untouched, so
		/// running it again adds only new stars.
		/// </summary>
		public void UpdateStarsList()
		{
			try
			{
				PokerFeedsServices.PokerPlayer[] pokerPlayers = PokerFeedsService.GetStars();
				
				SmartBuddyLibrary.PlayersGroup group = smartBuddySettings.GetGroup(Properties.Resources.group_name_stars_list);
				if (group == null)
				{
					group = smartBuddySettings.AddPlayersGroup(Properties.Resources.group_name_stars_list);
				}
				
				SmartBuddyLibrary.PlayerIcon starIcon = SmartBuddyConfig.GetPlayerIcon(StarIconName);
				
				foreach (SmartBuddy.PokerFeedsServices.PokerPlayer pp in pokerPlayers)
				{
					SmartBuddyLibrary.Player p = smartBuddySettings.GetPlayerByName(pp.PokerNetworkId, pp.Name);
					if (p == null)
					{
						p = smartBuddySettings.AddPlayer(pp.Name, group, SmartBuddyConfig.GetPokerClient(pp.PokerNetworkId, pp.PokerClientId));
						p.Star = true;
                        // A server PlayerId of -1 leaves the new player's own id unchanged.
                        if (pp.PlayerId != -1)
                        {
                            p.PlayerId = pp.PlayerId;
                        }
						// Splits the server notes into lines; for example, "a\r\nb" becomes the
						// array ["a", "b"].
						if (pp.Notes != String.Empty)
						{
							List<string> notes = new List<string>();
							StringReader sr = new StringReader(pp.Notes);
							string line;
							while ((line = sr.ReadLine()) != null)
							{
								notes.Add(line);
							}
							p.Notes = notes.ToArray();
						}
						p.RealName = pp.RealName;
						// The star icon is applied only when the config has an icon named
						// StarIconName.
						if (starIcon != null)
						{
							p.Icon = starIcon.Icon;
						}
					}
				}
			}
			catch (Exception e)
			{
				// Shows the inner exception's message when there is one, cut at the first "at
				// System." so only the text before any stack frames appears; "Timeout at
				// System.Net…" shows "Timeout ". Logout, Login and SmartBuddyConfig trim messages
				// the same way.
				Exception baseException = (e.InnerException == null) ? e : e.InnerException;
				string message = baseException.Message;
				int index = message.IndexOf("at System.");
				if (index != -1)
				{
					message = message.Substring(0, index);
				}
				
				MessageBox.Show(Properties.Resources.message_server_error + "\n\n" + message, Properties.Resources.caption_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// Created on first read; assigning null makes the next read return a fresh default.
		/// </summary>
		public FiltersSettings FiltersSettings
		{
			get
			{
				if (filtersSettings == null)
				{
					filtersSettings = new FiltersSettings();
				}
				return filtersSettings;
			}
			set
			{
				filtersSettings = value;
			}
		}
		
		[XmlAttribute]
		public DateTime SaveTime
		{
			get
			{
				return saveTime;
			}
			set
			{
				saveTime = value;
			}
		}
		
		/// <summary>
		/// The first extended entry whose PlayerType matches wins. If none matches, the general
		/// online entry is used.
		/// </summary>
		public AlertSettings GetOnlineAlertSettings(string playerType)
		{
			foreach (AlertSettings algs in ExtendedAlertsSettings)
			{
				if (algs.PlayerType == playerType)
				{
					return algs;
				}
			}
			return AlertsSettings[OnlineAlertIndex];
		}
		
		public AlertSettings[] ExtendedAlertsSettings
		{
			get
			{
				// Builds one default entry per icon, in the order of SmartBuddyConfig.Icons.
				if (extendedAlertsSettings == null)
				{
					List<AlertSettings> list = new List<AlertSettings>();
					foreach (SmartBuddyLibrary.PlayerIcon playerIcon in SmartBuddyConfig.Icons)
					{
						AlertSettings sa = new AlertSettings();
						sa.PlayerType = playerIcon.Name;
						list.Add(sa);
					}
					extendedAlertsSettings = list.ToArray();
				}
				return extendedAlertsSettings;
			}
			set
			{
				// Aligns the array with the icons: it adds an entry for each icon that has none
				// and drops entries whose type names no icon, and duplicates stay. With icons
				// {Star, Yellow} and value {Star, Red}, the list grows to {Star, Red, Yellow} and
				// ends as {Star, Yellow}.
				List<AlertSettings> list = new List<AlertSettings>(value);
				foreach (SmartBuddyLibrary.PlayerIcon playerIcon in SmartBuddyConfig.Icons)
				{
					bool found = false;
					foreach (AlertSettings sa in list)
					{
						if (sa.PlayerType == playerIcon.Name)
						{
							found = true;
							break;
						}
					}
					if (!found)
					{
						AlertSettings sa = new AlertSettings();
						sa.PlayerType = playerIcon.Name;
						list.Add(sa);
					}
				}
				// Walks backwards so that RemoveAt does not shift entries that are still to be
				// checked.
				for (int i = list.Count - 1; i >= 0; i--)
				{
					bool found = false;
					foreach (SmartBuddyLibrary.PlayerIcon playerIcon in SmartBuddyConfig.Icons)
					{
						if (list[i].PlayerType == playerIcon.Name)
						{
							found = true;
							break;
						}
					}
					if (!found)
					{
						list.RemoveAt(i);
					}
				}
				extendedAlertsSettings = list.ToArray();
			}
		}
		
		public AlertSettings[] AlertsSettings
		{
			get
			{
				// Three defaults at OnlineAlertIndex, OfflineAlertIndex and JoinedAlertIndex; the
				// joined-table entry neither plays a sound nor shows a message.
				if (alertsSettings == null)
				{
					List<AlertSettings> list = new List<AlertSettings>();
					AlertSettings alertSettings = new AlertSettings();
					alertSettings.AlertSoundFilePath = "online.wav";
					list.Add(alertSettings);
					alertSettings = new AlertSettings();
					alertSettings.AlertSoundFilePath = "offline.wav";
					list.Add(alertSettings);
					alertSettings = new AlertSettings();
					alertSettings.AlertSoundFilePath = "jointable.wav";
					alertSettings.PlayAlertSound = false;
					alertSettings.ShowMessage = false;
					list.Add(alertSettings);
					alertsSettings = list.ToArray();
				}
				return alertsSettings;
			}
			set
			{
				alertsSettings = value;
				if (alertsSettings != null)
				{
					// Upgrades a two-element array of online and offline entries by appending a
					// silent joined-table entry. Null or any other length is kept as given.
					if (alertsSettings.Length == 2)
					{
						List<AlertSettings> list = new List<AlertSettings>(alertsSettings);
						AlertSettings joinTableAlertSettings = new AlertSettings();
						joinTableAlertSettings.AlertSoundFilePath = "jointable.wav";
						joinTableAlertSettings.PlayAlertSound = false;
						joinTableAlertSettings.ShowMessage = false;
						list.Add(joinTableAlertSettings);
						alertsSettings = list.ToArray();
					}
				}
			}
		}
		
		public DatabaseSettings[] DatabasesSettings
		{
			get
			{
				// Two defaults, PostgreSQL on localhost port 5432 and Access. In the PostgreSQL
				// format, {0} to {4} fill host, port, database, user and password, as its labels
				// show.
				if (databasesSettings == null)
				{
					List<DatabaseSettings> list = new List<DatabaseSettings>();
					
					DatabaseSettings dbs = new DatabaseSettings();
					
					dbs.SQLServer = "PostgreSQL";
					dbs.SQLServerType = SQLServerType.PostgresSQL;
					dbs.Port = 5432;
					dbs.Host = "localhost";
					dbs.UserName = String.Empty;
					dbs.Password = String.Empty;
					dbs.ConnectionStringFormat = @"User ID={3};Password={4};Host={0};Port={1};Database={2};Pooling=true;Min Pool Size=0;Max Pool Size=100;Connection Lifetime=0;";
					dbs.Database = "PT3 DB";
					dbs.SettingsEditorClass = "PostgreSQLSettingsUserControl";
					list.Add(dbs);
					
					dbs = new DatabaseSettings();
					
					dbs.SQLServer = "Access";
					dbs.SQLServerType = SQLServerType.MSAccess;
					dbs.UserName = "Admin";
					dbs.Password = String.Empty;
					dbs.ConnectionStringFormat = @"Driver={{Microsoft Access Driver (*.mdb)}};Dbq={2};Uid={3}Admin;Pwd={4};";
					dbs.Database = String.Empty;
					dbs.SettingsEditorClass = "AccessSettingsUserControl";
					list.Add(dbs);
					
					databasesSettings = list.ToArray();
				}
				return databasesSettings;
			}
			set
			{
				// Migrates only the first non-null assignment, such as the one made when
				// config.xml loads; later assignments are stored as given. Entries named "Access"
				// get the MSAccess type; "PostgreSQL" entries get their type and format reset;
				// "PostgreSQL (Unicode…" entries are renamed to "PostgreSQL"; "PostgreSQL (ANSI…"
				// entries are removed; any other name is kept unchanged.
				if (databasesSettings == null && value != null)
				{
					List<DatabaseSettings> list = new List<DatabaseSettings>(value);
					
					// Runs backwards so that RemoveAt does not disturb the indexes still to be
					// visited.
					for (int i = value.Length - 1; i >= 0; i--)
					{
						if (list[i].SQLServer == "Access")
						{
							list[i].SQLServerType = SQLServerType.MSAccess;
						}
						else if (list[i].SQLServer == "PostgreSQL")
						{
							list[i].SQLServerType = SQLServerType.PostgresSQL;
							list[i].ConnectionStringFormat = @"User ID={3};Password={4};Host={0};Port={1};Database={2};Pooling=true;Min Pool Size=0;Max Pool Size=100;Connection Lifetime=0;";
						}
						else if (list[i].SQLServer.IndexOf("PostgreSQL (Unicode") != -1)
						{
							list[i].SQLServerType = SQLServerType.PostgresSQL;
							list[i].SQLServer = "PostgreSQL";
							list[i].ConnectionStringFormat = @"User ID={3};Password={4};Host={0};Port={1};Database={2};Pooling=true;Min Pool Size=0;Max Pool Size=100;Connection Lifetime=0;";
						}
						else if (list[i].SQLServer.IndexOf("PostgreSQL (ANSI") != -1)
						{
							list.RemoveAt(i);
						}
					}
					
					databasesSettings = list.ToArray();
				}
				else
				{
					databasesSettings = value;
				}
			}
		}
		
		[XmlAttribute]
		public bool EnableAlertSounds
		{
			get
			{
				return enableAlertSounds;
			}
			set
			{
				enableAlertSounds = value;
			}
		}
		
		public SmartBuddyLibrary.SmartBuddySettings SmartBuddySettings
		{
			get
			{
				// A missing object is created with its library defaults. The star update then runs
				// on whichever read first finds updateStars set, including this first one.
				if (smartBuddySettings == null)
				{
					smartBuddySettings = new SmartBuddyLibrary.SmartBuddySettings();
					smartBuddySettings.InitializeDefault();
					
				}
				if (updateStars)
				{
					UpdateStarsList();
					updateStars = false;
				}
				return smartBuddySettings;
			}
			set
			{
				smartBuddySettings = value;
			}
		}
		
		public void Logout()
		{
			try
			{
				// A failed upload is reported like a failed logout; the server logout is still
				// tried, and the guest token set below.
				try
				{
					Save(true);
				}
				finally
				{
					pokerFeedsService.Logout();
				}
			}
			catch (Exception e)
			{
				Exception baseException = (e.InnerException == null) ? e : e.InnerException;
				string message = baseException.Message;
				int index = message.IndexOf("at System.");
				if (index != -1)
				{
					message = message.Substring(0, index);
				}
				
				MessageBox.Show(Properties.Resources.message_server_error + "\n\n" + message, Properties.Resources.caption_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			
			// Setup the Soap request
            SoapContext soapContext = pokerFeedsService.RequestSoapContext;
            // Runs after the try/catch whatever the upload or logout did, so the guest token is
            // always put back.
            if (userToken != null)
            {
                soapContext.Security.Tokens.Remove(userToken);
                userToken = null;
            }
            if (messageSignature != null)
            {
                soapContext.Security.Elements.Remove(messageSignature);
                messageSignature = null;
            }
			userToken = new UsernameToken(GuestUserName, GuestPassword, PasswordOption.SendPlainText);      // Create Username token
            messageSignature = new MessageSignature(userToken);             // Sign with the username token

            soapContext.Security.Tokens.Add(userToken);
            soapContext.Security.Elements.Add(messageSignature);              
         
		}
		
		/// <summary>
		/// After a successful Login, this returns the previous token's Id rather than the user id
		/// that was typed in.
		/// </summary>
		public string UserTokenName
		{
			get { return userToken.Username; }
		}

		/// <summary>
		/// For each non-loopback interface, the address bytes are padded with zeros to eight and
		/// read as a little-endian Int64. A six-byte address gains two zero high bytes; an empty
		/// address reads as 0 and is dropped.
		/// </summary>
		public static long[] GetPhysicalAddresses()
		{
			List<long> list = new List<long>();
			NetworkInterface[] nica = NetworkInterface.GetAllNetworkInterfaces();
			for (int i = 0; i < nica.Length; i++)
			{
				if (nica[i].NetworkInterfaceType != NetworkInterfaceType.Loopback)
				{
					PhysicalAddress pa = nica[i].GetPhysicalAddress();
					List<byte> listByte = new List<byte>(pa.GetAddressBytes());
					while (listByte.Count < 8)
						listByte.Add(0);
					long paid = new BinaryReader(new MemoryStream(listByte.ToArray())).ReadInt64();
					if (paid != 0)
					{
						list.Add(paid);
					}
				}
			}
			return list.ToArray();
		}
		
		/// <summary>
		/// The parameters shadow the userId and password fields, so the UserId and Password
		/// properties are not changed here.
		/// </summary>
		public LoginResult Login(string userId, string password)
		{
			LoginResult result = SmartBuddy.LoginResult.Fail;
			
			long[] addr = GetPhysicalAddresses();
			SoapContext soapContext = pokerFeedsService.RequestSoapContext;
            if (userToken != null)
            {
                soapContext.Security.Tokens.Remove(userToken);
                userToken = null;
            }
            if (messageSignature != null)
            {
                soapContext.Security.Elements.Remove(messageSignature);
                messageSignature = null;
            }
            userToken = new UsernameToken(userId, password, PasswordOption.SendPlainText);      // Create Username token
            messageSignature = new MessageSignature((SecurityToken)userToken);             // Sign with the username token

			soapContext.Security.Tokens.Add(userToken);
			soapContext.Security.Elements.Add(messageSignature);              
			
			try
			{
				// True gives Ok and false gives Expired; an exception leaves Fail.
				if (pokerFeedsService.Login(addr))
				{
					result = LoginResult.Ok;
				}
				else
				{
					result = LoginResult.Expired;
				}
			}
			catch (Exception e)
			{
				Exception baseException = (e.InnerException == null) ? e : e.InnerException;
				// The fault text for a password that does not match the token is not shown, so
				// rejected credentials return Fail silently. Any other error is shown trimmed.
				if (baseException.Message.IndexOf("Microsoft.Web.Services3.Security.SecurityFault: The security token could not be authenticated or authorized ---> System.InvalidOperationException: WSE565: The password provided by the SecurityTokenManager does not match the one on the incoming token.") == -1)
				{
					string message = baseException.Message;
					int index = message.IndexOf("at System.");
					if (index != -1)
					{
						message = message.Substring(0, index);
					}
					
					MessageBox.Show(Properties.Resources.message_server_error + "\n\n" + message , Properties.Resources.caption_error, MessageBoxButtons.OK, MessageBoxIcon.Error);

				}
			}
			
			if (result == LoginResult.Ok)
			{
				// Swaps in a second token whose user name is the first token's Id, and signs later
				// requests with it.
				string id = userToken.Id;
				soapContext.Security.Tokens.Remove(userToken);
				soapContext.Security.Elements.Remove(messageSignature);
				userToken = new UsernameToken(id, "<session-token-password>", PasswordOption.SendPlainText);      // Create Username token
				messageSignature = new MessageSignature((SecurityToken)userToken);             // Sign with the username token

				soapContext.Security.Tokens.Add(userToken);
				soapContext.Security.Elements.Add(messageSignature);              
				
				// Remote groups and icons replace the local ones only when the server returned
				// data. Reading SmartBuddySettings here may run the star update first.
				SmartBuddyLibrary.SmartBuddyRemoteSettings settings = LoadSettingsFromServer();
				if (settings != null)
				{
					SmartBuddySettings.PlayersGroups = settings.PlayersGroups;
					SmartBuddyConfig.Icons = settings.PlayerIcons;
				}
			}
			
			return result;
		}		
		
		/// <summary>
		/// Read-only, so XmlSerializer leaves it out of config.xml.
		/// </summary>
		public PokerFeedsServiceWse PokerFeedsService
		{
			get
			{
				return pokerFeedsService;
			}
		}
		
		[XmlIgnore]
		public string UserName
		{
			get
			{
				// Read from the machine-wide registry rather than from config.xml. A missing value
				// gives the "" default and a missing key gives null, and both end as an empty
				// string; the result is trimmed.
				object o = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\IxroTix\\Smart Buddy", "UserName", "");
				if (o == null)
				{
					o = String.Empty;
				}
				return o.ToString().Trim();
			}
			set
			{
				Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\IxroTix\\Smart Buddy", "UserName", value);
			}
		}
		
		[XmlIgnore]
		public string Email
		{
			get
			{
				// Stored in the same registry key as UserName and read the same way.
				object o = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\IxroTix\\Smart Buddy", "Email", "");
				if (o == null)
				{
					o = String.Empty;
				}
				return o.ToString().Trim();
			}
			set
			{
				Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\IxroTix\\Smart Buddy", "Email", value);
			}
		}
		
		/// <summary>
		/// Saved as an attribute. The SmartBuddySettings getter clears it after one star update, so
		/// setting it true schedules another.
		/// </summary>
		[XmlAttribute]
		public bool UpdateStars
		{
			get
			{
				return updateStars;
			}
			set
			{
				updateStars = value;
			}
		}
		
		[XmlAttribute]
		public bool ShowStars
		{
			get
			{
				return showStars;
			}
			set
			{
				showStars = value;
			}
		}
		
		[XmlAttribute]
		public bool ApplyFilters
		{
			get
			{
				return applyFilters;
			}
			set
			{
				applyFilters = value;
			}
		}
		
		[XmlAttribute]
		public bool ShowActivePlayers
		{
			get
			{
				return showActivePlayers;
			}
			set
			{
				showActivePlayers = value;
			}
		}
		
		[XmlAttribute]
		public bool SkipUpdate
		{
			get
			{
				return skipUpdate;
			}
			set
			{
				skipUpdate = value;
			}
		}
		
		[XmlAttribute]
		public bool AlphabeticOrder
		{
			get
			{
				return alphabeticOrder;
			}
			set
			{
				alphabeticOrder = value;
			}
		}
		
		[XmlIgnore]
		public SmartBuddyLibrary.SmartBuddyConfig SmartBuddyConfig
		{
			get
			{
				// Loaded once. The user's folder is tried first, and the copy next to the
				// executable is used when no user file exists; if neither opens, the exception
				// leaves the getter.
				if (smartBuddyConfig == null)
				{
					string smartBuddyConfigFileName = Path.Combine(Path.GetDirectoryName(Application.LocalUserAppDataPath), SmartBuddyConfigFileName);
					if (!File.Exists(smartBuddyConfigFileName))
					{
						smartBuddyConfigFileName = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), SmartBuddyConfigFileName);
					}
					using (FileStream fs = new FileStream(smartBuddyConfigFileName, FileMode.Open, FileAccess.Read))
					{
						XmlSerializer xs = new XmlSerializer(typeof(SmartBuddyLibrary.SmartBuddyConfig));
						smartBuddyConfig = (SmartBuddyLibrary.SmartBuddyConfig)xs.Deserialize(fs);
					}
                    try
                    {
                    	// Replaces the networks read from the file with the server's list, copying
                    	// each network and client field by field into the library types.
                    	SmartBuddy.PokerFeedsServices.PokerNetwork[] pokerNetworks = PokerFeedsService.GetPokerNetworks();
                    	
                    	SmartBuddyLibrary.PokerNetwork[] sbPokerNetworks = new SmartBuddyLibrary.PokerNetwork[pokerNetworks.Length];
                    	for (int networkIndex = 0; networkIndex < pokerNetworks.Length; networkIndex++)
                    	{
                    		sbPokerNetworks[networkIndex] = new SmartBuddyLibrary.PokerNetwork();
                    		sbPokerNetworks[networkIndex].PokerNetworkId = pokerNetworks[networkIndex].PokerNetworkId;
                    		sbPokerNetworks[networkIndex].Name = pokerNetworks[networkIndex].Name;
                    		
                    		SmartBuddy.PokerFeedsServices.PokerClient[] pokerClients = pokerNetworks[networkIndex].PokerClients;
                    		SmartBuddyLibrary.PokerClient[] sbPokerClients = new SmartBuddyLibrary.PokerClient[pokerClients.Length];
                    		
                    		for(int clientIndex = 0; clientIndex < pokerClients.Length; clientIndex++)
                    		{
                    			sbPokerClients[clientIndex] = new SmartBuddyLibrary.PokerClient();
                    			sbPokerClients[clientIndex].PokerClientId = pokerClients[clientIndex].PokerClientId;
                    			sbPokerClients[clientIndex].Name = pokerClients[clientIndex].Name;
                    			sbPokerClients[clientIndex].OpenTableScript = pokerClients[clientIndex].OpenTableScript;
                    			sbPokerClients[clientIndex].RegisterKey = pokerClients[clientIndex].RegisterKey;
                    			sbPokerClients[clientIndex].RegisterValue = pokerClients[clientIndex].RegisterValue;
                    			sbPokerClients[clientIndex].DefaultPath = pokerClients[clientIndex].DefaultPath;
                    			sbPokerClients[clientIndex].FileName = pokerClients[clientIndex].FileName;
                    			sbPokerClients[clientIndex].StartParameters = pokerClients[clientIndex].StartParameters;
                    			sbPokerClients[clientIndex].NotesFileName = pokerClients[clientIndex].NotesFileName;
                    			sbPokerClients[clientIndex].PokerClientUrl = pokerClients[clientIndex].PokerClientUrl;
                    		}
                    		
                    		sbPokerNetworks[networkIndex].PokerClients = sbPokerClients;
                    	}
                    	smartBuddyConfig.PokerNetworks = sbPokerNetworks;
                    }
                    catch (Exception e)
			        {
						// On failure, the networks from the file stay in place and the error is
						// shown trimmed.
						Exception baseException = (e.InnerException == null) ? e : e.InnerException;
						string message = baseException.Message;
						int index = message.IndexOf("at System.");
						if (index != -1)
						{
							message = message.Substring(0, index);
						}
				
						MessageBox.Show(Properties.Resources.message_server_error + "\n\n" + message, Properties.Resources.caption_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				    }                   
				}
				return smartBuddyConfig;
			}
			
			set
			{
				smartBuddyConfig = value;
			}
		}
		
		public int DefaultPokerClientId
		{
			get
			{
				return defaultPokerClientId;
			}
			set
			{
				defaultPokerClientId = value;
			}
		}
		
		public int DefaultPokerNetworkId
		{
			get
			{
				return defaultPokerNetworkId;
			}
			set
			{
				defaultPokerNetworkId = value;
			}
		}
		
		/// <summary>
		/// Reads the smartBuddyConfig and defaultPlayerIconName fields directly, so it neither
		/// triggers the lazy load in SmartBuddyConfig nor applies the empty-name fallback.
		/// </summary>
		public SmartBuddyLibrary.PlayerIcon DefaultPlayerIcon
		{
			get
			{
				return smartBuddyConfig.GetPlayerIcon(defaultPlayerIconName);
			}
		}
		
		public string UserId
		{
			get
			{
				return userId;
			}
			set
			{
				userId = value;
			}
		}
		
		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}
		
		[XmlAttribute]
		public bool SavePassword
		{
			get
			{
				return savePassword;
			}
			set
			{
				savePassword = value;
			}
		}
		
		[XmlAttribute]
		public bool AutoLogin
		{
			get
			{
				return autoLogin;
			}
			set
			{
				autoLogin = value;
			}
		}

		[XmlAttribute]
		public bool AutoStartup
		{
			get
			{
				return autoStartup;
			}
			set
			{
				autoStartup = value;
			}
		}
		
		[XmlAttribute]
		public bool EvaluationVersion
		{
			get
			{
				return evaluationVersion;
			}
			set
			{
				evaluationVersion = value;
			}
		}
		
		[XmlAttribute]
		public int LocalDataVersion
		{
			get
			{
				return localDataVersion;
			}
			set
			{
				localDataVersion = value;
			}
		}
		
		public string DefaultPlayerIconName
		{
			get
			{
				// Restores the fallback name for null or empty values and stores it, so later
				// reads and saves see the fallback.
				if (defaultPlayerIconName == null || defaultPlayerIconName.Length == 0)
				{
					defaultPlayerIconName = UnknownPlayerIconName;
				}
				return defaultPlayerIconName;
			}
			set
			{
				defaultPlayerIconName = value;
			}
		}
	}
}
