/*
 * Describes one tournament for XML. Ids, counts, money amounts, start time and enum categories are
 * written as attributes, while the name, string id, prize table and players become elements. Five
 * read-only text properties map the limit, game, payment, group and type enums to resource
 * strings, and each gives an empty string for values it does not list. Buy-in, fee and prize pool
 * are stored as given; nothing here derives one money figure from another.
 */
using System;
using System.Xml.Serialization;

namespace SmartBuddyLibrary
{
    public class Tournament
    {
        /// <summary>
        /// Players and prize info are plain arrays, and a null one is left out of the XML.
        /// </summary>
        private Player[] players;
        /// <summary>
        /// Place-and-prize pairs as assigned; nothing here sorts them or checks them against
        /// totalPrizePool.
        /// </summary>
        private PrizeInfo[] tournamentPrizeInfo;

        private PokerType pokerType;
        private LimitType limitType;
        private TournamentGroup tournamentGroup;
        private TournamentType tournamentType;
        /// <summary>
        /// playersCount and maxPlayersCount are independent values; nothing here keeps the first
        /// within the second.
        /// </summary>
        private int playersCount;
        private int maxPlayersCount;
        private PaymentType paymentType;
        /// <summary>
        /// A string id separate from the int Id attribute, written as an element and empty by
        /// default.
        /// </summary>
        private string tournamentId = string.Empty;

        #region Tournament
        private string name = string.Empty;
        /// <summary>
        /// Buy-in, fee, prize pool and Id start at -1 rather than 0, and Starts at
        /// DateTime.MinValue. As value types they are written as attributes even when never
        /// assigned.
        /// </summary>
        private double buyIn = -1;
        private double fee = -1;
        private double totalPrizePool = -1;
        private DateTime starts = DateTime.MinValue;
        private int id = -1;        

        public Tournament() { }

        [XmlAttribute()]
        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        [XmlAttribute()]
        public int PlayersCount
        {
            get { return this.playersCount; }
            set { this.playersCount = value; }
        }

        [XmlAttribute()]
        public int MaxPlayersCount
        {
            get { return this.maxPlayersCount; }
            set { this.maxPlayersCount = value; }
        }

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

        [XmlAttribute()]
        public PaymentType PaymentType
        {
            get { return this.paymentType; }
            set { this.paymentType = value; }
        }


        /// <summary>
        /// Same mapping as Table.LimitTypeText: three limit types have text, and any other value
        /// gives an empty string.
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
        /// Lists ten game types; HO, HA, RoyalHoldem and the pineapple types give an empty string
        /// here, while Table.PokerTypeText has text for them.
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
                    default:
                        return string.Empty;
                }
            }
        }

        public string TournamentId
        {
            get { return this.tournamentId; }
            set { this.tournamentId = value; }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public PrizeInfo[] TournamentPrizeInfo
        {
            get { return this.tournamentPrizeInfo; }
            set { this.tournamentPrizeInfo = value; }
        }

        public Player[] Players
        {
            get { return this.players; }
            set { this.players = value; }
        }

        /// <summary>
        /// Written as an attribute holding the enum member's name.
        /// </summary>
        [XmlAttribute()]
        public TournamentGroup TournamentGroup
        {
            get { return this.tournamentGroup; }
            set { this.tournamentGroup = value; }
        }

        [XmlAttribute()]
        public TournamentType TournamentType
        {
            get { return this.tournamentType; }
            set { this.tournamentType = value; }
        }

        [XmlAttribute()]
        public double BuyIn
        {
            get { return this.buyIn; }
            set { this.buyIn = value; }
        }

        [XmlAttribute()]
        public double Fee
        {
            get { return this.fee; }
            set { this.fee = value; }
        }

        [XmlAttribute()]
        public double TotalPrizePool
        {
            get { return this.totalPrizePool; }
            set { this.totalPrizePool = value; }
        }

        /// <summary>
        /// Unlike the OnlineTime properties of Table and Player, this time is written to XML.
        /// </summary>
        [XmlAttribute()]
        public DateTime Starts
        {
            get { return this.starts; }
            set { this.starts = value; }
        }

        /// <summary>
        /// Four payment types map to resource strings. PaymentType.Freeroll and
        /// TournamentType.Freeroll are separate enum values with separate resources.
        /// </summary>
        public string PaymentTypeText
        {
            get
            {
                switch (this.paymentType)
                {
                    case PaymentType.RealMoney:
                        return SmartBuddyLibrary.Properties.Resources.paymenttype_realmoney;
                    case PaymentType.PlayMoney:
                        return SmartBuddyLibrary.Properties.Resources.paymenttype_playmoney;
                    case PaymentType.FPP:
                        return SmartBuddyLibrary.Properties.Resources.paymenttype_fpp;
                    case PaymentType.Freeroll:
                        return SmartBuddyLibrary.Properties.Resources.paymenttype_freeroll;

                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Only Scheduled and SitAndGo have text; any other group gives an empty string.
        /// </summary>
        public string TournamentGroupText
        {
            get
            {
                switch (this.tournamentGroup)
                {
                    case TournamentGroup.Scheduled:
                        return SmartBuddyLibrary.Properties.Resources.tournamentgroup_scheduled;
                    case TournamentGroup.SitAndGo:
                        return SmartBuddyLibrary.Properties.Resources.tournamentgroup_sitandgo;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Twelve tournament types map to resource strings, and unlisted or undefined values give
        /// an empty string. Like the other text properties it has only a getter, so XmlSerializer
        /// does not write it.
        /// </summary>
        public string TournamentTypeText
        {
            get
            {
                switch (this.tournamentType)
                {
                    case TournamentType.VIP:
                        return SmartBuddyLibrary.Properties.Resources.tournamenttype_vip;
                    case TournamentType.Regular:
                        return SmartBuddyLibrary.Properties.Resources.tournamenttype_regular;
                    case TournamentType.Satellite:
                        return SmartBuddyLibrary.Properties.Resources.tournamenttype_satellite;
                    case TournamentType.Specials:
                        return SmartBuddyLibrary.Properties.Resources.tournamenttype_specials;
                    case TournamentType.Freeroll:
                        return SmartBuddyLibrary.Properties.Resources.tournamenttype_freeroll;
                    case TournamentType.Private:
                        return SmartBuddyLibrary.Properties.Resources.tournamenttype_private;
                    case TournamentType.HeadsUp:
                        return SmartBuddyLibrary.Properties.Resources.tournamenttype_headsup;
                    case TournamentType.Beginners:
                        return SmartBuddyLibrary.Properties.Resources.tournamenttype_beginners;
                    case TournamentType.SingleTable:
                        return SmartBuddyLibrary.Properties.Resources.tournamenttype_singletable;
                    case TournamentType.MultiTable:
                        return SmartBuddyLibrary.Properties.Resources.tournamenttype_multitable;
                    case TournamentType.ShortHanded:
                        return SmartBuddyLibrary.Properties.Resources.tournamenttype_shorthanded;
                    case TournamentType.Qualifiers:
                        return SmartBuddyLibrary.Properties.Resources.tournamenttype_qualifiers;
                    default:
                        return string.Empty;
                }
            }
        }
        #endregion
    }
}
