using System;
using Lanravan.Lohn24;
using Lanravan.Lohn24.Properties;
using Xunit;

namespace Lanravan.Lohn24.Tests
{
    // A log entry shows its action as the text of the resource "LogAction" + the action's name
    // (LogEntry.cs), so every action needs such an entry in Properties/Resources.resx.
    public class ResourceNameTests
    {
        [Fact]
        public void EveryLogActionHasItsText()
        {
            foreach (LogAction action in Enum.GetValues(typeof(LogAction)))
                Assert.False(string.IsNullOrEmpty(Resources.ResourceManager.GetString("LogAction" + action)), action.ToString());
        }
    }
}
