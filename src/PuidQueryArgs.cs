/*
 * Carries the data for one PUID query event: a file path, an optional MusicBrainz track, a Genpuid
 * instance and a track ID string. Both constructors fill every field through the public
 * properties. The properties only read and write their backing fields, and they stay settable
 * after construction.
 */
using log4net;
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace iBrainer
{
    public class PuidQueryArgs : EventArgs
    {
        /// <summary>
        /// Null when the object is built with the three-argument constructor.
        /// </summary>
        private MusicBrainz.Track _track;
        private string _file;
        private Genpuid _genpuid;
        private string trackID;

        public PuidQueryArgs(string file, MusicBrainz.Track track, Genpuid genpuid, string trackID)
        {
            this.Location = file;
            this.Track = track;
            this.Genpuid = genpuid;
            this.TrackID = trackID;
        }

        /// <summary>
        /// Sets Track to null explicitly, so any code reading Track must allow for null.
        /// </summary>
        public PuidQueryArgs(string file, Genpuid genpuid, string trackID)
        {
            this.Location = file;
            this.Track = null;
            this.Genpuid = genpuid;
            this.TrackID = trackID;
        }

        public Genpuid Genpuid
        {
            get
            {
                return this._genpuid;
            }
            set
            {
                this._genpuid = value;
            }
        }

        public MusicBrainz.Track Track
        {
            get
            {
                return this._track;
            }
            set
            {
                this._track = value;
            }
        }

        /// <summary>
        /// Location exposes the _file field, which both constructors set from their file argument.
        /// </summary>
        public string Location
        {
            get
            {
                return this._file;
            }
            set
            {
                this._file = value;
            }
        }

        public string TrackID
        {
            get
            {
                return this.trackID;
            }
            set
            {
                this.trackID = value;
            }
        }
    }
}
