using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace SimEnvConnEngine
{
    /// <summary>One point of a KML track: when, where, and the altitude in metres.</summary>
    public class KMLEntry
    {
        public DateTime dateTime;
        public double Latitude;
        public double Longitude;
        public double Altitude;
    }

    /// <summary>
    /// A recording as a KML file (filePath + name + ".KML", as the replay host looks for it): a gx:Track of timed points. Made from a
    /// table that holds frames, it writes the file; ReadKMLFile reads a track back, either a
    /// gx:Track or placemarks that each carry a TimeStamp and a Point.
    /// </summary>
    public class KMLFile
    {
        private const string Kml = "http://www.opengis.net/kml/2.2";
        private const string Gx = "http://www.google.com/kml/ext/2.2";
        private const double MetresPerFoot = 0.30480061;

        public List<KMLEntry> kmlEntries = new List<KMLEntry>();
        public string FileName { get; }

        public KMLFile(HashtableSerializationProxy table, string filePath, string fileName)
        {
            // A name ending in ".kml" is kept as is. Otherwise everything from the first dot on is
            // dropped: "a.b.csv" becomes "a.KML".
            string name = fileName.EndsWith(".kml", StringComparison.OrdinalIgnoreCase) ? fileName : fileName.Split('.')[0] + ".KML";
            FileName = (filePath ?? "") + name;
            // With a null or empty table no file is written, so the object can be used just to
            // read.
            if (table != null && table.Count > 0) Write(table, Path.GetFileNameWithoutExtension(name));
        }

        private void Write(HashtableSerializationProxy table, string title)
        {
            // Only entries with DateTime keys and frame values are written, in time order.
            var points = table.Cast<DictionaryEntry>()
                .Where(e => e.Key is DateTime && e.Value is RecordFlightInfo.RecordFlightInfoStruct)
                .OrderBy(e => (DateTime)e.Key).ToList();
            var settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter w = XmlWriter.Create(FileName, settings))
            {
                w.WriteStartElement("kml", Kml);
                w.WriteAttributeString("xmlns", "gx", null, Gx);
                w.WriteStartElement("Document", Kml);
                w.WriteElementString("name", Kml, title);
                w.WriteStartElement("Placemark", Kml);
                w.WriteElementString("name", Kml, title);
                w.WriteStartElement("Track", Gx);
                w.WriteElementString("altitudeMode", Kml, "absolute");
                // A gx:Track needs every when before any coord, paired by index. Both loops walk
                // the same sorted list, so the i-th when matches the i-th coord.
                foreach (var p in points)
                    w.WriteElementString("when", Kml, ((DateTime)p.Key).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffffffZ", CultureInfo.InvariantCulture));
                foreach (var p in points)
                {
                    var s = (RecordFlightInfo.RecordFlightInfoStruct)p.Value;
                    // KML lists longitude before latitude. The altitude is treated as feet and
                    // written in metres, so 1000 becomes 304.80061. The "R" format keeps full
                    // double precision.
                    w.WriteElementString("coord", Gx, string.Format(CultureInfo.InvariantCulture, "{0:R} {1:R} {2:R}", s.longitude, s.latitude, s.altitude * MetresPerFoot));
                }
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            }
        }

        /// <summary>Fills kmlEntries from the file, in time order.</summary>
        public void ReadKMLFile()
        {
            kmlEntries.Clear();
            var doc = new XmlDocument();
            doc.Load(FileName);
            var ns = new XmlNamespaceManager(doc.NameTable);
            // Bound to the root's namespace, so the element paths follow whatever KML namespace
            // the file declares.
            ns.AddNamespace("k", doc.DocumentElement.NamespaceURI);
            ns.AddNamespace("gx", Gx);
            foreach (XmlElement track in doc.SelectNodes("//gx:Track", ns))
            {
                var when = track.SelectNodes("k:when", ns);
                var coord = track.SelectNodes("gx:coord", ns);
                // Extra when or coord elements beyond the shorter list are ignored.
                for (int i = 0; i < when.Count && i < coord.Count; i++)
                    Add(when[i].InnerText, coord[i].InnerText, ' ');
            }
            foreach (XmlElement mark in doc.SelectNodes("//k:Placemark[k:TimeStamp/k:when and k:Point/k:coordinates]", ns))
                Add(mark.SelectSingleNode("k:TimeStamp/k:when", ns).InnerText, mark.SelectSingleNode("k:Point/k:coordinates", ns).InnerText, ',');
            kmlEntries = kmlEntries.OrderBy(e => e.dateTime).ToList();
        }

        private void Add(string when, string coordinates, char separator)
        {
            // gx:coord values are separated by spaces and Placemark coordinates by commas. A
            // missing altitude reads as 0.
            var c = coordinates.Trim().Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries)
                .Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            kmlEntries.Add(new KMLEntry
            {
                dateTime = DateTime.Parse(when, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal),
                Longitude = c[0],
                Latitude = c[1],
                Altitude = c.Length > 2 ? c[2] : 0,
            });
        }
    }
}
