/*
 * Carries the outcome of one genpuid run to OnGenerate listeners: the file location, the track ID,
 * and either a parsed Genpuid or a status string giving the reason no PUID was found.
 */
using System;
using System.Text.RegularExpressions;

namespace iBrainer
{
    public class GenpuidEventArgs : EventArgs
    {
        #region Fields
        private string _location;
        private string _puid;
        private string _status;
        private Genpuid _genpuid;
        private string _trackID;
        #endregion

        #region Constructors
        /// <summary>
        /// Only location and puid are set here, so Status is whatever the Puid setter chose.
        /// </summary>
        public GenpuidEventArgs(string loc, string puid)
        {
            Location = loc;
            Puid = puid;
        }
        /// <summary>
        /// Status must be assigned after Puid, because the Puid setter overwrites _status; swapping
        /// these lines would lose the given status.
        /// </summary>
        public GenpuidEventArgs(string loc, string puid, string status, string trackID)
        {
            Location = loc;
            Puid = puid;
            Status = status;
            TrackID = trackID;
        }
        /// <summary>
        /// Status is not set afterward here, so a well-formed puid leaves it empty and a malformed
        /// one leaves "pending".
        /// </summary>
        public GenpuidEventArgs(string loc, string puid, Genpuid genpuid, string trackID)
        {
            Location = loc;
            Puid = puid;
            Genpuid = genpuid;
            TrackID = trackID;
        }
        #endregion

        #region Properties

        public string Location
        {
            get { return _location; }
            set { _location = value; }
        }

        public string Puid
        {
            get { return _puid; }
            set
            {
                // Accepts any string that contains an 8-4-4-4-12 run of word characters, e.g.
                // "a1b2c3d4-0000-1111-2222-333344445555"; the empty string passed on failures does
                // not match, so _puid becomes empty and _status becomes "pending".
                Regex r = new Regex(@"\w{8}-\w{4}-\w{4}-\w{4}-\w{12}");
                Match m = r.Match(value);
                if (m.Success)
                {
                    _puid = value;
                    _status = string.Empty;
                }
                else
                {
                    _puid = string.Empty;
                    _status = "pending";
                }
            }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public Genpuid Genpuid
        {
            get { return _genpuid; }
            set { _genpuid = value; }
        }

        public string TrackID
        {
            get { return _trackID; }
            set { _trackID = value; }
        }
        #endregion
    }
}
