/*
 * Keeps Genpuid results in a dictionary keyed by string and persists them as an XML list of Entry
 * pairs, because XmlSerializer cannot write a dictionary directly. There are two file forms,
 * Database.dat written through a FileStream and Database.xml written through text readers and
 * writers. Both use the same List<Entry> layout. The static overloads do the conversion for any
 * IDictionary whose keys are strings and whose values are Genpuid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace iBrainer
{
    public class IBrainerDatabase : Dictionary<string, Genpuid>
    {
        /// <summary>
        /// Loads the entries stored in Database.dat; a damaged file is deleted.
        /// </summary>
        public void Deserialize()
        {
            // FileMode.Open throws before the try when the file is missing, so the caller gets
            // that exception and nothing is deleted.
            Stream s = new FileStream("Database.dat", FileMode.Open);
            try
            {
                XmlSerializer formatter = new XmlSerializer(typeof(List<Entry>));
                List<Entry> list = (List<Entry>)formatter.Deserialize(s);

                foreach (Entry e in list)
                {
                    // Assigning through the indexer means a repeated key keeps its last entry
                    // instead of throwing, and existing entries that are absent from the file are
                    // kept.
                    this[e.Key] = e.Value;
                }
            }
            catch (Exception)
            {
                // The stream is closed first because its open handle would make File.Delete fail.
                s.Close();
                File.Delete("Database.dat");
            }
            finally
            {
                s.Close();
            }
            
        }

        /// <summary>
        /// Stores all entries in Database.dat.
        /// </summary>
        public void Serialize()
        {
            // custom tiny class - XmlSerializable pair
            List<Entry> list = new List<Entry>(this.Count);
            foreach (string key in this.Keys)
            {
                list.Add(new Entry(key, this[key]));
            }
            // FileMode.Create truncates an existing file before writing.
            using (Stream s = new FileStream("Database.dat", FileMode.Create))
            {
                XmlSerializer formatter = new XmlSerializer(typeof(List<Entry>));
                formatter.Serialize(s, list);
                s.Close();
            }
        }

        /// <summary>
        /// Loads the entries stored in Database.xml.
        /// </summary>
        public void XmlDeserialize()
        {
            TextReader reader = new StreamReader("Database.xml");
            XmlDeserialize(reader, this);
            reader.Close();
        }

        public static void XmlDeserialize(TextReader reader, IDictionary dictionary)
        {
            // Unlike Deserialize, this clears the target first, so the file's contents replace the
            // dictionary.
            dictionary.Clear();

            // custom tiny class - XmlSerializable pair
            XmlSerializer mySerializer = new XmlSerializer(typeof(List<Entry>));
            List<Entry> list = (List<Entry>)mySerializer.Deserialize(reader);

            foreach (Entry e in list)
            {
                dictionary[e.Key] = e.Value;
            }
        }

        /// <summary>
        /// Stores all entries in Database.xml.
        /// </summary>
        public void XmlSerialize()
        {
            TextWriter writer = new StreamWriter("Database.xml");
            XmlSerialize(writer, this);
            writer.Close();
        }

		public static void XmlSerialize(TextWriter writer, IDictionary dictionary)
		{
			// custom tiny class - XmlSerializable pair
			List<Entry> list = new List<Entry>(dictionary.Count);
			foreach (string key in dictionary.Keys)
			{
				// The cast throws InvalidCastException for a value that is not a Genpuid, and a
				// key that is not a string fails the foreach conversion.
				list.Add(new Entry(key, (Genpuid)dictionary[key]));
			}
			XmlSerializer serializer = new XmlSerializer(typeof(List<Entry>));
			serializer.Serialize(writer, list);
		}
    }  
}
