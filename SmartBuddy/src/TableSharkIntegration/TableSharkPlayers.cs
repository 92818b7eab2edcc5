/*
 * Maps an XML document with a Players root element onto a list of TableSharkPlayer objects, one
 * per repeated Player element, which XmlSerializer fills through the Items getter.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SmartBuddy.TableSharkIntegration
    {
    [XmlRoot("Players")]
    public class TableSharkPlayers
        {
        private List<TableSharkPlayer> items = new List<TableSharkPlayer>();

        public TableSharkPlayers()
            {
            }

        [XmlElement("Player", typeof(TableSharkPlayer))]
        public List<TableSharkPlayer> Items
            {
            get
                {
                return items;
                }
            }
        }
    }
