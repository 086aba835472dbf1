/*
 * Maps a DocTrackKeyConcept to a keyword type configured for a data source, using a
 * doctrackeytypes row that pairs a concept number with a keyword type number.
 */
namespace Meldanix.Core
{
    using Meldanix.Common.Core;
    using Meldanix.Core.Data;
    using Meldanix.Data.Legacy;
    using FenteLor;
    using System;
    using Meldanix.Common.Core.Keywords;

    public class DocTrackKeyType : DataObjectContainer<doctrackeytypes>
    {
        /// <summary>
        /// Returns null when the data source has no row for the concept. Otherwise it looks up the
        /// row's KeyTypeID in that data source's keyword type list.
        /// </summary>
        public static KeywordType GetKeyTypeForKeyConcept(string datasourceName, DocTrackKeyConcept concept)
        {
            DocTrackKeyType keyTypeForKeyConcept = DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).GetKeyTypeForKeyConcept((int) concept);
            if (keyTypeForKeyConcept == null)
            {
                return null;
            }
            return KeywordType.GetKeywordTypes(datasourceName).Find(keyTypeForKeyConcept.KeyTypeID);
        }

        /// <summary>
        /// Converts the stored number to the enum. Convert.ToInt32 throws if the value is outside
        /// the int range.
        /// </summary>
        public DocTrackKeyConcept KeyConcept =>
            ((DocTrackKeyConcept) Convert.ToInt32(base.dataObject.doctrackey));

        public long KeyTypeID =>
            base.dataObject.ketypenum;
    }
}
