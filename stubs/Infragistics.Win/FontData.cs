// Stand-in for the control library's FontData (base assembly), written from its callers.
using System;

namespace Infragistics.Win
{
    /// <summary>
    /// The font settings of an appearance; Default means unset.
    /// </summary>
    public struct FontData
    {
        public DefaultableBoolean Bold;
        public DefaultableBoolean Underline;

        /// <summary>
        /// Bold as text ("Default", "True" or "False"), as designer code writes it.
        /// </summary>
        public string BoldAsString
        {
            get { return this.Bold.ToString(); }
            set { this.Bold = (DefaultableBoolean)Enum.Parse(typeof(DefaultableBoolean), value, true); }
        }
    }
}
