using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Meldanix.Core.Unity.Data
{
    /// <summary>
    /// Represents errors in which a bad value is found in the database.
    /// </summary>
    [Serializable]
    internal class DatabaseValueException : Exception
    {
        public const string UnknownValue = "<unknown>";
        public const string NullValue = "<null>";

        private readonly string _tableName;
        private readonly string _columnName;

        /// <summary>
        /// Gets the name of the invalid table.
        /// </summary>
        public string TableName { get { return _tableName; } }

        /// <summary>
        /// Gets the name of the invalid column.
        /// </summary>
        public string ColumnName { get { return _columnName; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseValueException"/> class.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="rowId">The row id.</param>
        /// <param name="description">The description.</param>
        public DatabaseValueException(
            string tableName,
            string columnName,
            object rowId,
            string description)
            : base(GenerateMessage(tableName, columnName, rowId, description))
        {
            _tableName = tableName;
            _columnName = columnName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseValueException"/> class.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="rowId">The row id.</param>
        /// <param name="description">The description.</param>
        /// <param name="innerException">The inner exception.</param>
        public DatabaseValueException(
            string tableName,
            string columnName,
            object rowId,
            string description,
            Exception innerException)
            : base(GenerateMessage(tableName, columnName, rowId, description), innerException)
        {
            _tableName = tableName;
            _columnName = columnName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseValueException"/> class.
        /// Serialization constructor.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected DatabaseValueException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Restores the fields written by GetObjectData; the base constructor has already
            // restored the message and the inner exception.
            _tableName = GetStringOrUnknownValue(info, "TableName");
            _columnName = GetStringOrUnknownValue(info, "ColumnName");
        }

        /// <summary>
        /// Sets the <see cref="T:System.Runtime.Serialization.SerializationInfo"/> 
        /// with information about the exception.
        /// </summary>
        /// <param name="info">
        /// The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the 
        /// serialized object data about the exception being thrown.
        /// </param>
        /// <param name="context">
        /// The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains 
        /// contextual information about the source or destination.
        /// </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// The <paramref name="info"/> parameter is a null reference (Nothing in Visual Basic). 
        /// </exception>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These keys must match the ones read back in the serialization constructor.
            info.AddValue("TableName", TableName);
            info.AddValue("ColumnName", ColumnName);
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// A missing or empty value becomes "&lt;unknown&gt;" after deserialization, so the two
        /// properties are never empty there.
        /// </summary>
        private static string GetStringOrUnknownValue(SerializationInfo info, string name)
        {
            string value = info.GetString(name);
            if (String.IsNullOrEmpty(value))
                return UnknownValue;
            else
                return value;
        }

        /// <summary>
        /// A null id or an empty description is shown as "&lt;unknown&gt;". Example: table "doc",
        /// column "name", id 5 gives "A row related to dranerel.doc.name with id '5' is invalid:
        /// &lt;unknown&gt;".
        /// </summary>
        private static string GenerateMessage(string tableName, string columnName, object id, string description)
        {
            string idString = (id ?? UnknownValue).ToString();
            string desc = !String.IsNullOrEmpty(description) ? description : UnknownValue;

            return String.Format(
                CultureInfo.CurrentCulture,
                "A row related to dranerel.{0}.{1} with id '{2}' is invalid: {3}",
                tableName,
                columnName,
                idString,
                desc);
        }
    }
}
