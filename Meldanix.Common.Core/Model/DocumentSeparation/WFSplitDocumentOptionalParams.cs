namespace Meldanix.Common.Core.Model.DocumentSeparation
{
    /// <summary>
    /// Optional parameters of a workflow document split: whether notes are copied to the new
    /// documents, whether they are added to workflow, and the batch they are stored in.
    /// </summary>
    public class WFSplitDocumentOptionalParams : OptionalParams
    {
        public WFSplitDocumentOptionalParams()
        {
            ParamType = OptionalParamType.WFSplitDocument;
        }

        public bool IfCopyNotes
        {
            get { return GetValue<bool>("IfCopyNotes"); }
            set { SetValue("IfCopyNotes", value); }
        }

        public bool AddNewDocToWF
        {
            get { return GetValue<bool>("AddNewDocToWF"); }
            set { SetValue("AddNewDocToWF", value); }
        }

        public long BatchID
        {
            get { return GetValue<long>("BatchID"); }
            set { SetValue("BatchID", value); }
        }
    }
}
