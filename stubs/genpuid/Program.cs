// Stand-in for the genpuid fingerprinter and its MusicDNS service, which can't be had here. Called
// as "genpuid.exe <client-id> -xml -rmd=2 <file>", it prints genpuid's XML for the file. The PUID is
// the MD5 of the file's bytes written as a GUID; title, artist, genre and year come from the file
// named by MUSICDNS_DATA (default MusicDNS.xml in the working folder):
// <musicdns><track puid="" title="" artist="" genre="" year="" /></musicdns>. Without that file
// the service can't be reached.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;

namespace genpuid
{
    static class Program
    {
        static readonly XNamespace Mip = "http://musicip.com/ns/mip-1.0#";

        static void Main(string[] args)
        {
            string file = args[args.Length - 1];
            string data = Environment.GetEnvironmentVariable("MUSICDNS_DATA") ?? "MusicDNS.xml";
            if (!File.Exists(data))
            {
                Console.WriteLine("MusicDNS servers cannot be reached right now.");
                return;
            }

            XElement track = new XElement("track", new XAttribute("file", file));
            byte[] bytes;
            try
            {
                bytes = File.ReadAllBytes(file);
            }
            catch (Exception)
            {
                track.Add(new XAttribute("status", "unreadable"));
                Print(track);
                return;
            }

            string hex = string.Concat(MD5.Create().ComputeHash(bytes).Select(b => b.ToString("x2")));
            string puid = string.Join("-", hex.Substring(0, 8), hex.Substring(8, 4), hex.Substring(12, 4), hex.Substring(16, 4), hex.Substring(20));
            track.Add(new XAttribute("puid", puid));

            XElement known = XDocument.Load(data).Root.Elements("track").FirstOrDefault(t => (string)t.Attribute("puid") == puid);
            if (known != null)
            {
                // A field MusicDNS lacks is left out.
                Func<string, string> field = name => (string)known.Attribute(name);
                track.Add(field("title") == null ? null : new XElement("title", field("title")),
                          field("artist") == null ? null : new XElement("artist", field("artist")),
                          field("genre") == null ? null : new XElement(Mip + "genre-list", new XElement(Mip + "genre", new XElement("name", field("genre")))),
                          field("year") == null ? null : new XElement(Mip + "first-release-date", field("year")));
            }
            Print(track);
        }

        static void Print(XElement track)
        {
            Console.WriteLine(new XElement("genpuid", new XAttribute("songs", 1), new XAttribute(XNamespace.Xmlns + "mip", Mip), track));
        }
    }
}
