// Stand-in for the MusicBrainz client library and its web service, which can't be had here (no
// package is served). Its database is the file named by MUSICBRAINZ_DATA (default MusicBrainz.xml
// in the working folder): <musicbrainz><release title="" artist="" type="Album"><track title=""
// artist="" puid="" /></release></musicbrainz>, tracks in release order. No file is an empty
// database.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace MusicBrainz
{
    public enum ReleaseType { None, Album, Single, EP, Compilation, Soundtrack, Spokenword, Interview, Audiobook, Live, Remix, Other }

    public class MusicBrainzNotFoundException : Exception
    {
    }

    public class TrackQueryParameters
    {
        public string Puid { get; set; }
    }

    public class Query<T> : IEnumerable<T>
    {
        private readonly List<T> results;

        internal Query(List<T> results)
        {
            this.results = results;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Artist
    {
        private readonly string name;

        internal Artist(string name)
        {
            this.name = name;
        }

        public string GetName()
        {
            return name;
        }

        public static explicit operator string(Artist artist)
        {
            return artist.name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class Release
    {
        internal readonly XElement Element;

        internal Release(XElement element)
        {
            Element = element;
        }

        public string GetTitle()
        {
            return (string)Element.Attribute("title");
        }

        public Artist GetArtist()
        {
            return new Artist((string)Element.Attribute("artist"));
        }

        public ReleaseType GetReleaseType()
        {
            return (ReleaseType)Enum.Parse(typeof(ReleaseType), (string)Element.Attribute("type") ?? "None", true);
        }
    }

    public class Track
    {
        private readonly string title;
        private readonly string artist;
        private readonly string puid;
        private readonly List<Release> releases;

        private Track(string title, string artist, string puid, List<Release> releases)
        {
            this.title = title;
            this.artist = artist;
            this.puid = puid;
            this.releases = releases;
        }

        /// <summary>
        /// Gives one track for each title and artist that carries the PUID, with every release that
        /// holds it.
        /// </summary>
        public static Query<Track> Query(TrackQueryParameters parameters)
        {
            string path = Environment.GetEnvironmentVariable("MUSICBRAINZ_DATA") ?? "MusicBrainz.xml";
            if (!File.Exists(path))
            {
                return new Query<Track>(new List<Track>());
            }
            var found = XDocument.Load(path).Root.Elements("release").Elements("track")
                .Where(t => string.Equals((string)t.Attribute("puid"), parameters.Puid, StringComparison.OrdinalIgnoreCase));
            var tracks = found.GroupBy(t => new { Title = (string)t.Attribute("title"), Artist = (string)t.Attribute("artist") })
                .Select(g => new Track(g.Key.Title, g.Key.Artist, parameters.Puid, g.Select(t => new Release(t.Parent)).ToList()));
            return new Query<Track>(tracks.ToList());
        }

        public string GetTitle()
        {
            return title;
        }

        public Artist GetArtist()
        {
            return new Artist(artist);
        }

        public IList<Release> GetReleases()
        {
            return releases.AsReadOnly();
        }

        /// <summary>
        /// The 1-based place of this PUID's track in the release, 0 when the release lacks it.
        /// </summary>
        public int GetTrackNumber(Release release)
        {
            var tracks = release.Element.Elements("track").ToList();
            return tracks.FindIndex(t => string.Equals((string)t.Attribute("puid"), puid, StringComparison.OrdinalIgnoreCase)) + 1;
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}", artist, title);
        }
    }
}
