/*
 * Holds the choices for filtering listed games. On/off flags cover game kind, variant, betting
 * limit, money type and table count. Numeric ranges are kept as Min, Max and Ignore triples for
 * stakes, table size, average pot, PlrsPerFlop, hands per hour, tournament size, prize and buy-in.
 * Every bool field starts true, so each flag starts on and each range starts ignored. The
 * properties only read and write their fields, and Clone gives an independent copy; nothing in
 * this class applies the filter itself.
 */
using System;

namespace SmartBuddy
{
    public class FiltersSettings : ICloneable    
	{
		#region Members

        /// <summary>
        /// Game kind flags for ring games, sit-and-go and tournaments, each true by default.
        /// </summary>
        bool ringGames = true;
        bool sitAndGo = true;
        bool tournaments = true;
        /// <summary>
        /// Variant flags, one per game family, with otherGames covering whatever has no flag of its
        /// own.
        /// </summary>
        bool holdem = true;
        bool omaha = true;
        bool omahaHiLo = true;
        bool stud = true;
        bool studHiLo = true;
        bool razz = true;
        bool fiveCardDraw = true;
        bool tripleDraw = true;
        bool otherGames = true;
        /// <summary>
        /// Betting limit flags for fixed, no and pot limit.
        /// </summary>
        bool fixedLimit = true;
        bool noLimit = true;
        bool potLimit = true;
        /// <summary>
        /// Four stake bands, each with its own Min, Max and Ignore: 0 to 0.25, 0.26 to 0.50, 0.51
        /// to 3 and 3.01 to 10000. Each band starts one cent above the previous band's end, for
        /// example 0.25 ends band 1 and 0.26 starts band 2.
        /// </summary>
        double stakes1Min;
        double stakes1Max = 0.25;
        /// <summary>
        /// True by default, like all eleven Ignore fields in this class.
        /// </summary>
        bool stakes1Ignore = true;
        double stakes2Min = 0.26;
        double stakes2Max = 0.50;
        bool stakes2Ignore = true;
        double stakes3Min = 0.51;
        double stakes3Max = 3;
        bool stakes3Ignore = true;
        double stakes4Min = 3.01;
        double stakes4Max = 10000;
        bool stakes4Ignore = true;
        /// <summary>
        /// Seats at a table, 1 to 10 by default, held as ints, so only whole counts can be stored.
        /// </summary>
        int tablePlayersMin = 1;
        int tablePlayersMax = 10;
        bool tablePlayersIgnore = true;
        /// <summary>
        /// Average pot from 0, the default for an uninitialized double field, up to 10000.
        /// </summary>
        double avgPotMin;
        double avgPotMax = 10000;
        bool avgPotIgnore = true;
        /// <summary>
        /// PlrsPerFlop range, 1 to 100 by default, held as ints.
        /// </summary>
        int plrsPerFlopMin = 1;
        int plrsPerFlopMax = 100;
        bool plrsPerFlopIgnore = true;
        /// <summary>
        /// Hands per hour, 1 to 500 by default.
        /// </summary>
        int handsPerHourMin = 1;
        int handsPerHourMax = 500;
        bool handsPerHourIgnore = true;
        /// <summary>
        /// Money type flags for real money, freeroll and FPP, all true by default.
        /// </summary>
        bool realMoney = true;
        bool freeroll = true;
        bool fpp = true;
        /// <summary>
        /// Table count flags for one table, multi-table and heads-up events.
        /// </summary>
        bool oneTable = true;
        bool multiTable = true;
        bool headsUp = true;
        /// <summary>
        /// Tournament entrant range from 1 to 900000, both well inside the int range.
        /// </summary>
        int tournamentPlayersMin = 1;
        int tournamentPlayersMax = 900000;
        bool tournamentPlayersIgnore = true;
        /// <summary>
        /// The prize and buy-in ranges both start at 0 because their Min fields have no
        /// initializer; they end at 1000000 and 10000.
        /// </summary>
        double tournamentPrizeMin;
        double tournamentPrizeMax = 1000000;
        bool tournamentPrizeIgnore = true;
        double buyInMin;
        double buyInMax = 10000;
        bool buyInIgnore = true;

