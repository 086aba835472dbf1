/*
 * Stores a two-file C# script project through the internal Project.Store and reads its source
 * files back from the returned ProjectVersion. The session is built through its non-public
 * constructor for the created database with user number 1, then given a User for account 1 named
 * MANAGER. Both files are marked modified. The test expects both code texts back and sorts them
 * before comparing, so storage order does not matter.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using FenteLor;
using Meldanix.Core;
using Meldanix.Core.Unity;
using Meldanix.Tests.Data;
using Meldanix.Unity.Common;
using Xunit;

namespace Meldanix.Tests.Unity
{
    /// <summary>
    /// Storing a Unity script project (the configuration service's StoreProject) in the created
    /// database, with a session of user 1.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class ProjectStoreTests
    {
        private static readonly Assembly Core = typeof(ProjectVersion).Assembly;

        [Fact]
        public void EveryModifiedSourceFileIsStoredWithTheVersion()
        {
            // The constructor arguments are the data source name, user number 1, a fresh Guid
            // string and null.
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, 1L, Guid.NewGuid().ToString(), null }, null);
            typeof(Session).GetProperty("User").SetValue(session, new User(CreatedDatabase.DataSourceName, new useraccount { usernum = 1, username = "MANAGER" }));
            Type sourceInfo = Core.GetType("Meldanix.Core.Unity.SourceInfo", true);
            var files = Array.CreateInstance(sourceInfo, 2);
            // Two files, File0.cs and File1.cs, each holding one class with its own name.
            for (int i = 0; i < files.Length; i++)
            {
                object file = Activator.CreateInstance(sourceInfo, new unitysourceinfo { unitysourcename = "File" + i + ".cs" });
                sourceInfo.GetProperty("Code").SetValue(file, "class File" + i + " { }");
                sourceInfo.GetProperty("Modified").SetValue(file, true);
                files.SetValue(file, i);
            }

            // Store has overloads, and the one whose second parameter is a string is picked. It is
            // called with "Two files", two empty strings, C#, a scripting project, the files and
            // an empty assembly array.
            var version = (ProjectVersion)Core.GetType("Meldanix.Core.Unity.Project", true).GetMethods()
                .Single(m => m.Name == "Store" && m.GetParameters()[1].ParameterType == typeof(string))
                .Invoke(null, new object[] { session, "Two files", "", "", ScriptLanguage.CSharp, ProjectType.Scripting, files, new AssemblyInfo[0] });

            // GetSourceFiles is non-public; its items are SourceInfo objects, read back through
            // the same Code property that was set on them.
            var stored = ((IEnumerable)typeof(ProjectVersion).GetMethod("GetSourceFiles", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(version, null)).Cast<object>().Select(f => (string)sourceInfo.GetProperty("Code").GetValue(f));
            Assert.Equal(new[] { "class File0 { }", "class File1 { }" }, stored.OrderBy(c => c));
        }
    }
}
