/*
 * Stores a plural-forms table and an assembly file version, and persists them with
 * DataContractSerializer to the file referenced by TermDefinitionStorage.DATA_OBJECT_SERIALIZED.
 * SaveStaticData removes any existing file, creates a new one and writes this object into it.
 * LoadStaticData returns the deserialized object, or null when the file does not exist. When
 * serialization fails, either method logs the reason to the console, closes the stream, deletes
 * the file and rethrows, so a broken file is not there for the next load.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;

namespace Symenex.IQ.Build
{
    [Serializable]
    public class DataObjectStaticData
    {
        public Hashtable PluralForms
        {
            get;
            set;

        }

        public String AssemblyFileVersion
        {
            get; set;
        }

        public void SaveStaticData()
        {
            // The old file is removed first, so Create starts from an empty file.
            if (TermDefinitionStorage.DATA_OBJECT_SERIALIZED.Exists)
            {
                TermDefinitionStorage.DATA_OBJECT_SERIALIZED.Delete();
            }

            using (var stream = TermDefinitionStorage.DATA_OBJECT_SERIALIZED.Create())
            {
                var serializer = new DataContractSerializer(typeof(DataObjectStaticData));
                try
                {
                    serializer.WriteObject(stream, this);
                }
                catch (SerializationException e)
                {
                    Console.WriteLine("Failed to serialize. Reason: " + e.Message);
                    // The stream is closed before the delete so the file is no longer held open;
                    // the using block's later dispose then does nothing more.
                    stream.Dispose();
                    TermDefinitionStorage.DATA_OBJECT_SERIALIZED.Delete();
                    throw;
                }
            }
        }

        public static DataObjectStaticData LoadStaticData()
        {
            if (TermDefinitionStorage.DATA_OBJECT_SERIALIZED.Exists)
            {
                using (var stream = TermDefinitionStorage.DATA_OBJECT_SERIALIZED.OpenRead())
                {
                    var serializer = new DataContractSerializer(typeof(DataObjectStaticData));
                    try
                    {
                        return (DataObjectStaticData) serializer.ReadObject(stream);
                    }
                    catch (SerializationException e)
                    {
                        Console.WriteLine("Failed to deserialize. Reason: " + e.Message);
                        stream.Dispose();
                        TermDefinitionStorage.DATA_OBJECT_SERIALIZED.Delete();
                        throw;
                    }
                }
            }
            else
            {
                // A missing file gives null, not an exception, so callers must check the result.
                return null;
            }
        }
    }
}
