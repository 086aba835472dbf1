/*
 * Wraps one classifynbkeywords row, a key phrase tied to a tool through cltoolnum; its ID is the
 * nbkeywordnum that ClassifyNBDocType rows refer to.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A key phrase a hint (Naive-Bayes) tool has learned: one row of the classifynbkeywords table.
    /// </summary>
    public class ClassifyNBKeyword : CoreDataObjectContainerDataSourceBased<classifynbkeywords>
    {
        public ClassifyNBKeyword() { }

        /// <summary>
        /// Fills only the tool number and the phrase; ID stays unset until it is assigned.
        /// </summary>
        public ClassifyNBKeyword(long toolId, string keyphrase)
        {
            ToolID = toolId;
            Name = keyphrase;
        }

        public long ID
        {
            get { return base.dataObject.nbkeywordnum; }
            set { base.dataObject.nbkeywordnum = value; }
        }

        public string Name
        {
            get { return base.dataObject.nbkeywordname; }
            set { base.dataObject.nbkeywordname = value; }
        }

        public long ToolID
        {
            get { return base.dataObject.cltoolnum; }
            set { base.dataObject.cltoolnum = value; }
        }
    }
}
