/*
 * Checks a user's registration against a remote service and models its XML answer, a zendatra root
 * with application, status and remaining elements. Authorize sends name, email, serial and a seed
 * built from name and email. On a VALID reply it stores the remaining count in the static
 * remainingAuths. Validate repeats the check with the values saved in Settings. Load turns any
 * reply, even unreadable text, into an instance with a Status to test.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using iBrainer.Properties;

namespace iBrainer
{
    [Serializable]
    [XmlRoot("zendatra")]
    
    public class ZendatraReg
    {

        private string application;
        private string status;
        private int remaining;
        /// <summary>
        /// Shared by all callers and set only by a successful Authorize; it stays 0 until then.
        /// </summary>
        public static int remainingAuths;

        [XmlElement(ElementName="application")]
        public string Application
        {
            get { return application; }
            set { application = value; }
        }
	
        [XmlElement(ElementName="status")]
        public string Status
        {
            get { return status; }
            set { status = value; }
        }
        
        [XmlElement(ElementName="remaining")]
        public int Remaining
        {
            get { return remaining; }
            set { remaining = value; }
        }

        public static ZendatraReg Load(string text)
        {
            UTF8Encoding enc = new UTF8Encoding();
            try
            {
                using (StringReader reader = new StringReader(text))
                {
                    ZendatraReg zendatra = null;
                    enc.GetBytes(text);
                    XmlSerializer serializer = new XmlSerializer(typeof(ZendatraReg));
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // A reply containing a DTD throws and ends as INVALID, and with no resolver no
                    // external resource is fetched while parsing.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    zendatra = (ZendatraReg)serializer.Deserialize(XmlReader.Create(reader, settings));
                    return zendatra;
                }
            }
            catch (Exception)
            {
                // Any failure, such as malformed XML or a wrong root element, yields a new
                // instance with Status "INVALID" and Remaining 0.
                ZendatraReg zendatra = new ZendatraReg();
                zendatra.Status = "INVALID";
                return zendatra;
            }
        }

        public void Save()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ZendatraReg));
            TextWriter writer = new StreamWriter(@"c:\list.xml");
            serializer.Serialize(writer, this);
            writer.Close();
        }

        public static bool Authorize(string name, string email, string serial)
        {
            if (!String.IsNullOrEmpty(name)
                && !String.IsNullOrEmpty(email)
                && !String.IsNullOrEmpty(serial))
            {
                // The email is upper-cased in the request, and the seed ties the request to the
                // name and email.
                string authorizeUri = String.Format("http://www.registration.example/auth/ibrainer/{0}/{1}/{2}",
                                                     serial, email.ToUpper(), generateSeed(name, email));
                string authData = GetContent(new Uri(authorizeUri));
                ZendatraReg vector = ZendatraReg.Load(authData);
                // Only the exact, case-sensitive string "VALID" counts as success.
                if (vector.Status.Equals("VALID"))
                {
                    remainingAuths = vector.Remaining;
                    return true;
                }
            }
            return false;
        }

        public static bool Validate()
        {
            // Returns false without a network call when any saved field is empty.
            if (IsRegistered())
            {
                string validateUri = String.Format("http://www.registration.example/auth/ibvalidate/{0}/{1}/{2}",
                                                    Settings.Default.Serial,
                                                    Settings.Default.EMail.ToUpper(),
                                                    generateSeed(Settings.Default.Name,
                                                    Settings.Default.EMail));
                string validateData = GetContent(new Uri(validateUri));
                ZendatraReg vector = ZendatraReg.Load(validateData);

                if (vector.Status.Equals("VALID"))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsRegistered()
        {
            return (!String.IsNullOrEmpty(Settings.Default.Name) &&
                    !String.IsNullOrEmpty(Settings.Default.EMail) &&
                    !String.IsNullOrEmpty(Settings.Default.Serial));
        }

        public static string generateSeed(string name, string email)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Regex.Replace(name, @"\W", ""));
            sb.Append(Regex.Replace(email, @"\W", ""));
            string result = sb.ToString().ToUpper();
            return result.Substring(0, Math.Min(30, result.Length));
        }

        /// <summary>
        /// Makes a blocking request and returns the whole response body as text; network errors
        /// propagate to Authorize or Validate, which do not catch them.
        /// </summary>
        public static string GetContent(Uri uri)
        {
            System.Net.WebRequest request = System.Net.WebRequest.Create(uri);
            System.Net.WebResponse response = request.GetResponse();
            System.IO.Stream stream = response.GetResponseStream();
            System.IO.StreamReader sr = new System.IO.StreamReader(stream);
            string Content = sr.ReadToEnd();
            return Content;
        }

    }
}
