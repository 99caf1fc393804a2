using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace iBrainer.Tests
{
    /// <summary>
    /// A fresh working folder with a library of three tracks: track 1 has artwork and tags that
    /// differ from MusicBrainz, track 2 only MusicDNS knows and track 3's file can't be read. Message boxes are answered and their texts kept. A process
    /// reads its user settings from one home, so the test command runs each test in a process of its
    /// own.
    /// </summary>
    public class Workspace
    {
        public readonly List<string> Messages = new List<string>();
        private readonly System.Windows.Forms.Timer answer;

        public Workspace()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
            ExecutableGenpuid();
            File.WriteAllText("one.mp3", "one");
            File.WriteAllText("two.mp3", "two");
            using (var cover = new Bitmap(300, 200))
            {
                cover.Save("cover.jpg", ImageFormat.Jpeg);
            }
            WriteLibrary("name='one song' artist='Somebody' album='Greatest' genre='Pop' year='1999' trackNumber='5'");
            File.WriteAllText("MusicBrainz.xml", "<musicbrainz>" +
                "<release title='Hits' artist='Various Artists' type='Compilation'><track title='Other' artist='B' puid='x' />" +
                "<track title='One Song' artist='Some Body' puid='" + Puid("one.mp3") + "' /></release>" +
                "<release title='First Album' artist='Some Body' type='Album'><track title='Intro' artist='Some Body' puid='y' />" +
                "<track title='Opener' artist='Some Body' puid='z' /><track title='One Song' artist='Some Body' puid='" + Puid("one.mp3") + "' /></release></musicbrainz>");
            File.WriteAllText("MusicDNS.xml", "<musicdns>" +
                "<track puid='" + Puid("one.mp3") + "' title='One Song' artist='Some Body' genre='Rock' year='2001' />" +
                "<track puid='" + Puid("two.mp3") + "' title='www.songs.example - two_tunes' artist='the_band www.free.example' genre='Jazz' year='1987' /></musicdns>");
            answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    Messages.Add((string)Field(box, "msgbox_text"));
                    box.Close();
                }
            };
            answer.Start();
        }

        /// <summary>
        /// Mono starts genpuid.exe only with its exec bit, which the program's copy keeps but a
        /// new file lacks: a closed main window deletes genpuid.exe, so a second one needs this.
        /// </summary>
        public static void ExecutableGenpuid()
        {
            File.WriteAllText("genpuid.exe", string.Empty);
            Process.Start("chmod", "+x genpuid.exe").WaitForExit();
        }

        /// <summary>
        /// Gives track 1 the tags it has in MusicBrainz, so its check is a full match.
        /// </summary>
        public void MatchTrackOne()
        {
            WriteLibrary("name='One Song' artist='Some Body' album='First Album' genre='Rock' year='2001' trackNumber='3'");
        }

        private static void WriteLibrary(string trackOneTags)
        {
            File.WriteAllText("Library.xml", "<library>" +
                "<track " + trackOneTags + " duration='200' location='one.mp3' artwork='cover.jpg' />" +
                "<track name='two' duration='180' location='two.mp3' />" +
                "<track name='three' duration='100' location='missing.mp3' /></library>");
        }

        public static string Puid(string file)
        {
            string hex = string.Concat(MD5.Create().ComputeHash(File.ReadAllBytes(file)).Select(b => b.ToString("x2")));
            return string.Join("-", hex.Substring(0, 8), hex.Substring(8, 4), hex.Substring(12, 4), hex.Substring(16, 4), hex.Substring(20));
        }

        public static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static string Text(Form form, string label)
        {
            return ((Control)Field(form, label)).Text;
        }

        public static void Click(Form form, string menuItem)
        {
            ((ToolStripItem)Field(form, menuItem)).PerformClick();
        }

        /// <summary>
        /// Runs the message loop until the condition holds; fails after 20 seconds.
        /// </summary>
        public static void PumpUntil(Func<bool> done, Func<string> state = null)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.Elapsed.TotalSeconds < 20, "timed out " + (state == null ? "" : state()));
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Opens the main window as Program does and waits until the playing track is checked.
        /// </summary>
        public static frmMain OpenMain(string name, string result)
        {
            var form = new frmMain(new string[0]);
            form.Show();
            WaitFor(form, name, result);
            return form;
        }

        /// <summary>
        /// Waits until the window shows the track's name and the check's result.
        /// </summary>
        public static void WaitFor(Form form, string name, string result)
        {
            PumpUntil(() => Text(form, "lblName") == name && Text(form, "lblResult").Trim() == result,
                () => Text(form, "lblName") + ": " + Text(form, "lblResult"));
        }

        /// <summary>
        /// The red values found for name, artist, album, genre and year.
        /// </summary>
        public static string[] Found(Form form)
        {
            return new[] { "lblNameBrainz", "lblArtistBrainz", "lblAlbumBrainz", "lblGenreBrainz", "lblYearBrainz" }.Select(l => Text(form, l)).ToArray();
        }

        /// <summary>
        /// Runs Program.Main and closes the first window it opens once that window is done. Gives
        /// the window's class name, marked hidden when it never showed.
        /// </summary>
        public string RunProgram(params string[] args)
        {
            string opened = null;
            var close = new System.Windows.Forms.Timer { Interval = 200 };
            close.Tick += (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => (f is frmMain && Text(f, "lblResult").Trim() != "") || f is frmAbout);
                if (form != null)
                {
                    opened = form.GetType().Name + (form.Visible ? "" : " hidden");
                    close.Stop();
                    form.Close();
                }
            };
            close.Start();
            typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
            return opened;
        }

        /// <summary>
        /// Raises the player's play or quitting event on this thread, as its message loop would.
        /// </summary>
        public static void RaisePlayerEvent(string name, params object[] args)
        {
            var player = typeof(iTunesLib.iTunesAppClass).GetField("shared", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            ((Delegate)player.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player)).DynamicInvoke(args);
        }

        /// <summary>
        /// Takes MusicDNS away, so a check ends in NetError and shows no balloon; for the tests
        /// that close the main window.
        /// </summary>
        public void Offline()
        {
            File.Delete("MusicDNS.xml");
        }
    }
}
