using System;

namespace Meldanix.Applications.Sharepoint.Services
{
    /// <summary>
    /// Option bits for a rule, stored together in one long. Each value is a distinct power of two
    /// so they can be combined with bitwise OR and tested with HasFlag or a mask. There is no named
    /// zero member, so a value with none of these bits set formats as "0".
    /// </summary>
    [Flags]
    internal enum BlaqRuleOptions : long
    {
        /// <summary>
        /// These bit values do not match the numbers in BlaqRuleOper, where NotEqual is 2.
        /// Converting between the two enums needs an explicit mapping, not a cast.
        /// </summary>
        OperNotEqual = 1L,
        /// <summary>
        /// Combining bits adds their values. For example, OperGreaterThan | OperNotEqual is 2 + 1 =
        /// 3.
        /// </summary>
        OperGreaterThan = 2L,
        /// <summary>
        /// Any new option must take the next unused power of two (8, then 16) so it does not
        /// overlap existing bits. Renumbering existing members would change the meaning of values
        /// already stored.
        /// </summary>
        OperLessThan = 4L
    }

    /// <summary>
    /// Describes the different types of operators that are supported.
    /// </summary>
    public enum BlaqRuleOper : int
    {
        /// <summary>
        /// Error occured
        /// </summary>
        None = 0,
        /// <summary>
        /// Value is equal to the supplied value.
        /// </summary>
        Equal,
        /// <summary>
        /// Value is not equal to the supplied value.
        /// </summary>
        NotEqual,
        /// <summary>
        /// Value is greater than the supplied value.
        /// </summary>
        GreaterThan,
        /// <summary>
        /// Value is less than the supplied value.
        /// </summary>
        LessThan,
        /// <summary>
        /// Value is greater than or equal to the supplied value.
        /// </summary>
        GreaterThanOrEqual,
        /// <summary>
        /// Value is less than or equal to the supplied value.
        /// </summary>
        LessThanOrEqual
    }

    /// <summary>
    /// Interface describing the compare methods.
    /// </summary>
    public interface IKeyValueComparer
    {
        /// <summary>
        /// Checks of the value in a Keyword equals a specific value
        /// </summary>
        /// <param name="testKeyword">Keyword containing data to be tested.</param>
        /// <returns>True if the value in the Keyword is Equal to a specific value</returns>
        bool EqualTo(Meldanix.Common.Core.Keywords.Keyword testKeyword);

        /// <summary>
        /// Checks of the value in a Keyword is greater than a specific value
        /// </summary>
        /// <param name="testKeyword">Keyword containing data to be tested.</param>
        /// <returns>True if the value in the Keyword is Greater than a specific value</returns>
        bool GreaterThan(Meldanix.Common.Core.Keywords.Keyword testKeyword);

        /// <summary>
        /// Checks of the value in a Keyword is less that a specific value
        /// </summary>
        /// <param name="testKeyword">Keyword containing data to be tested.</param>
        /// <returns>True if the value in the Keyword is less than a specific value</returns>
        bool LessThan(Meldanix.Common.Core.Keywords.Keyword testKeyword);

        /// <summary>
        /// Checks of the value in a Keyword is greater than or equal to to a specific value
        /// </summary>
        /// <param name="testKeyword">Keyword containing data to be tested.</param>
        /// <returns>True if the value in the Keyword is greater than or equal to a specific value</returns>
        bool GreaterThanEqualTo(Meldanix.Common.Core.Keywords.Keyword testKeyword);

        /// <summary>
        /// Checks of the value in a Keyword is less than or equal to a specific value
        /// </summary>
        /// <param name="testKeyword">Keyword containing data to be tested.</param>
        /// <returns>True if the value in the Keyword is less than or equal to a specific value</returns>
        bool LessThanEqaulTo(Meldanix.Common.Core.Keywords.Keyword testKeyword);

        /// <summary>
        /// Checks of the value in a Keyword no equals a specific value
        /// </summary>
        /// <param name="testKeyword">Keyword containing data to be tested.</param>
        /// <returns>True if the value in the Keyword is not equal to a specific value</returns>
        bool NotEqualTo(Meldanix.Common.Core.Keywords.Keyword testKeyword);
    }
}
