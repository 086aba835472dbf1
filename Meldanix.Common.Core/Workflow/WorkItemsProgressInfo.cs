using Meldanix.Types;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// The progress of an add/move or remove work items operation: how many items were done, in
    /// which queue.
    /// </summary>
    public class WorkItemsProgressInfo
    {
        public WorkItemsProgressInfo(long processedCount, string queueName)
        {
            ProcessedCount = processedCount;
            QueueName = queueName;
        }

        /// <summary>Reads the progress from the element <see cref="ToElement"/> made.</summary>
        public WorkItemsProgressInfo(Element element)
            : this(element.GetRequestProperty(nameof(ProcessedCount), 0L), element.GetRequestProperty(nameof(QueueName), string.Empty))
        {
        }

        /// <summary>Gets the number of work items processed so far.</summary>
        public long ProcessedCount { get; }

        /// <summary>Gets the name of the queue being processed.</summary>
        public string QueueName { get; }

        /// <summary>Writes the progress to an element.</summary>
        public Element ToElement()
        {
            var element = new Element("WorkItemsProgressInfo");
            element[nameof(ProcessedCount)] = ProcessedCount;
            element[nameof(QueueName)] = QueueName;
            return element;
        }
    }
}
