/*
 * Describes one ring game table for XML. Stakes, pot and pace figures, the player count and the
 * game enums are written as attributes, the seated players as nested elements, and the online time
 * stays in memory. The text properties turn enum values into strings from the library's resources,
 * and give an empty string for any value they do not list.
 */
using System;
using System.Xml.Serialization;

namespace SmartBuddyLibrary
{
    /// <summary>
    /// Players serialize without looping back to the table, because Player excludes its own table
    /// and tournament links from XML.
    /// </summary>
    public class Table
    {
        private Player[] players;

        private PokerType pokerType;
        private LimitType limitType;
        /// <summary>
        /// Stakes and average pot are doubles; players per flop and hands per hour are integers.
        /// All are 0 by default and written as attributes.
        /// </summary>
        private double minStake;
        private double maxStake;
        private double avgPot;
        private int plrPerFlop;
        private int hPerHr;
        /// <summary>
        /// Stored apart from the Players array; nothing here keeps the two in step.
        /// </summary>
        private int playersCount;
        private string name = string.Empty;
        /// <summary>
        /// -1 marks a table id that has not been set.
        /// </summary>
        private int tableId = -1;
        private DateTime onlineTime = DateTime.MinValue;


        #region Table
        public Table() { }

        [XmlAttribute()]
        public int TableId
        {
            get { return this.tableId; }
            set { this.tableId = value; }
        }

        [XmlAttribute()]
        public double MinStake
        {
            get { return this.minStake; }
            set { this.minStake = value; }
        }

        [XmlAttribute()]
        public double MaxStake
        {
            get { return this.maxStake; }
            set { this.maxStake = value; }
        }

        [XmlAttribute()]
        public double AvgPot
        {
            get { return this.avgPot; }
            set { this.avgPot = value; }
        }

        [XmlAttribute()]
        public int PlrPerFlop
        {
            get { return this.plrPerFlop; }
            set { this.plrPerFlop = value; }
        }

        [XmlAttribute()]
        public int HPerHr
        {
            get { return this.hPerHr; }
            set { this.hPerHr = value; }
        }

        [XmlAttribute()]
        public int PlayersCount
        {
            get { return this.playersCount; }
            set { this.playersCount = value; }
        }

        /// <summary>
        /// Written by XmlSerializer as the enum member's name.
        /// </summary>
        [XmlAttribute()]
        public PokerType PokerType
        {
            get { return this.pokerType; }
            set { this.pokerType = value; }

        }

        [XmlAttribute()]
        public LimitType LimitType
        {
            get { return this.limitType; }
            set { this.limitType = value; }
        }

        /// <summary>
        /// Kept only in memory, and DateTime.MinValue until assigned.
        /// </summary>
        [XmlIgnore]
        public DateTime OnlineTime
        {
            get { return this.onlineTime; }
            set
            {
                this.onlineTime = value;

            }
        }

        /// <summary>
        /// Maps the three listed limit types to resource strings; any other value, including an
        /// undefined number cast to the enum, gives an empty string. Having only a getter, it is
        /// not written by XmlSerializer.
        /// </summary>
        public string LimitTypeText
        {
            get
            {
                switch (this.limitType)
                {
                    case LimitType.FixedLimit:
                        return SmartBuddyLibrary.Properties.Resources.limittype_fixed;

                    case LimitType.NoLimit:
                        return SmartBuddyLibrary.Properties.Resources.limittype_nolimit;
                    case LimitType.PotLimit:
                        return SmartBuddyLibrary.Properties.Resources.limittype_potlimit;

                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Covers fifteen game types, including HO, HA, RoyalHoldem and both pineapple variants;
        /// unlisted values give an empty string. The strings come from the generated resource
        /// class, so they follow its culture setting.
        /// </summary>
        public string PokerTypeText
        {
            get
            {
                switch (this.pokerType)
                {
                    case PokerType.Holdem:
                        return SmartBuddyLibrary.Properties.Resources.pokertype_holdem;
                    case PokerType.Omaha:
                        return SmartBuddyLibrary.Properties.Resources.pokertype_omaha;
                    case PokerType.OmahaHiLo:
                        return SmartBuddyLibrary.Properties.Resources.pokertype_omahahilo;
                    case PokerType.SevenCardStud:
                        return SmartBuddyLibrary.Properties.Resources.pokertype_sevencardstud;
                    case PokerType.SevenCardStudHiLo:
                        return SmartBuddyLibrary.Properties.Resources.pokertype_sevencardstudhilo;
                    case PokerType.Razz:
                        return SmartBuddyLibrary.Properties.Resources.pokertype_razz;
                    case PokerType.FiveCardDraw:
                        return SmartBuddyLibrary.Properties.Resources.pokertype_fivecarddraw;
                    case PokerType.TwoSevenTripleDraw:
                        return SmartBuddyLibrary.Properties.Resources.pokertype_twoseventripledraw;
                    case PokerType.HORSE:
                        return SmartBuddyLibrary.Properties.Resources.pokertype_horse;
                    case PokerType.HOSE:
                        return SmartBuddyLibrary.Properties.Resources.pokertype_hose;
                    case PokerType.HO:
                        return SmartBuddyLibrary.Properties.Resources.pokertype_ho;
                    case PokerType.HA:
                        return SmartBuddyLibrary.Properties.Resources.pokertype_ha;
                    case PokerType.RoyalHoldem:
                        return SmartBuddyLibrary.Properties.Resources.pokertype_royalholdem;
                    case PokerType.PineappleCrazy:
                        return SmartBuddyLibrary.Properties.Resources.pokertype_pineapplecrazy;
                    case PokerType.PineappleCrazyHiLo:
                        return SmartBuddyLibrary.Properties.Resources.pokertype_pineapplecrazyhilo;
                    default:
                        return string.Empty;
                }
            }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Serialized as nested Player elements; a null array is left out of the XML.
        /// </summary>
        public Player[] Players
        {
            get { return this.players; }
            set { this.players = value; }
        }

        #endregion
    }
}
