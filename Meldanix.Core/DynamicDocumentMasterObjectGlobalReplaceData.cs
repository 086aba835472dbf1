using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Meldanix.Core
{
    /// <summary>
    /// An entry of the master object's GlobalReplaceDataMap in the dynamic document layout XML.
    /// No caller reads its content, so it holds none.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class DynamicDocumentMasterObjectGlobalReplaceData
    {
    }
}
