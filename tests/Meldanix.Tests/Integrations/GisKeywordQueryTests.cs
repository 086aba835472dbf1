/*
 * Calls two private static GIS helpers through reflection and checks how feature values become a
 * keyword value and a keyword operator.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Meldanix.GIS.Common.Models.FeatureBasedAccess;
using Meldanix.Integrations.GIS;
using Meldanix.Keywords;
using Xunit;

namespace Meldanix.Tests.Integrations
{
    /// <summary>
    /// How the GIS integration turns map feature values into keyword query values.
    /// </summary>
    public class GisKeywordQueryTests
    {
        /// <summary>
        /// Finds a non-public static method by name and invokes it with the given arguments; a null
        /// argument is passed through unchanged.
        /// </summary>
        private static object Call(Type type, string name, params object[] args) =>
            type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

        [Fact]
        public void DecimalFeatureValuesWidenTheRangeOfAWholeNumberKeyword()
        {
            var values = new List<string> { "12.5", "20", "7.25" };

            // With the last flag false, the lowest value, 7.25, is rounded down to "7" for the
            // whole-number keyword.
            Assert.Equal("7", Call(typeof(GISCoreUtility), "ConvertListToSingleValue", values, RelatedDocumentTypes.FloatingPointAccuracy.None, KeywordDataType.Numeric20, false));
            // With the flag true, the highest value, 12.5, is rounded up to "13", so the range
            // covers every decimal value.
            Assert.Equal("13", Call(typeof(GISCoreUtility), "ConvertListToSingleValue", new List<string> { "12.5", "3" }, RelatedDocumentTypes.FloatingPointAccuracy.None, KeywordDataType.Numeric20, true));
        }

        [Fact]
        public void AWhereClauseOperatorIsReadBeforeItsQuotedValue()
        {
            // The operator is taken from the where clause; "<>" gives DoesNotEqual and "IS NULL"
            // gives IsNull, and the first argument is null.
            Assert.Equal(KeywordOperator.DoesNotEqual, Call(typeof(GeoUtility), "GetKeywordOperatorFromWhereClause", null, "KT_3 <> 'Main St'"));
            Assert.Equal(KeywordOperator.IsNull, Call(typeof(GeoUtility), "GetKeywordOperatorFromWhereClause", null, "KT_12 IS NULL"));
        }
    }
}
