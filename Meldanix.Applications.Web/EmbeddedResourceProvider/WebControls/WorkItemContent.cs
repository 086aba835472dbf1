/*
 * Describes one work item by type, id, class id, optional queue id and name. It is built either
 * from values or from an underscore-separated string, and is turned into a "WorkItem" Element. A
 * null or empty string leaves every field at its default.
 */
using Meldanix.Types;
using Meldanix.Workflow;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Meldanix.Applications.Web.EmbeddedResourceProvider.WebControls
{
    public class WorkItemContent
    {
        public string Name = string.Empty;
        public WorkItemType ContentType;
        public long ID;
        public long ClassID;
        public long QueueID;

        public WorkItemContent() { }

        /// <summary>
        /// Constructor.  Pass in a queryString to create a worki item (e.g. from a redirect link
        /// created with WorkItem.ToLink()).
        /// </summary>
        /// <param name="queryString"></param>
        public WorkItemContent(string queryString)
        {
            if (StringUtils.IsNotNullOrEmpty(queryString))
            {
                // The string needs at least three parts; a fourth, if present, is the queue id.
                // E.g. "2_15_7_3" gives ContentType parsed from "2", ID 15, ClassID 7 and QueueID
                // 3; an empty part, as in "2__7", leaves that field 0.
                string[] elements = queryString.Split('_');

                // First element is Type.
                ContentType = StringUtils.IsNotNullOrEmpty(elements[0]) ? (WorkItemType)Enum.Parse(typeof(WorkItemType), elements[0]) : 0;

                // 2nd element is ID.
                ID = StringUtils.IsNotNullOrEmpty(elements[1]) ? Convert.ToInt64(elements[1]) : 0;

                // Third element is Class ID
                ClassID = StringUtils.IsNotNullOrEmpty(elements[2]) ? Convert.ToInt64(elements[2]) : 0;

                // Fourth element is Queue ID
                if (elements.Length > 3)
                {
                    QueueID = StringUtils.IsNotNullOrEmpty(elements[3]) ? Convert.ToInt64(elements[3]) : 0;
                }
            }
        }

        public WorkItemContent(long id, long classID, WorkItemType contentType)
        {
            this.ID = id;
            this.ClassID = classID;
            this.ContentType = contentType;
        }

    /// <summary>
    /// ContentType is stored as its numeric value. Name is added only when non-empty and QueueID
    /// only when non-zero, so readers must treat a missing property as the default.
    /// </summary>
    public Element ToElement()
    {
        var element = new Element("WorkItem");
        element.Properties.Add("ContentType", (long)ContentType);
        element.Properties.Add("ID", ID);
        element.Properties.Add("ClassID", ClassID);

        if (Name != string.Empty)
        {
            element.Properties.Add("Name", Name);
        }
        if (QueueID != 0)
        {
            element.Properties.Add("QueueID", QueueID);
        }
        return element;
    }
    }

}
