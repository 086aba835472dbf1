/*
 * Read-only key type mapping with both a KeywordOperator and a wvOperator, a string value and a
 * DateTime accessor.
 */
using Meldanix.Keywords;

namespace Meldanix.WorkView
{
    public interface IKeyTypeMapValue
    {
        long KeytypeNum { get; }
        KeywordOperator KeywordOperator { get; }
        wvOperator Operator { get; }
        string Value { get; }

        System.DateTime GetValueAsDateTime();
    }
}
