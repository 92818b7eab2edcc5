/*
 * Feeds three stored pairs of assembly name and type name to one Binder. For each pair it prints
 * the pair and the assembly-qualified name of the type that BindToType returns. Two pairs name the
 * same older assembly; the third names the assembly that holds System.Object.
 */
using System;
using Infragistics.Win.UltraWinExplorerBar.Serialization;

namespace SerializationExample
{
    /// <summary>
    /// Binds stored type names as a formatter reading old explorer-bar data would, and prints the
    /// type each one gets.
    /// </summary>
    internal static class Program
    {
        private const string OlderAssemblyName = "Infragistics.Win.UltraWinExplorerBar.v5.3, Version=5.3.20053.1000, Culture=neutral, PublicKeyToken=null";

        private static void Main()
        {
            Binder binder = new Binder();
            // Each row holds an assembly name and then a type name, in the order BindToType takes
            // them.
            string[,] stored =
            {
                { OlderAssemblyName, "Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar" },
                { OlderAssemblyName, "Infragistics.Win.UltraWinExplorerBar.RemovedType" },
                { typeof(object).Assembly.FullName, "System.Version" }
            };

            for (int i = 0; i < stored.GetLength(0); i++)
            {
                Type type = binder.BindToType(stored[i, 0], stored[i, 1]);
                Console.WriteLine("{0} [{1}]", stored[i, 1], stored[i, 0]);
                // When the binder returns null, the line prints "(no type)" instead of reading a
                // property.
                Console.WriteLine("  -> {0}", type != null ? type.AssemblyQualifiedName : "(no type)");
            }
        }
    }
}
