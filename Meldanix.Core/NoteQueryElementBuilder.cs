/*
 * Builds one NoteQueryElement per generator state. When the state carries note types, note text,
 * an owner or a creation date range, it fetches the element cached under "NoteQueryElement", or
 * creates and caches it, and adds the criteria. Repeated calls add further types and text to the
 * same element, while owner and range are replaced.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Core
{
    internal class NoteQueryElementBuilder : IQueryElementBuilder
    {
        public Boolean Build(Session session, QueryClauseDescription desc, QueryState state, QueryGeneratorState generatorState, QueryElementSet queryElements)
        {
            IList<NoteType> noteTypes = state.GetItemList<NoteType>("NoteTypes");
            IList<String> noteText = state.GetItemList<String>("NoteText");
            UserInfo noteOwner = state.GetItem<UserInfo>("NoteOwner");
            DateRange dateRange = state.GetItem<DateRange>("NoteCreationDateRange");
            // A range counts as set when either end differs from DateTime.MinValue. A default
            // DateRange has both ends at MinValue, so it counts as unset.
            Boolean hasDateRange = dateRange.Start.Ticks != DateTime.MinValue.Ticks 
                || dateRange.End.Ticks != DateTime.MinValue.Ticks;

            if ((noteTypes != null && noteTypes.Count > 0)
                || (noteText != null && noteText.Count > 0)
                || noteOwner != null || hasDateRange)
            {
                // The element is cached in the generator state, so each clause feeds the same
                // instance instead of making a second note join.
                NoteQueryElement element = generatorState.GetItem<NoteQueryElement>("NoteQueryElement");
                if (element == null)
                {
                    element = new NoteQueryElement(session);
                    generatorState.SetItem("NoteQueryElement", element);
                }
                queryElements.Add(element);

                if (noteTypes != null)
                {
                    foreach (NoteType type in noteTypes)
                    {
                        element.AddNoteType(type);
                    }
                }

                if (noteText != null)
                {
                    foreach (String text in noteText)
                    {
                        element.AddNoteText(text);
                    }
                }

                // The owner is assigned only when present, so an owner set by an earlier call is
                // not cleared.
                if (noteOwner != null)
                {
                    element.NoteOwner = noteOwner;
                }

                if (hasDateRange)
                {
                    element.NoteCreationDateRange = dateRange;
                }
            }
            return false;
        }
    }
}
