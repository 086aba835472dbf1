using System;
using System.Globalization;
using System.Linq;
using Meldanix.Types;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// The result of testing the SQL of an approval role: whether it ran and found users, the users
    /// it found, or the error the database gave.
    /// </summary>
    public class TestApprovalRoleSQLResults
    {
        /// <summary>How the test ended.</summary>
        public enum ResultEnum : long
        {
            Success = 0,
            NoMembers = 1,
            InvalidSQL = 2,
        }

        public TestApprovalRoleSQLResults()
        {
            UserIds = new long[0];
        }

        /// <summary>Reads the results from the element <see cref="ToElement"/> made.</summary>
        public TestApprovalRoleSQLResults(Element element)
        {
            Result = (ResultEnum)element.GetRequestProperty(nameof(Result), (long)ResultEnum.InvalidSQL);
            InvalidSQLErrorMessage = element.GetRequestProperty(nameof(InvalidSQLErrorMessage), (string)null);
            string ids = element.GetRequestProperty(nameof(UserIds), string.Empty);
            UserIds = string.IsNullOrEmpty(ids)
                ? new long[0]
                : ids.Split(',').Select(o => long.Parse(o, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>Gets or sets how the test ended.</summary>
        public ResultEnum Result { get; set; }

        /// <summary>Gets or sets the IDs of the users the SQL returned.</summary>
        public long[] UserIds { get; set; }

        /// <summary>Gets or sets the database error of invalid SQL.</summary>
        public string InvalidSQLErrorMessage { get; set; }

        /// <summary>Writes the results to an element.</summary>
        public Element ToElement()
        {
            var element = new Element("TestApprovalRoleSQLResults");
            element[nameof(Result)] = (long)Result;
            element[nameof(InvalidSQLErrorMessage)] = InvalidSQLErrorMessage;
            element[nameof(UserIds)] = string.Join(",", (UserIds ?? new long[0]).Select(o => o.ToString(CultureInfo.InvariantCulture)));
            return element;
        }
    }
}
