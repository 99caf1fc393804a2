/*
 * Keeps a track's tags in step with the MusicBrainz and MusicIP databases while iTunes plays,
 * shown in a window and a tray icon. iTunes play events reach onPlay through invokeOnPlay on the
 * window's thread. onPlay shows the current tags and artwork, then either sends a Genpuid already
 * stored in the database to a PuidQuery, or has GenpuidManager compute one first on a worker
 * thread. The query result reaches puidQuery_OnFirstTrackMatch, which builds candidate values and
 * hands them to CheckValues. CheckValues puts the differing values into the "Brainz" labels and
 * records lastTrackID and trackNumber, which syncToolStripMenuItem_Click later reads to write
 * those values back to the track. Menu check states are loaded from Settings on Load and saved on
 * closing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Resources;
using System.Diagnostics;
using iTunesLib;
using System.Threading;
using iBrainer.Properties;
using log4net;

namespace iBrainer
{
    public partial class frmMain : Form
    {
        #region Fields

        private static readonly ILog logger = LogManager.GetLogger(typeof(frmMain));
        /// <summary>
        /// Used for every read and command (CurrentTrack, PlayerState, NextTrack). It is released
        /// and set to null by frmMain_FormClosing, so nothing may use it after that.
        /// </summary>
        private iTunesApp iTunesClient = new iTunesAppClass();
        /// <summary>
        /// A second application object that only carries the event subscriptions made in
        /// frmMain_Load. It is released and set to null on closing, like iTunesClient.
        /// </summary>
        private iTunesApp iTunesEvents = new iTunesAppClass();
        /// <summary>
        /// Maps the keys built by generateDatabaseKey to Genpuid results. A track that is already
        /// stored skips PUID generation when it plays again. It is read from disk in Load only when
        /// the file exists, and written back on closing.
        /// </summary>
        private readonly IBrainerDatabase database = new IBrainerDatabase();
        /// <summary>
        /// Start runs on worker threads. Its result comes back through OnGenerate, which is wired
        /// once in frmMain_Load.
        /// </summary>
        private readonly GenpuidHandler GenpuidManager = new GenpuidHandler();
        private readonly System.Resources.ResourceManager StringManager = new ResourceManager("iBrainer.Strings", Assembly.GetExecutingAssembly());
        /// <summary>
        /// The UI culture is captured once, at construction. Every lookup in GetString and
        /// CheckValues uses this culture, even if the thread's culture changes later.
        /// </summary>
        private readonly System.Globalization.CultureInfo CultureInfo = new System.Globalization.CultureInfo(Thread.CurrentThread.CurrentUICulture.Name);
        /// <summary>
        /// Set the first time the timer shuts the program down, so the later ticks that arrive
        /// while the message box is open do nothing.
        /// </summary>
        private bool alreadyPrompted = false;
        private readonly Thumbnailer thumbnailer = new Thumbnailer();
        private readonly DateTime startTime = DateTime.Now;
        /// <summary>
        /// Key of the track last compared by CheckValues. The Sync handler writes nothing unless
        /// the playing track still has this key, so proposals are never applied to a different
        /// track.
        /// </summary>
        private string lastTrackID;
        /// <summary>
        /// Holds the Genpuid of the last track that found a match; CheckValues resets it to null
        /// after a no-match result.
        /// </summary>
        private Genpuid lastGenpuid = null;
        /// <summary>
        /// Track number taken from the matched MusicBrainz album, or -1 when there is none. Sync
        /// writes it only when it is above 0, then sets it back to -1.
        /// </summary>
        private int trackNumber = -1;
        /// <summary>
        /// Lock that puidQuery_OnFirstTrackMatch holds while it reads a query result.
        /// </summary>
        private readonly object _onlyOne = new object();
        /// <summary>
        /// Starts as DateTime.MinValue, so the first call to CheckAutoChange always passes its
        /// one-second gap test.
        /// </summary>
        private DateTime lastAutochange;
        /// <summary>
        /// Set only by the argument constructor and read in frmMain_Shown.
        /// </summary>
        private readonly bool minimized = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves minimized false, so the window stays visible after it is first shown.
        /// </summary>
        public frmMain()
        {
            this.InitializeComponent();
        }

        public frmMain(string[] args)
        {
            this.InitializeComponent();
            // Only a single argument is examined, and it is compared without regard to case, so
            // "/M" also works. "/m" together with any other argument is ignored.
            if (args.Length == 1)
            {
                // Commandline argument /m received
                if (String.Compare(args[0], "/m", true) == 0)
                {
                    this.minimized = true;
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Loads the options and the PUID database, hooks the player's events and checks the
        /// track already playing
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            // The check states must be restored before the events are hooked, so the first track
            // check already uses the saved options.
            this.loadOptions();
            // The relative name is resolved against the current working directory. When the file
            // is missing, the database starts empty.
            if (File.Exists("Database.dat"))
            {
                this.database.Deserialize();
            }

            // All three handlers are attached before the first check is queued, so no result or
            // play event can arrive without a handler.
            this.GenpuidManager.OnGenerate += new EventHandler<GenpuidEventArgs>(this.GenpuidManager_OnGenerate);
            this.iTunesEvents.OnPlayerPlayEvent += new _IiTunesEvents_OnPlayerPlayEventEventHandler(this.invokeOnPlay);
            this.iTunesEvents.OnQuittingEvent += new _IiTunesEvents_OnQuittingEventEventHandler(this.iTunesEvents_OnQuittingEvent);

            // Under Mono the window learns its thread only after Load, and until then InvokeRequired
            // is false on every thread: the check starts from the message loop, once Load is done.
            if (this.iTunesClient.PlayerState == ITPlayerState.ITPlayerStatePlaying)
            {
                // The lambda reads CurrentTrack when the queued call runs, not at this moment.
                this.BeginInvoke(new EventHandler((s, v) => this.invokeOnPlay(this.iTunesClient.CurrentTrack)));
            }
        }

        /// <summary>
        /// Hides the form when started minimized
        /// </summary>
        private void frmMain_Shown(object sender, EventArgs e)
        {
            // The tray icon's double-click handler is the way to show the window again.
            if (this.minimized)
            {
                Hide();
            }
        }

        /// <summary>
        /// Handles GenpuidArgs event
        /// </summary>
        private void puidQuery_OnFirstTrackMatch(object sender, PuidQueryArgs e)
        {
            // Names that stay empty go on to CheckValues as they are. If both trackName and
            // artistName are empty, it reports no match.
            var trackName = string.Empty;
            var artistName = string.Empty;
            var albumName = string.Empty;
            var genreName = string.Empty;

            // When the sender is not a PuidQuery, query is null and the MusicBrainz branch does
            // nothing, so the names stay empty.
            var query = sender as PuidQuery;

            // Reset before anything else, so a number from an earlier track cannot be written by
            // the next sync.
            trackNumber = -1;

            // Waits at most two seconds. On a timeout the result is dropped and nothing on screen
            // changes.
            if (!Monitor.TryEnter(this._onlyOne, TimeSpan.FromSeconds(2)))
            {
                logger.Warn("Monitor.TryEnter timeout!");
                return;
            }

            // GetCurrTrack can block here until iTunes reports a file or CD track.
            var currTrack = GetCurrTrack();
            // A result for a track that is no longer playing, or for a player that has gone, is
            // dropped; the lock must be released on this path too.
            if (currTrack == null || !e.TrackID.Equals(generateDatabaseKey(currTrack)))
            {
                Monitor.Exit(this._onlyOne);
                logger.Warn(string.Format("Location mismatch: {0} vs {1}", e.Location, currTrack == null ? null : currTrack.Location));
                return;
            }

            // A non-null e.Track means MusicBrainz answered. Otherwise only the MusicIP data
            // inside e.Genpuid is used.
            if (e.Track != null)
            {
                if (query != null)
                {
                    // The original release is preferred, and any other release is used when there
                    // is none.
                    var trkAlbum = query.GetOriginalAlbum() ?? query.GetAnyAlbum();
                    var album = trkAlbum != null ? trkAlbum.Release : null;
                    var track = trkAlbum != null ? trkAlbum.Track : null;

                    // Both the album and its track are required. Otherwise the names stay empty,
                    // so the later CheckValues call clears this error and shows NoMatch, unless
                    // the track has changed.
                    if (track != null && album != null)
                    {
                        trackName = track.GetTitle();
                        artistName = (string)track.GetArtist();
                        albumName = album.GetTitle() ?? string.Empty;
                        // The number stored here is written to the track by Sync only when it is
                        // above 0.
                        trackNumber = e.Track.GetTrackNumber(album);

                        logger.Info("Using MusicBrainz database");
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(e.Genpuid.Track.Puid))
                        {
                            this.SetLabelText(this.lblPUID, e.Genpuid.Track.Puid);
                        }
                        else
                        {
                            this.SetLabelText(this.lblPUID, string.Empty);
                        }

                        this.writeMessage(false, this.GetString("UnkError"));
                        logger.Error("Unknown MusicBrainz error");
                        logger.Error(e.Track);
                    }
                }
            }
            else
            {
                // On this path the album is always empty. Because CheckValues has just cleared the
                // proposal labels, no album is proposed.
                trackName = e.Genpuid.Track.Title ?? string.Empty;
                artistName = e.Genpuid.Track.Artist ?? string.Empty;
                albumName = string.Empty;

                logger.Info("Using MusicIP database");
            }

            // Both paths take the year from the Genpuid. A Date of 0 or less becomes -1, and
            // CheckValues never proposes that.
            var year = e.Genpuid.Track.Date > 0 ? e.Genpuid.Track.Date : -1;
            genreName = e.Genpuid.Track.Genre ?? string.Empty;

            // The lock covers only the reading of the result. The label updates and the comparison
            // that follow run after it is released.
            Monitor.Exit(this._onlyOne);
            this.SetLabelText(this.lblBrainz, string.Empty);

            // e.TrackID lets CheckValues check that the result still belongs to the track that is
            // playing now.
            this.CheckValues(e.Location, e.Genpuid, trackName, artistName, albumName, genreName, year, e.TrackID);
        }

        /// <summary>
        /// Handles starting of a new track (the one provided by iTunes)
        /// </summary>
        private void onPlay(object iTrack)
        {
            // Anything that is not a file or CD track, a stream for example, becomes null and is
            // handled by the null checks below.
            var currTrack = iTrack as IITFileOrCDTrack;

            // Old proposals and the old status message go away before any work on the new track
            // starts.
            this.clearBrainzValues(true);

            // Set form title
            this.Invoke(new EventHandler(
                (e, v) =>
                    {
                        // If reading the track name fails, the title falls back to the plain
                        // "Title" string.
                        try
                        {
                            if (currTrack != null)
                            {
                                this.Text = string.Format(
                                    this.GetString("TitleFormat"), currTrack.Name);
                            }
                        }
                        catch (Exception)
                        {
                            this.Text = this.GetString("Title");
                        }
                    }
                ));
            // Repainting and pumping messages here makes the new title appear before the artwork
            // and tag reads that follow.
            Invalidate();
            Application.DoEvents();

            // Set cover
            setArtworkImage(currTrack);

            // Set acutal name, artist, album, genre
            try
            {
                // A failure while reading tags is ignored, so the PUID check still runs.
                updateActualTrackValues(currTrack);
            }
            catch (Exception)
            {
                // meh :(
            }

            if (currTrack != null)
            {
                // Only files with a location go on. CD tracks, whose kind is not file, stop here.
                if (string.IsNullOrEmpty(currTrack.Location) || currTrack.Kind != ITTrackKind.ITTrackKindFile)
                {
                    logger.Warn(string.Format("{0}: invalid track", currTrack.Location));
                    return;
                }

                logger.Debug(string.Format("Track changed: {0}, ID: {1}",
                    currTrack.Location,
                    generateDatabaseKey(currTrack)));
            }
            else
            {
                // A track that is no file or CD track, such as a stream, has nothing to check.
                return;
            }

            // A stored Genpuid skips generation and goes straight to the MusicBrainz query.
            if (database.ContainsKey(generateDatabaseKey(currTrack)))
            {
                var saved = database[generateDatabaseKey(currTrack)];
                this.SetLabelText(this.lblPUID, saved.Track.Puid);

                logger.Debug(string.Format("Track already in DB: {0}", saved.Track.Puid));
                logger.Debug("Accessing MusicBrainz");
                this.SetLabelText(this.lblBrainz, this.GetString("AccessMBrainz"));

                // The query runs on its own thread. Its OnFirstTrackMatch handler therefore runs
                // off the window's thread, and every UI call in that handler goes through Invoke.
                var puidThread = new Thread(
                () =>
                {
                    var query = new PuidQuery();
                    query.OnFirstTrackMatch +=
                        new EventHandler<PuidQueryArgs>(this.puidQuery_OnFirstTrackMatch);
                    if (currTrack != null)
                    {
                        query.GetFirstMatchingTrack(
                            currTrack.Location, saved.Track.Puid, saved,
                            generateDatabaseKey(currTrack));
                    }
                });
                puidThread.Start();

                // Returning here keeps a stored track from being fingerprinted again.
                return;
            }

            logger.Debug("Generating PUID");
            // visitMusicBrainzPageToolStripMenuItem_Click compares the label against this
            // placeholder text and opens nothing while it is shown.
            this.SetLabelText(this.lblPUID, this.GetString("GeneratePUID"));

            // The result arrives later through GenpuidManager_OnGenerate, not as a return value.
            var newthread = new Thread(
                () =>
                {
                    if (currTrack != null)
                    {
                        GenpuidManager.Start(
                            currTrack.Location, generateDatabaseKey(currTrack));
                    }
                });
            newthread.Start();
        }

        /// <summary>
        /// Joins the track ID, database ID and duration with hyphens; for example 12, 3456 and 245
        /// give "12-3456-245". The string is both the database key and the test for whether a
        /// result still belongs to the playing track. The track must not be null.
        /// </summary>
        private static string generateDatabaseKey(IITFileOrCDTrack currTrack)
        {
            return string.Format("{0}-{1}-{2}",
                currTrack.trackID,
                currTrack.TrackDatabaseID,
                currTrack.Duration);
        }

        /// <summary>
        /// Handles the OnQuitting iTunes event
        /// </summary>
        private void iTunesEvents_OnQuittingEvent()
        {
            // Runs the same cleanup as closing, but the window itself stays open.
            logger.Info("iTunes closing");
            this.frmMain_FormClosing(null, null);
        }

        /// <summary>
        /// Event handler for GenpuidHandler's OnGenerated event
        /// </summary>
        private void GenpuidManager_OnGenerate(
            object sender, GenpuidEventArgs e)
        {
            // A non-empty Status means generation failed. The PUID label is cleared, a network
            // error is shown, and the player may move on to the next track.
            if (!string.IsNullOrEmpty(e.Status))
            {
                logger.Error("Empty PUID?");
                logger.Error(e.Genpuid);

                this.SetLabelText(this.lblPUID, string.Empty);
                this.writeMessage(false, this.GetString("NetError"));
                this.CheckAutoChange();

                return;
            }

            // The result is stored even if the track is no longer playing, so its next play can
            // skip generation. An ArgumentException from Add is treated as the key already being
            // there.
            if (!this.database.ContainsKey(e.TrackID))
            {
                try
                {
                    this.database.Add(e.TrackID, e.Genpuid);
                }
                catch (ArgumentException)
                {
                    // already in DB
                }
            }

            // Another blocking read. It yields null only once iTunes can no longer be reached.
            var currTrack = this.GetCurrTrack();
            // Only the track still playing goes on to the database query, and none once the player
            // has gone.
            if (currTrack == null || !e.TrackID.Equals(generateDatabaseKey(currTrack)))
            {
                return;
            }

            this.SetLabelText(this.lblPUID, e.Puid);
            logger.Debug("Accessing MusicBrainz database");
            this.SetLabelText(this.lblBrainz, this.GetString("AccessMBrainz"));

            // The query runs on whichever thread raised OnGenerate; no new thread is started.
            var query = new PuidQuery();
            query.OnFirstTrackMatch +=
                new EventHandler<PuidQueryArgs>(this.puidQuery_OnFirstTrackMatch);
            // Because of the check above, the key passed here equals e.TrackID.
            query.GetFirstMatchingTrack(e.Location, e.Puid, e.Genpuid, generateDatabaseKey(currTrack));
        }

        /// <summary>
        /// Handles form resize
        /// </summary>
        private void frmMain_Resize(object sender, EventArgs e)
        {
            // Minimising hides the window, which leaves only the tray icon.
            if (WindowState == FormWindowState.Minimized)
            {
                Hide();
            }
        }

        /// <summary>
        /// Handles form close events like clearing memory, unregistering events, etc.
        /// </summary>
        public void frmMain_FormClosing(object sender,
            FormClosingEventArgs e)
        {
            // Options and the database are saved before the COM objects are released.
            this.saveOptions();
            this.database.Serialize();

            try
            {
                // The closing path can run twice: an explicit call followed by the FormClosing
                // event. On the second pass the fields are already null, and
                // ReleaseComObject(null) throws ArgumentNullException, which is caught as an
                // ArgumentException.
                Marshal.ReleaseComObject(this.iTunesClient);
            }
            catch (NullReferenceException)
            {
            }
            catch (ArgumentException)
            {
            }

            try
            {
                Marshal.ReleaseComObject(this.iTunesEvents);
            }
            catch (NullReferenceException)
            {
            }
            catch (ArgumentException)
            {
            }

            // Setting the fields to null makes a repeated release fall into the catches above.
            this.iTunesClient = null;
            this.iTunesEvents = null;

            this.GenpuidManager.Destroy();

            // Disposing the NotifyIcon removes the tray icon.
            this.notify.Dispose();

            System.GC.Collect();

            logger.Info("Normal program termination");
        }

        /// <summary>
        /// Handles tmrNoEvent tick event
        /// </summary>
        private void tmrNoEvent_Tick(object sender, EventArgs e)
        {
            // Runs on every tick, and the designer sets the interval to 1000 ms. Nothing happens
            // once ZendatraReg.IsRegistered() returns true.
            if (!ZendatraReg.IsRegistered())
            {
                var span = DateTime.Now - this.startTime;
                // The shutdown happens only once, after at least 300 seconds since startTime.
                if (!this.alreadyPrompted && span.TotalSeconds >= 300)
                {
                    this.alreadyPrompted = true;
                    // Cleanup and saving happen before the message box blocks.
                    this.frmMain_FormClosing(null, null);
                    MessageBox.Show(this.GetString("RegisterText"),
                        "iBrainer", MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);

                    // Set after saveOptions has already saved. The FormClosing that Close() raises
                    // calls saveOptions again, and that call saves this flag.
                    Settings.Default.TrialAvailable = false;

                    Close();
                }
            }
        }

        /// <summary>
        /// Handles 'About' menu strip item click event
        /// </summary>
        private void aboutToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            // Shown modally, so the menu waits until the box is closed.
            var about = new frmAbout();
            about.ShowDialog();
        }

        /// <summary>
        /// Handles 'Generate PUID' menu strip item click event
        /// </summary>
        private void generatePUIDToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            var currTrack = GetCurrTrack();

            this.writeMessage(false, string.Empty);
            this.clearBrainzValues(true);

            if (string.IsNullOrEmpty(currTrack.Location) || currTrack.Kind != ITTrackKind.ITTrackKindFile)
            {
                logger.Warn(string.Format("{0}: invalid track", currTrack.Location));
                return;
            }

            // Removing the stored entry makes the new result replace it when OnGenerate adds it.
            if (this.database.ContainsKey(generateDatabaseKey(currTrack)))
            {
                this.database.Remove(generateDatabaseKey(currTrack));
            }

            logger.Debug("Generating PUID");
            this.SetLabelText(this.lblPUID, this.GetString("GeneratePUID"));

            // As in onPlay, the result comes back through GenpuidManager_OnGenerate.
            var puidThread = new Thread(
                () =>
                {
                    if (currTrack != null)
                    {
                        GenpuidManager.Start(
                            currTrack.Location, generateDatabaseKey(currTrack));
                    }
                });
            puidThread.Start();
        }

        /// <summary>
        /// Handles 'Sync' menu strip item click event
        /// </summary>
        private void syncToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            var currTrack = GetCurrTrack();
            // lastTrackID comes from the last CheckValues call. When the track has changed since
            // then, nothing is written.
            if (!generateDatabaseKey(currTrack).Equals(this.lastTrackID))
            {
                logger.Debug(string.Format("ID Mismatch: {0} vs {1}", this.lastTrackID, generateDatabaseKey(currTrack)));
                return;
            }

            logger.Debug("Sync started");

            // Each pass fixes one field and then starts over, reading every value back from
            // iTunes. The loop ends only when every non-empty proposal equals the track's value.
            bool synced = false;
            while (!synced)
            {
                // The labels show each "&" doubled, so that the label shows a literal ampersand
                // instead of a mnemonic. Replacing "&&" with "&" turns "Simon && Garfunkel" back
                // into "Simon & Garfunkel" before it is compared or written.
                if (!string.IsNullOrEmpty(this.lblNameBrainz.Text) &&
                    String.Compare(currTrack.Name,
                    this.lblNameBrainz.Text.Replace("&&", "&"), false) != 0)
                {
                    logger.Debug("Fixing track name:");
                    logger.Debug(string.Format("[OLD] {0}", currTrack.Name ?? "null"));
                    currTrack.Name = this.lblNameBrainz.Text.Replace("&&", "&");
                    logger.Debug(string.Format("[NEW] {0}", currTrack.Name ?? "null"));
                    continue;
                }

                if (!string.IsNullOrEmpty(this.lblArtistBrainz.Text) &&
                    String.Compare(currTrack.Artist,
                    this.lblArtistBrainz.Text.Replace("&&", "&"), false) != 0)
                {
                    logger.Debug("Fixing artist:");
                    logger.Debug(string.Format("[OLD] {0}", currTrack.Artist ?? "null"));
                    // The artist proposal also sets AlbumArtist.
                    currTrack.Artist = this.lblArtistBrainz.Text.Replace(
                        "&&", "&");
                    currTrack.AlbumArtist = this.lblArtistBrainz.Text.Replace(
                        "&&", "&");
                    logger.Debug(string.Format("[NEW] {0}", currTrack.Artist ?? "null"));
                    continue;
                }

                if (!string.IsNullOrEmpty(this.lblAlbumBrainz.Text) &&
                    String.Compare(currTrack.Album,
                    this.lblAlbumBrainz.Text.Replace("&&", "&"), false) != 0)
                {
                    logger.Debug("Fixing album:");
                    logger.Debug(string.Format("[OLD] {0}", currTrack.Album ?? "null"));
                    currTrack.Album = this.lblAlbumBrainz.Text.Replace("&&", "&");
                    logger.Debug(string.Format("[NEW] {0}", currTrack.Album ?? "null"));
                    continue;
                }

                if (!string.IsNullOrEmpty(this.lblGenreBrainz.Text) &&
                    String.Compare(currTrack.Genre,
                    this.lblGenreBrainz.Text.Replace("&&", "&"), false) != 0)
                {
                    logger.Debug("Fixing genre:");
                    logger.Debug(string.Format("[OLD] {0}", currTrack.Genre ?? "null"));
                    currTrack.Genre = this.lblGenreBrainz.Text.Replace(
                        "&&", "&");
                    logger.Debug(string.Format("[NEW] {0}", currTrack.Genre ?? "null"));
                    continue;
                }

                try
                {
                    // A year label that cannot be parsed throws; the exception is caught and the
                    // year is skipped.
                    if (!string.IsNullOrEmpty(this.lblYearBrainz.Text) &&
                        currTrack.Year != Int32.Parse(this.lblYearBrainz.Text))
                    {
                        logger.Debug("Fixing year:");
                        logger.Debug(string.Format("[OLD] {0}", currTrack.Year));
                        currTrack.Year = Int32.Parse(this.lblYearBrainz.Text);
                        logger.Debug(string.Format("[NEW] {0}", currTrack.Year));
                        continue;
                    }
                }
                catch (Exception)
                {
                    // meh :|
                }

                // The number is reset once it is written, so a later pass and a later sync see -1.
                if (this.trackNumber > 0 &&
                    currTrack.TrackNumber != this.trackNumber)
                {
                    logger.Debug("Fixing track#:");
                    logger.Debug(string.Format("[OLD] {0}", currTrack.TrackNumber));
                    currTrack.TrackNumber = this.trackNumber;
                    this.trackNumber = -1;
                    logger.Debug(string.Format("[NEW] {0}", currTrack.TrackNumber));
                    continue;
                }

                synced = true;
            }

            // false keeps the status message on screen while the proposal labels are cleared.
            this.clearBrainzValues(false);

            logger.Debug("Sync finished");

            // If music is playing, the track is checked again with its new tags, which starts a
            // new onPlay round.
            if (this.iTunesClient.PlayerState == ITPlayerState.ITPlayerStatePlaying)
            {
                logger.Info("Rechecking song");
                Thread.Sleep(125);
                this.invokeOnPlay(this.iTunesClient.CurrentTrack);
            }
        }

        /// <summary>
        /// Handles 'Auto-sync' menu strip item click event
        /// </summary>
        private void autosyncToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // "Change track after sync" is enabled only while auto-sync is checked, and is
            // unchecked when auto-sync is turned off.
            changeTrackAfterSyncToolStripMenuItem.Enabled =
                autosyncToolStripMenuItem.Checked;
            if (!changeTrackAfterSyncToolStripMenuItem.Enabled)
            {
                changeTrackAfterSyncToolStripMenuItem.Checked = false;
            }
        }

        /// <summary>
        /// Handles 'Visit MusicBrainz page' menu strip item click event
        /// </summary>
        private void visitMusicBrainzPageToolStripMenuItem_Click(
            object sender, EventArgs e)
        {
            // Nothing opens while the PUID label still shows the "generating" text.
            if (String.Compare(this.lblPUID.Text,
                this.GetString("GeneratePUID")) == 0)
            {
                return;
            }

            // The PUID is appended to the query string, and Process.Start opens the address with
            // the system's default handler.
            Process.Start(
                @"http://musicbrainz.org/show/puid/?puid=" + this.lblPUID.Text);
        }

        /// <summary>
        /// Handles 'Exit' menu strip item click event
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close() raises FormClosing, which runs this cleanup a second time; the catches
            // around ReleaseComObject allow for that.
            this.frmMain_FormClosing(null, null);
            Close();
            Application.Exit();
        }

        /// <summary>
        /// Handles 'NotifyIcon's MouseDoubleClick' event
        /// </summary>
        private void notify_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Show();
            Activate();

            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Handles 'NotifyIcon's balloon tip clicked' event
        /// </summary>
        private void notify_BalloonTipClicked(object sender, EventArgs e)
        {
            // With auto-sync on, CheckValues has already synced, so clicking the balloon does
            // nothing.
            if (this.autosyncToolStripMenuItem.Checked)
            {
                return;
            }

            this.syncToolStripMenuItem_Click(null, null);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Clears the Brainz TextBoxes
        /// </summary>
        private void clearBrainzValues(bool message)
        {
            if (this.InvokeRequired)
            {
                // Invalidate and DoEvents below touch the window, so they run on its thread.
                this.Invoke(new EventHandler((e, v) => this.clearBrainzValues(message)));
                return;
            }

            // writeMessage(false, null) hides the status line, because an empty message makes the
            // label invisible.
            if (message)
            {
                writeMessage(false, null);
            }

            // Invoke from the window's own thread runs the delegate straight away, so the labels
            // are empty when this method returns.
            this.Invoke(new EventHandler(
                (e, v) =>
                {
                    this.lblAlbumBrainz.Text = string.Empty;
                    this.lblArtistBrainz.Text = string.Empty;
                    this.lblNameBrainz.Text = string.Empty;
                    this.lblYearBrainz.Text = string.Empty;
                    this.lblGenreBrainz.Text = string.Empty;
                    this.lblBrainz.Text = string.Empty;
                }
                ));

            Invalidate();
            Application.DoEvents();
        }

        /// <summary>
        /// Invokes onPlay event
        /// </summary>
        private void invokeOnPlay(object iTrack)
        {
            // Any player event thread is redirected to the window's thread, so the Invoke calls
            // inside onPlay then run inline.
            if (this.InvokeRequired)
            {
                // Invalidate and DoEvents below touch the window, so they run on its thread.
                this.Invoke(new EventHandler((e, v) => this.invokeOnPlay(iTrack)));
                return;
            }

            this.Invoke(new EventHandler(
                (e, v) =>
                    {
                        this.onPlay(iTrack);
                    }
                ));

            Invalidate();
            Application.DoEvents();
        }

        private void setArtworkImage(IITFileOrCDTrack track)
        {
            // A null track leaves the previous artwork on screen.
            if (track == null)
            {
                return;
            }

            // The first non-null artwork is used. If every entry is null, the old image stays.
            if (track.Artwork.Count > 0)
            {
                foreach (IITArtwork art in track.Artwork)
                {
                    if (art != null)
                    {
                        setResizedArtwork(art);
                        break;
                    }
                }
            }
            else
            {
                // With no artwork, the embedded placeholder is shown without padding.
                artwork.Image = new System.Drawing.Bitmap(
                    this.GetType().Assembly.
                    GetManifestResourceStream("iBrainer.EmbResources.na.png"));
                artwork.Padding = new Padding(0);
            }
        }

        /// <summary>
        /// Sets artwork and resizes image is needed
        /// </summary>
        private void setResizedArtwork(IITArtwork art)
        {
            // The artwork goes to a fixed file next to the executable. The thumbnail is built from
            // that file, and the file is deleted afterwards.
            string tmpArtworkFile = Path.Combine(
                Path.GetDirectoryName(
                Assembly.GetEntryAssembly().Location), "artwork.jpg");
            art.SaveArtworkToFile(tmpArtworkFile);
            Image thumb = this.thumbnailer.createThumbnail(tmpArtworkFile);
            if (File.Exists(tmpArtworkFile))
            {
                File.Delete(tmpArtworkFile);
            }

            this.artwork.Image = thumb;

            // Centres the thumbnail in a 128-pixel box. For example, a 100×80 thumbnail gets
            // padding of 14 across and 24 down; integer division rounds odd remainders down.
            var paddingX = (128 - thumb.Width) / 2;
            var paddingY = (128 - thumb.Height) / 2;
            this.artwork.Padding = new Padding(
                paddingX, paddingY, paddingX, paddingY);
        }

        /// <summary>
        /// Updates actual track tag values
        /// </summary>
        private void updateActualTrackValues(IITFileOrCDTrack track)
        {
            // Every "&" is doubled so the label shows it literally. CheckValues compares
            // candidates against these escaped texts.
            this.Invoke(new EventHandler(
                (e, v) =>
                {
                    if (track == null)
                    {
                        return;
                    }

                    this.lblName.Text = track.Name != null ? track.Name.Replace(
                    "&", "&&") : string.Empty;
                    this.lblArtist.Text = track.Artist != null ? track.Artist.Replace(
                        "&", "&&") : string.Empty;
                    this.lblAlbum.Text = track.Album != null ? track.Album.Replace(
                        "&", "&&") : string.Empty;
                    this.lblGenre.Text = track.Genre != null ? track.Genre.Replace(
                        "&", "&&")
                        : string.Empty;
                    // A year of 0 or less leaves the label empty. The Int32.Parse call in
                    // CheckValues then throws, so no year is proposed.
                    this.lblYear.Text = track.Year > 0 ? track.Year.ToString()
                        : string.Empty;
                }
                ));
            Invalidate();
            Application.DoEvents();
        }

        /// <summary>
        /// Sets colors, images and text for the message displayed at the
        /// start of form's height
        /// </summary>
        private void writeMessage(bool success, string message)
        {
            if (this.InvokeRequired)
            {
                // Invalidate and DoEvents below touch the window, so they run on its thread.
                this.Invoke(new EventHandler((e, v) => this.writeMessage(success, message)));
                return;
            }

            // The earlier status image is released before a new one replaces it.
            if (this.lblResult.Image != null)
            {
                this.lblResult.Image.Dispose();
            }

            // Success shows the green yay image; anything else shows the red nay image.
            if (success)
            {
                this.lblResult.Image = new System.Drawing.Bitmap(
                        this.GetType().Assembly.GetManifestResourceStream(
                        "iBrainer.EmbResources.yay.png"));
                this.lblResult.ForeColor = Color.DarkGreen;
            }
            else
            {
                this.lblResult.Image = new System.Drawing.Bitmap(
                        this.GetType().Assembly.GetManifestResourceStream(
                        "iBrainer.EmbResources.nay.png"));
                this.lblResult.ForeColor = Color.DarkRed;
            }

            this.Invoke(new EventHandler(
                (e, v) =>
                    {
                        // A null or empty message hides the whole status line.
                        this.lblResult.Visible = !string.IsNullOrEmpty(message);
                        this.lblResult.Text = "        " + message;
                    }
            ));
            Invalidate();
            Application.DoEvents();
        }

        /// <summary>
        /// Sets text for the given label
        /// </summary>
        private void SetLabelText(Control label, string text)
        {
            // Any failure is swallowed, and the label keeps its old text.
            try
            {
                if (this.InvokeRequired)
                {
                    // Invalidate and DoEvents below touch the window, so they run on its thread.
                    this.Invoke(new EventHandler((e, v) => this.SetLabelText(label, text)));
                    return;
                }

                this.Invoke(new EventHandler(
                    (e, v) => label.Text = text));

                Invalidate();
                Application.DoEvents();
            }
            catch (Exception)
            {
                // meh :|
            }
        }

        /// <summary>
        /// Compares actual tags of the track with the ones we got fromthe
        /// GenpuidManager/MusicBrainz and alerts the user if there are any
        /// differences (also synchronizes the tags if the user wants so)
        /// </summary>
        private void CheckValues(string location, Genpuid genpuid,
            string trackName, string artistName, string albumName,
            string genreName, int year, string trackID)
        {
            // Another read that may block until a track is available.
            var currTrack = GetCurrTrack();
            // No track is left to compare once the player has gone.
            if (currTrack == null)
            {
                return;
            }

            // Because the proposals are cleared here, the first half of each test below always
            // finds an empty proposal label. A field is therefore proposed only when its new value
            // is non-empty and differs.
            this.clearBrainzValues(true);

            // Recorded before any comparison, so Sync accepts only this track.
            this.lastTrackID = generateDatabaseKey(currTrack);

            bool needSync = false;

            // User has either changed the track
            if (string.Compare(location, currTrack.Location, false) != 0 ||
                !trackID.Equals(this.lastTrackID))
            {
                this.writeMessage(false, this.GetString("SongChange"));
                this.invokeOnPlay(currTrack);

                logger.Debug(string.Format("Locations don't match: {0} vs {1}", location, currTrack.Location));

                return;
            }

            // or no match whatsoever was found
            if (string.IsNullOrEmpty(trackName) &&
                string.IsNullOrEmpty(artistName))
            {
                this.writeMessage(false, this.GetString("NoMatch"));
                logger.Info("Track not found :(");

                this.CheckAutoChange();
                this.lastGenpuid = null;

                return;
            }

            // at this point we've got something that can be checked

            this.lastGenpuid = genpuid;

            if (this.syncTrack())
            {
                // The comparison is case-sensitive against the escaped label text. "Tom & Jerry"
                // matches "Tom && Jerry", but "hello" against "Hello" is proposed.
                if ((string.IsNullOrEmpty(this.lblName.Text) &&
                    !string.IsNullOrEmpty(this.lblNameBrainz.Text)) ||
                     (!string.IsNullOrEmpty(trackName) &&
                     String.Compare(this.lblName.Text,
                     trackName.Replace("&", "&&"), false) != 0))
                {
                    this.SetLabelText(this.lblNameBrainz,
                        trackName.Replace("&", "&&"));
                    logger.Debug(
                        "Field needs synchronization: track name");
                    needSync = true;
                }
                else
                {
                    this.SetLabelText(this.lblNameBrainz, string.Empty);
                }
            }

            if (this.syncArtist())
            {
                if ((string.IsNullOrEmpty(this.lblArtist.Text) &&
                    !string.IsNullOrEmpty(this.lblArtistBrainz.Text)) ||
                     (!string.IsNullOrEmpty(artistName) &&
                     String.Compare(this.lblArtist.Text,
                     artistName.Replace("&", "&&"), false) != 0))
                {
                    this.SetLabelText(this.lblArtistBrainz,
                        artistName.Replace("&", "&&"));
                    logger.Debug(
                        "Field needs synchronization: artist");
                    needSync = true;
                }
                else
                {
                    this.SetLabelText(this.lblArtistBrainz, string.Empty);
                }
            }

            if (this.syncAlbum())
            {
                if ((string.IsNullOrEmpty(this.lblAlbum.Text) &&
                    !string.IsNullOrEmpty(this.lblAlbumBrainz.Text)) ||
                     (!string.IsNullOrEmpty(albumName) &&
                     String.Compare(this.lblAlbum.Text,
                     albumName.Replace("&", "&&"), false) != 0))
                {
                    this.SetLabelText(this.lblAlbumBrainz,
                        albumName.Replace("&", "&&"));
                    logger.Debug(
                        "Field needs synchronization: album");
                    needSync = true;
                }
                else
                {
                    this.SetLabelText(this.lblAlbumBrainz, string.Empty);
                }
            }

            // A genre is compared only when a non-empty one came back. Otherwise lblGenreBrainz
            // stays empty from the clearing above.
            if (this.syncGenre())
            {
                if ((string.IsNullOrEmpty(this.lblGenre.Text) &&
                    !string.IsNullOrEmpty(this.lblGenreBrainz.Text)) ||
                    (!string.IsNullOrEmpty(genreName)))
                {
                    if (String.Compare(this.lblGenre.Text,
                    genreName.Replace("&", "&&"), false) != 0)
                    {
                        this.SetLabelText(this.lblGenreBrainz,
                            genreName.Replace("&", "&&"));
                        logger.Debug(
                            "Field needs synchronization: genre");
                        needSync = true;
                    }
                    else
                    {
                        this.SetLabelText(this.lblGenreBrainz, string.Empty);
                    }
                }
            }

            if (this.syncYear())
            {
                try
                {
                    // Throws when the track has no year, and the catch then skips the year
                    // entirely.
                    Int32.Parse(this.lblYear.Text);

                    // A year of -1, meaning none was found, is never proposed.
                    if (year > 0)
                    {
                        if (year != Int32.Parse(this.lblYear.Text))
                        {
                            this.SetLabelText(
                                this.lblYearBrainz, year.ToString());
                            logger.Debug(
                                "Field needs synchronization: year");
                            needSync = true;
                        }
                        else
                        {
                            this.SetLabelText(this.lblYearBrainz, string.Empty);
                        }
                    }
                }
                catch (Exception)
                {
                    // meh :|
                }
            }

            if (needSync)
            {
                this.writeMessage(false,
                    this.StringManager.GetString("NeedSyncGUI", this.CultureInfo));

                // With auto-sync on, the values are written at once and a 2500 ms balloon reports
                // it. Otherwise the balloon asks the user, and clicking it runs the sync.
                if (this.autosyncToolStripMenuItem.Checked)
                {
                    this.syncToolStripMenuItem_Click(null, null);
                    logger.Debug("Auto-synced");
                    this.Invoke(new EventHandler(
                        (e, v) =>
                        {
                            this.notify.ShowBalloonTip(2500,
                                 this.StringManager.GetString("Title", this.CultureInfo),
                                 this.StringManager.GetString("AutoSync", this.CultureInfo),
                                 ToolTipIcon.Info);
                        }
                        ));
                }
                else
                {
                    this.Invoke(new EventHandler(
                        (e, v) =>
                        {
                            this.notify.ShowBalloonTip(2500,
                                 this.StringManager.GetString("Title", this.CultureInfo),
                                 this.StringManager.GetString("NeedSync", this.CultureInfo),
                                 ToolTipIcon.Info);
                        }
                        ));
                }
            }
            else
            {
                // No field differs, so the track is reported as a full match and may be skipped.
                this.writeMessage(true, this.GetString("FullMatch"));
                logger.Info("100% Match");
                this.CheckAutoChange();
            }
        }

        /// <summary>
        /// Trying to keep in sync with iTunes not being sure
        /// if the player is still open
        /// </summary>
        private IITFileOrCDTrack GetCurrTrack()
        {
            // Returns null only after a non-COM exception, once the program has been told to exit.
            var ok = false;
            IITFileOrCDTrack currTrack = null;
            do
            {
                try
                {
                    // A COMException only retries the read. While there is no current file or CD
                    // track it waits and reads again until there is one, so the caller blocks
                    // meanwhile.
                    currTrack = iTunesClient.CurrentTrack as IITFileOrCDTrack;
                    ok = currTrack != null;
                    if (!ok)
                    {
                        Thread.Sleep(100);
                    }
                }
                catch (COMException)
                {
                }
                catch (Exception)
                {
                    // iTunes closed: exit is requested and no track is returned
                    Application.Exit();
                    ok = true;
                }
            } while (!ok);

            return currTrack;
        }

        /// <summary>
        /// Checks if track should automatically change
        /// </summary>
        private void CheckAutoChange()
        {
            // Only acts when "Change track after sync" is checked.
            if (this.changeTrackAfterSyncToolStripMenuItem.Checked)
            {
                var now = DateTime.Now;
                // At most one NextTrack per second. A second call 0.4 s after the first is
                // ignored, and lastAutochange moves only when a skip happens.
                if ((now - this.lastAutochange).TotalSeconds > 1)
                {
                    logger.Info("Auto-changing track");
                    this.iTunesClient.NextTrack();
                    this.lastAutochange = now;
                }
                else
                {
                    // Race-condition, quit here
                    logger.Warn("Thread race; ignoring autochange");
                }
            }
        }

        /// <summary>
        /// Determines if track should be synced
        /// </summary>
        private bool syncTrack()
        {
            // CheckValues uses these five flags to choose which fields to compare; an unchecked
            // field keeps an empty proposal label.
            return this.trackToolStripMenuItem.Checked;
        }

        /// <summary>
        /// Determines if artist should be synced
        /// </summary>
        private bool syncArtist()
        {
            return this.artistToolStripMenuItem.Checked;
        }

        /// <summary>
        /// Determines if album title should be synced
        /// </summary>
        private bool syncAlbum()
        {
            return this.albumToolStripMenuItem.Checked;
        }

        /// <summary>
        /// Determines if genre should be synced
        /// </summary>
        private bool syncGenre()
        {
            return this.genreToolStripMenuItem.Checked;
        }

        /// <summary>
        /// Determines if year should be synced
        /// </summary>
        private bool syncYear()
        {
            return this.yearToolStripMenuItem.Checked;
        }

        /// <summary>
        /// Saves the options upon app closing
        /// </summary>
        private void saveOptions()
        {
            Settings.Default.AutoSync = this.autosyncToolStripMenuItem.Checked;
            Settings.Default.ChangeTrack = this.changeTrackAfterSyncToolStripMenuItem.Checked;
            Settings.Default.SyncAlbum = this.albumToolStripMenuItem.Checked;
            Settings.Default.SyncArtist = this.artistToolStripMenuItem.Checked;
            Settings.Default.SyncGenre = this.genreToolStripMenuItem.Checked;
            Settings.Default.SyncTrack = this.trackToolStripMenuItem.Checked;
            Settings.Default.SyncYear = this.yearToolStripMenuItem.Checked;

            // Writes the check states to the user settings store.
            Settings.Default.Save();
        }

        /// <summary>
        /// Loads the options upon app starting
        /// </summary>
        private void loadOptions()
        {
            this.autosyncToolStripMenuItem.Checked = Settings.Default.AutoSync;
            this.changeTrackAfterSyncToolStripMenuItem.Checked = Settings.Default.ChangeTrack;
            this.albumToolStripMenuItem.Checked = Settings.Default.SyncAlbum;
            this.artistToolStripMenuItem.Checked = Settings.Default.SyncArtist;
            this.genreToolStripMenuItem.Checked = Settings.Default.SyncGenre;
            this.trackToolStripMenuItem.Checked = Settings.Default.SyncTrack;
            this.yearToolStripMenuItem.Checked = Settings.Default.SyncYear;

            // This only enables the item; it never disables it.
            if (this.autosyncToolStripMenuItem.Checked)
            {
                this.changeTrackAfterSyncToolStripMenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// Simplifies GetString operation
        /// </summary>
        private string GetString(string key)
        {
            // A missing or empty resource string throws ArgumentNullException. None of the callers
            // catch it, so the exception surfaces in the calling handler.
            var localized = this.StringManager.GetString(key, this.CultureInfo);

            // Should never ever get null
            if (string.IsNullOrEmpty(localized))
            {
                throw new ArgumentNullException("key");
            }

            return localized;
        }

        #endregion
    }
}
