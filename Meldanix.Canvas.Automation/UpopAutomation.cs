/*
 * Loads and saves UpopAutomationFile objects as XML. ReadAutomationFile deserializes the file at a
 * path, then calls OnInvalidFile and returns null when the file is missing, cannot be parsed or
 * fails its own ValidateSignature check. WriteAutomationFile calls UpdateSignature before
 * serializing and flushes the given stream, leaving it open for the caller.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Meldanix.Canvas.Automation
{
    public class UpopAutomation
    {
        public static UpopAutomationFile ReadAutomationFile(String path, Action OnInvalidFile)
        {
            UpopAutomationFile file = SafeReadAutomationFile(path);
            // IsInvalidFile is evaluated first, so ValidateSignature is never called on a null
            // result.
            if((IsInvalidFile(file) || IsInvalidSignature(file))) 
            { 
                OnInvalidFile();
                return null;
            }
            return file;

            
        }
        private static bool IsInvalidFile(UpopAutomationFile file)
        {
            return file == null;
        }
        private static bool IsInvalidSignature(UpopAutomationFile file)
        {
            return !file.ValidateSignature();
        }
        private static UpopAutomationFile SafeReadAutomationFile(String path)
        {
            UpopAutomationFile ret = null;
            if (!File.Exists(path)) { return null; }
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(UpopAutomationFile));

            using (FileStream fileStream = File.Open(path, FileMode.Open, FileAccess.Read))
            {
                try
                {
                    var xmlReader = XmlReader.Create(fileStream);
                    // Any parsing exception is swallowed and leaves ret null, so a malformed file
                    // takes the same null path as a missing one.
                    ret = xmlSerializer.Deserialize(xmlReader) as UpopAutomationFile;
                }
                catch
                {
                }

            }
            return ret;

        }
        public static void WriteAutomationFile(UpopAutomationFile file, Stream stream)
        {
            file.UpdateSignature();
            var xmlSerializer = new XmlSerializer(typeof(UpopAutomationFile));
            xmlSerializer.Serialize(stream, file);
            stream.Flush();
        }
    }
}
