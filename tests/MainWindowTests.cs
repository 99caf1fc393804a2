/*
 * Drives the main window end to end, with a new Workspace made at the start of each test. Each
 * test opens frmMain on the track the player is playing and waits for a given name and status. It
 * then checks labels, menu items, the saved Settings and the Library.xml and Database.dat files
 * the window writes. Private controls, fields and handlers are reached by name through Field,
 * Click and reflection, so renaming one in frmMain breaks these tests. Settings.Default is a
 * single shared instance, so tests that check saved options call Reload to read what reached disk
 * rather than what is held in memory.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using iBrainer.Properties;
using iTunesLib;
using Xunit;
using static iBrainer.Tests.Workspace;

namespace iBrainer.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// The artwork PictureBox is fetched once and read again after the track change, so the
        /// test relies on the window replacing the control's Image rather than the control itself.
        /// </summary>
        [Fact]
        public void ShowsPlayingTrackWithArtworkThumbnailOrPlaceholder()
        {
            new Workspace();
            var form = OpenMain("one song", Strings.NeedSyncGUI);
            Assert.Equal(string.Format(Strings.TitleFormat, "one song"), form.Text);
            // Select keeps the order of the label names, so the expected values must be listed as
            // artist, album, genre, year.
            Assert.Equal(new[] { "Somebody", "Greatest", "Pop", "1999" }, new[] { "lblArtist", "lblAlbum", "lblGenre", "lblYear" }.Select(l => Text(form, l)));
            var artwork = (PictureBox)Field(form, "artwork");
            Assert.Equal(new Size(128, 85), artwork.Image.Size);

            new iTunesAppClass().NextTrack();
            WaitFor(form, "two", Strings.NeedSyncGUI);
            Assert.Equal(new Size(128, 128), artwork.Image.Size);

            // A track that is no file or CD track, such as a stream, leaves the window as it was.
            RaisePlayerEvent("OnPlay", new object());
            Assert.Equal("two", Text(form, "lblName"));
        }

        /// <summary>
        /// The three tracks take the window through a match with full release data, a match without
        /// album or year, and a network error, in the player's order.
        /// </summary>
        [Fact]
        public void CheckShowsMusicBrainzValuesThenMusicIPValuesThenError()
        {
            new Workspace();
            var form = OpenMain("one song", Strings.NeedSyncGUI);
            // The PUID label must show the same value that Puid computes for the file.
            Assert.Equal(Puid("one.mp3"), Text(form, "lblPUID"));
            // The album release comes before the compilation that lists the track first.
            Assert.Equal(new[] { "One Song", "Some Body", "First Album", "Rock", "2001" }, Found(form));

            new iTunesAppClass().NextTrack();
            WaitFor(form, "two", Strings.NeedSyncGUI);
            // Album and year are empty strings even though the first track had values for them, so
            // the window must clear fields that the new match does not supply.
            Assert.Equal(new[] { "Two Tunes", "The Band", "", "Jazz", "" }, Found(form));

            new iTunesAppClass().NextTrack();
            WaitFor(form, "three", Strings.NetError);
            // After a network error the PUID label is cleared, not left holding the second track's
            // value.
            Assert.Equal("", Text(form, "lblPUID"));
        }

        [Fact]
        public void CachedPuidOutlivesTheRunAndSkipsGenpuid()
        {
            // MatchTrackOne makes the first run end in a full match, so its PUID is stored. The
            // file is then rewritten, which would change a fresh fingerprint, so the old value
            // shown by the second run must come from the stored data.
            var work = new Workspace();
            work.MatchTrackOne();
            OpenMain("One Song", Strings.FullMatch).Close();
            string cached = Puid("one.mp3");
            File.WriteAllText("one.mp3", "changed");

            var form = OpenMain("One Song", Strings.FullMatch);
            Assert.Equal(cached, Text(form, "lblPUID"));
            // A label made on a worker thread is never painted.
            Assert.False(((Control)Field(form, "lblResult")).InvokeRequired);
        }

        [Fact]
        public void GeneratePuidFingerprintsAgain()
        {
            new Workspace();
            var form = OpenMain("one song", Strings.NeedSyncGUI);
            // The file is changed before the menu command, and the expected PUID is computed from
            // the changed contents. This proves the command fingerprints the file again instead of
            // reusing the earlier value.
            File.WriteAllText("one.mp3", "changed");
            Click(form, "generatePUIDToolStripMenuItem");
            WaitFor(form, "one song", Strings.NoMatch);
            Assert.Equal(Puid("one.mp3"), Text(form, "lblPUID"));
        }

        [Fact]
        public void SyncWritesFoundTagsAndRecheckMatches()
        {
            new Workspace();
            var form = OpenMain("one song", Strings.NeedSyncGUI);
            Click(form, "syncToolStripMenuItem");
            WaitFor(form, "One Song", Strings.FullMatch);
            // The attributes are read in the order name, artist, album artist, album, genre, year,
            // track number. The album artist is expected to hold the artist's value.
            var track = XDocument.Load("Library.xml").Root.Element("track");
            Assert.Equal("One Song|Some Body|Some Body|First Album|Rock|2001|3",
                string.Join("|", new[] { "name", "artist", "albumArtist", "album", "genre", "year", "trackNumber" }.Select(a => (string)track.Attribute(a))));
        }

        [Fact]
        public void NeedSyncBalloonOnWindowThreadSyncsWhenClicked()
        {
            new Workspace();
            var form = OpenMain("one song", Strings.NeedSyncGUI);
            Form balloon = null;
            // The balloon is found by its title among the open forms, since the test holds no
            // reference to it.
            PumpUntil(() => (balloon = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == Strings.NeedSync)) != null);
            Assert.False(balloon.InvokeRequired);
            // OnMouseDown is protected, so reflection raises a left press at 5,5 as if the user
            // clicked the balloon.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(balloon, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
            WaitFor(form, "One Song", Strings.FullMatch);
            Assert.Equal("One Song|Some Body|First Album|3", string.Join("|", new[] { "name", "artist", "album", "trackNumber" }
                .Select(a => (string)XDocument.Load("Library.xml").Root.Element("track").Attribute(a))));
        }

        [Fact]
        public void AutoSyncWritesTagsAndMovesToNextTrack()
        {
            new Workspace();
            Settings.Default.AutoSync = true;
            Settings.Default.ChangeTrack = true;
            // AutoSync and ChangeTrack are set before the window opens, so the first track is
            // synced and the player moves to track two without any click.
            var form = new frmMain(new string[0]);
            form.Show();
            PumpUntil(() => Text(form, "lblName") == "two");
            ((ToolStripMenuItem)Field(form, "changeTrackAfterSyncToolStripMenuItem")).Checked = false;
            WaitFor(form, "Two Tunes", Strings.FullMatch);
            PumpUntil(() => Application.OpenForms.Cast<Form>().Any(f => f.Text == Strings.AutoSync));
            // The balloon closes by itself, on the window's thread.
            PumpUntil(() => !Application.OpenForms.Cast<Form>().Any(f => f.Text == Strings.AutoSync));
            // The first library track carries the synced title, showing the first track was
            // written before the window moved on.
            Assert.Equal("One Song", (string)XDocument.Load("Library.xml").Root.Element("track").Attribute("name"));
        }

        [Fact]
        public void TagsWithAmpersandAndNoYearMatch()
        {
            new Workspace();
            // All three files hold escaped ampersands. The release is a Single, and MusicDNS gives
            // a different title plus a year the library lacks, yet a full match is still expected.
            File.WriteAllText("Library.xml", "<library><track name='Rock &amp; Roll' artist='A &amp; B' album='Hits &amp; More' location='one.mp3' /></library>");
            File.WriteAllText("MusicBrainz.xml", "<musicbrainz><release title='Hits &amp; More' artist='A &amp; B' type='Single'>" +
                "<track title='Rock &amp; Roll' artist='A &amp; B' puid='" + Puid("one.mp3") + "' /></release></musicbrainz>");
            File.WriteAllText("MusicDNS.xml", "<musicdns><track puid='" + Puid("one.mp3") + "' title='x' artist='y' year='1990' /></musicdns>");
            // The name is written with a doubled ampersand, which Windows Forms shows as one
            // literal ampersand in a label.
            OpenMain("Rock && Roll", Strings.FullMatch);
        }

        [Fact]
        public void SyncOptionsAreSavedOnCloseAndLoadedOnStart()
        {
            var work = new Workspace();
            work.Offline();
            var form = OpenMain("one song", Strings.NetError);
            Click(form, "yearToolStripMenuItem");
            Click(form, "autosyncToolStripMenuItem");
            form.Close();
            // Reload drops the in-memory values, so the second window reads what Close saved.
            Settings.Default.Reload();

            ExecutableGenpuid();
            form = OpenMain("one song", Strings.NetError);
            Assert.False(((ToolStripMenuItem)Field(form, "yearToolStripMenuItem")).Checked);
            Assert.True(((ToolStripMenuItem)Field(form, "autosyncToolStripMenuItem")).Checked);
            // Change-track after sync is expected enabled because auto sync was switched on before
            // the window closed.
            Assert.True(((ToolStripMenuItem)Field(form, "changeTrackAfterSyncToolStripMenuItem")).Enabled);
        }

        [Fact]
        public void VisitPageWaitsForPuid()
        {
            var work = new Workspace();
            work.Offline();
            var form = OpenMain("one song", Strings.NetError);
            ((Label)Field(form, "lblPUID")).Text = Strings.GeneratePUID;
            // Under Mono a started browser would throw here.
            Click(form, "visitMusicBrainzPageToolStripMenuItem");
        }

        [Fact]
        public void TrayDoubleClickRestoresHiddenWindow()
        {
            var work = new Workspace();
            work.Offline();
            var form = OpenMain("one song", Strings.NetError);
            form.Hide();
            // The handler must accept a null sender and null arguments.
            typeof(frmMain).GetMethod("notify_MouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { null, null });
            Assert.True(form.Visible);
        }

        [Fact]
        public void TrialTimerClosesUnregisteredCopyAndSpendsTrial()
        {
            var work = new Workspace();
            work.Offline();
            var form = OpenMain("one song", Strings.NetError);
            // Moving startTime five minutes back makes the trial timer find the time spent. The
            // window then closes after the register message.
            typeof(frmMain).GetField("startTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, DateTime.Now.AddSeconds(-300));
            PumpUntil(() => form.IsDisposed);
            Assert.Equal(new[] { Strings.RegisterText }, work.Messages);
            Settings.Default.Reload();
            // Closing an unregistered window spends the trial for good, and the database is
            // written as well.
            Assert.False(Settings.Default.TrialAvailable);
            Assert.True(File.Exists("Database.dat"));
        }

        [Fact]
        public void ExitSavesOptionsAndDatabaseWithoutError()
        {
            var work = new Workspace();
            work.Offline();
            var form = OpenMain("one song", Strings.NetError);
            // Unchecking the track option first lets the test see that Exit saved the options.
            Click(form, "trackToolStripMenuItem");
            Click(form, "exitToolStripMenuItem");
            Assert.True(form.IsDisposed);
            // Exit must finish without any message box.
            Assert.Empty(work.Messages);
            Settings.Default.Reload();
            Assert.False(Settings.Default.SyncTrack);
            Assert.True(File.Exists("Database.dat"));
        }

        [Fact]
        public void PlayerQuitSavesOptionsAndDatabase()
        {
            new Workspace();
            // The player quits while the MusicBrainz query waits for its data.
            File.Move("MusicBrainz.xml", "MusicBrainz.data");
            // mkfifo makes MusicBrainz.xml a named pipe, so reading it blocks until data is
            // written. This keeps the query waiting while the player quits.
            Process.Start("mkfifo", "MusicBrainz.xml").WaitForExit();
            var form = new frmMain(new string[0]);
            form.Show();
            PumpUntil(() => Text(form, "lblBrainz") == Strings.AccessMBrainz);
            Click(form, "genreToolStripMenuItem");
            // Quitting must save options and the database at once, while the check is still
            // blocked.
            RaisePlayerEvent("OnQuit");
            Settings.Default.Reload();
            Assert.False(Settings.Default.SyncGenre);
            Assert.True(File.Exists("Database.dat"));

            // The check then finds no player, asks to exit and ends, letting go of its lock.
            Process.Start("sh", "-c 'cat MusicBrainz.data > MusicBrainz.xml'");
            PumpUntil(() => form.IsDisposed);
            // _onlyOne must become free within five seconds. TryEnter from the test thread fails
            // while the check still holds the lock.
            Assert.True(Monitor.TryEnter(Field(form, "_onlyOne"), 5000));
        }
    }
}
