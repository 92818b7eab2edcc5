/*
 * Checks the serialization Binder. A type stored under an older ExplorerBar assembly name resolves
 * to the type of that name in the loaded assembly. Other assembly names resolve as usual, and a
 * type name the loaded assembly lacks gives null.
 */
using System;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinExplorerBar.Serialization;
using Xunit;

namespace Serialization.Tests
{
    public class BinderTests
    {
        /// <summary>
        /// The version in this name differs from the loaded assembly's, so the match must ignore
        /// it.
        /// </summary>
        private const string OlderAssemblyName = "Infragistics.Win.UltraWinExplorerBar.v5.3, Version=5.3.20053.1000, Culture=neutral, PublicKeyToken=null";

        [Fact]
        public void TypeStoredUnderAnOlderAssemblyNameBindsToTheLoadedOne()
        {
            Type type = new Binder().BindToType(OlderAssemblyName, "Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar");

            Assert.Same(typeof(UltraExplorerBar), type);
        }

        [Fact]
        public void OtherAssemblyNamesGoToTheBaseBinder()
        {
            // Here System.Version is resolved from its own assembly's full name.
            Type type = new Binder().BindToType(typeof(Version).Assembly.FullName, "System.Version");

            Assert.Same(typeof(Version), type);
        }

        [Fact]
        public void TypeMissingFromTheLoadedAssemblyBindsToNothing()
        {
            // The assembly name matches, but the type does not exist, so no exception is thrown
            // and the result is null.
            Assert.Null(new Binder().BindToType(OlderAssemblyName, "Infragistics.Win.UltraWinExplorerBar.RemovedType"));
        }
    }
}
