namespace Meldanix.Common.Core.Model.DocumentSeparation
{
    /// <summary>
    /// Optional parameters of a document separation (documents split from existing documents).
    /// </summary>
    public class DocumentOptionalParams : OptionalParams
    {
        public DocumentOptionalParams()
        {
            ParamType = OptionalParamType.Document;
        }
    }
}
