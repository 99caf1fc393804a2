/*
 * Pairs a MusicBrainz track with the release chosen for it, as returned by the PuidQuery album
 * lookups.
 */
using MusicBrainz;

namespace iBrainer
{
    public class TrackRelease
    {
        private Track _track;

        public TrackRelease(Track track, Release rel)
        {
            Track = track;
            Release = rel;
        }

        public Track Track
        {
            get { return _track; }
            set { _track = value; }
        }
        private Release _release;

        public Release Release
        {
            get { return _release; }
            set { _release = value; }
        }
    }
}
