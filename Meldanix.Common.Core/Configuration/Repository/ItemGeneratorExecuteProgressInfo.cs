using System;
using Meldanix.Types;

namespace Meldanix.Common.Core.Configuration.Repository
{
    /// <summary>
    /// The progress of running an item generator: how many items it has made of how many, and the
    /// generator's name.
    /// </summary>
    public class ItemGeneratorExecuteProgressInfo
    {
        public ItemGeneratorExecuteProgressInfo(long current, long count, string name)
        {
            Current = current;
            Count = count;
            Name = name;
        }

        /// <summary>
        /// Reads a progress report the server sent (see ToElement).
        /// </summary>
        public ItemGeneratorExecuteProgressInfo(Element element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            Current = Convert.ToInt64(element["Current"]);
            Count = Convert.ToInt64(element["Count"]);
            Name = element.ContainsProperty("Name") ? element["Name"] as string : null;
        }

        public long Current { get; private set; }

        public long Count { get; private set; }

        public string Name { get; private set; }

        public Element ToElement()
        {
            var element = new Element();
            element.SetProperty("Current", Current);
            element.SetProperty("Count", Count);
            element.SetProperty("Name", Name ?? string.Empty);
            return element;
        }
    }
}
