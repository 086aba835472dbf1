namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// The tokens a text formatter expands, as one regular expression: "%%", the embedded query
    /// "%EMBED(...)", the link "%UPOP(T:..;M:..)", the case-format forms "%U(..)", "%L(..)",
    /// "%C(..)" and "%W(..)" around a token without its "%", and the plain tokens (dates, IDs,
    /// names, counts, the checksum "%S", properties "%V&lt;name&gt;", work item metadata
    /// "%M&lt;name&gt;" and keywords "%K&lt;typeId&gt;[.&lt;count&gt;|.*]").
    /// </summary>
    internal static class TextFormatterTokenType
    {
        private const string Token = @"(?:[DILQ](?:1|2)?|[TNURC#PBS]|[VM]\w+|K\d+(?:\.(?:\d{1,2}|\*))?)";

        internal const string ExpressionString =
            @"%%|" +
            @"%EMBED\((?:[^()]|\([^()]*\))*\)|" +
            @"%UPOP\([^)]*\)|" +
            @"%(?:U|L|C|W)\(" + Token + @"\)|" +
            @"%" + Token;
    }
}
