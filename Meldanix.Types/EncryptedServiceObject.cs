/*
 * Base class for service objects whose XML children may arrive as one encrypted text block.
 * ReadXml reads the start node through ReadXmlInitial, which notes an encryptContents attribute
 * and lets the subclass initialise, then passes each child element or, when flagged, each text
 * node to readXmlLoop. For encrypted content the text is decrypted into a second XML document
 * whose root goes through encryptableReadXmlInitial again and whose child elements go to
 * encryptableReadXmlLoop. Writing hands straight to encryptableWriteXml with no encryption step
 * here. The crypto provider is created lazily and released by Dispose.
 */
using System;
using System.IO;
using Meldanix.Types.Security.Cryptography.Legacy;
using System.Xml;
using Meldanix.Public;
using System.Text;
using System.Security.Cryptography;

namespace Meldanix.Types
{
    [Serializable]
    public abstract class EncryptedServiceObject : ServiceObject, IDisposable
    {
        #region Types
        const string ENCRYPTCONTENTS = "encryptContents";
        #endregion
        #region Constructors
        private static readonly byte[] _iv = new byte[0];
        #endregion

        #region Properties
        /// <summary>
        /// Set when the read node carries the encryptContents attribute; no shown code sets it back
        /// to false.
        /// </summary>
        private bool _encryptContents = false;
        [NonSerialized()]
        private SymmetricCryptoProvider _scp;
        /// <summary>
        /// Created on first use because _scp is not serialized and must be rebuilt after
        /// deserialization.
        /// </summary>
        private SymmetricCryptoProvider SymmetricCryptoProvider
        {
            get
            {
                if (_scp == null)
                {
                    _scp = new SymmetricCryptoProvider(Pas55w04d5.Key128Bit, CryptoAlgorithm.RC4);
                    _scp.Cipher = CipherMode.CFB;
                    _scp.Encoding = Encoding.UTF8;
                }
                return _scp;
            }
        }
        #endregion

        #region Methods
        private string decrypt(string xml)
        {
            return this.SymmetricCryptoProvider.Decrypt(xml, _iv);
        }
        #endregion

        #region Serialization
        #region Serialization Helper Methods
        protected abstract void encryptableReadXmlInitial(XmlReader reader, SerializationContext context);
        protected abstract void encryptableReadXmlLoop(XmlReader reader, SerializationContext context);
        protected abstract void encryptableWriteXml(XmlWriter writer, SerializationContext context);
        #endregion

        #region WriteXml
        public override void WriteXml(XmlWriter writer, SerializationContext context)
        {
            encryptableWriteXml(writer, context);
        }
        #endregion

        #region ReadXml
        public override void ReadXml(XmlReader reader, SerializationContext context)
        {
            this.ReadXmlInitial(reader, context);

            // An empty element has no children or text to read.
            if (!reader.IsEmptyElement)
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                        {
                            this.ReadXmlLoop(reader, context);
                            break;
                        }
                        case XmlNodeType.EndElement:
                        {
                            // The end of this object's own node ends the read.
                            return;
                        }
                        case XmlNodeType.Text:
                        {
                            // Text nodes are only meaningful when the contents are encrypted;
                            // otherwise they are ignored.
                            if (_encryptContents)
                            {
                                if (readXmlLoop(reader, context))
                                {
                                    // The readXmlLoop has encountered an end element
                                    return;
                                }
                            }
                            break;
                        }
                    }              
                }
            }
            else
            {
                this.ReadXmlInitial(reader, context);
            }
        }

        protected override void ReadXmlInitial(XmlReader reader, SerializationContext context)
        {
            // Only the attribute's presence matters; its value is not read.
            if (reader.MoveToAttribute(ENCRYPTCONTENTS))
            {
                _encryptContents = true;
                // Returns the reader from the attribute to the element so the subclass sees the
                // element's name.
                reader.MoveToElement();
            }
            this.encryptableReadXmlInitial(reader, context);
            reader.MoveToElement();
        }

        protected override void ReadXmlLoop(XmlReader reader, SerializationContext context)
        {
            readXmlLoop(reader, context);
        }

        /// <summary>
        /// Return true if an end element is encountered. This will end the read loop
        /// because there has been a recursive read of the encrypted content. This
        /// will happen only if the actual xml reader has not skipped past the 
        /// encrypted content already, which only occurs for subclasses of
        /// EncryptedServiceObject that don't override methods whose default 
        /// implementatino includes a reader.Skip() done after the read loop exits.
        /// </summary>
        private bool readXmlLoop(XmlReader reader, SerializationContext context)
        {
            if (_encryptContents)
            {
                if (!reader.IsEmptyElement)
                {
                    string cipherText = null;
                    // ReadString gathers the text content; an empty result means there is nothing
                    // to decrypt.
                    cipherText = reader.ReadString();
                    if (cipherText.Length == 0) return false;
                    cipherText = decrypt(cipherText);
                    using (StringReader stringReader = new StringReader(cipherText))
                    {
                        using (XmlTextReaderEx xtre = new XmlTextReaderEx(stringReader, true))
                        {
                            // Moves the inner reader onto the decrypted document's root node.
                            xtre.Read();
                            // The subclass reinitialises from the decrypted root, for example an
                            // ElementList clears its items again.
                            this.encryptableReadXmlInitial(xtre, context);

                            // The decrypted root must match this object's XmlName, compared
                            // case-insensitively, or reading stops with an exception.
                            if (string.Compare(xtre.LocalName, XmlName, true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                                throw new System.InvalidOperationException(
                                    string.Format("xml node is not of type {0}, it is type: {1}", XmlName, xtre.LocalName));

                            while (xtre.Read())
                            {
                                switch (xtre.NodeType)
                                {
                                    case XmlNodeType.Element:
                                        {
                                            this.encryptableReadXmlLoop(xtre, context);
                                            break;
                                        }
                                    case XmlNodeType.EndElement:
                                        {
                                            // The first end element in the decrypted document ends
                                            // the read, and true tells ReadXml to stop its loop
                                            // too.
                                            return true;
                                        }
                                }
                            }
                        }
                    }
                    return true;
                }
            }
            else
            {
                // Without encryption each child element goes straight to the subclass.
                this.encryptableReadXmlLoop(reader, context);
            }

            return false;
        }

        #endregion
        #endregion

        #region IDisposable Members
        private bool disposedValue = false;        // To detect redundant calls
        
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    // The provider exists only if decryption ever ran, so it may be null here.
                    if (_scp != null)
                    {
                        _scp.Dispose();
                    }
                }
            }
            // Set after the first call so later calls do nothing.
            this.disposedValue = true;
        }

         public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
