/*
 * Root genpuid element of the tool's XML, holding the songs attribute and a single track child; it
 * is also the value stored under each key in IBrainerDatabase.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace iBrainer
{
	
	/// <summary>
    /// Genpuid entity for XML deserialization.
    /// 
    /// Uses GenTrack.cs
	/// </summary>
	[Serializable]
	[XmlRoot(ElementName="genpuid")]
	public class Genpuid
    {
		
		private int songs;

        private GenTrack track;
		
		[XmlAttribute(AttributeName="songs")]
		public int Songs
		{
			get{ return songs; }
			set{ songs = value; }
		}

        [XmlElement(ElementName="track")]
        public GenTrack Track
        {
            get{ return track; }
            set{ track = value; }
        }
		
	}
	

}
