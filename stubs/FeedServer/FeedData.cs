// Stand-in for the feed service's data (part of the stand-in feed server): reads the data file
// afresh for each answer and keeps each user's saved settings in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace FeedServer
{
    class FeedData
    {
        public static readonly XNamespace Ns = "http://www.pplserver.com/PokerFeedsServices/";
        private string path;
        private Dictionary<string, string> settings = new Dictionary<string, string>();

        public FeedData(string path)
        {
            this.path = path;
        }

        public DateTime LastWriteTime
        {
            get { return File.GetLastWriteTimeUtc(path); }
        }

        /// <summary>
        /// The data file's list of that name; a file caught halfway through being rewritten is
        /// read again.
        /// </summary>
        public IEnumerable<XElement> List(string name)
        {
            for (int attempt = 0; ; attempt++)
                try
                {
                    return XElement.Load(path).Element(Ns + name).Elements();
                }
                catch (Exception e)
                {
                    if (attempt == 20 || !(e is XmlException || e is IOException))
                        throw;
                    Thread.Sleep(50);
                }
        }

        /// <summary>
        /// The id of the player of that name on that network, -1 if there is none.
        /// </summary>
        public int FindPlayer(int pokerNetworkId, string name)
        {
            foreach (XElement player in List("Players"))
                if ((int)player.Element(Ns + "PokerNetworkId") == pokerNetworkId && (string)player.Element(Ns + "Name") == name)
                    return (int)player.Element(Ns + "PlayerId");
            return -1;
        }

        /// <summary>
        /// The PokerActivity of the players an ActivityRequest names (matched on network, then id
        /// or name): one table or tournament entry per requested player seated there, naming only
        /// that player, and the requested players the data file knows.
        /// </summary>
        public XElement Activity(XElement request)
        {
            List<XElement> players = new List<XElement>();
            IEnumerable<XElement> known = List("Players");
            foreach (XElement wanted in request.Element(Ns + "Players").Elements())
                foreach (XElement player in known)
                    if ((int)player.Element(Ns + "PokerNetworkId") == (int)wanted.Element(Ns + "PokerNetworkId") &&
                        ((int)player.Element(Ns + "PlayerId") == (int)wanted.Element(Ns + "PlayerId") ||
                            (string)player.Element(Ns + "Name") == (string)wanted.Element(Ns + "Name")))
                    {
                        players.Add(player);
                        break;
                    }
            return new XElement(Ns + "PokerActivity",
                new XElement(Ns + "Tables", Seats(List("Tables"), players)),
                new XElement(Ns + "Tournaments", Seats(List("Tournaments"), players)),
                new XElement(Ns + "Players", players));
        }

        private static List<XElement> Seats(IEnumerable<XElement> games, List<XElement> players)
        {
            List<XElement> seats = new List<XElement>();
            foreach (XElement game in games)
                foreach (XElement seat in game.Element(Ns + "Players").Elements())
                    foreach (XElement player in players)
                        if ((int)seat.Element(Ns + "PokerNetworkId") == (int)player.Element(Ns + "PokerNetworkId") &&
                            (int)seat.Element(Ns + "PlayerId") == (int)player.Element(Ns + "PlayerId"))
                        {
                            XElement entry = new XElement(game);
                            entry.Element(Ns + "Players").ReplaceNodes(player);
                            seats.Add(entry);
                        }
            return seats;
        }

        /// <summary>
        /// The base64 settings the user saved last, null if none.
        /// </summary>
        public string LoadSettings(string user)
        {
            lock (settings)
            {
                string data;
                settings.TryGetValue(user, out data);
                return data;
            }
        }

        public void SaveSettings(string user, string data)
        {
            lock (settings)
                settings[user] = data;
        }

        /// <summary>
        /// The program's zip body: gzip of the XML, then the XML's length as a 4-byte
        /// little-endian int.
        /// </summary>
        public static byte[] Zip(XElement element)
        {
            byte[] xml = Encoding.UTF8.GetBytes(element.ToString());
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress, true))
                    gz.Write(xml, 0, xml.Length);
                new BinaryWriter(ms).Write(xml.Length);
                return ms.ToArray();
            }
        }

        public static XElement Unzip(byte[] body)
        {
            using (GZipStream gz = new GZipStream(new MemoryStream(body, 0, body.Length - 4), CompressionMode.Decompress))
                return XElement.Load(gz);
        }
    }
}
