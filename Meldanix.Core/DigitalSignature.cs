using System;
using System.Runtime.InteropServices;

using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents an Image-Enabled Digital Signature in the OnBase Database. 
    /// </summary>
    [Guid("08CE8DBC-F591-4D9A-BC8A-F4EAB51EDB21")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Meldanix.OnBaseObjs.1")]
    [Serializable]
    public class DigitalSignature : DataObjectContainer<usersignhist>, ILockable
    {

        /// <summary>
        /// Corresponding signature database column DigSigDocID which is at the OnBase document level.
        /// </summary>
        public long DocumentID
        {
            get { return this.dataObject.itemnum; }
            internal set { this.dataObject.itemnum = value; }
        }

        /// <summary>
        /// Corresponding signature database column DigSigType.
        /// </summary>
        internal SignatureTypes SignatureType
        {
            // The stored signflag is cast straight to the enum, so unknown stored values come back
            // as undefined enum values.
            get { return (SignatureTypes)this.dataObject.signflag; }
            set
            {
                // AllTypes is a query filter only and can never be stored on a signature.
                if (value == SignatureTypes.AllTypes)
                {
                    throw new InvalidOperationException(string.Format("Value {0} is not valid.", SignatureTypes.AllTypes));
                }
                this.dataObject.signflag = (long)value;
            }
        }

        /// <summary>
        /// Corresponding signature database column DigSigRevID containing the the document revision id.
        /// </summary>
        public long RevisionID
        {
            get { return this.dataObject.docrevnum; }
            internal set { this.dataObject.docrevnum = value; }
        }

        /// <summary>
        /// Corresponding signature database column DigSigFileTypeID which is at the Page level.  Must be saved with each call.
        /// This is the same class instance but the file type may change since each page can have a different file type.
        /// </summary>
        public long FileTypeID
        {
            get { return this.dataObject.filetypenum; }
            internal set { this.dataObject.filetypenum = value; }
        }

        /// <summary>
        /// Corresponding signature database column DigSigUsageCount 
        /// </summary>
        /// <remarks>
        /// Default/null value is 1. Users can modify to be greater than 1.
        /// </remarks>
        public long SignatureUsageCount
        {
            get { return this.dataObject.sigusagecount; }
            set { this.dataObject.sigusagecount = value; }
        }

        /// <summary>
        /// A sequential number representing the order of events.  This field is used when a document 
        /// has more than one signature.
        /// siginc 1 is added to the identity column to increment the sequence number.
        /// </summary>
        public long SequenceNumber
        {
            get { return this.dataObject.seqnum; }
            set { this.dataObject.seqnum = value; }
        }

        /// <summary>
        /// Corresponding signature database column DigSigToken. 
        /// </summary>
        /// <remarks>
        /// Allows for session data and required user info for external 3rd Party Replay.
        /// </remarks>
        public string EncodedToken
        {
            get { return this.dataObject.sigtoken; }
            set { this.dataObject.sigtoken = value; }
        }

        /// <summary>
        /// Corresponding signature database column DigSigUserID
        /// </summary>
        public long UserID
        {
            get { return this.dataObject.usernum; }
            internal set { this.dataObject.usernum = value; }
        }

        /// <summary>
        /// Corresponding signature database column DigSigTimeStamp.  Note: This time stamp
        /// will not match in the database since the database will store the data, 
        /// if Auto Timestamp is not used, but this will contain a true time stamp 
        /// indicating when the digital signature was applied to the document.
        /// </summary>
        /// <remarks>
        /// Use this property if the DigSigTime_Stamp column is populated else do not use
        /// the accessor.
        /// </remarks>
        public DateTime Timestamp
        {
            get { return this.dataObject.sigtimestamp; }
            internal set { this.dataObject.sigtimestamp = value; }
        }

        #region implemntation of ILockable
        /// <summary>
        /// ILockable.LockKeyID Property. 
        /// </summary>
        /// <remarks>
        /// DigitalSignature API only resides at the CoreDocument level so we don't need to pass the
        /// document id.
        /// </remarks>
        public long LockKeyID
        {
            // Locks are keyed by the document, so signatures on one document are serialized.
            get { return DocumentID; }
        }

        /// <summary>
        /// ILockable.LockType Property, always LockType.DigitalSignature 
        /// </summary>
        public LockType LockType
        {
            get { return LockType.DigitalSignature; }
        }

        /// <summary>
        /// ILockable.LockTime Property. 
        /// </summary>
        public DateTime LockTime
        {
            // Reports the current time on every read, not when a lock was taken.
            get { return DateTime.Now; }
        }
        #endregion


        /// <summary>
        /// Empty Construstor of the DigitalSignature class to create a new instance of  
        /// DigitalSignature class that represents an OnBase Object.
        /// </summary>
        public DigitalSignature() { }

        #region enums

        /// <summary>
        /// Represents the available Digital Signature Types in OnBase.  Currently ClientRescan API only supports
        /// Silanis or CertificateBased signing
        /// </summary>
        [ComVisible(true)]
        public enum SignatureTypes : long
        {
            /// <summary>
            /// RESERVED for internal API purposes ONLY.  Represents all signature types, not an actual signature type.
            /// </summary>
            AllTypes = -1,
            /// <summary>
            /// Represents Silanis Tablet Signatures.
            /// </summary>
            Silanis = 0,
            /// <summary>
            /// Represents CertificateBased signatures which are not exportable or PFU Time Stamps for ECM.NET replay.
            /// </summary>
            CertificateBased = 1,
            /// <summary>
            /// Represents CertificateBased signatures that are exportable via ClientRescan API (or ECM.NET)
            /// to be applied to another OnBase document
            /// </summary>
            /// <remarks>Currently ClientRescan API does NOT allow PFU Time Stamp methods to be exported, it is (NOT) a strict
            /// requirement for the clients of the API but ClientRescan will not understand the new UserName/ProviderName
            /// properties.
            /// </remarks>
            CertificateBasedExportable = 2,
            /// <summary>
            /// Represents PFU TimeStamp signatures which are not exportable for ECM.NET replay.
            /// </summary>
            PFUTimeStamp = 3
        }

        /// <summary>
        /// Represents the operations that can be applied to a digital signature
        /// for a document.
        /// </summary>
        public enum Operation : long {
            /// <summary>
            /// DigitalSignature.Operation.AddNew represents when the API (or Validation Module) is adding a new row to DigSigHist.
            /// This will update DigSigUsageCount for the previous signature.
            /// </summary>
            AddNew = 1,
            /// <summary>
            /// Digital Signature.Operation.UpdateExisting represents when the API (or Validation Module) is updating an existing DigSigHist row.
            /// This will update DigSigUsageCount to be 1 greater than previous minimum signature.
            /// </summary>
            UpdateExisting = 2,
            /// <summary>
            /// DigitalSignature.Operation.UpgradeExisting represents when the API (or Validation Module) is upgrading an existing DigSigHist row.
            /// This will update DigSigUsageCount for the signature that is being upgraded.
            /// </summary>
            UpgradeExisting = 3
        };

        #endregion enums
    }
}
