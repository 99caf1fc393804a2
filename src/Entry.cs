/*
 * Pairs a string key with a Genpuid so the database dictionary can be written and read as an XML
 * list; the parameterless constructor and public setters let XmlSerializer rebuild each pair.
 */
using System;
using System.Xml.Serialization;

namespace iBrainer
{
    [Serializable]
	[XmlInclude(typeof(Genpuid))]
    public class Entry
    {
        private string _key;
        private Genpuid _value;

        public Entry()
        {
        }

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
        public Genpuid Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public Entry(string key, Genpuid value)
        {
            Key = key;
            Value = value;
        }
    }
}
