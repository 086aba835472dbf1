/*
 * Calls the non-public SSN constraint builder of the medical records search base on a coding chart
 * search. It then reads back the terms that builder added, through the non-public WhereItems of
 * JoinWhereClause. A nine-digit SSN is expected to give one nested clause holding two column
 * values: the digits as given and the same digits dashed as 3-2-4.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core;
using Meldanix.Core.MedicalRecords;
using Meldanix.Data.Legacy;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// The chart field terms that the medical records searches build, against the created
    /// database's settings.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class SearchDataAccessBaseTests
    {
        public SearchDataAccessBaseTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void ANineDigitSSNAlsoSearchesItsDashedForm()
        {
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, 1L, Guid.NewGuid().ToString(), null }, null);
            object search = Activator.CreateInstance(typeof(ChartDeficiency).Assembly
                .GetType("Meldanix.Core.MedicalRecords.Data.CodingChartSearchDataAccess", true), session);
            var where = new JoinWhereClause();

            // The method is taken from SearchDataAccessBase and invoked on the coding chart search
            // instance, so that instance must derive from it.
            typeof(ChartDeficiency).Assembly.GetType("Meldanix.Core.MedicalRecords.Data.SearchDataAccessBase", true)
                .GetMethod("addSSNFieldContraint", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(search, new object[]
                {
                    where, new SearchField[] { new TextField { ChartMetaDataType = ChartMetaDataType.SSN, Value = "123456789" } }, new JoinTable(typeof(chart))
                });

            object ssnTerms = Items(where).Cast<object>().Single();
            object ssnClause = ssnTerms.GetType().GetProperty("WhereClause").GetValue(ssnTerms);
            // For 123456789 the dashes go after the third and fifth digits, giving 123-45-6789.
            // The plain value is expected first and the dashed one second.
            Assert.Equal(new object[] { "123456789", "123-45-6789" },
                Items(ssnClause).Cast<object>().Select(item => item.GetType().GetProperty("ColumnValue").GetValue(item)));
        }

        private static IEnumerable Items(object whereClause) =>
            (IEnumerable)typeof(JoinWhereClause).GetProperty("WhereItems", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(whereClause);
    }
}