		#endregion

        #region IClonable

        /// <summary>
        /// MemberwiseClone copies every field. Since all fields are bools, ints or doubles, the
        /// copy shares no state with this object, and editing one leaves the other unchanged.
        /// </summary>
        public object Clone()
		{
            return this.MemberwiseClone();
		}

        #endregion	

        #region Properties

        /// <summary>
        /// Each property below only reads or writes its field. The setters accept any value, so
        /// nothing keeps a Min at or below its Max or keeps an int count positive.
        /// </summary>
        public bool RingGames
        {
            get { return ringGames; }
            set { ringGames = value; }
        }

        public bool SitAndGo
        {
            get { return sitAndGo; }
            set { sitAndGo = value; }
        }
        
        public bool Tournaments 
        {
            get { return tournaments; }
            set { tournaments = value; }
        }
        
        public bool Holdem 
        {
            get { return holdem; }
            set { holdem = value; }
        }
        
        public bool Omaha 
        {
            get { return omaha; }
            set { omaha = value; }
        }
        
        public bool OmahaHiLo 
        {
            get { return omahaHiLo; }
            set { omahaHiLo = value; }
        }
        
        public bool Stud 
        {
            get { return stud; }
            set { stud = value; }
        }
        
        public bool StudHiLo 
        {
            get { return studHiLo; }
            set { studHiLo = value; }
        }
        
        public bool Razz 
        {
            get { return razz; }
            set { razz = value; }
        }
        
        public bool FiveCardDraw 
        {
            get { return fiveCardDraw; }
            set { fiveCardDraw = value; }
        }
        
        public bool TripleDraw 
        {
            get { return tripleDraw; }
            set { tripleDraw = value; }
        }
        
        public bool OtherGames 
        {
            get { return otherGames; }
            set { otherGames = value; }
        }
        
        public bool FixedLimit 
        {
            get { return fixedLimit; }
            set { fixedLimit = value; }
        }
        
        public bool NoLimit 
        {
            get { return noLimit; }
            set { noLimit = value; }
        }
        
        public bool PotLimit
        {
            get { return potLimit; }
            set { potLimit = value; }
        }
        
        /// <summary>
        /// Band 1 minimum; its field has no initializer, so it is 0 until set.
        /// </summary>
        public double Stakes1Min
        {
            get { return stakes1Min; }
            set { stakes1Min = value; }
        }
        
        public double Stakes1Max
        {
            get { return stakes1Max; }
            set { stakes1Max = value; }
        }
        
        /// <summary>
        /// Stored apart from Min and Max, so toggling it never alters the band's bounds.
        /// </summary>
        public bool Stakes1Ignore
        {
            get { return stakes1Ignore; }
            set { stakes1Ignore = value; }
        }

        public double Stakes2Min
        {
            get { return stakes2Min; }
            set { stakes2Min = value; }
        }
        
        public double Stakes2Max
        {
            get { return stakes2Max; }
            set { stakes2Max = value; }
        }
        
        public bool Stakes2Ignore
        {
            get { return stakes2Ignore; }
            set { stakes2Ignore = value; }
        }
        
        public double Stakes3Min
        {
            get { return stakes3Min; }
            set { stakes3Min = value; }
        }
        
        public double Stakes3Max
        {
            get { return stakes3Max; }
            set { stakes3Max = value; }
        }
        
        public bool Stakes3Ignore
        {
            get { return stakes3Ignore; }
            set { stakes3Ignore = value; }
        }
        
        public double Stakes4Min
        {
            get { return stakes4Min; }
            set { stakes4Min = value; }
        }
        
        public double Stakes4Max
        {
            get { return stakes4Max; }
            set { stakes4Max = value; }
        }
        
        public bool Stakes4Ignore
        {
            get { return stakes4Ignore; }
            set { stakes4Ignore = value; }
        }
        
