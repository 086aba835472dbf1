using System;
using System.Runtime.InteropServices;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// A Populate Document Folder object.
    /// </summary>
    public sealed class PopulateDocumentFolderObject : BaseObject
    {
        /// <summary>
        /// The wrapped object is null when the application-only constructor is used, and then every
        /// member throws.
        /// </summary>
        private readonly Object _wvObject;

        /// <summary>
        /// Gets the complete set of attribute values for the object.
        /// </summary>
        /// <remarks>
        /// In WorkView, the term "attribute" in general means a data element without
        /// any actual data values. The term "attribute value" is a single data value
        /// associated with an attribute. This list allows you to retrieve the full set
        /// of available values for the object's fields.
        /// </remarks>
        public AttributeValueList AttributeValues
        {
            get { return _wvObject.AttributeValues; }
        }

        internal PopulateDocumentFolderObject(Meldanix.Unity.Application application) : base(application) { }

        internal PopulateDocumentFolderObject(Meldanix.Unity.Application application, Object wvObject) : base(application, wvObject)
        {
            _wvObject = wvObject;
        }

        /// <summary>
        /// Gets the related object specified by a relationship in the dotted address from this object.
        /// </summary>
        /// <param name="dottedAddress">The dotted address.</param>
        /// <returns>The related object.</returns>
        public Object GetRelatedObject(string dottedAddress)
        {
            return _wvObject.GetRelatedObject(dottedAddress);
        }
    }
}
