/*
 * Holds compile-time assembly naming constants built from string literals and a shared prefix; the
 * serialization binder uses one of them as a fallback assembly name.
 */
using System;
using System.Reflection;

namespace Infragistics.Win.UltraWinListView {

    /// <summary>
    /// Class containing assembly references.
    /// </summary>
    internal class AssemblyRef {

        /// <summary>
        /// Shared by BinderAssemblyName and AssemblyProduct, so changing it renames both.
        /// </summary>
        private const string AssemblyPrefix = "Pelvalio";

        /// <summary>
        /// Base resource name for this assembly.
        /// </summary>
        public const string BaseResourceName = "Infragistics.Win.UltraWinListView.strings";
        									
        /// <summary>
        /// Assembly reference used for serialization.
        /// </summary>
        public const string Design = "Pelvalio.Win.v6.1.Design, Version=6.1.20061.1048, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

        /// <summary>
        /// Evaluates to "Pelvalio.Win.UltraWinListView.v6.1"; the binder uses it when reading the
        /// loaded assembly's full name throws.
        /// </summary>
        internal const string BinderAssemblyName = AssemblyPrefix + ".Win." + "UltraWinListView" + ".v" + "6.1";
        /// <summary>
        /// Spelled out literally rather than from AssemblyPrefix, so it does not follow prefix
        /// edits.
        /// </summary>
        internal const string AssemblyName = "Pelvalio.Win.UltraWinListView" +
            ".v" + "6.1" +
            "";
        internal const string AssemblyProduct = AssemblyPrefix + ".Win." + "UltraWinListView";
        internal const string AssemblyDescriptionBase = "Infragistics UltraListView Control class library";
        internal const string Configuration =
            "Release";
        internal const string ProductTitleSuffix =
            "";
        
    }
}
