/*
 * Runs the whole program offline through Workspace.RunProgram. It checks which window the program
 * ends on and which messages it shows for a trial start, a /M start and a spent trial.
 */
using iBrainer.Properties;
using Xunit;

namespace iBrainer.Tests
{
    public class StartTests
    {
        [Fact]
        public void TrialStartShowsUnregisteredMessageThenMainWindow()
        {
            var work = new Workspace();
            work.Offline();
            Assert.Equal("frmMain", work.RunProgram());
            Assert.Equal(new[] { Strings.UnregVersion }, work.Messages);
        }

        [Fact]
        public void MinimizedStartKeepsMainWindowInTray()
        {
            var work = new Workspace();
            work.Offline();
            // The /M argument starts the main window hidden.
            Assert.Equal("frmMain hidden", work.RunProgram("/M"));
        }

        [Fact]
        public void SpentTrialShowsNoTimeAndAboutWindow()
        {
            var work = new Workspace();
            work.Offline();
            // Saving first means the program reads the spent trial from disk at start.
            Settings.Default.TrialAvailable = false;
            Settings.Default.Save();
            Assert.Equal("frmAbout", work.RunProgram());
            Assert.Equal(new[] { Strings.NoTime }, work.Messages);
        }
    }
}
