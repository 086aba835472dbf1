/*
 * Drives the internal TranslationMap and the non-public TranslationImporter.ProcessLineItem
 * through reflection. The map is seeded with two stored French strings for form 5, and translation
 * lines are fed one by one through ProcessLineItem. The map's change set is then read, showing
 * which strings are reused, added and deleted. The map keeps its state across calls, so every line
 * goes through the same map object before CreateChangeSet reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Meldanix.Common.Core.UnityForms.Translations;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms.Data;
using Meldanix.Core.UnityForms.Translations;
using Xunit;

namespace Meldanix.Tests.Core
{
    /// <summary>
    /// Form translation import (041): how the importer merges a file's lines into a form's stored
    /// translations before it writes the change set.
    /// </summary>
    public class FormTranslationImportTests
    {
        private const long French = 1036;
        /// <summary>
        /// Loaded by name from the importer's assembly. Passing true makes GetType throw if the
        /// type is missing, instead of returning null.
        /// </summary>
        private static readonly Type MapType = typeof(TranslationImporter).Assembly.GetType("Meldanix.Core.UnityForms.Translations.TranslationMap", true);

        /// <summary>
        /// Builds a stored French string with one reference to the given field, marked as existing
        /// under the string's id. It uses the map's own RefEquality comparer, so that references
        /// compare the way the map compares them.
        /// </summary>
        private static TrackingTranslationString Stored(long id, string value, string field)
        {
            var text = new TrackingTranslationString(id, French, value,
                (IEqualityComparer<TrackingTranslationReference>)MapType.GetProperty("RefEquality").GetValue(null), false);
            var reference = new TrackingTranslationReference(5, 1, 0, 0, field, UnityFormStringType.Text);
            reference.SetExisting(id);
            text.AddReference(reference);
            return text;
        }

        /// <summary>
        /// A Text line for form 5, revision 1. ID is the field key and TranslatedValue is the
        /// incoming text.
        /// </summary>
        private static TranslationLineItem Line(string field, string translation) =>
            new TranslationLineItem { FormId = 5, StringType = UnityFormStringType.Text, ID = field, Revisions = { 1 }, TranslatedValue = translation };

        [Fact]
        public void ALineReusesTheStringHoldingItsTranslationAndAStringLeftWithoutReferencesIsDeleted()
        {
            Type mapType = MapType;
            object map = Activator.CreateInstance(mapType, French, 5L);
            mapType.GetMethod("AddExistingString").Invoke(map, new object[] { Stored(10, "Bonjour", "title") });
            mapType.GetMethod("AddExistingString").Invoke(map, new object[] { Stored(11, "Nom", "name") });

            MethodInfo process = typeof(TranslationImporter).GetMethod("ProcessLineItem", BindingFlags.Static | BindingFlags.NonPublic);
            // The arguments are the line, the map, the locale and a by-ref counter that starts at
            // -1. Invoke writes the ref value back into this array, which is why the final
            // assertion reads lineArgs[3].
            var lineArgs = new object[] { null, map, French, -1L };
            // 'name' brings text already stored as string 10. 'title' repeats its own stored text.
            // 'help' brings text that no stored string holds.
            foreach (var line in new[] { Line("name", "Bonjour"), Line("title", "Bonjour"), Line("help", "Aide") })
            {
                lineArgs[0] = line;
                process.Invoke(null, lineArgs);
            }
            // CreateChangeSet takes the revision set {1} and the culture name fr-FR.
            var changes = (FormTranslationChangeSet)mapType.GetMethod("CreateChangeSet").Invoke(map, new object[] { new HashSet<long> { 1 }, "fr-FR" });

            // "name" moves to the stored "Bonjour"; the new "help" text gets a new string; "Nom" goes.
            FormTranslationChange reused = Assert.Single(changes.ExistingStrings);
            Assert.Equal(10L, reused.Row.ufstringnum);
            Assert.Equal("name", Assert.Single(reused.UpdateReferences).Row.uffieldkey);
            FormTranslationChange added = Assert.Single(changes.NewStrings);
            Assert.Equal("Aide", added.Row.ufstringvalue);
            Assert.Equal("help", Assert.Single(added.NewReferences).uffieldkey);
            Assert.Equal(11L, Assert.Single(changes.DeleteStrings).ufstringnum);
            Assert.Empty(changes.NewLocales);
            // The counter comes back as -2, one below its starting -1, and the change set holds
            // one new string.
            Assert.Equal(-2L, lineArgs[3]);
        }
    }
}
