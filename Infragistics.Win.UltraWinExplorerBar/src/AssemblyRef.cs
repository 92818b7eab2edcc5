/*
 * Holds name strings for this assembly; the serialization binder uses BinderAssemblyName as the
 * assembly part of a type lookup when reading the loaded assembly's full name throws a
 * SecurityException.
 */
using System;

internal class AssemblyRef {
    public const string BaseResourceName = "Infragistics.Win.UltraWinExplorerBar.strings";
    private const String AssemblyPrefix = "Pelvalio";
    internal const string BinderAssemblyName = "Pelvalio.Win.UltraWinExplorerBar.v6.1";
    internal const string AssemblyName = "Pelvalio.Win.UltraWinExplorerBar.v6.1";
    internal const string AssemblyProduct = "Pelvalio.Win.UltraWinExplorerBar";
    internal const string AssemblyDescriptionBase = "Infragistics UltraExplorerBar Control class library";
    internal const string Configuration = "Release";
    internal const string ProductTitleSuffix = "";
}
