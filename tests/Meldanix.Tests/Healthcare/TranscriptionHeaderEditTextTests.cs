/*
 * Inserts a completed transcription deficiency for document 74201 into the created database. It
 * checks that the text header editor's non-public lookup by document ID returns that deficiency
 * with chart 74200 and completing physician 31.
 */
using System;
using System.Reflection;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.TranscriptionEditor;
using Meldanix.Data;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// The text transcription header editor against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class TranscriptionHeaderEditTextTests
    {
        public TranscriptionHeaderEditTextTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void TheReburnTakesTheChartAndPhysicianOfTheCompletedTranscriptionDeficiency()
        {
            const long documentID = 74201;
            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // dfcytype is stored as the long value of DeficiencyType.Transcription, the
                // deficiency type named by the test.
                context.Insert(new completeddocdfcy { dfcynum = 74202, itemnum = documentID, chtnum = 74200, physcompletednum = 31,
                    dfcytype = (long)DeficiencyType.Transcription }, false);
            }
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, 1L, Guid.NewGuid().ToString(), null }, null);
            var editor = new TranscriptionHeaderEditText(session, null);

            var deficiency = (CompletedDocumentDeficiency)typeof(TranscriptionHeaderEditText)
                .GetMethod("getCompletedDocumentDeficiency", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { documentID });

            // The null-conditional reads turn a missing deficiency into two nulls, so a failed
            // lookup shows as an assertion mismatch rather than a NullReferenceException.
            Assert.Equal(new long?[] { 74200, 31 }, new[] { deficiency?.ChartID, deficiency?.PhysicianCompletedID });
        }
    }
}
