// Stand-in for the control library's Appearance (base assembly), written from its callers.
using System.Drawing;

namespace Infragistics.Win
{
    /// <summary>
    /// A set of look properties; a property is set when it holds other than its empty value
    /// (Color.Empty, null or Default), and only set properties are merged into resolved data.
    /// </summary>
    public class Appearance
    {
        public FontData FontData;

        public Image Image { get; set; }

        public Color ForeColor { get; set; }

        public Color BackColor { get; set; }

        /// <summary>
        /// Unsets the image.
        /// </summary>
        public void ResetImage()
        {
            this.Image = null;
        }

        /// <summary>
        /// Whether any of the given properties is set.
        /// </summary>
        public bool HavePropertiesBeenSet(AppearancePropFlags props)
        {
            return (this.SetProperties & props) != 0;
        }

        /// <summary>
        /// Copies each requested property that is set into appData and clears its request bit;
        /// the other bits stay requested for later appearances.
        /// </summary>
        public void MergeData(ref AppearanceData appData, ref AppearancePropFlags requestedProps)
        {
            AppearancePropFlags merged = this.SetProperties & requestedProps;

            if ((merged & AppearancePropFlags.Image) != 0)
                appData.Image = this.Image;
            if ((merged & AppearancePropFlags.ForeColor) != 0)
                appData.ForeColor = this.ForeColor;
            if ((merged & AppearancePropFlags.BackColor) != 0)
                appData.BackColor = this.BackColor;
            if ((merged & AppearancePropFlags.FontBold) != 0)
                appData.FontData.Bold = this.FontData.Bold;
            if ((merged & AppearancePropFlags.FontUnderline) != 0)
                appData.FontData.Underline = this.FontData.Underline;

            requestedProps &= ~merged;
        }

        private AppearancePropFlags SetProperties
        {
            get
            {
                AppearancePropFlags set = 0;
                set |= this.Image == null ? 0 : AppearancePropFlags.Image;
                set |= this.ForeColor.IsEmpty ? 0 : AppearancePropFlags.ForeColor;
                set |= this.BackColor.IsEmpty ? 0 : AppearancePropFlags.BackColor;
                set |= this.FontData.Bold == DefaultableBoolean.Default ? 0 : AppearancePropFlags.FontBold;
                set |= this.FontData.Underline == DefaultableBoolean.Default ? 0 : AppearancePropFlags.FontUnderline;
                return set;
            }
        }
    }
}
