/*
 * Represents a configured XSLT transformation from one message item type to a target type, read
 * from one data source. Both types are looked up by ID through the data source's type list on each
 * access. The stylesheet is read from a configuration blob and compiled only on the first read of
 * Transformation, then kept for the life of the object. A lock makes concurrent first reads
 * compile it once.
 */
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using System.Xml.Xsl;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// Describes the transformations that are defined between message item
    /// types.
    /// </summary>
    public class EISMessageItemTransformation :
        CoreDataObjectContainerDataSourceBased<eismsgitemtrnsfrm>,
        IDataIndexedById
    {
        // Lazily compile the transformation since it is costly.
        private XslCompiledTransform _xsltTransformation;
        /// <summary>
        /// Guards the first compile. Each instance has its own lock, so different transformations
        /// compile independently.
        /// </summary>
        private object _transformationLock = new object();
        #region constructor

        public EISMessageItemTransformation()
        {
        }

        public EISMessageItemTransformation(eismsgitemtrnsfrm data, string datasourcename)
        {
            dataObject = data;
            this.DataSourceName = datasourcename;
        }

        #endregion

        #region properties
        public long ID
        {
            get { return this.dataObject.eismsgitemtrfmnum; }
        }

        public long MessageItemTypeId
        {
            get
            {
                return dataObject.eismsgitemtypenum;
            }
        }

        public long TargetMessageItemTypeId
        {
            get
            {
                return dataObject.targeteismsgitemtypenum;
            }
        }

        public long XsltBlobID
        {
            get
            {
                return dataObject.xsltblobnum;
            }
        }

        /// <summary>
        /// Gets the original EIS Message Item Type.
        /// </summary>
        public EISMessageItemType MessageItemType
        {
            get
            {
                return EISMessageItemType.FromID(this.DataSourceName, this.MessageItemTypeId);
            }
        }

        /// <summary>
        /// Gets the target EIS Message Item Type to transform to.
        /// </summary>
        public EISMessageItemType TargetMessageItemType
        {
            get
            {
                return EISMessageItemType.FromID(this.DataSourceName, this.TargetMessageItemTypeId);
            }
        }

        /// <summary>
        /// Gets the transformation that will convert the original EIS Message Item Type
        /// to the Target EIS Message ITem Type.
        /// </summary>
        /// <value>
        /// The transformation.
        /// </value>
        public XslCompiledTransform Transformation
        {
            get
            {
                // An XsltBlobID of 0 means there is no stylesheet, and the getter then returns
                // null without locking or reading anything. The outer null test lets later reads
                // skip the lock; the inner test stops a thread that waited on the lock from
                // compiling a second time.
                if (this.XsltBlobID != 0 && _xsltTransformation == null)
                {
                    lock(_transformationLock) 
                    {
                        if(_xsltTransformation == null)
                        {
                            // If reading or compiling throws, the field stays null and the
                            // exception reaches the caller, so the next read tries again.
                            _xsltTransformation = getTransformation(this.DataSourceName, this.XsltBlobID);
                        }
                    }
                }

                return _xsltTransformation;
            }
        }

        private XslCompiledTransform getTransformation(string dataSourceName, long blobid)
        {
            XslCompiledTransform xslTransformation = null;
            using (var fs = BlobAccess<eismsgitemcfgblob>.ReadBlob(dataSourceName, blobid))
            { 
                            
                var xmlReaderSettings = new System.Xml.XmlReaderSettings();
                // With Ignore, a DOCTYPE in the stylesheet is skipped without any DTD processing,
                // where the reader's default setting would throw instead.
                xmlReaderSettings.DtdProcessing = System.Xml.DtdProcessing.Ignore;

                using (var xmlReader = System.Xml.XmlReader.Create(fs, xmlReaderSettings))
                {
                    xslTransformation = new XslCompiledTransform();
                    // Load compiles with the default XSLT settings. When it returns, both using
                    // blocks close the reader and the blob stream before the compiled transform is
                    // returned.
                    xslTransformation.Load(xmlReader);
                }
            }
            return xslTransformation;
        }
        #endregion
    }

    public class EISMessageItemTransformationList : DataObjectList<EISMessageItemTransformation>
    {
        public EISMessageItemTransformationList()
        {
        }
        

    }
}
