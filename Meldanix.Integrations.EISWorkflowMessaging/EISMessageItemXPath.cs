/*
 * Represents one configured way to pull a value from a message item's data: an XPath string, an
 * optional expression script kept in a configuration blob, and flags. The XPath is compiled on the
 * first read of XPathExpression and kept, with a double-checked lock so concurrent first reads
 * compile it once. The script is fetched on the first read of Expression and kept.
 * EISMessageItemType holds these by ID and skips duplicates.
 */
using System;
using System.Xml.XPath;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;


namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// Describes the method of extracting a value from the data the message item.
    /// </summary>
    public class EISMessageItemXPath :
        CoreDataObjectContainerDataSourceBased<eismsgitemxpath>,
        IDataIndexedById
    {
        private XPathExpression _xpathExpression;
        
        private object _xpathExprLock = new object();

        private string _expression = string.Empty;

        #region flags
        public enum Flags : long
        {
            /// <summary>
            /// A bit in the stored flags column. IgnoreNamespaces tests only this bit, so other
            /// bits in the value do not affect it.
            /// </summary>
            IgnoreNamespaces = 1
        }
        #endregion

        #region constructor

        public EISMessageItemXPath()
        {
        }

        public EISMessageItemXPath(eismsgitemxpath data, string datasourcename)
        {
            dataObject = data;
            this.DataSourceName = datasourcename;
        }

        #endregion

        #region properties

        public long ID
        {
            get { return this.dataObject.eismsgitemxpthnum; }
        }

        public long MessageItemTypeId
        {
            get
            {
                return dataObject.eismsgitemtypenum;
            }
        }

        public string Name
        {
            get { return this.dataObject.xpathname; }
        }


        public bool IgnoreNamespaces
        {
            get 
            {
                return ((Flags)dataObject.flags).HasFlag(Flags.IgnoreNamespaces);
            }
        }

        public string XPath
        {
            get { return this.dataObject.eisxpath; }
        }

        public long ExpressionBlobNum
        {
            get
            {
                return dataObject.expressionblobnum;
            }
        }

        /// <summary>
        /// Gets the message item type.
        /// </summary>
        /// <value>
        /// The message item type.
        /// </value>
        public EISMessageItemType MessageItemType
        {
            get
            {
                return EISMessageItemType.FromID(this.DataSourceName, this.MessageItemTypeId);
            }
        }

        /// <summary>
        /// Gets the XPath expression.
        /// </summary>
        /// <value>
        /// The xpath expression.
        /// </value>
        public XPathExpression XPathExpression
        {
            get
            {
                if (_xpathExpression == null)
                {
                    lock (_xpathExprLock)
                    {
                        if (_xpathExpression == null)
                        {
                            // Compile checks only the syntax and is not tied to a document, so the
                            // one compiled expression can be reused across message items. An XPath
                            // that does not parse makes every read of this property throw, because
                            // nothing is stored.
                            _xpathExpression = XPathExpression.Compile(this.XPath);
                        }
                    }
                }
                return _xpathExpression;
            }
        }

        /// <summary>
        /// Retrieves the script associated with the expression
        /// </summary>
        public string Expression
        {
            get
            {
                // An empty value stands for "not loaded", so a blob that yields an empty string is
                // fetched again on every read.
                if (string.IsNullOrEmpty(_expression))
                {
                    EISMessageItemDataAccess eisMessageItemDataAccess = new EISMessageItemDataAccess(this.DataSourceName);
                    _expression = eisMessageItemDataAccess.GetConfigBlobDataAsString(dataObject.expressionblobnum);
                }
                return _expression;
            }
        }
        #endregion
    }
}
