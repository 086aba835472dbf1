using System;

namespace Meldanix.ChangeControl.Shared.TestSystemCreation
{
    /// <summary>
    /// Holds a document type name or id.
    /// </summary>
    public class TestDataDocumentType
    {
        /// <summary>
        /// Gets the name of the document type.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets a value indicating whether document type was created by name.
        /// </summary>
        public bool ByName => StringUtils.IsNotNullOrEmpty(Name);

        /// <summary>
        /// Gets the id of the document type.
        /// </summary>
        public long Id { get; }

        /// <summary>
        /// Gets a value indicating whether document type was created by value.
        /// </summary>
        public bool ById => Id > 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="TestDataDocumentType"/> class.
        /// </summary>
        /// <param name="docType">The string that represents the document type. Can be the name or ID of the document type.</param>
        public TestDataDocumentType(string docType)
        {
            // Empty or null input leaves the instance invalid, with no name and Id 0.
            if (StringUtils.IsNotNullOrEmpty(docType))
            {
                // Numeric strings always become ids; "0" or negative numbers give an instance that
                // is neither ById nor valid, and GetQueryIdentifier then returns null.
                if (Int64.TryParse(docType, out long docTypeId))
                {
                    Id = docTypeId;
                }
                else
                {
                    Name = docType;
                }
            }
        }

        /// <summary>
        /// Gets the document type identifier.
        /// </summary>
        /// <returns>The identifier which corresponds to the document type.</returns>
        public string GetQueryIdentifier() => ById ? Id.ToString() : Name;

        /// <summary>
        /// Determines if this instance is valid.
        /// </summary>
        /// <returns>True if the document type has a name or an id.</returns>
        public bool IsValid()
        {
            return StringUtils.IsNotNullOrEmpty(Name) || Id > 0;
        }
    }
}
