/*
 * Defines the WCF contracts used to send document events: data contracts for document and keyword
 * details, and a message contract. The message's headers carry the event, document, keyword
 * records and aliases, while its body streams the file content. Internal properties carry no
 * header or body attribute, so they stay out of the wire message and hold sending state such as
 * the target URL and alias tokens. Disposing a message releases its body stream and every token.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using Meldanix.Core;
using Meldanix.Core.ERS.Messaging;
using static Meldanix.Core.EventManager;
using Meldanix.Integrations.TPE;

namespace Meldanix.Integrations.TPE
{
    /// <summary>
    /// Properties are serialized only because each is marked DataMember; a new property needs the
    /// attribute to reach the receiver.
    /// </summary>
    [DataContract(Namespace = "http://integrations.tpe.example/")]
    public class DocumentInfo
    {
        [DataMember]
        public long ID { get; set; }
        [DataMember]
        public long RevisionID { get; set; }
        [DataMember]
        public long RenditionID { get; set; }
        [DataMember]
        public String TypeName { get; set; }
        [DataMember]
        public long TypeID { get; set; }
        [DataMember]
        public String GroupTypeName { get; set; }
        [DataMember]
        public long GroupTypeID { get; set; }
        [DataMember]
        public String Name { get; set; }
        [DataMember]
        public DateTime Date { get; set; }
        [DataMember]
        public DateTime DateStored { get; set; }
        [DataMember]
        public Int64? Institution { get; set; }
    }

    /// <summary>
    /// A named collection type so the keyword record list serializes under this contract namespace.
    /// </summary>
    [CollectionDataContract(Namespace = "http://integrations.tpe.example/")]
    public class KeywordRecordInfoList : List<KeywordRecordInfo>
    {
    }

    [DataContract(Namespace = "http://integrations.tpe.example/")]
    public class KeywordRecordInfo
    {
        /// <summary>
        /// Starts with an empty keyword list so callers can add without a null check.
        /// </summary>
        public KeywordRecordInfo()
        {
            Keywords = new List<KeywordInfo>();
        }

        [DataMember]
        public List<KeywordInfo> Keywords { get; set; }
        [DataMember]
        public long ID { get; set; }
        [DataMember]
        public long TypeID { get; set; }
        [DataMember]
        public String TypeName { get; set; }
    }

    [DataContract(Namespace = "http://integrations.tpe.example/")]
    public class KeywordInfo
    {
        [DataMember]
        public long TypeID { get; set; }
        [DataMember]
        public String TypeName { get; set; }
        [DataMember]
        public String Value { get; set; }
    }

    [MessageContract(
        WrapperNamespace = "http://integrations.tpe.example/")]
    public class Message : IERSMessage, IDisposable
    {
        private bool _disposed = false;

        /// <summary>
        /// Every collection and the body start non-null; Data is Stream.Null until content is
        /// assigned, and a message counts as one content part by default.
        /// </summary>
        public Message()
        {
            KeywordRecords = new KeywordRecordInfoList();
            Tokens = new List<AliasToken>();
            Document = new DocumentInfo();
            Events = new List<long>();
            ActionNum = DocumentEventType.AddDocument;
            SubactionNum = DocumentEventFlags.None;
            ImpactedAliases = new List<string>();
            Data = Stream.Null;
            _disposed = false;
            TotalContentParts = 1;
        }

        internal List<long> Events { get; set; }

        internal bool IsPing { get; set; }

        [MessageHeader(Namespace = "http://integrations.tpe.example/", Name = "ActionNum")]
        public DocumentEventType ActionNum { get; set; }

        [MessageHeader(Namespace = "http://integrations.tpe.example/", Name = "SubActionNum")]
        public DocumentEventFlags SubactionNum { get; set; }

        [MessageHeader(Namespace = "http://integrations.tpe.example/")]
        public long TotalContentParts { get; set; }

        [MessageHeader(Namespace = "http://integrations.tpe.example/")]
        public DocumentInfo Document { get; set; }

        [MessageHeader(Namespace = "http://integrations.tpe.example/")]
        public KeywordRecordInfoList KeywordRecords { get; set; }

        [MessageHeader(Namespace = "http://integrations.tpe.example/")]
        public List<String> ImpactedAliases { get; set; }

        [MessageHeader(Namespace = "http://integrations.tpe.example/")]
        public String DefaultAlias { get; set; }

        [MessageHeader(Namespace = "http://integrations.tpe.example/")]
        public String DataExtenstion { get; set; }

        /// <summary>
        /// With a Stream body member, WCF requires it to be the only body part, so all other data
        /// is carried in headers.
        /// </summary>
        [MessageBodyMember(Namespace = "http://integrations.tpe.example/")]
        public System.IO.Stream Data { get; set; }

        internal long Url { get; set; }

        internal String Guid { get; set; }

        internal List<AliasToken> Tokens { get; set; }

        #region Internal Use 

        internal Rendition CurrentRendition { get; set; }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool isDisposing)
        {
            if (!_disposed)
            {
                if (isDisposing)
                {
                    // Each disposal is wrapped so a failing stream or token does not stop the rest
                    // from being released.
                    if (Data != null)
                    {
                        try
                        {
                            Data.Dispose();
                        }
                        catch { }
                    }

                    // Tokens hold their own streams, so disposing the message also disposes them.
                    foreach (AliasToken t in Tokens)
                    {
                        try { t.Dispose(); }
                        catch { }
                    }
                }
                // Afterwards Data is null rather than Stream.Null.
                Data = null;
                _disposed = true;
            }
        }

        #endregion
    }
}
