using System;
using FenteLor;
using Meldanix.Types;
using Meldanix.Public;
using Meldanix.Common;

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// Data related to DocumentRequest
    /// </summary>
    public class DocumentRequestData
    {
        internal readonly dcbatch _dcbatch;

        #region Constructors
        /// <summary>
        /// Creates a new instance of DocumentRequestData
        /// </summary>
        public DocumentRequestData() : this(new dcbatch())
        {
            // The empty OnBase DateTime
            _dcbatch.requesttime = BelviZaEmptyTime.Value;
            // Status 1 is the value the NewBatch getter reads as true. Any value other than zero
            // counts as a new batch.
            _dcbatch.status = 1; // New batch
            _dcbatch.ownerid = 0;
        }

        /// <summary>
        /// Creates a new instance of DocumentRequestData
        /// </summary>
        /// <param name="dcbatch">References the underlying OnBase database table.</param>
        public DocumentRequestData(dcbatch dcbatch)
        {
            // The row is shared, so every property below reads and writes it directly. Only the
            // parameterless constructor sets the default status, owner and time.
            _dcbatch = dcbatch;
        }
        #endregion

        /// <summary>
        /// Gets or sets the id of this DocumentRequestData.
        /// </summary>
        /// <value>The id of this DocumentRequestData.</value>
        public long ID
        {
            get { return _dcbatch.dcbatchnum; }
            set { _dcbatch.dcbatchnum = value; }
        }

        /// <summary>
        /// Gets or sets the id of the item to merge documents into.
        /// </summary>
        /// <value>The item id</value>
        public long DocID
        {
            get { return _dcbatch.itemnum; }
            set { _dcbatch.itemnum = value; }
        }

        /// <summary>
        /// Gets or sets the object id of the item to merge documents into.
        /// </summary>
        /// <value>The object id.</value>
        public long ObjectID
        {
            get { return _dcbatch.objectid; }
            set { _dcbatch.objectid = value; }
        }

        /// <summary>
        /// Gets or sets the id of the template to use.
        /// </summary>
        /// <value>The template id.</value>
        public long TemplateID
        {
            get { return _dcbatch.dctemplatenum; }
            set { _dcbatch.dctemplatenum = value; }
        }

        /// <summary>
        /// Gets or sets the XML document needed to merge the document.
        /// </summary>
        /// <value>The XML document as a string.</value>
        public string Xml
        {
            get { return _dcbatch.xmldata; }
            set { _dcbatch.xmldata = value; }
        }

        /// <summary>
        /// Gets or sets the DocTypeID.
        /// </summary>
        /// <value>The DocTypeID.</value>
        public long DocTypeID
        {
            get { return _dcbatch.itemtypenum; }
            set { _dcbatch.itemtypenum = value; }
        }

        /// <summary>
        /// Gets or sets whether this instance is a new batch.
        /// </summary>
        /// <value><c>true</c> if new batch; otherwise, <c>false</c>.</value>
        public bool NewBatch
        {
            // Any status other than zero reads as true, but the setter only ever writes 1 or 0.
            get { return _dcbatch.status != 0; }
            set { _dcbatch.status = value ? 1 : 0; }
        }

        /// <summary>
        /// Gets or sets the RequestTime.
        /// </summary>
        /// <value>The RequestTime.</value>
        public DateTime RequestTime
        {
            get { return _dcbatch.requesttime; }
            set { _dcbatch.requesttime = value; }
        }

        /// <summary>
        /// Gets or sets the Owner.
        /// </summary>
        /// <value>The Owner.</value>
        public long Owner
        {
            get { return _dcbatch.ownerid; }
            set { _dcbatch.ownerid = value; }
        }

        /// <summary>
        /// Gets or sets the number of errors.
        /// </summary>
        /// <value>The number of errors.</value>
        public long ErrorCount
        {
            get { return _dcbatch.dcerrcount; }
            set { _dcbatch.dcerrcount = value; }
        }

        /// <summary>
        /// Gets or sets the ErrorMessage.
        /// </summary>
        /// <value>The ErrorMessage.</value>
        public string ErrorMessage
        {
            get { return _dcbatch.dcerrmessage; }
            set { _dcbatch.dcerrmessage = value; }
        }

        private BatchFlags Flags
        {
            // All the bool flag properties below read and write through this cast. Bits that have
            // no BatchFlags member are kept, because each setter only changes its own bit.
            get { return (BatchFlags)_dcbatch.flags; }
            set { _dcbatch.flags = (long)value; }
        }
        /// <summary>
        /// Gets or sets the InheritKeywords.
        /// </summary>
        /// <value>The InheritKeywords.</value>
        public bool InheritKeywords
        {
            get { return (Flags & BatchFlags.InheritKeywords) == BatchFlags.InheritKeywords; }
            set
            {
                // Only this one bit is set or cleared. The other option bits are left as they
                // were.
                if (value)
                    Flags |= BatchFlags.InheritKeywords;
                else
                    Flags &= ~BatchFlags.InheritKeywords;
            }
        }

        /// <summary>
        /// Gets or sets the CreateRevisionIfPossible.
        /// </summary>
        /// <value>The CreateRevisionIfPossible.</value>
        public bool CreateRevisionIfPossible
        {
            get { return (Flags & BatchFlags.CreateRevisionIfPossible) == BatchFlags.CreateRevisionIfPossible; }
            set
            {
                if (value)
                    Flags |= BatchFlags.CreateRevisionIfPossible;
                else
                    Flags &= ~BatchFlags.CreateRevisionIfPossible;
            }
        }
        
        /// <summary>
        /// Gets or sets the UseSessionPropertyBag.
        /// </summary>
        /// <value>The UseSessionPropertyBag.</value>
        public bool UseSessionPropertyBag
        {
            get { return (Flags & BatchFlags.UseSessionPropertyBag) == BatchFlags.UseSessionPropertyBag; }
            set
            {
                if (value)
                    Flags |= BatchFlags.UseSessionPropertyBag;
                else
                    Flags &= ~BatchFlags.UseSessionPropertyBag;
            }
        }

        /// <summary>
        /// Gets or sets the UseScopedPropertyBag.
        /// </summary>
        /// <value>The UseScopedPropertyBag.</value>
        public bool UseScopedPropertyBag
        {
            get { return (Flags & BatchFlags.UseScopedPropertyBag) == BatchFlags.UseScopedPropertyBag; }
            set
            {
                if (value)
                    Flags |= BatchFlags.UseScopedPropertyBag;
                else
                    Flags &= ~BatchFlags.UseScopedPropertyBag;
            }
        }

        /// <summary>
        /// Gets or sets the UsePersistentWorkItemPropertyBag.
        /// </summary>
        /// <value>The UsePersistentWorkItemPropertyBag.</value>
        public bool UsePersistentWorkItemPropertyBag
        {
            get { return (Flags & BatchFlags.UsePersistentWorkItemPropertyBag) == BatchFlags.UsePersistentWorkItemPropertyBag; }
            set
            {
                if (value)
                    Flags |= BatchFlags.UsePersistentWorkItemPropertyBag;
                else
                    Flags &= ~BatchFlags.UsePersistentWorkItemPropertyBag;
            }
        }

        /// <summary>
        /// Gets or sets the CreateRevisionOf.
        /// </summary>
        /// <value>The CreateRevisionOf.</value>
        public long CreateRevisionOf
        {
            get { return _dcbatch.itemrevisionnum; }
            set { _dcbatch.itemrevisionnum = value; }
        }

        /// <summary>
        /// Gets or sets the LifeCycleID.
        /// </summary>
        /// <value>The LifeCycleID.</value>
        public long LifeCycleID
        {
            get { return _dcbatch.lcnum; }
            set { _dcbatch.lcnum = value; }
        }


        /// <summary>
        /// Gets the element representation of this work item.
        /// </summary>
        /// <returns>Element representation of this work item.</returns>
        public Element ToElement()
        {
            // The template ID is written under the key TemplateID, but FromElement reads
            // templateID. The round trip depends on the element lookup ignoring case.
            PropertyBag bag = new PropertyBag()
            {
                ["batchID"] = ID,
                ["docID"] = DocID,
                ["objectID"] = ObjectID,
                ["TemplateID"] = TemplateID,
                ["xml"] = Xml,
                ["docTypeID"] = DocTypeID,
                ["newBatch"] = NewBatch,
                ["requestTime"] = RequestTime,
                ["owner"] = Owner,
                ["createRevisionIfPossible"] = CreateRevisionIfPossible,
                ["createRevisionOf"] = CreateRevisionOf,
                ["lifeCycleID"] = LifeCycleID,
                ["useSessionPropertyBag"] = UseSessionPropertyBag,
                ["useScopedPropertyBag"] = UseScopedPropertyBag,
                ["usePersistentWorkItemPropertyBag"] = UsePersistentWorkItemPropertyBag

            };

            // InheritKeywords, ErrorCount and ErrorMessage are not written into the element, so
            // they are lost when the data is sent this way.
            return new Element("DocumentRequest", bag);
        }

        /// <summary>
        /// Makes a DocumentRequestData out of element.
        /// </summary>
        /// <param name="element">Element containing the document request data.</param>
        /// <returns>DocumentRequestData representing the Element.</returns>
        public static DocumentRequestData FromElement(Element element)
        {
            // Starting from a bare row skips the defaults set by the parameterless constructor.
            // Every value comes from the element, and a missing key converts to zero or false.
            return new DocumentRequestData(new dcbatch())
            {
                ID = Convert.ToInt64(element["batchID"]),
                DocID = Convert.ToInt64(element["docID"]),
                ObjectID = Convert.ToInt64(element["objectID"]),
                TemplateID = Convert.ToInt64(element["templateID"]),
                Xml = Convert.ToString(element["xml"]),
                DocTypeID = Convert.ToInt64(element["docTypeID"]),
                NewBatch = Convert.ToBoolean(element["newBatch"]),
                RequestTime = Convert.ToDateTime(element["requestTime"]),
                Owner = Convert.ToInt64(element["owner"]),
                CreateRevisionIfPossible = Convert.ToBoolean(element["createRevisionIfPossible"]),
                CreateRevisionOf = Convert.ToInt64(element["createRevisionOf"]),
                LifeCycleID = Convert.ToInt64(element["lifeCycleID"]),
                UseSessionPropertyBag = Convert.ToBoolean(element["useSessionPropertyBag"]),
                UseScopedPropertyBag = Convert.ToBoolean(element["useScopedPropertyBag"]),
                UsePersistentWorkItemPropertyBag = Convert.ToBoolean(element["usePersistentWorkItemPropertyBag"]),
            };
        }
    }
}
