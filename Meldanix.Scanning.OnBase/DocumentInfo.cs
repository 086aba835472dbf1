/*
 * Describes a stored document (ID, name, page count, status, matching documents and revision
 * settings) as a data contract. It also converts lists of these documents to and from XML text
 * with DataContractSerializer. Serialize writes the list into a memory stream and reads it back as
 * a string. Deserialize writes the string into a stream and reads the list back, so Serialize's
 * output can be fed straight to Deserialize.
 */
using Meldanix.Types.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Meldanix.Scanning.OnBase
{
    [DataContract]
    public class DocumentInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the name of the calling property when no name is passed.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        [DataMember(IsRequired = true)]
        public Int64 ID { get; set; }
        [DataMember(IsRequired = true)]
        public string Name { get; set; }
        [DataMember(IsRequired = true)]
        public Int64 PageCount { get; set; }
        [DataMember(IsRequired = false)]
        public Int64 PageID { get; set; }
        [DataMember(IsRequired = true)]
        public Int64 Status { get; set; }
        private List<MatchingDocumentInfo> _matchingDocuments = new List<MatchingDocumentInfo>();
        [DataMember(IsRequired = false)]
        public List<MatchingDocumentInfo> MatchingDocuments
        {
            get { return _matchingDocuments; }
            // Only replacing the whole list raises PropertyChanged; adding or removing items in
            // the current list raises nothing. None of the other properties raise the event.
            set
            {
                _matchingDocuments = value;
                OnPropertyChanged("MatchingDocuments");
            }
        }
        [DataMember(IsRequired = false)]
        public RevisionInfo RevisionInfo { get; set; }
    }

    public static class DocumentInfoExtensions
    {
        public static string Serialize(this List<DocumentInfo> documentInfoList)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(List<DocumentInfo>));

            using (Stream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, documentInfoList);
                // Rewinds the stream before reading, since WriteObject leaves the position at the
                // end and ReadToEnd would otherwise return an empty string.
                stream.Position = 0;

                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Has no this parameter, so it is called as DocumentInfoExtensions.Deserialize rather than
        /// on a string.
        /// </summary>
        public static List<DocumentInfo> Deserialize(string documentInfo)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(List<DocumentInfo>));

            using (Stream stream = new MemoryStream())
            {
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    writer.Write(documentInfo);
                    // Flush pushes the buffered text into the stream, and the rewind lets
                    // ReadObject start from the first byte; without both, the serializer would see
                    // an empty or incomplete stream.
                    writer.Flush();

                    stream.Position = 0;

                    object list = serializer.ReadObject(stream);

                    return (List<DocumentInfo>)list;
                }
            }
        }
    }
}
