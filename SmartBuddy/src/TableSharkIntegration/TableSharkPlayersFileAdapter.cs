using System;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Threading;

namespace SmartBuddy.TableSharkIntegration
{
    public class TableSharkPlayersFileAdapter
    {
        private const string TableSharkPlayersFileName = "SmartBuddyPlayers.xml";
        private const string TableSharkPlayersFileAccessMutexToken = "Global\\SmartBuddyPlayersFileAccessMutexToken";

        /// <summary>
        /// Get all players from table shark's players file.
        /// If the file doesn't exist return an empty collection.
        /// </summary>
        public TableSharkPlayers TableSharkPlayers
        {
            get
            {
                TableSharkPlayers tableSharkPlayers = null;
                // Load returns null when the file is missing or unreadable, so callers always get
                // a collection and never null.
                tableSharkPlayers = this.Load();
                if (tableSharkPlayers == null)
                {
                    tableSharkPlayers = new TableSharkPlayers();
                }
                return tableSharkPlayers;
            }
        }

        /// <summary>
        /// Gets the full path to the file table shark save the recent players to.
        /// </summary>
        private string TableSharkPlayersFilePath
        {
            get
            {
                string tableSharkPlayersFilePath = string.Empty;
                // The file sits one level above this user's local app-data folder, in the
                // directory shared with the companion tool rather than the version-specific
                // subfolder.
                tableSharkPlayersFilePath = Path.Combine(Path.GetDirectoryName(Application.LocalUserAppDataPath), TableSharkPlayersFileName);
                return tableSharkPlayersFilePath;
            }
        }

        public TableSharkPlayersFileAdapter()
        {
        }

        /// <summary>
        /// Delete the previous file table shark save it's players to.
        /// </summary>
        private void DeleteFile()
        {
            if (File.Exists(this.TableSharkPlayersFilePath))
            {
                File.Delete(this.TableSharkPlayersFilePath);
            }
        }

        /// <summary>
        /// Load Table Shark players from the file it saves it's recent players to.
        /// </summary>
        /// <returns></returns>
        private TableSharkPlayers Load()
        {
            TableSharkPlayers tableSharkPlayers = null;
            // Both programs name this Global mutex, so reading and deleting the file never
            // overlaps the other process writing it.
            Mutex tableSharkPlayersFileAccessMutex = new Mutex(false, TableSharkPlayersFileAccessMutexToken);
            try
            {
                if (tableSharkPlayersFileAccessMutex != null)
                {
                    tableSharkPlayersFileAccessMutex.WaitOne();
                }
                if (File.Exists(this.TableSharkPlayersFilePath))
                {
                    // The file is opened read-only with read sharing, so a writer that honours the
                    // same mutex never sees a half-read file.
                    using (FileStream tableSharkPlayersFileStream = new FileStream(this.TableSharkPlayersFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        XmlSerializer tableSharkPlayersFileDeserializer = new XmlSerializer(typeof(TableSharkPlayers));
                        tableSharkPlayers = (TableSharkPlayers)tableSharkPlayersFileDeserializer.Deserialize(tableSharkPlayersFileStream);
                    }
                    // The file is deleted once read, so each batch of players is imported only
                    // once; a later read finds no file and yields an empty collection.
                    this.DeleteFile();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (tableSharkPlayersFileAccessMutex != null)
                {
                    // Release runs even after a failed read or delete, so the other process is not
                    // left blocked; any exception in between is swallowed and null is returned.
                    tableSharkPlayersFileAccessMutex.ReleaseMutex();
                    tableSharkPlayersFileAccessMutex.Close();
                }
            }
            return tableSharkPlayers;
        }
    }
}
