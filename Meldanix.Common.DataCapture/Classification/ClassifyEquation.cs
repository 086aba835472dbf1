/*
 * Wraps one classifyequations row: each property reads and writes a column of the inherited
 * dataObject. An equation ties to its classifier system through SystemID and to a ClassifyDocType
 * through ClassifyDocTypeID, which uses the same clsdoctypenum column as ClassifyDocType.ID.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A classification equation of a classifier system and document type: one row of the classifyequations table.
    /// </summary>
    public class ClassifyEquation : CoreDataObjectContainerDataSourceBased<classifyequations>
    {
        public ClassifyEquation() { }

        public long ID
        {
            get { return base.dataObject.clsequationseqnum; }
            set { base.dataObject.clsequationseqnum = value; }
        }

        /// <summary>
        /// The equation text is stored as given; nothing here parses or checks it.
        /// </summary>
        public string Equation
        {
            get { return base.dataObject.clsequation; }
            set { base.dataObject.clsequation = value; }
        }

        public long SystemID
        {
            get { return base.dataObject.clsystemnum; }
            set { base.dataObject.clsystemnum = value; }
        }

        public long ClassifyDocTypeID
        {
            get { return base.dataObject.clsdoctypenum; }
            set { base.dataObject.clsdoctypenum = value; }
        }
    }
}
