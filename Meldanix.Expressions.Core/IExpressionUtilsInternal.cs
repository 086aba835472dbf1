using System;
using System.Collections.Generic;

namespace Meldanix.Expressions.Core;

/// <summary>
/// internal utils interface required for testing parts
/// </summary>
internal interface IExpressionUtilsInternal : IExpressionUtils
{
    string EscapeRegex(string value);

    /// <summary>
    /// The parameter is named regex but the result goes into a lexer token.
    /// </summary>
    string SanitizeForLexToken(string regex);

    /// <summary>
    /// Takes and returns the non-generic Array, so arrays of any element type and rank can be
    /// passed.
    /// </summary>
    Array CopyArray(Array array);

    object ConvertToNonArray(object value);

    /// <summary>
    /// finds the index count of every parameter.
    /// </summary>
    IEnumerable<int> GetParmeterCounts(ILanguageFunction func);
}
