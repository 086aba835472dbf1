/*
 * Viewer configuration types. Configuration gathers display flags, features, annotation types,
 * cross references and workflow tasks. Several small models are built from a Types.ElementList by
 * reading named element properties, and each of those builders returns an empty list when given
 * null. StaticEnumerations exposes the DisplayMode and UserOption enums as name-to-number
 * dictionaries, built by Extensions.GetEnumValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Common.Core.Model;
using Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features.Instance;
using Meldanix.Controls.Web.Viewer;

namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer
{
    public class CrossReference
    {
        public string name { get; set; }
        public long targetDocumentTypeId { get; set; }

        /// <summary>
        /// Reads each element's "Name" and "TargetId". A null "Name" value throws
        /// NullReferenceException from ToString.
        /// </summary>
        internal static List<CrossReference> FromElementList(Types.ElementList elementList)
        {
            var xRefs = new List<CrossReference>();

            if (elementList != null)
            {
                xRefs.AddRange(elementList.Select(e => new CrossReference()
                    {
                        name = e.Properties["Name"].ToString(),
                        targetDocumentTypeId = Convert.ToInt64(e.Properties["TargetId"])
                    })); 
            }

            return xRefs;
        }
    }

    public class AutoDisplayKeywordModel
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// Built once per Configuration through the field initializer, so each instance carries its own
    /// copies of both maps.
    /// </summary>
    public class StaticEnumerations
    {
        public Dictionary<string, int> displayModes;
        public Dictionary<string, int> userOptions;

        public StaticEnumerations()
        {
            displayModes = Extensions.GetEnumValues<DisplayMode>();
            userOptions = Extensions.GetEnumValues<UserOption>();
        }
    }

    public class Configuration
    {
        /// <summary>
        /// Defaults to All until overlaySelectionMode is assigned.
        /// </summary>
        private PageSelectionMode _overlaySelectionMode = PageSelectionMode.All;
        public StaticEnumerations staticEnumerations = new StaticEnumerations();

        public long activeAnnotationID { get; set; }
        public string virtualRoot { get; set; }

        public string parentViewerId { get; internal set; }
        public bool suppressBlankPages { get; set; }
        public bool displayPageCount { get; set; }
        public DisplayMode displayThreads { get; set; }
        public DisplayMode displayNotes { get; set; }
        public bool displayRevisions { get; set; }
        public bool displayStaple { get; set; }

        /// <summary>
        /// Nullable, so null means "not set", which is distinct from an explicit false.
        /// </summary>
        public bool? displayNotesReadOnly { get; set; }

        public ViewerFeatureSet feature { get; set; }
        public List<AnnotationType> annotationTypes { get; set; }

        public bool isRTL
        {
            // Read from Locale.IsRTL on every access rather than stored.
            get { return Locale.IsRTL; }
        }

        public PageSelectionMode overlaySelectionMode
        {
            get { return _overlaySelectionMode; }
            set { _overlaySelectionMode = value; }
        }

        public List<CrossReference> crossReferences { get; set; }
        public List<WorkflowTask> workflowSystemTasks { get; set; }

        public bool focusViewer { get; set; }
        public bool autoSaveRotation { get; set; }
        public bool useCommentsOnRevision { get; set; }

        public bool forceComments { get; set; }

        public bool allowMarkupsWithoutRevisionStamp { get; set; }

        /// <summary>
        /// Only these two flags default to true. Every other bool starts false, and the
        /// reference-typed properties start null.
        /// </summary>
        public Configuration()
        {
            suppressBlankPages = true;
            focusViewer = true;
        }
    }

    public static class Extensions
    {
        public static Dictionary<string, int> GetEnumValues<T>()
        {
            // Each enum member becomes a name-to-int entry; for example, a member Foo = 2 gives
            // "Foo" -> 2. Two members with the same numeric value render to the same name, so
            // ToDictionary would throw ArgumentException. Values outside the int range make
            // Convert.ToInt32 throw OverflowException.
            return Enum.GetValues(typeof(T)).Cast<object>().ToDictionary(enumValue => enumValue.ToString(), enumValue => Convert.ToInt32(enumValue));
        }
    }

    public class WorkflowTask
    {
        public long id { get; set; }
        public string name { get; set; }

        /// <summary>
        /// Uses the keys "ID" and "Name". A null "Name" value throws from ToString.
        /// </summary>
        internal static List<WorkflowTask> FromElementList(Types.ElementList elementList)
        {
            var workflowTasks = new List<WorkflowTask>();

            if (elementList != null)
            {
                workflowTasks.AddRange(elementList.Select(e => new WorkflowTask()
                {
                    id = Convert.ToInt64(e.Properties["ID"]),
                    name = e.Properties["Name"].ToString()
                }));
            }

            return workflowTasks;
        }
    }

    public class AnnotationType
    {
        public long id { get; set; }
        public string name { get; set; }
        public string hexColor { get; set; }
        public long flavor { get; set; }

        /// <summary>
        /// These keys are lowercase, unlike the other builders. The numeric "color" is turned into
        /// a hex string by NoteHandler.ConvertColor.
        /// </summary>
        internal static List<AnnotationType> FromElementList(Types.ElementList elementList)
        {
            var annotationTypes = new List<AnnotationType>();

            if (elementList != null)
            {
                annotationTypes.AddRange(elementList.Select(e => new AnnotationType()
                    {
                        id = Convert.ToInt64(e.Properties["id"]),
                        name = e.Properties["name"].ToString(),
                        hexColor = NoteHandler.ConvertColor(Convert.ToInt64(e.Properties["color"])),
                        flavor = Convert.ToInt64(e.Properties["flavor"])
                    })); 
            }

            return annotationTypes;
        }
    }

    class ImageInfo
    {
        public int actualWidth { get; set; }
        public int actualHeight { get; set; }
    }
}
