/*
 * Keeps one flight recording: timestamped samples in a Hashtable wrapper plus metadata such as
 * sample rate, average frame and sim rates, model name, a type string and attached events. Samples
 * are added under a single static lock shared by every instance. Four static methods persist a
 * whole instance with BinaryFormatter to a .iarp file, plain or GZip-compressed, and each retries
 * in the user's personal folder when the first path fails. The loaders restrict which types a file
 * may name through a nested binder, and a compressed file has to be read with the compressed
 * loader, since both forms use the same extension.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;
using System.IO.Compression;
using System.IO.MemoryMappedFiles;
using System.Collections.Generic;

namespace SimEnvConnEngine
{
    /// <summary>
    /// Serializable lets BinaryFormatter write every field, private ones included. It does not run
    /// constructors on load, so a loaded instance's fields come only from the file, and renaming a
    /// field stops older files from filling it.
    /// </summary>
    [Serializable()]
    public class RecordFlightInfoHash
    {
        [XmlAttribute("FCRVersion")]
        public FCRVersion FCRVersion;

        /// <summary>
        /// Static and public, so one lock covers adds to every recording, and any code holding it
        /// blocks adds on all instances at once.
        /// </summary>
        public static object ob = new object();

        int sampleRate;
        /// <summary>
        /// Backs AvgFPSRecorded despite the different name; initSimRate likewise backs
        /// AvgSimRateRecorded.
        /// </summary>
        float initFrameForSecond;
        float initSimRate;
        int frameValue;
        
        [XmlAttribute("ModelName")]
        public string ModelName;
        public HashtableSerializationProxy tableFlightInfo;
        public RecordFlightInfo.RecordFlightInfoStruct recordflightinfoStructure;
        public bool IsCLVEnabled=false;
        /// <summary>
        /// Starts null here, but both constructors replace it with an empty list, so only a loaded
        /// instance can hold whatever the file stored.
        /// </summary>
        public List<KeyValuePair<DateTime, KeyValuePair<string, string>>> optionalFrameAttachedEvents=null;
        public float AvgFPSRecorded
        {
            get
            {
                return initFrameForSecond;
            }
            set
            {
                initFrameForSecond = value;
            }
        }
        public float AvgSimRateRecorded
        {
            get
            {
                return initSimRate;
            }
            set
            {
                initSimRate = value;
            }
        }
        public int SampleRate
        {
            get
            {
                return sampleRate;
            }
            set
            {
                sampleRate = value;
            }
        }

        public int FrameValue
        {
            get
            {
                return frameValue;
            }
            set
            {
                frameValue = value;
            }
        }
        public List<KeyValuePair<DateTime, KeyValuePair<string, string>>> OptionalFrameAttachedEvents
        {
            get { return optionalFrameAttachedEvents; }
            set { optionalFrameAttachedEvents = value; }
        }
        public string FCRType
        {
            get
            {
                return fCRType;
            }
            set
            {
                fCRType = value;
            }
        }

        /// <summary>
        /// Backs FCRType; starts empty rather than null for new instances.
        /// </summary>
        public string fCRType = String.Empty;

        public List<KeyValuePair<string, string>> CLVList=new List<KeyValuePair<string, string>>();
        
        /// <summary>
        /// Leaves sampleRate at 0 and FCRVersion null; the save methods fill the version if it is
        /// still null.
        /// </summary>
        public RecordFlightInfoHash()
        {
            tableFlightInfo = new HashtableSerializationProxy(new Hashtable());
            optionalFrameAttachedEvents = new List<KeyValuePair<DateTime, KeyValuePair<string,string>>>();
        }

        /// <summary>
        /// Same empty table and event list, with the sample rate taken from the caller.
        /// </summary>
        public RecordFlightInfoHash(int aSampleRate)
        {
            tableFlightInfo = new HashtableSerializationProxy(new Hashtable());
            optionalFrameAttachedEvents = new List<KeyValuePair<DateTime, KeyValuePair<string, string>>>();
            sampleRate = aSampleRate;
        }

        /// <summary>
        /// Keys the sample by the current UTC time, so two adds in the same clock tick produce
        /// equal keys.
        /// </summary>
        public void AddFlightInfoItem(string POI,RecordFlightInfo.RecordFlightInfoStruct aFlightInfoItem)
        {

            lock (ob)
            {
                tableFlightInfo.Add(new DictionaryEntry(DateTime.UtcNow, aFlightInfoItem));
            }
        }
        /// <summary>
        /// Same as above, but the caller chooses the key, so samples can be stored under times
        /// taken elsewhere.
        /// </summary>
        public void AddFlightInfoItem(string POI, RecordFlightInfo.RecordFlightInfoStruct aFlightInfoItem, DateTime timeStamp)
        {

            lock (ob)
            {
                tableFlightInfo.Add(new DictionaryEntry(timeStamp, aFlightInfoItem));
            }
        }
        /// <summary>
        /// Writes the instance in BinaryFormatter form. The target is filePath joined directly to
        /// the part of fileName before its first dot plus .iarp, so filePath needs its trailing
        /// separator: ("C:\rec\", "flight.v2.dat") gives C:\rec\flight.iarp. If opening or
        /// serializing fails, it retries the same name in the personal folder; a second failure is
        /// swallowed, and the method returns normally either way.
        /// </summary>
        public static void SerializeToXML(RecordFlightInfoHash inst, string filePath, string fileName)
        {
            string writePath;
            // Fills a fixed default version on the passed instance itself before writing, so the
            // file always carries one.
            if (inst.FCRVersion == null)
            {
                inst.FCRVersion = new FCRVersion("3", "5", "1707");
            }
            // An empty filePath leaves a bare name, which resolves against the current working
            // directory.
            if (filePath.Length == 0)
            {
                writePath = fileName.Split('.')[0] + ".iarp";
            }
            else
            {
                writePath = filePath + fileName.Split('.')[0] + ".iarp";
            }
            Stream writer = null;
            try
            {
                writer = File.Open(writePath, FileMode.Create);
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(writer, inst);
            }
            catch (Exception e)
            {
                try
                {
                    writePath = fileName.Split('.')[0] + ".iarp";
                    writer = File.Open(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + writePath, FileMode.Create);
                    var formatter = new BinaryFormatter();
                    formatter.Serialize(writer, inst);
                }
                catch (Exception) { 
                
                }
            }
            finally
            {
                // Closes whichever stream writer last refers to, the fallback one if the retry
                // ran.
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Reads a plain .iarp written by SerializeToXML. fileName is used whole with no dot
        /// trimming, so pass it without an extension: "flight" reads flight.iarp, while
        /// "flight.iarp" looks for flight.iarp.iarp. Returns null when both the given path and the
        /// personal-folder copy fail; both failures print the first exception's message.
        /// </summary>
        public static RecordFlightInfoHash DeSerializeToXML(string filePath, string fileName)
        {
            string writePath;
            if (filePath.Length == 0)
            {
                writePath = fileName + ".iarp";
            }
            else
            {
                writePath = filePath + fileName + ".iarp";
            }
            Stream reader = null;
            try
            {
                reader = new FileStream(writePath, FileMode.Open);
                // Every type the stream names goes through RecordingBinder, so a file naming
                // anything outside the allowed set throws SerializationException and falls to the
                // retry and then to null.
                BinaryFormatter formatter = new BinaryFormatter { Binder = new RecordingBinder() };
                var recordFlightInfoHash = (RecordFlightInfoHash)formatter.Deserialize(reader);
                return recordFlightInfoHash;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                try
                {
                    reader = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + fileName + ".iarp", FileMode.Open);
                    BinaryFormatter formatter = new BinaryFormatter { Binder = new RecordingBinder() };
                    var recordFlightInfoHash = (RecordFlightInfoHash)formatter.Deserialize(reader);
                    return recordFlightInfoHash;
                }
                catch (Exception) {
                    Console.WriteLine(e.Message);
                }
            }
            finally {
                if (reader != null)
                {
                    reader.Close();
                }
            }
            return null;
        }

        /// <summary>
        /// GZip variant of SerializeToXML with the same naming, version default and fallback; the
        /// output also ends in .iarp. Disposing the GZipStream flushes its final block and closes
        /// the file stream it wraps.
        /// </summary>
        public static void CSerializeToXML(RecordFlightInfoHash inst, string filePath, string fileName)
        {
            string writePath;
            if (inst.FCRVersion == null)
            {
                inst.FCRVersion = new FCRVersion("3", "5", "1707");
            }
            if (filePath.Length == 0)
            {
                writePath = fileName.Split('.')[0] + ".iarp";
            }
            else
            {
                writePath = filePath + fileName.Split('.')[0] + ".iarp";
            }
            GZipStream compressionStream = null;
            try
            {
                using (compressionStream = new GZipStream(File.Open(writePath, FileMode.Create), CompressionMode.Compress))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(compressionStream, inst);
                    compressionStream.Close();
                }
            }
            catch (Exception e)
            {
                try
                {
                    writePath = fileName.Split('.')[0] + ".iarp";
                    using (compressionStream = new GZipStream(File.Open(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + writePath, FileMode.Create), CompressionMode.Compress))
                    {
                        var formatter = new BinaryFormatter();
                        formatter.Serialize(compressionStream, inst);
                        compressionStream.Close();
                    }
                }
                catch (Exception)
                {

                }
            }
            finally
            {
                if (compressionStream != null)
                {
                    compressionStream.Close();
                }
            }
        }

        /// <summary>
        /// Reads a file written by CSerializeToXML, decompressing before deserializing. A plain
        /// file fails the GZip format check, which leads to the personal-folder retry and then to
        /// null.
        /// </summary>
        public static RecordFlightInfoHash CDeSerializeToXML(string filePath, string fileName)
        {
            string writePath;
            if (filePath.Length == 0)
            {
                writePath = fileName + ".iarp";
            }
            else
            {
                writePath = filePath + fileName + ".iarp";
            }
            Stream reader = null;
            GZipStream decompressor;
            try
            {
                reader = new FileStream(writePath, FileMode.Open);
                // Disposing the decompressor also closes reader, so closing reader again in the
                // finally does nothing further.
                using (decompressor = new GZipStream(reader, CompressionMode.Decompress))
                {
                    BinaryFormatter formatter = new BinaryFormatter { Binder = new RecordingBinder() };
                    var recordFlightInfoHash = (RecordFlightInfoHash)formatter.Deserialize(decompressor);
                    return recordFlightInfoHash;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                try
                {
                    reader = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + fileName + ".iarp", FileMode.Open);
                    using (decompressor = new GZipStream(reader, CompressionMode.Decompress))
                    {
                        BinaryFormatter formatter = new BinaryFormatter { Binder = new RecordingBinder() };
                        var recordFlightInfoHash = (RecordFlightInfoHash)formatter.Deserialize(decompressor);
                        return recordFlightInfoHash;
                    }
                }
                catch (Exception) {
                    Console.WriteLine(e.Message);
                }
            }
            finally {
                if (reader != null)
                {
                    reader.Close();
                }
            }
            return null;
        }

        /// <summary>
        /// Lets a replay file name only the types a recording is made of: this engine's own, and
        /// the framework's primitives, strings, dates, Hashtable, and lists and key-value pairs of
        /// those. Any other type stops the load.
        /// </summary>
        private sealed class RecordingBinder : SerializationBinder
        {
            /// <summary>
            /// Resolves the assembly-qualified name. An unresolvable name or a disallowed type
            /// throws instead of returning null, because a null result would let the formatter fall
            /// back to its own lookup.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsRecordingType(type))
                    throw new SerializationException("A replay file cannot hold " + typeName);
                return type;
            }

            /// <summary>
            /// Arrays are judged by their element type; generics pass only as List&lt;&gt; or
            /// KeyValuePair&lt;,&gt; with every argument allowed, so
            /// List&lt;KeyValuePair&lt;DateTime, KeyValuePair&lt;string, string&gt;&gt;&gt; passes
            /// by recursion down to DateTime and string. Anything else has to come from this
            /// engine's assembly or be a primitive, string, DateTime or Hashtable; decimal and
            /// framework enums are not primitive and are rejected.
            /// </summary>
            private static bool IsRecordingType(Type type)
            {
                if (type.IsArray) return IsRecordingType(type.GetElementType());
                if (type.IsGenericType)
                {
                    Type definition = type.GetGenericTypeDefinition();
                    return (definition == typeof(List<>) || definition == typeof(KeyValuePair<,>)) && type.GetGenericArguments().All(IsRecordingType);
                }
                return type.Assembly == typeof(RecordFlightInfoHash).Assembly || type.IsPrimitive
                    || type == typeof(string) || type == typeof(DateTime) || type == typeof(Hashtable);
            }
        }
    }
}
