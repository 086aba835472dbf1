/*
 * An immutable category value: the constructor stores the ID, the two resource keys and the hide
 * flag. Name and Description look up their keys on every read.
 */
using System;
using Meldanix.Localization;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// A task type category of the product; its name and description are localized strings.
    /// </summary>
    public sealed class TaskTypeCategory : ITaskTypeCategory
    {
        private readonly Guid _id;
        private readonly string _nameKey;
        private readonly string _descriptionKey;
        private readonly bool _canBeHidden;

        public TaskTypeCategory(Guid id, string nameKey, string descriptionKey, bool canBeHidden)
        {
            _id = id;
            _nameKey = nameKey;
            _descriptionKey = descriptionKey;
            _canBeHidden = canBeHidden;
        }

        public Guid ID => _id;

        /// <summary>
        /// A new lookup is made on each read, so the text follows whatever Strings.GetString
        /// returns at that moment.
        /// </summary>
        public string Name => Strings.GetString(_nameKey);

        public string Description => Strings.GetString(_descriptionKey);

        public bool CanBeHidden => _canBeHidden;
    }
}
