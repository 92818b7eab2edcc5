/*
 * Holds the data model for poker networks, their client programs and tracked players, laid out for
 * XmlSerializer. Plain values become attributes or elements, while object links, times and live
 * images carry XmlIgnore and stay only in memory. A PokerNetwork holds an array of PokerClient
 * objects and, when that array is assigned, points each client back at itself. A PokerClient turns
 * its registry key and value, or its default path, into an install folder, and from that folder
 * derives its file paths and whether it is installed. A Player keeps its icon as Image objects,
 * round-trips it through XML as PNG bytes and builds a greyed copy on demand.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;

namespace SmartBuddyLibrary
{
    /// <summary>
    /// Every path this class exposes is recomputed from the registry and disk on each read, so the
    /// results follow the machine's current state rather than a cached value.
    /// </summary>
    public class PokerClient
    {

        /// <summary>
        /// Back-reference set by the PokerNetwork.PokerClients setter and excluded from XML, so it
        /// stays null until some network's client array is assigned.
        /// </summary>
        private PokerNetwork pokerNetwork;
        #region PokerClient
        /// <summary>
        /// -1 marks a client id that has not been set; the string settings all start empty, which
        /// the path properties treat as absent.
        /// </summary>
        private int pokerClientId = -1;
        private string name = string.Empty;
        private string openTableScript = string.Empty;
        private string registerKey = string.Empty;
        private string fileName = string.Empty;
        private string startParameters = string.Empty;
        private string registerValue = string.Empty;
        private string defaultPath = string.Empty;
        private string notesFileName = string.Empty;
        private string pokerClientUrl = string.Empty;

        public PokerClient() { }

        [XmlIgnore]
        public PokerNetwork PokerNetwork
        {
            get { return this.pokerNetwork; }
            set
            {
                this.pokerNetwork = value;

            }
        }

        [XmlAttribute()]
        public int PokerClientId
        {
            get { return this.pokerClientId; }
            set { this.pokerClientId = value; }
        }

        /// <summary>
        /// Works out the install folder in three stages: read a path from the registry, fall back
        /// to defaultPath under the system drive, then swap in the x86 Program Files name if the
        /// folder is missing. Returns an empty string when neither source gives a path.
        /// </summary>
        [XmlIgnore]
        public string Folder
        {
            get
            {
                var retValue = string.Empty;

                // The registry is read only when both the key path and the value name are set.
                if (!string.IsNullOrEmpty(this.registerKey) && !string.IsNullOrEmpty(this.registerValue))
                {
                    //трябва да got-va WoW6432Node OMG
                    try
                    {
                        Microsoft.Win32.RegistryKey k;
                        // When the Program Files folder this process sees is named "Program Files
                        // (x86)", the key is opened as written; otherwise each "SOFTWARE\" in it,
                        // matched case-insensitively, becomes "SOFTWARE\Wow6432Node\". Example:
                        // "SOFTWARE\Vendor\App" is opened as "SOFTWARE\Wow6432Node\Vendor\App".
                        if (Path.GetFileName(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)).ToLower() == "Program Files (x86)".ToLower())
                        {
                            k = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(this.registerKey);
                        }
                        else
                        {
                            k = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(new Regex(@"SOFTWARE\\", RegexOptions.IgnoreCase).Replace(this.registerKey, @"SOFTWARE\Wow6432Node\"));
                        }
                        // A missing key leaves k null; the exception this throws is swallowed
                        // below and the default path is used instead. A missing value reads as
                        // empty.
                        retValue = (string)k.GetValue(this.registerValue, string.Empty);
                        k.Close();
                        // A value that is not an existing folder is treated as a file path and cut
                        // at its last backslash. Example: "\"C:\Games\App\app.exe" becomes
                        // "\"C:\Games\App". An empty value makes Substring throw, and the catch
                        // leaves retValue empty so the default path applies.
                        if (!Directory.Exists(retValue))
                        {
                            retValue = retValue.Substring(0, retValue.LastIndexOf('\\'));
                            if (!Directory.Exists(retValue))
                            {
                                // Keeps the text from the first drive-letter path to the end, so
                                // "\"C:\Games\App" becomes "C:\Games\App". The drive letter must
                                // be upper case; with no match the trimmed text is kept.
                                var m = new Regex(@"[A-Z]:[\\/].*").Match(retValue);
                                if (m.Success)
                                {
                                    retValue = m.Groups[0].Value;
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                }

                // Example: with the system on C: and defaultPath "Program Files\App", this gives
                // "C:\Program Files\App". A rooted defaultPath is returned by Path.Combine
                // unchanged.
                if (string.IsNullOrEmpty(retValue) && !string.IsNullOrEmpty(this.defaultPath))
                {
                    retValue = System.IO.Path.Combine(System.IO.Path.GetPathRoot(Environment.SystemDirectory), this.defaultPath);
                }



                //trqbva da got-nat php virsha Program Files
                if (!Directory.Exists(retValue) && Path.GetFileName(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)).ToLower() == "Program Files (x86)".ToLower())
                {
                    retValue = new Regex(@"Program\sFiles\\", RegexOptions.IgnoreCase).Replace(retValue, Path.GetFileName(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)) + @"\", 1);
                }
                return retValue;
            }
        }

        /// <summary>
        /// Empty when fileName is unset or no folder is found; otherwise the folder joined with
        /// fileName. Each read runs the full Folder lookup again.
        /// </summary>
        [XmlIgnore]
        public string FilePath
        {
            get
            {
                var retValue = string.Empty;
                if (!string.IsNullOrEmpty(this.fileName))
                {
                    retValue = this.Folder;
                    if (!string.IsNullOrEmpty(retValue))
                    {
                        retValue = System.IO.Path.Combine(retValue, this.fileName);
                    }
                }
                return retValue;
            }
        }

        /// <summary>
        /// Same rule as FilePath, applied to notesFileName.
        /// </summary>
        [XmlIgnore]
        public string NotesFilePath
        {
            get
            {
                var retValue = string.Empty;
                if (!string.IsNullOrEmpty(this.notesFileName))
                {
                    retValue = this.Folder;
                    if (!string.IsNullOrEmpty(retValue))
                    {
                        retValue = System.IO.Path.Combine(retValue, this.notesFileName);
                    }
                }
                return retValue;
            }
        }


        /// <summary>
        /// True only when a path could be built and a file exists at it; the check is on the file
        /// at FilePath, not on the folder.
        /// </summary>
        [XmlIgnore]
        public bool IsInstalled
        {
            get
            {
                var filePath = this.FilePath;
                return !string.IsNullOrEmpty(filePath) && File.Exists(filePath);
            }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public string OpenTableScript
        {
            get { return this.openTableScript; }
            set { this.openTableScript = value; }
        }

        public string RegisterKey
        {
            get { return this.registerKey; }
            set { this.registerKey = value; }
        }

        public string FileName
        {
            get { return this.fileName; }
            set { this.fileName = value; }
        }

        public string StartParameters
        {
            get { return this.startParameters; }
            set { this.startParameters = value; }
        }

        public string RegisterValue
        {
            get { return this.registerValue; }
            set { this.registerValue = value; }
        }

        public string DefaultPath
        {
            get { return this.defaultPath; }
            set { this.defaultPath = value; }
        }

        public string NotesFileName
        {
            get { return this.notesFileName; }
            set { this.notesFileName = value; }
        }

        public string PokerClientUrl
        {
            get { return this.pokerClientUrl; }
            set { this.pokerClientUrl = value; }
        }
        #endregion
    }
    /// <summary>
    /// Groups clients under a network id and name. Assigning the client array links every client
    /// back to this network.
    /// </summary>
    public class PokerNetwork
    {
        private PokerClient[] pokerClients;

        #region PokerNetwork
        /// <summary>
        /// -1 marks a network id that has not been set.
        /// </summary>
        private int pokerNetworkId = -1;
        private string name = string.Empty;
        public PokerNetwork() { }

        [XmlAttribute()]
        public int PokerNetworkId
        {
            get { return this.pokerNetworkId; }
            set { this.pokerNetworkId = value; }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public PokerClient[] PokerClients
        {
            get { return this.pokerClients; }
            set
            {
                this.pokerClients = value;
                if (this.pokerClients != null)
                {
                    for (var i = this.pokerClients.Length - 1; i >= 0; i--)
                    {
                        this.pokerClients[i].PokerNetwork = this;

                    }
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// Name, real name, notes and ids are serialized, and the icon is serialized through
    /// ImageBytes; group, times, current tables, tournaments and image objects stay in memory.
    /// </summary>
    public class Player
    {

        #region Player

        private string name = string.Empty;
        private int playerId = -1;
        private int pokerClientId = -1;
        private int pokerNetworkId = -1;
        /// <summary>
        /// Starts as an empty array rather than null.
        /// </summary>
        private string[] notes = new string[] { };
        private string realName = string.Empty;
        /// <summary>
        /// Both times start at DateTime.MinValue and are never written to XML.
        /// </summary>
        private DateTime lastOnlineTime = DateTime.MinValue;
        private DateTime onlineTime = DateTime.MinValue;

        /// <summary>
        /// icon is the displayed image, iconCopy is a clone made from it, and greyedIcon is a
        /// cached disabled-look version built from icon by GreyedIcon.
        /// </summary>
        private Image icon;
        private Image iconCopy;
        private PlayersGroup playerGroup;
        private Image greyedIcon;
        private Table[] ringGameTables;
        private Tournament[] tournaments;

        public Player() { }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public string RealName
        {
            get { return this.realName; }
            set { this.realName = value; }
        }

        public string[] Notes
        {
            get { return this.notes; }
            set { this.notes = value; }
        }

        [XmlIgnore]
        public DateTime LastOnlineTime
        {
            get { return this.lastOnlineTime; }
            set
            {
                this.lastOnlineTime = value;

            }
        }

        [XmlIgnore]
        public DateTime OnlineTime
        {
            get { return this.onlineTime; }
            set
            {
                this.onlineTime = value;

            }
        }

        [XmlIgnore]
        public Table[] RingGameTables
        {
            get { return this.ringGameTables; }
            set { this.ringGameTables = value; }
        }

        [XmlIgnore]
        public Tournament[] Tournaments
        {
            get { return this.tournaments; }
            set { this.tournaments = value; }
        }

        /// <summary>
        /// True when the player has at least one ring game table or one tournament; null and empty
        /// arrays both count as none. Since &amp;&amp; binds tighter than ||, each null check is
        /// paired with its own length check.
        /// </summary>
        [XmlIgnore]
        public bool Active
        {
            get
            {
                return this.ringGameTables != null && this.ringGameTables.Length > 0 || this.tournaments != null && this.tournaments.Length > 0;
            }
        }

        [XmlIgnore]
        public Image Icon
        {
            get { return this.icon; }
            set
            {
                // Cloning gives iconCopy its own Image object. Clearing greyedIcon makes the next
                // GreyedIcon read rebuild it from the new icon.
                this.icon = value;

                if (value != null)
                {
                    this.iconCopy = (Image)value.Clone();
                }
                else
                {
                    this.iconCopy = null;
                }

                this.greyedIcon = null;

            }
        }

        [XmlIgnore]
        public Image IconCopy
        {
            get { return this.iconCopy; }
        }

        /// <summary>
        /// Built lazily and cached: on the first read with an icon set, a transparent 32-bit ARGB
        /// bitmap of the icon's size is drawn with ControlPaint.DrawImageDisabled. Later reads
        /// return the same bitmap until Icon is set again. Returns null when there is no icon, and
        /// having no setter it is not written by XmlSerializer.
        /// </summary>
        public Image GreyedIcon
        {
            get
            {
                if (this.greyedIcon == null && this.icon != null)
                {
                    this.greyedIcon = new Bitmap(this.icon.Width, this.icon.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    var g = Graphics.FromImage(this.greyedIcon);
                    using (var brush = new SolidBrush(Color.Transparent))
                        g.FillRectangle(brush, 0, 0, this.greyedIcon.Width, this.greyedIcon.Height);
                    ControlPaint.DrawImageDisabled(g, this.icon, 0, 0, Color.Transparent);
                    g.Dispose();
                }
                return this.greyedIcon;
            }
        }

        /// <summary>
        /// The XML form of the icon: the getter encodes icon as PNG, or gives null without an icon,
        /// and XmlSerializer writes the byte array as base64.
        /// </summary>
        public byte[] ImageBytes
        {
            get
            {
                byte[] imageInByte = null;
                if (this.icon != null)
                {
                    using (var ms = new MemoryStream())
                    {
                        this.icon.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        imageInByte = ms.ToArray();
                    }
                }
                return imageInByte;
            }

            set
            {
                if (value != null && value.Length > 0)
                {
                    // Each image is read from its own MemoryStream, so icon and iconCopy are
                    // separate images. GDI+ expects such a stream to stay open while its image is
                    // in use.
                    this.icon = Image.FromStream(new MemoryStream(value));
                    this.iconCopy = Image.FromStream(new MemoryStream(value));
                }
                else
                {
                    this.icon = null;
                }
            }
        }

        /// <summary>
        /// Backed by the star field declared at the end of the class.
        /// </summary>
        [XmlAttribute()]
        public bool Star
        {
            get { return this.star; }
            set { this.star = value; }
        }

        [XmlAttribute()]
        public int PokerClientId
        {
            get { return this.pokerClientId; }
            set { this.pokerClientId = value; }
        }

        [XmlAttribute()]
        public int PokerNetworkId
        {
            get { return this.pokerNetworkId; }
            set
            {
                // Ids 6 and 4 are stored as 14, and every other value is kept. Example: assigning
                // 4, in code or while reading XML, reads back 14.
                if (value == 6 || value == 4)
                {
                    this.pokerNetworkId = 14;
                }
                else this.pokerNetworkId = value;
            }
        }

        [XmlAttribute()]
        public int PlayerId
        {
            get { return this.playerId; }
            set { this.playerId = value; }
        }

        [XmlIgnore]
        public PlayersGroup PlayerGroup
        {
            get { return this.playerGroup; }
            set { this.playerGroup = value; }
        }
        private bool star;
        #endregion
    }
}
