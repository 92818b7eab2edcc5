/*
 * Checks the serialization binder: a list view item type named with an older assembly name binds
 * to the loaded type, while a type from another assembly binds unchanged.
 */
using System;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinListView.Serialization;
using Xunit;

namespace UltraWinListView.Tests
{
    public class BinderTests
    {
        [Fact]
        public void ListViewTypeStoredUnderAnOlderNameBindsToTheLoadedOneAndOthersGoToTheBase()
        {
            Binder binder = new Binder();

            Assert.Same(typeof(UltraListViewItem), binder.BindToType("Infragistics.Win.UltraWinListView.v5.3, Version=5.3.20053.1000, Culture=neutral, PublicKeyToken=null", "Infragistics.Win.UltraWinListView.UltraListViewItem"));
            Assert.Same(typeof(Version), binder.BindToType(typeof(Version).Assembly.FullName, "System.Version"));
        }
    }
}
