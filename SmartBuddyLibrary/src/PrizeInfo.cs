/*
 * A serializable pair of a finishing place and its prize, both written as XML attributes.
 */
using System.Xml.Serialization;

namespace SmartBuddyLibrary
{
    public class PrizeInfo
    {
        /// <summary>
        /// Both start at -1 rather than 0.
        /// </summary>
        private int place = -1;
        private double prize = -1;

        public PrizeInfo() { }

        [XmlAttribute()]
        public int Place
        {
            get { return this.place; }
            set { this.place = value; }
        }

        [XmlAttribute()]
        public double Prize
        {
            get { return this.prize; }
            set { this.prize = value; }
        }
    }
}
