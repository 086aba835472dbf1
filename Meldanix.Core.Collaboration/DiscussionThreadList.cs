using System;
using System.Xml.Serialization;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Collaboration
{
    /// <summary>
    /// Base type for containers of <see cref="DiscussionThread"/> objects.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "DiscussionThreadList", Namespace = "")]
    public class DiscussionThreadList : DataObjectList<DiscussionThread>
    {
    }
}
