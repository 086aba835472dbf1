using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The learned tag data of a document type for a vendor layout: one row of the aiitemtypestats table.
    /// </summary>
    public class ICTrainedTag : CoreDataObjectContainerDataSourceBased<aiitemtypestats>
    {
        public ICTrainedTag() { }

        /// <summary>
        /// Builds the row for a document type and vendor holding the learned tag data.
        /// </summary>
        public static ICTrainedTag CreateICTrainedTag(long documentTypeID, long vendorID, string learnedTagData)
        {
            var trainedTag = new ICTrainedTag();
            trainedTag.DocumentTypeID = documentTypeID;
            trainedTag.VendorID = vendorID;
            trainedTag.LearnedTagData = learnedTagData;
            return trainedTag;
        }

        public long DocumentTypeID
        {
            get { return base.dataObject.itemtypenum; }
            set { base.dataObject.itemtypenum = value; }
        }

        public long VendorID
        {
            get { return base.dataObject.ailayoutnum; }
            set { base.dataObject.ailayoutnum = value; }
        }

        public string LearnedTagData
        {
            get { return base.dataObject.learnedtagdata; }
            set { base.dataObject.learnedtagdata = value; }
        }
    }
}
