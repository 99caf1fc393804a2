// Stand-in for the iTunes player (a host program that can't be had here) and its COM type library.
// It plays the tracks of a library file named by ITUNES_LIBRARY (default Library.xml in the working
// folder): <library><track name="" artist="" albumArtist="" album="" genre="" year="" trackNumber=""
// duration="" location="" artwork="" /></library>, paths relative to that file. Every
// iTunesAppClass shares one player, which plays track 1 at start; tag setters save the file at
// once. Lines "play N" and "quit" on standard input raise the play and quitting events. As COM does
// for an STA program, every event is posted to the SynchronizationContext that was current when its
// handler was added, that is to the message loop of the thread that added it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace iTunesLib
{
    public enum ITPlayerState { ITPlayerStateStopped, ITPlayerStatePlaying }

    public enum ITTrackKind { ITTrackKindUnknown, ITTrackKindFile }

    public delegate void _IiTunesEvents_OnPlayerPlayEventEventHandler(object iTrack);

    public delegate void _IiTunesEvents_OnQuittingEventEventHandler();

    public interface IITArtwork
    {
        void SaveArtworkToFile(string filePath);
    }

    public interface IITArtworkCollection : IEnumerable
    {
        int Count { get; }
    }

    public interface IITTrack
    {
        string Name { get; set; }
        string Artist { get; set; }
        string Album { get; set; }
        string Genre { get; set; }
        int Year { get; set; }
        int TrackNumber { get; set; }
        ITTrackKind Kind { get; }
        int trackID { get; }
        int TrackDatabaseID { get; }
        int Duration { get; }
        IITArtworkCollection Artwork { get; }
    }

    public interface IITFileOrCDTrack : IITTrack
    {
        string AlbumArtist { get; set; }
        string Location { get; }
    }

    public interface iTunesApp
    {
        IITTrack CurrentTrack { get; }
        ITPlayerState PlayerState { get; }
        void NextTrack();
        event _IiTunesEvents_OnPlayerPlayEventEventHandler OnPlayerPlayEvent;
        event _IiTunesEvents_OnQuittingEventEventHandler OnQuittingEvent;
    }

    public class iTunesAppClass : iTunesApp
    {
        private static Player shared;
        private readonly Player player;

        static iTunesAppClass()
        {
            new Thread(ReadCommands) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Joins the player of the library file named now; another file starts a new player.
        /// </summary>
        public iTunesAppClass()
        {
            string path = Path.GetFullPath(Environment.GetEnvironmentVariable("ITUNES_LIBRARY") ?? "Library.xml");
            lock (typeof(iTunesAppClass))
            {
                if (shared == null || shared.Path != path)
                {
                    shared = new Player(path);
                }
                player = shared;
            }
        }

        public IITTrack CurrentTrack
        {
            get { return player.Tracks[player.Current]; }
        }

        public ITPlayerState PlayerState
        {
            get { return ITPlayerState.ITPlayerStatePlaying; }
        }

        public void NextTrack()
        {
            player.Play((player.Current + 1) % player.Tracks.Count);
        }

        public event _IiTunesEvents_OnPlayerPlayEventEventHandler OnPlayerPlayEvent
        {
            add { player.OnPlay += value; player.Context = SynchronizationContext.Current ?? new SynchronizationContext(); }
            remove { player.OnPlay -= value; }
        }

        public event _IiTunesEvents_OnQuittingEventEventHandler OnQuittingEvent
        {
            add { player.OnQuit += value; player.Context = SynchronizationContext.Current ?? new SynchronizationContext(); }
            remove { player.OnQuit -= value; }
        }

        private static void ReadCommands()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ');
                if (shared == null)
                {
                    continue;
                }
                if (words[0] == "play" && words.Length == 2)
                {
                    shared.Play(int.Parse(words[1]) - 1);
                }
                else if (words[0] == "quit")
                {
                    Player player = shared;
                    player.Raise(() => { if (player.OnQuit != null) player.OnQuit(); });
                }
            }
        }
    }

    internal class Player
    {
        internal readonly string Path;
        internal readonly XDocument Document;
        internal readonly List<Track> Tracks;
        internal int Current;
        internal _IiTunesEvents_OnPlayerPlayEventEventHandler OnPlay;
        internal _IiTunesEvents_OnQuittingEventEventHandler OnQuit;
        internal SynchronizationContext Context = new SynchronizationContext();

        internal Player(string path)
        {
            Path = path;
            Document = XDocument.Load(path);
            Tracks = Document.Root.Elements("track").Select((e, i) => new Track(this, e, i + 1)).ToList();
        }

        /// <summary>
        /// Plays the track at the index and raises the play event.
        /// </summary>
        internal void Play(int index)
        {
            Current = index;
            Track track = Tracks[index];
            Raise(() => { if (OnPlay != null) OnPlay(track); });
        }

        /// <summary>
        /// Posts an event to the handlers' thread, where its message loop delivers it later.
        /// </summary>
        internal void Raise(Action raise)
        {
            Context.Post(state => raise(), null);
        }

        internal string FullPath(string path)
        {
            return string.IsNullOrEmpty(path) ? path : System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Path), path);
        }

        internal void Save()
        {
            lock (Document)
            {
                Document.Save(Path);
            }
        }
    }

    internal class Track : IITFileOrCDTrack, IITArtworkCollection, IITArtwork
    {
        private readonly Player player;
        private readonly XElement element;
        private readonly int id;

        internal Track(Player player, XElement element, int id)
        {
            this.player = player;
            this.element = element;
            this.id = id;
        }

        private string Get(string name)
        {
            return (string)element.Attribute(name);
        }

        private void Set(string name, object value)
        {
            element.SetAttributeValue(name, value);
            player.Save();
        }

        public string Name { get { return Get("name"); } set { Set("name", value); } }
        public string Artist { get { return Get("artist"); } set { Set("artist", value); } }
        public string AlbumArtist { get { return Get("albumArtist"); } set { Set("albumArtist", value); } }
        public string Album { get { return Get("album"); } set { Set("album", value); } }
        public string Genre { get { return Get("genre"); } set { Set("genre", value); } }
        public int Year { get { return (int?)element.Attribute("year") ?? 0; } set { Set("year", value); } }
        public int TrackNumber { get { return (int?)element.Attribute("trackNumber") ?? 0; } set { Set("trackNumber", value); } }
        public int Duration { get { return (int?)element.Attribute("duration") ?? 0; } }
        public string Location { get { return player.FullPath(Get("location")); } }
        public ITTrackKind Kind { get { return ITTrackKind.ITTrackKindFile; } }
        public int trackID { get { return id; } }
        public int TrackDatabaseID { get { return id; } }

        /// <summary>
        /// A track holds at most one artwork, the image its artwork attribute names.
        /// </summary>
        public IITArtworkCollection Artwork { get { return this; } }

        public int Count { get { return Get("artwork") == null ? 0 : 1; } }

        public IEnumerator GetEnumerator()
        {
            return (Count == 0 ? new IITArtwork[0] : new IITArtwork[] { this }).GetEnumerator();
        }

        public void SaveArtworkToFile(string filePath)
        {
            File.Copy(player.FullPath(Get("artwork")), filePath, true);
        }
    }
}
