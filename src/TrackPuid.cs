/*
 * Holds a MusicBrainz Track together with the PUID and file location it was found for; it is a
 * plain property bag with no checks.
 */
using MusicBrainz;

namespace iBrainer
{
    public class TrackPuid
    {
        #region Fields
        private Track _track;
        private string _puid;
        private string _location;
        #endregion

        #region Properties

        public Track Track
        {
            get { return _track; }
            set { _track = value; }
        }
        public string Puid
        {
            get { return _puid; }
            set { _puid = value; }
        }
        public string Location
        {
            get { return _location; }
            set { _location = value; }
        }
        #endregion
    }
}
