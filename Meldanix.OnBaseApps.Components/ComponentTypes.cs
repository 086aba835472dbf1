/*
 * Defines the GUID strings that identify each component type and groups some of them into
 * read-only lists: five source types, four action types and one tile type. Being const strings,
 * they can be passed as attribute arguments, for example to the componentType parameter of
 * OBAComponentAttributeBase, OBAActionComponentAttribute or OBATileAttribute, which parse them
 * with Guid.TryParse and throw ArgumentNullException if parsing fails. The lists wrap
 * ReadOnlyCollection and are exposed as IEnumerable, so callers can test membership but not add
 * entries.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Meldanix.OnBaseApps.Components 
{
    /// <summary>
    /// Constants for OBAComponent Types
    /// </summary>
    public class ComponentTypes
    {
        /// <summary>
        /// Every value here must stay a well-formed GUID string, or any attribute constructed with
        /// it throws when it is read.
        /// </summary>
        public const string OBApplicationComponentType = "922990fd-9c5f-4aa0-a811-682c70e1eb14";

        /// <summary>
        /// ComponentCreationLimits.OBAScreenCreationLimit allows up to 10 screens per application
        /// component.
        /// </summary>
        public const string OBAScreenComponentType = "29e7bd87-7778-4223-87ae-dae9182bfcff";

        public const string OBAMasterDetailWithSourcesLayoutComponentType = "9a30898f-8084-4ac9-adaf-6ddab400ba4b";

        /// <summary>
        /// Up to 5 of these may sit under one source group group, and each may hold up to 10
        /// sources.
        /// </summary>
        public const string OBAMDSourceGroupComponentType = "b6967e4d-e0b8-4bc1-9d9a-a170e64206ed";

        /// <summary>
        /// Only 1 of these is allowed per master-detail layout.
        /// </summary>
        public const string OBAMDSourceGroupGroupComponentType = "3849d841-c23c-4a4f-9ad5-f603c216b69a";

        /// <summary>
        /// This and the next four types make up SourceComponents.
        /// </summary>
        public const string OBAMDSourceCustomQueryComponentType = "12d8b54f-6223-486a-99cb-8bef3ffaa9cc";

        public const string OBAMDSourceDocumentRetrievalComponentType = "2b65f5e2-5cbd-4360-bcd8-40e14692fbde";

        public const string OBAMDSourceWorkflowQueueComponentType = "8a95af23-a9c5-462a-9b28-c6774cc8f10d";

        public const string OBAMDSourceWorkViewFilterComponentType = "6053b6b3-66e6-4366-80a9-c161193405b6";

        public const string OBAMDSourceReportingDashboardComponentType = "1f9e6f90-fe9b-45e1-874a-bbb3c8f56b6c";

        public const string OBAQuickAccessLayoutComponentType = "1c2683df-4e73-47b5-9635-20d111758b2d";

        /// <summary>
        /// Only 1 card group is allowed per quick access layout, holding up to 5 cards.
        /// </summary>
        public const string OBAQACardGroupComponentType = "d1a02864-2b3e-4a0f-85c4-b630f3f48275";

        public const string OBAQACardComponentType = "b1fa714f-d45b-463d-8928-d87508cd351b";

        public const string OBAQATileGroupComponentType = "fdc8771b-9de7-4321-892e-811f87b837d5";

        /// <summary>
        /// The only entry in TileComponents.
        /// </summary>
        public const string OBAQASourceLinkComponentType = "0cd2867a-8ff2-43f4-aa54-1efb1eaf1bf0";

        /// <summary>
        /// Not part of ActionComponents itself; only 1 is allowed per layout.
        /// </summary>
        public const string OBAActionGroupComponentType = "acb72e3e-7c2c-4737-a3e2-497b4b1b496d";

        /// <summary>
        /// This and the next three types make up ActionComponents; OBAActionCreationLimit caps them
        /// at 12 per group.
        /// </summary>
        public const string OBAActionCreateUnityFormComponentType = "1bdc7820-cca3-428a-8018-efae1de2c48e";

        public const string OBAActionNavigateToSourceComponentType = "42313ca8-1db5-46ed-a057-d2b0c8802eb7";

        public const string OBAActionOpenUrlComponentType = "b4723bbd-62b9-4cc2-b1f7-2a5594ea3a10";

        public const string OBAActionUploadDocumentComponentType = "b02fcd25-e9fe-4126-bb06-2fd59e6749f1";

        /// <summary>
        /// List of component types that return a source. These components only create/deliver instances based on other object's identifier.
        /// </summary>
        public static readonly IEnumerable<string> SourceComponents = new ReadOnlyCollection<string>(new List<string>
        {
            // Core source components:
            OBAMDSourceCustomQueryComponentType,
            OBAMDSourceDocumentRetrievalComponentType,
            OBAMDSourceWorkflowQueueComponentType,
            OBAMDSourceWorkViewFilterComponentType,
            OBAMDSourceReportingDashboardComponentType
        });

        /// <summary>
        /// List of component types that return actions.
        /// </summary>
        public static readonly IEnumerable<string> ActionComponents = new ReadOnlyCollection<string>(new List<string>
        {
            OBAActionCreateUnityFormComponentType,
            OBAActionNavigateToSourceComponentType,
            OBAActionOpenUrlComponentType,
            OBAActionUploadDocumentComponentType
        });

        /// <summary>
        /// List of component types that return a tile.
        /// </summary>
        public static readonly IEnumerable<string> TileComponents = new ReadOnlyCollection<string>(new List<string>
        {
            OBAQASourceLinkComponentType
        });
    }
}
