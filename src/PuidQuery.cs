/*
 * Looks up a PUID in MusicBrainz and reports the first matching track through OnFirstTrackMatch,
 * or the tidied genpuid metadata when nothing matches. The tracks of the last lookup stay in
 * trackList. GetOriginalAlbum and GetAnyAlbum therefore work only between GetFirstMatchingTrack
 * and the next lookup that clears the list. Consecutive calls with the same PUID skip the web
 * query and reuse the previous event's track and Genpuid.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;

using MusicBrainz;

namespace iBrainer
{
    public class PuidQuery
    {
        public event EventHandler<PuidQueryArgs> OnFirstTrackMatch;
        List<Track> trackList = new List<Track>();
        /// <summary>
        /// The previous call's result, read only when the next PUID equals lastPuid.
        /// </summary>
        private PuidQueryArgs lastEvent;
        /// <summary>
        /// Compared case-insensitively with each new PUID.
        /// </summary>
        private string lastPuid = "";

        public void GetFirstMatchingTrack(string file, string puid, Genpuid genpuid, string trackID)
        {
            TrackQueryParameters p = new TrackQueryParameters();
            p.Puid = puid;

            PuidQueryArgs result;
            bool repeatedPuid = false;
            if (string.Compare(lastPuid, puid, true) == 0)
            {
                // A repeat reuses the stored Track and Genpuid with the new file and track ID, and
                // trackList is left as it was, so album lookups still see the earlier tracks.
                result = new PuidQueryArgs(file, lastEvent.Track, lastEvent.Genpuid, trackID);
                repeatedPuid = true;
            }
            else
            {
                ClearTracks();
                try
                {
                    Query<Track> tracks = Track.Query(p);
                    foreach (Track track in tracks)
                    {
                        trackList.Add(track);
                    }
                    // An empty result is turned into a not-found exception, so an empty list and a
                    // thrown not-found both take the fallback below.
                    if (trackList.Count > 0)
                        result = new PuidQueryArgs(file, trackList[0], genpuid, trackID);
                    else
                        throw new MusicBrainzNotFoundException();
                }
                catch (MusicBrainzNotFoundException)
                {
                    // The fallback keeps the genpuid data but lowercases and tidies it; the title
                    // is cleaned using the raw artist before the artist itself is rewritten.
                    if (genpuid.Track.Title != null)
                    {
                        genpuid.Track.Title = SanitizeTitle(genpuid.Track.Title.ToLower(),
                                                            genpuid.Track.Artist ?? string.Empty);
                    }
                    if (genpuid.Track.Artist != null)
                    {
                        genpuid.Track.Artist = SanitizeString(genpuid.Track.Artist.ToLower());
                    }
                    result = new PuidQueryArgs(file, genpuid, trackID);
                }

            }
            lastPuid = puid;
            lastEvent = result;
            if (repeatedPuid)
                Thread.Sleep(100);
            FirstMatch(result);
        }

        //Gets rid of the album artist/title on the title field of song.
        private static string SanitizeTitle(string title, string artist)
        {
            // Splits on hyphens and keeps the last piece that is not the artist; for example, "the
            // band - my song" with artist "The Band" gives "My Song". A hyphen inside the real
            // title keeps only its last part, and if every piece equals the artist the result is
            // empty.
            string[] titleArray = SanitizeString(title).Split('-');
            string finalTitle = "";
            foreach (string substr in titleArray)
            {
                if (string.Compare(substr.Trim(), artist, true) != 0)
                {
                    finalTitle = substr;
                }
            }

            return finalTitle.Trim();
        }

        public void ClearTracks()
        {
            trackList.Clear();
        }

        /// <summary>
        /// Returns the first track, in lookup order, that has an Album or Single release; any
        /// MusicBrainz error ends the search with null.
        /// </summary>
        public TrackRelease GetOriginalAlbum()
        {
            Release release;
            try
            {
                foreach (Track track in trackList)
                {
                    release = GetOriginalAlbum(track);
                    if (release != null)
                    {
                        return new TrackRelease(track, release);
                    }
                }
            }
            catch (Exception)
            {
                
            }

            return null;

        }

        public Release GetOriginalAlbum(Track track)
        {
            // Takes the first Album or Single in the order MusicBrainz returns releases, and
            // returns null when there is none.
            foreach (Release r in track.GetReleases())
            {
                if (r.GetReleaseType() == ReleaseType.Album ||
                    r.GetReleaseType() == ReleaseType.Single)
                {
                    return r;
                }
            }
            return null;
        }


        /// <summary>
        /// Makes two passes: first a track whose chosen release is credited to the track's own
        /// artist, then any track with any release; errors yield null.
        /// </summary>
        public TrackRelease GetAnyAlbum()
        {
            Release release;
            try
            {
                foreach (Track track in trackList)
                {
                    release = GetAnyAlbum(track);
                    if (release != null && string.Compare(release.GetArtist().GetName(), track.GetArtist().GetName()) == 0)
                    {
                        return new TrackRelease(track, release);
                    }
                }
                foreach (Track track in trackList)
                {
                    release = GetAnyAlbum(track);
                    if (release != null)
                    {
                        return new TrackRelease(track, release);
                    }
                }
            }
            catch (Exception)
            {
                
            }
            return null;
        }

        public Release GetAnyAlbum(Track track)
        {
            foreach (Release r in track.GetReleases())
            {
                // Compares artist names case-sensitively, then falls back to the track's first
                // release by any artist.
                if (string.Compare(r.GetArtist().GetName(), track.GetArtist().GetName()) == 0)
                {
                    return r;
                }
            }
            if (track.GetReleases().Count > 0)
                return track.GetReleases()[0];
            return null;
        }

        private static string SanitizeString(string sanitize)
        {
            System.Globalization.TextInfo ti = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo;
            // Title-cases the lowered text with the current thread's culture, so "hello world"
            // becomes "Hello World".
            sanitize = ti.ToTitleCase(sanitize.ToLower());
            sanitize =
                Regex.Replace(sanitize,
                              @"\s*[\[\]<>\-]*\s*(?:http://)?www\..*\.[a-z]{2,}\s*[\[\]<>\-]*\s*",
                              "", RegexOptions.IgnoreCase);
            // Capitalises the letter after an apostrophe that follows a single letter, so "o'neil"
            // becomes "O'Neil"; words like "Don't" do not match because the \b demands a
            // one-letter word before the apostrophe.
            sanitize = Regex.Replace(sanitize, @"\b(\w)'(\w)(\w+)", Evaluator);
            sanitize = Regex.Replace(sanitize, "_", " ");
            sanitize = sanitize.Trim();

            return sanitize;
        }
        private static string Evaluator(Match match)
        {

            return (String.Format("{0}'{1}{2}", match.Groups[1].ToString().ToUpper(), match.Groups[2].ToString().ToUpper(), match.Groups[3].ToString().ToLower()));

        }

	    /// <summary>
	    /// Raises the event on the calling thread, and does nothing without a subscriber.
	    /// </summary>
	    public virtual void FirstMatch(PuidQueryArgs e)
        {
            if (OnFirstTrackMatch != null)
                OnFirstTrackMatch(this, e);
        }
    }
}
