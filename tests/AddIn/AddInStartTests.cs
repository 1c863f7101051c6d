using Xunit;

namespace ClassMetadataBrowser.Tests.AddIn
{
    public class AddInStartTests
    {
        [Fact]
        public void StartRegistersBothCommandsOnceAndReportsThemEnabled()
        {
            using (var session = new AddInSession())
            {
                // A second load finds the commands registered: Visual Studio's ArgumentException is ignored.
                session.Host.Connect(new Connect(), "ClassMetadataBrowser.Connect");

                // With no solution open, both commands return at once.
                Assert.True(session.Host.RunCommand(AddInSession.MemberSearch));
                Assert.True(session.Host.RunCommand(AddInSession.FileSearch));
                Assert.False(session.Host.RunCommand("ClassMetadataBrowser.Connect.Unknown"));
                Assert.Contains("status " + AddInSession.MemberSearch + ": vsCommandStatusSupported, vsCommandStatusEnabled", session.Log.ToString());
                Assert.Contains("status " + AddInSession.FileSearch + ": vsCommandStatusSupported, vsCommandStatusEnabled", session.Log.ToString());
            }
        }
    }
}
