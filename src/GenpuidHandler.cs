/*
 * Runs the external genpuid tool on audio files in pool threads and turns its console XML into
 * GenpuidEventArgs raised through OnGenerate. The constructor extracts the tool and its helper
 * files from embedded resources into the working directory and caps the thread pool. Start queues
 * one file per call, and Destroy deletes the extracted files. Each run reads all of the output and
 * normalises it with FixGenpuidOutput. It then reports a parsed Genpuid, a status from the tool,
 * "pending" when no usable output came back, or "badfile" when the XML cannot be read.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Serialization;
using System.IO;
using log4net;

using iBrainer.Properties;

namespace iBrainer
{
    public class GenpuidHandler
    {
        private static readonly ILog logger =
            LogManager.GetLogger(typeof(frmMain));

        /// <summary>
        /// Raised on a thread-pool thread, so handlers run there and not on the thread that called
        /// Start.
        /// </summary>
        public event EventHandler<GenpuidEventArgs> OnGenerate;
        
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern uint GetShortPathName(
        [MarshalAs(UnmanagedType.LPTStr)] string lpszLongPath,
        [MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpszShortPath,
        uint cchBuffer);

        #region Constructors
        
        public GenpuidHandler()
        {
            Init();
            // Limits concurrent genpuid runs to one per processor; the limit is process-wide and
            // caps all other pool work too.
            ThreadPool.SetMaxThreads(Environment.ProcessorCount,
                                     Environment.ProcessorCount);
            ThreadPool.SetMinThreads(1, 1);
        }
        #endregion

        #region Destructors

		public void Destroy()
		{
			DeleteGenpuid();
		}

        #endregion

        #region Other Methods
        public void Start(string file, string trackID)
        {
            // WaitCallback takes a single object, so the file and track ID travel as an array that
            // GeneratePUID unpacks by position.
            ThreadPool.QueueUserWorkItem(new WaitCallback(GeneratePUID), new object[]{file, trackID});
        }
        
        private void GeneratePUID(object array)
        {
            object[] elements = array as object[];
            string file = elements[0] as string;
            string trackID = elements[1] as string;
            Process genpuid = new Process();
            genpuid.StartInfo.FileName = "genpuid.exe";
            genpuid.StartInfo.Arguments = string.Format("YOUR_MUSICDNS_CLIENT_ID -xml -rmd=2 \"{0}\"", ShortPath(file));
            genpuid.StartInfo.UseShellExecute = false;
            genpuid.StartInfo.RedirectStandardOutput = true;
            genpuid.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
            genpuid.StartInfo.CreateNoWindow = true;
			logger.Info(String.Format("Running: genpuid.exe for \"{0}\"", file));
            genpuid.Start();
            try
            {
                genpuid.PriorityClass = ProcessPriorityClass.AboveNormal;
            }
            catch (InvalidOperationException)
            {
                // genpuid has already exited
            }
            Genpuid results;
            // Reading stdout to the end before WaitForExit keeps the child from blocking on a full
            // output pipe.
            string tmpXML = genpuid.StandardOutput.ReadToEnd();
            genpuid.WaitForExit();
            tmpXML = FixGenpuidOutput(tmpXML);
			logger.Info(String.Format("Output: {0}", tmpXML));

			// The literal ends in a space because FixGenpuidOutput turns the trailing newline into
			// one; output of ten characters or fewer is also reported as "pending" with an empty
			// puid.
			if (tmpXML.Equals("MusicDNS servers cannot be reached right now. ") || tmpXML.Length <= 10)
            {
                Generate(new GenpuidEventArgs(file, "", "pending", trackID));
            }
            else
            {
                
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(Genpuid));
                    results = (Genpuid)serializer.Deserialize(new StringReader(tmpXML));
                    // Output without a track is a bad file, as output that is no genpuid XML is.
                    if (results.Track == null)
                        throw new InvalidOperationException();
                    if (results.Track.Artist != null)
                    {
                        // Turns the text back into bytes with the stdout encoding and decodes
                        // those bytes as UTF-8, so names the tool wrote as UTF-8 come out as
                        // intended.
                        results.Track.Artist = UTF8Encoding.UTF8.GetString(genpuid.StandardOutput.CurrentEncoding.GetBytes(results.Track.Artist));
                    }
                    if (results.Track.Title != null)
                    {
                        results.Track.Title = UTF8Encoding.UTF8.GetString(genpuid.StandardOutput.CurrentEncoding.GetBytes(results.Track.Title));
                    }
                    // A status attribute on the track means the tool found no PUID; its value is
                    // passed on as the event status with an empty puid.
                    if (results.Track.Status == null)
                    {
                        Generate(new GenpuidEventArgs(file, results.Track.Puid, results, trackID));
                    }
                    else
                    {
                        Generate(new GenpuidEventArgs(file, "", results.Track.Status, trackID));
                    }
                }
                catch (InvalidOperationException)
                {
                    Generate(new GenpuidEventArgs(file, "", "badfile", trackID));
                }
            }
            genpuid.Dispose();
        }

        private static void Init()
        {
            WriteGenpuid();
        }
        /// <summary>
        /// Errors are swallowed, so a locked or in-use file does not stop shutdown and stays on
        /// disk.
        /// </summary>
        private static void DeleteGenpuid()
        {
            try
            {
                if (File.Exists("genpuid.exe"))
                {
                    File.Delete("genpuid.exe");
                }
                if (File.Exists("mipcore.exe"))
                {
                    File.Delete("mipcore.exe");
                }
                if (File.Exists("AACTagReader.exe"))
                {
                    File.Delete("AACTagReader.exe");
                }
                if (File.Exists("libexpat.dll"))
                {
                    File.Delete("libexpat.dll");
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Each call overwrites the target file; all four extractions share one try, so the first
        /// failure silently skips the rest.
        /// </summary>
        private static void WriteGenpuid()
        {
            try
            {
                Funcs.WriteFromAssembly("genpuid.exe");
                Funcs.WriteFromAssembly("mipcore.exe");
                Funcs.WriteFromAssembly("AACTagReader.exe");
                Funcs.WriteFromAssembly("libexpat.dll");
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        public virtual void Generate(GenpuidEventArgs e)
        {
            if (OnGenerate != null)
                OnGenerate(this, e);
        }

		private static string ShortPath(string longName)
		{
			StringBuilder shortPath = new StringBuilder(256);
			uint length = (uint)shortPath.Capacity;
			GetShortPathName(longName, shortPath, length);
			return shortPath.ToString();
		}

        private static string FixGenpuidOutput(string genpuidOutput)
        {
            // Collapses every whitespace run to one space and then drops spaces beside tags, so
            // "<a>\n  <b>" becomes "<a><b>".
            genpuidOutput = Regex.Replace(genpuidOutput, @"\s+", @" ", RegexOptions.Multiline);
            genpuidOutput = Regex.Replace(genpuidOutput, @">\s+", @">", RegexOptions.Multiline);
            genpuidOutput = Regex.Replace(genpuidOutput, @"\s+<", @"<", RegexOptions.Multiline);
            // Order matters: the genre-list tags must go before "mip:genre" is renamed, or they
            // would become genre-list. For example,
            // "<mip:genre-list><mip:genre><name>Rock</name></mip:genre></mip:genre-list>" ends as
            // "<genre>Rock</genre>".
            genpuidOutput = genpuidOutput.Replace("<mip:genre-list>", string.Empty);
            genpuidOutput = genpuidOutput.Replace("</mip:genre-list>", string.Empty);
            genpuidOutput = genpuidOutput.Replace("<name>", string.Empty);
            genpuidOutput = genpuidOutput.Replace("</name>", string.Empty);
            genpuidOutput = genpuidOutput.Replace("mip:first-release-date", "date");
            genpuidOutput = genpuidOutput.Replace("mip:genre", "genre");
            return genpuidOutput;
        }
        
        #endregion
    }
}
