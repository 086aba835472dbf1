/*
 * Calls ViewerFactory's non-public static DetermineDisplayControl through reflection with a
 * default ViewerConfiguration. It checks the control chosen for two documents that both support
 * media streaming.
 */
using System;
using System.Reflection;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Core.ServiceHandlers.Enumerations;
using Xunit;

namespace Meldanix.Tests.Web
{
    using FileTypes = Meldanix.Controls.Web.GenericViewer.FileTypes;

    /// <summary>106's viewer factory choosing the viewer for a document.</summary>
    public class ViewerFactoryTests
    {
        [Fact]
        public void PhysicalRecordsOpenInTheCollectionViewerAndStreamableMediaIsStreamed()
        {
            // With throwOnError true, a missing type fails here rather than as a null later.
            Type factory = typeof(DocumentRequest).Assembly.GetType("Meldanix.Controls.Web.GenericViewer.Models.ViewerFactory", true);
            MethodInfo determine = factory.GetMethod("DetermineDisplayControl", BindingFlags.NonPublic | BindingFlags.Static);
            var configuration = new ViewerConfiguration();

            // Both requests set IsMediaStreamSupported; only the file type differs, and physical
            // records still get Collection.
            var physicalRecord = new DocumentRequest { FileType = FileTypes.PhysicalRecords, IsMediaStreamSupported = true };
            Assert.Equal(UtilityDisplayControl.Collection, (UtilityDisplayControl)determine.Invoke(null, new object[] { physicalRecord, configuration }));

            // A WaveFile that supports streaming gets MediaStreaming.
            var media = new DocumentRequest { FileType = FileTypes.WaveFile, IsMediaStreamSupported = true };
            Assert.Equal(UtilityDisplayControl.MediaStreaming, (UtilityDisplayControl)determine.Invoke(null, new object[] { media, configuration }));
        }
    }
}
