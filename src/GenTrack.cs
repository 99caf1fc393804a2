/*
 * Maps one track element of genpuid output: file, puid and status come from attributes, and
 * artist, title, date and genre come from child elements once FixGenpuidOutput has renamed and
 * flattened the raw tags.
 */
using System;
using System.Xml.Serialization;


namespace iBrainer
{
	[Serializable]
    [XmlRoot(ElementName="track")]
	public class GenTrack
	{

        private string file;
		private string puid;
		private string artist;
		private string title;
        private string genre;
        /// <summary>
        /// Stays null when the attribute is absent; GeneratePUID treats null as success and any
        /// value as the reason no PUID was found.
        /// </summary>
        private string status;
		private int date;
		
		[XmlAttribute(AttributeName="file")]
		public string File
		{
			get{ return file; }
			set	{ file = value; }
		}
		
		[XmlAttribute(AttributeName="puid")]
		public string Puid
		{
			get{ return puid; }
			set{ puid = value; }
		}

        [XmlAttribute(AttributeName = "status")]
        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        [XmlElement(ElementName="artist")]
        public string Artist
        {
            get { return artist; }
            set { artist = value; }
        }
		
        [XmlElement(ElementName = "title")]
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Date is an int, so a date element whose text is not an integer makes deserialization
        /// throw, which the handler reports as badfile.
        /// </summary>
        [XmlElement(ElementName = "date")]
        public int Date
        {
            get { return date; }
            set { date = value; }
        }

        [XmlElement(ElementName = "genre")]
        public string Genre
        {
            get { return genre; }
            set { genre = value; }
        }
	}
}
