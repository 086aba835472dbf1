/*
 * Seeds XML format and keyword rows into the created database. It then checks how
 * XmlRecognitionEngine picks a format and builds keyset values, and how XmlArchiveEngine turns a
 * keyword group's values into records. It also checks how a diagnostics grant written for one user
 * is read back and limits the console and the logging screen. Sessions are fakes that answer by
 * member name, except in the archive test, which builds a core Session after dropping the data
 * source's cache.
 */
using System.Collections.Generic;
using System.Linq;
using XmlDocument = System.Xml.XmlDocument;
using FenteLor;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Common.Core.WorkView;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Core.OnDemandDiagnostics.UI;
using Meldanix.Core.XML.FormatProvider;
using Meldanix.Core.XML.Indexing;
using Meldanix.Data;
using Meldanix.Tests.Data;
using Meldanix.Tests.Workflow;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Core
{
    /// <summary>
    /// XML archive indexing's format recognition and keyword records (016) and the on-demand
    /// diagnostics console's grants (028), over the configuration rows of the created database.
    /// </summary>
    [Collection(Meldanix.Tests.Data.CreatedDatabaseCollection.Name)]
    public class XmlArchiveAndDiagnosticsTests
    {
        /// <summary>
        /// A fake ISession for the given user number. DataSourceName points at the created
        /// database, and ID is built from the user number. HasPermission and the user's
        /// IsManagerOrAdministrator both give the administrator flag. The lambda gives null for any
        /// other member.
        /// </summary>
        private static ISession SessionOf(long user, bool administrator) => Fakes.Of<ISession>((name, args) =>
            name == "get_DataSourceName" ? CreatedDatabase.DataSourceName
            : name == "get_ID" ? "session" + user
            : name == "HasPermission" ? (object)administrator
            : name == "get_User" ? Fakes.Of<IUser>((n, a) => n == "get_ID" ? user : n == "get_IsManagerOrAdministrator" ? (object)administrator : null)
            : null);

        private static XmlDocument Xml(string text)
        {
            var document = new XmlDocument();
            document.LoadXml(text);
            return document;
        }

        [Fact]
        public void ArchivedXmlIsRecognizedByEveryIdentifierOfAFormatInItsNamespace()
        {
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                Assert.True(context.Insert(new obxmlformat { xmlformatnum = 501, itemtypenum = 11, ediname = "Invoice", xmldateformat = "", filetypenum = 2 }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new obxmlformat { xmlformatnum = 502, itemtypenum = 12, ediname = "Order", xmldateformat = "", filetypenum = 2 }, overrideMaxNumKey: true));
                // Format 501 has two identifier paths and format 502 has one. Each format maps its
                // own prefix to its own namespace URI.
                Assert.True(context.Insert(new xmlformatdef { xmlformatdefnum = 1, xmlformatnum = 501, tagtype = (long)XmlTagType.Identifier, xpath = "/inv:invoice/inv:number" }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new xmlformatdef { xmlformatdefnum = 2, xmlformatnum = 501, tagtype = (long)XmlTagType.Identifier, xpath = "/inv:invoice/inv:total" }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new xmlformatdef { xmlformatdefnum = 3, xmlformatnum = 502, tagtype = (long)XmlTagType.Identifier, xpath = "/ord:order" }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new xmlformatns { xmlformatnum = 501, xmlprefix = "inv", xmluri = "urn:invoice" }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new xmlformatns { xmlformatnum = 502, xmlprefix = "ord", xmluri = "urn:order" }, overrideMaxNumKey: true));
            }
            XmlFormatList formats = XmlFormatProvider.GetFormats(CreatedDatabase.DataSourceName);
            var recognizer = new XmlRecognitionEngine(null);

            // Both identifier paths resolve under urn:invoice, so the invoice matches 501. The
            // order matches 502 through its single root identifier.
            Assert.Equal(501L, recognizer.GetFormat(Xml("<invoice xmlns='urn:invoice'><number>7</number><total>9</total></invoice>"), formats).ID);
            Assert.Equal(502L, recognizer.GetFormat(Xml("<order xmlns='urn:order'/>"), formats).ID);
            // One identifier missing, or the right names in another namespace: the unknown format,
            // which IndexArchive archives under the port's unidentified document type.
            Assert.Equal(-1L, recognizer.GetIndexData(Xml("<invoice xmlns='urn:invoice'><number>7</number></invoice>"), formats).Format.ID);
            // These are the same element names with no namespace. The inv prefix binds to
            // urn:invoice, so neither path matches and the format ID is -1.
            Assert.Equal(-1L, recognizer.GetIndexData(Xml("<invoice><number>7</number><total>9</total></invoice>"), formats).Format.ID);
        }

        [Fact]
        public void AKeysetWhoseNodeLacksItsPrimaryValueIsIndexedWithTheOtherKeywords()
        {
            // Format 503's keyset type 7 has a primary value and keyword 8, read under each line.
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                Assert.True(context.Insert(new obxmlformat { xmlformatnum = 503, itemtypenum = 13, ediname = "Receipt", xmldateformat = "", filetypenum = 2 }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new xmlformatdef { xmlformatdefnum = 4, xmlformatnum = 503, tagtype = (long)XmlTagType.Identifier, xpath = "/receipt" }, overrideMaxNumKey: true));
                // The group row carries type 7 in tagnum1. The primary-keyword and keyword rows
                // point back to it through tagnum2 and use paths relative to each line node.
                Assert.True(context.Insert(new xmlformatdef { xmlformatdefnum = 5, xmlformatnum = 503, tagtype = (long)XmlTagType.KeywordGroup, tagnum1 = 7, xpath = "/receipt/line" }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new xmlformatdef { xmlformatdefnum = 6, xmlformatnum = 503, tagtype = (long)XmlTagType.PrimaryKeyword, tagnum2 = 7, xpath = "line/id" }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new xmlformatdef { xmlformatdefnum = 7, xmlformatnum = 503, tagtype = (long)XmlTagType.Keyword, tagnum1 = 8, tagnum2 = 7, xpath = "line/amount" }, overrideMaxNumKey: true));
            }

            XmlIndexData data = new XmlRecognitionEngine(null).GetIndexData(
                Xml("<receipt><line><amount>5</amount></line></receipt>"), XmlFormatProvider.GetFormats(CreatedDatabase.DataSourceName));

            XmlKeysetValues line = Assert.Single(data.KeyGroups);
            // The line has an amount but no id, so PrimaryValue stays null, yet the line is still
            // kept with its amount record.
            Assert.Null(line.PrimaryValue);
            Assert.Equal("5", Assert.Single(line.Records).Value);
        }

        [Fact]
        public void TheValuesOfAKeywordGroupAreArchivedInItsRecord()
        {
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // The keyword type and the keyset share the number 9501, so the index data below
                // names both with it.
                Assert.True(context.Insert(new keytypetable { keytypenum = 9501, keytype = "Line Amount", datatype = 2, keytypelen = 20 }, overrideMaxNumKey: true));
                Assert.True(context.Insert(new keywordset { keysettablenum = 9501, keysetname = "Receipt Line", iskeytypegroup = 1 }, overrideMaxNumKey: true));
            }
            // The cache for the data source is dropped after the inserts, before the session and
            // engine are built.
            Meldanix.Core.CoreUtility.DropCache(CreatedDatabase.DataSourceName);
            var session = (Meldanix.Core.Session)System.Activator.CreateInstance(typeof(Meldanix.Core.Session), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, 1L, System.Guid.NewGuid().ToString(), null }, null);
            // One keyset group of type 9501 holding one value, 5, for keyword type 9501.
            var indexData = new XmlIndexData
            {
                KeyGroups = new[] { new XmlKeysetValues { KeysetTypeID = 9501, Records = new[] { new XmlIndexValue { ID = 9501, Value = "5" } } } },
            };

            var records = new Meldanix.Core.XML.Archiver.XmlArchiveEngine(session).GetKeywords(null, indexData);

            // The group's value is expected in one record typed by the keyset, holding the single
            // keyword 5.
            Assert.Equal(9501L, records[0].KeywordRecordTypeID);
            Assert.Equal("5", Assert.Single(records[0].Keywords.Cast<Meldanix.Common.Core.Keywords.Keyword>()).LocalizedString);
        }

        [Fact]
        public void AConsoleGrantLongerThanOneRowIsReadBackWholeAndLimitsTheLoggingScreen()
        {
            // Every WorkView log at level 2: far more than the 255 characters one row holds.
            string[] names = { "Authentication", "BundleObject", "ClientTiming", "ClientTraffic", "ClientTrafficAsync", "DataObject", "Database",
                "Documents", "DocumentsDms", "DocumentsLso", "DocumentsStorage", "DocumentsStorageLso", "Exceptions", "Extensions", "HyperLinkObject",
                "IndexClient", "Indexing", "LicenseValidations", "Messaging", "MessagingParser", "Metadata", "Rendition", "Search", "Security" };
            // The entries are joined as Name:2 pairs separated by commas, and the next assertion
            // confirms that the string really exceeds one row.
            string grant = string.Join(",", names.Select(n => n + ":2"));
            Assert.True(grant.Length > 255);

            ISession user = SessionOf(7, false);
            // Before any grant, the non-administrator user 7 has no console access.
            Assert.Equal(ODDConsoleAccessRight.crNone, SessionDiagnostics.GetUserConsoleAccess(user, true));
            // An administrator session for user 1 writes the grant for user 7.
            SessionDiagnostics.AddDiagnosticPrivilegeForUser(SessionOf(1, true), 7, 60, grant, 1);

            // Every source name must come back, including the names that lie past the first 255
            // characters of the grant.
            Assert.Equal(names.OrderBy(n => n), SessionDiagnosticsPrivilegeToken.GetUserConsoleTokenPrivileges(user).Keys.OrderBy(n => n));
            // With the grant in place, the same user gets read-only console access.
            Assert.Equal(ODDConsoleAccessRight.ReadOnly, SessionDiagnostics.GetUserConsoleAccess(user, true));
            // Flattens the logging screen's groups and their Sources lists into a map from source
            // key to level.
            var shown = UIManager.Instance.GetElementList(user).Cast<Element>()
                .SelectMany(g => ((ElementList)g["Sources"]).Cast<Element>())
                .ToDictionary(s => (string)s["Key"], s => (long)s["Value"]);
            // The screen is expected to show exactly the granted sources, each at level 2.
            Assert.Equal(names.OrderBy(n => n), shown.Keys.OrderBy(n => n));
            Assert.All(shown.Values, level => Assert.Equal(2L, level));
        }
    }
}
