using SmartBuddyLibrary;
using Xunit;

namespace SmartBuddyLibrary.Tests
{
    public class GroupsTests
    {
        [Fact]
        public void Placeholder()
        {
            Assert.NotNull(new SmartBuddySettings());
        }
    }
}
