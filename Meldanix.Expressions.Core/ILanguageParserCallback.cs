using Meldanix.Expressions.GPLEXYACC;

namespace Meldanix.Expressions.Core;

/// <summary>
/// internal parser callback interface to speed up callback function calls while parsing
/// </summary>
internal interface ILanguageParserCallback : IParserCallback
{
    /// <summary>
    /// allows us to pass the context to a variant function without serializing it
    /// </summary>
    IEvaluateContext? Context { get; set; }

    /// <summary>
    /// Exposed alongside Context so callbacks during parsing can reach the variant functions
    /// directly.
    /// </summary>
    IVariantAPI VariantAPI { get; }
}