        public int TablePlayersMin
        {
            get { return tablePlayersMin; }
            set { tablePlayersMin = value; }
        }
        
        public int TablePlayersMax
        {
            get { return tablePlayersMax; }
            set { tablePlayersMax = value; }
        }
        
        public bool TablePlayersIgnore
        {
            get { return tablePlayersIgnore; }
            set { tablePlayersIgnore = value; }
        }

        /// <summary>
        /// BuyInMin starts at 0 and BuyInMax at 10000, the widest defaults after the prize and
        /// entrant ranges.
        /// </summary>
        public double BuyInMin
        {
            get { return buyInMin; }
            set { buyInMin = value; }
        }

        public double BuyInMax
        {
            get { return buyInMax; }
            set { buyInMax = value; }
        }

        public bool BuyInIgnore
        {
            get { return buyInIgnore; }
            set { buyInIgnore = value; }
        }        
        
        public double AvgPotMin
        {
            get { return avgPotMin; }
            set { avgPotMin = value; }
        }
        
        public double AvgPotMax
        {
            get { return avgPotMax; }
            set { avgPotMax = value; }
        }
        
        public bool AvgPotIgnore
        {
            get { return avgPotIgnore; }
            set { avgPotIgnore = value; }
        }
        
        public int PlrsPerFlopMin
        {
            get { return plrsPerFlopMin; }
            set { plrsPerFlopMin = value; }
        }
        
        public int PlrsPerFlopMax
        {
            get { return plrsPerFlopMax; }
            set { plrsPerFlopMax = value; }
        }
        
        public bool PlrsPerFlopIgnore
        {
            get { return plrsPerFlopIgnore; }
            set { plrsPerFlopIgnore = value; }
        }
        
        public int HandsPerHourMin
        {
            get { return handsPerHourMin; }
            set { handsPerHourMin = value; }
        }
        
        public int HandsPerHourMax
        {
            get { return handsPerHourMax; }
            set { handsPerHourMax = value; }
        }
        
        public bool HandsPerHourIgnore
        {
            get { return handsPerHourIgnore; }
            set { handsPerHourIgnore = value; }
        }

        /// <summary>
        /// Real money, freeroll and FPP flags are independent, so any mix of them can be true at
        /// once.
        /// </summary>
        public bool RealMoney
        {
            get { return realMoney; }
            set { realMoney = value; }
        }
        
        public bool Freeroll
        {
            get { return freeroll; }
            set { freeroll = value; }
        }        
        
        public bool FPP
        {
            get { return fpp; }
            set { fpp = value; }
        }
        
        public bool OneTable
        {
            get { return oneTable; }
            set { oneTable = value; }
        }
        
        public bool MultiTable
        {
            get { return multiTable; }
            set { multiTable = value; }
        }
        
        public bool HeadsUp
        {
            get { return headsUp; }
            set { headsUp = value; }
        }        

        /// <summary>
        /// Entrant bounds are ints while the prize bounds are doubles, so only the prize range can
        /// hold fractions.
        /// </summary>
        public int TournamentPlayersMin
        {
            get { return tournamentPlayersMin; }
            set { tournamentPlayersMin = value; }
        }

        public int TournamentPlayersMax
        {
            get { return tournamentPlayersMax; }
            set { tournamentPlayersMax = value; }
        }

        public bool TournamentPlayersIgnore
        {
            get { return tournamentPlayersIgnore; }
            set { tournamentPlayersIgnore = value; }
        }

        public double TournamentPrizeMin
        {
            get { return tournamentPrizeMin; }
            set { tournamentPrizeMin = value; }
        }

        public double TournamentPrizeMax
        {
            get { return tournamentPrizeMax; }
            set { tournamentPrizeMax = value; }
        }
        /// <summary>
        /// Last of the eleven Ignore flags; like the rest, it defaults to true.
        /// </summary>
        public bool TournamentPrizeIgnore
        {
            get { return tournamentPrizeIgnore; }
            set { tournamentPrizeIgnore = value; }
        }

        #endregion
        
    }
}
