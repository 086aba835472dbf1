/*
 * Turns a note type into its offline data object and lists the configuration items that must
 * travel with it. The object copies display settings, maps the font to its offline font ID and
 * records the session user's create, modify, view and delete rights. The dependencies are the
 * icon's document info, the same font info and the note type's privilege bitmask. ShouldBeCached
 * returning true lets the factory record each built note type in its loaded-object cache.
 */
using Meldanix.Core.Briefcase.Sync.Wrapper;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    internal sealed class NoteTypeSyncTypeProcessor : AbstractSyncTypeProcessor<NoteType, NoteTypeDataObject>
    {
        public NoteTypeSyncTypeProcessor() : base(WrappedObjectType.NoteType) { }

        public override bool ShouldBeCached { get { return true; } }

        protected override NoteTypeDataObject InnerBuildDisconnectedObject(SyncQuery query, NoteType noteType)
        {
            return new NoteTypeDataObject
            {
                LocalID = noteType.ID,
                Name = noteType.Name,
                AutoNameString = noteType.AutonameString,
                BitmapID = noteType.BitmapID,
                CanCreate = noteType.CanI(Session, NoteTypePrivilege.CanCreate),
                CanModify = noteType.CanI(Session, NoteTypePrivilege.CanModify),
                CanView = noteType.CanI(Session, NoteTypePrivilege.CanView),
                CanDelete = noteType.CanI(Session, NoteTypePrivilege.CanDelete),
                Color = noteType.NoteColor,
                DefaultText = noteType.DefaultText,
                DisplayFlags = noteType.NoteTypeDisplayFlag,
                Flavor = noteType.NoteFlavor,
                FontID = FontUtility.GetFontInfo(Session.DataSourceName, noteType.FontID).ID,
                RemoteIconID = noteType.IconID
            };
        }

        protected override System.Collections.Generic.IEnumerable<object> GetImmediateConfigurationDependencies(SyncQuery query, NoteType noteType)
        {
            // An IconID of zero means no icon, so no icon documents are looked up or yielded.
            if (noteType.IconID != 0)
            {
                Document document = null;
                // The factory keeps one Document per ID and loads it with document query security
                // checks overridden, so note types that share an icon load it only once.
                document = Factory.GetCachedDocument(noteType.IconID);
                foreach (var iconDocumentInfo in Utility.GetIconDocumentInfo(document, Session, Factory))
                {
                    yield return iconDocumentInfo;
                }
            }

            yield return FontUtility.GetFontInfo(Session.DataSourceName, noteType.FontID);
            yield return new Meldanix.Disconnected.Core.NoteTypePrivilege
            {
                NoteTypeId = noteType.ID,
                Value = (long)noteType.GetPrivileges(Factory.Session)
            };
        }
    }
}
