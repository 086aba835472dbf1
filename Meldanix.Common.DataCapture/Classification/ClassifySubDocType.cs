/*
 * Wraps one classifysubdoctypes row: a named sub type under the classifier document type in
 * clsdoctypenum, with an equation string, and every property passes straight to the base's
 * dataObject.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A sub document type of a classifier document type: one row of the classifysubdoctypes table.
    /// </summary>
    public class ClassifySubDocType : CoreDataObjectContainerDataSourceBased<classifysubdoctypes>
    {
        public ClassifySubDocType() { }

        public long ID
        {
            get { return base.dataObject.clssubdoctypenum; }
            set { base.dataObject.clssubdoctypenum = value; }
        }

        /// <summary>
        /// Holds the parent's clsdoctypenum, the same field that ClassifyNBDocType.DocTypeID uses.
        /// </summary>
        public long ClassifyDocTypeID
        {
            get { return base.dataObject.clsdoctypenum; }
            set { base.dataObject.clsdoctypenum = value; }
        }

        public string Name
        {
            get { return base.dataObject.clssubdoctypename; }
            set { base.dataObject.clssubdoctypename = value; }
        }

        /// <summary>
        /// Stored and returned as plain text; nothing here parses or checks it.
        /// </summary>
        public string Equation
        {
            get { return base.dataObject.clssubdoctypeequation; }
            set { base.dataObject.clssubdoctypeequation = value; }
        }
    }
}
