using Meldanix.Integrations.Fax.Interfaces;
using RFCOMAPILib;
using System;
using System.IO;
using System.Collections.Generic;

namespace Meldanix.Integrations.Rightfax
{
    /// <summary>
    /// Meldanix.Integrations.RightFax wrapper around RFCOMAPILib.Fax.
    /// </summary>
    internal class RightFaxFax : IFax, IDisposable
    {
        /// <summary>
        /// The COM object owned by this wrapper. Dispose releases it and sets it to null, so any
        /// member used after Dispose throws NullReferenceException.
        /// </summary>
        private RFCOMAPILib.Fax _fax;
        private IFileStreamFactory _fileStreamFactory;
        private IMarshalWrapper _marshal;

        /// <summary>
        /// Initializes a new instance of the RightFaxFax class. 
        /// This class is a wrapper around RFCOMAPILib.Fax. 
        /// The Fax class encapsulates a single Fax. The Fax COM object contains properties that describe the fax
        /// itself. This includes Attachments and Fax Status.
        /// </summary>
        /// <param name="sourceFax">The RFCOMAPILib.Fax object to wrap.</param>
        /// <param name="fileStreamFactory">Factory used to open the attachment files.</param>
        /// <param name="marshal">Wrapper used to release COM objects.</param>
        internal RightFaxFax(RFCOMAPILib.Fax sourceFax, IFileStreamFactory fileStreamFactory, IMarshalWrapper marshal)
        {
            _fax = sourceFax;
            _fileStreamFactory = fileStreamFactory;
            _marshal = marshal;
        }

        /// <summary>
        /// Uses the default file stream factory and marshal wrapper. The internal constructor lets
        /// both be supplied.
        /// </summary>
        public RightFaxFax(RFCOMAPILib.Fax sourceFax)
            : this(sourceFax, new FileStreamFactory(), new MarshalWrapper()) { }

        public object Handle => _fax.Handle;

        #region IDisposible Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        protected virtual void Dispose(bool disposing)
        {
            // The null check makes repeated Dispose calls do nothing. The finalizer also reaches
            // here with disposing false and releases the COM object then too.
            if (_fax != null)
            {
                _marshal.ReleaseComObject(_fax);
                _fax = null;
            }
        }

        ~RightFaxFax()
        {
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// Gets Streams of the attachments of the Fax. Clients are responsible for closing the Streams.
        /// </summary>
        /// <returns>Streams of the Attachments of the Fax object.</returns>
        public List<Stream> Attachments
        {
            get
            {
                var attachments = new List<Stream>();

                RFCOMAPILib.Attachments attach = _fax.Attachments;
                // The COM collection is one-based, so the index runs from 1 to Count inclusive.
                for (int index = 1; index <= attach.Count; index++)
                {
                    RFCOMAPILib.Attachment att = attach[index];

                    // Only rfATCom attachments with a ".tif" extension are returned. ToLower makes
                    // the match case-insensitive, so ".TIF" also counts. Every attachment's COM
                    // reference is released, whether or not it was returned.
                    if (att.AttachmentType == RFCOMAPILib.AttachmentType.rfATCom)
                    {
                        string ext = Path.GetExtension(att.FileName);
                        if (ext.ToLower() == ".tif")
                        {
                            // DeleteOnClose removes the file when the caller closes the stream.
                            // FileShare.None blocks other opens while it is open. The caller owns
                            // each stream in the list.
                            Stream sr = _fileStreamFactory.GetFileStream(att.FileName,
                                FileMode.Open, FileAccess.Read, FileShare.None,
                                bufferSize: 32768, options: FileOptions.DeleteOnClose);
                            attachments.Add(sr);
                        }
                    }

                    _marshal.ReleaseComObject(att);
                    att = null;
                }
                _marshal.ReleaseComObject(attach);
                attach = null;

                return attachments;
            }
        }
        
        /// <summary>
        /// This method marks archived fax marked so it doesn't get archived twice. 
        /// </summary>
        public void Mark()
        {
            // Mark is called only while flag 1 is off, so calling this on an already flagged fax
            // does nothing.
            if (_fax.IsGenericFlag1On != RFCOMAPILib.BoolType.rfTRUE)
            {
                _fax.Mark(RFCOMAPILib.FaxMarkType.rfGenericFlag1, RFCOMAPILib.BoolType.rfFALSE);
            }
        }

        /// <summary>
        /// Gets the Fax meta data in XML format.
        /// </summary>
        public string XML
        {
            get
            {
                string xml = string.Empty;

                xml = _fax.XML;

                return xml;
            }
        }

        /// <summary>
        /// Gets the date time the fax was received.
        /// </summary>
        public DateTime Date   
        {
            get 
            { 
                return _fax.FaxRecordDateTime;
            }
        }

        /// <summary>
        /// Gets the Status of the fax.
        /// </summary>
        public int Status   
        {
            get 
            { 
                return (int) _fax.FaxStatus;
            }
        }

        public string GetPropertyValue(string propertyName)
        {
            return FaxProperties.GetPropertyValueFromFax(propertyName, _fax);
        }
    }
}
