namespace Meldanix.Configuration.Repository
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Configuration.Repository;
    using Meldanix.Public.Generic;
    using Meldanix.Types;

    /// <summary>
    /// This class contains a validation error between an item and the cross repository
    /// command type as to why the cross repository command can't be executed on that item.
    /// </summary>
    public class CommandValidationError
    {
        public CommandValidationError(ItemID id, CommandValidationErrorType errors)
        {
            this.ID = id;
            this.Errors = errors;
        }

        public ItemID ID { get; private set; }
        public CommandValidationErrorType Errors { get; private set; }
    }

    /// <summary>
    /// This class contains a mapping of item ids to validation results for cross repository
    /// command types.
    /// </summary>
    public class CommandValidationResults
    {
        /// <summary>
        /// Holds one entry per item, with all of its error flags combined by OR.
        /// </summary>
        private Dictionary<ItemID, CommandValidationErrorType> _id2ValidationErrors = new Dictionary<ItemID, CommandValidationErrorType>();

        // needs to be a List because an item might contain multiple errors for the same command type
        private List<CommandValidationError> _allErrors = new List<CommandValidationError>();

        /// <summary>
        /// Initializes a new empty instance of the <see cref="CommandValidationResults"/> class.
        /// </summary>
        public CommandValidationResults()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandValidationResults"/> class from an
        /// EQL return.
        /// </summary>
        /// <param name="elementList">The EQL elements to initialize from.</param>
        public CommandValidationResults(ElementList elementList)
        {
            foreach (Element element in (ServiceObjectList<Element>)elementList)
            {
                var itemId = new ItemID((Element)element["ID"]);
                // The stored value is read as a 64-bit number and cast to the flag enum.
                var error = (CommandValidationErrorType)Convert.ToInt64(element["ValidationError"]);

                this.Add(new CommandValidationError(itemId, error));
            }
        }

        /// <summary>
        /// Returns a mapping of items to their corresponding error type(s).
        /// </summary>
        public IDictionary<ItemID, CommandValidationErrorType> Errors
        {
            get { return _id2ValidationErrors; }
        }

        /// <summary>
        /// Returns true if validation errors were encountered; false otherwise
        /// </summary>
        public bool ContainsErrors
        {
            get { return _id2ValidationErrors.Any(); }
        }

        /// <summary>
        /// All encountered errors
        /// </summary>
        public IEnumerable<CommandValidationError> AllErrors
        {
            get { return _allErrors; }
        }

        /// <summary>
        /// Add newly encountered error.
        /// </summary>
        public void Add(CommandValidationError error)
        {
            CommandValidationErrorType currentErrorType;
            _id2ValidationErrors.TryGetValue(error.ID, out currentErrorType);

            // Flags are merged: an item given Error A and then Error B ends up with A|B; a missing
            // entry starts from the default value 0.
            _id2ValidationErrors[error.ID] = currentErrorType | error.Errors;

            _allErrors.Add(error);
        }

        /// <summary>
        /// Gets items matching a specific error type.
        /// </summary>
        /// <param name="errorType">The error type to look for.</param>
        /// <returns>Matching items.</returns>
        public IEnumerable<ItemID> GetItemsWithErrorType(CommandValidationErrorType errorType)
        {
            foreach (var keyValuePair in _id2ValidationErrors)
            {
                // Matches only items that have every flag in errorType; passing 0 matches every
                // item.
                if ((keyValuePair.Value & errorType) == errorType)
                {
                    yield return keyValuePair.Key;
                }
            }
        }

        /// <summary>
        /// Converts this command validation results to an EQL ElementList.
        /// </summary>
        /// <returns>An ElementList of results.</returns>
        public ElementList ToElementList()
        {
            // Only the merged per-item flags are written, so the separate entries in AllErrors are
            // not kept.
            var elementList = new ElementList("ValidationError");
            foreach (var pair in _id2ValidationErrors)
            {
                var operationElement = new Element();
                operationElement["ID"] = pair.Key.ToElement();
                operationElement["ValidationError"] = (long)pair.Value;
                elementList.Add(operationElement);
            }

            return elementList;
        }
    }
}
