/*
 * Seeds one chtsearchfieldcfg default row through SetDefaultData in post-migration. It makes no
 * schema or version changes, and the two overrides for those are empty.
 */
using System.Collections.Generic;
using FenteLor.Attributes;
using Meldanix.ADCU.Migration;
using FenteLor.DatabaseUpgrade;
using Meldanix.Data;

namespace FenteLor.Migrations
{
    internal class migrateto2023034642 : OnBaseDatabaseMigration
    {
        public migrateto2023034642() : base("migrateto2023034642", "Adding deficiency type as a search field for Chart Search Field Configuration dialog")
        {
        }

        internal override void UpdateSchemaVersion(DatabaseContext context)
        {
        }

        internal override void Migration(IOnBaseMigrationBuilder builder)
        {
        }

        internal override void PostMigration(IOnBasePostMigrationBuilder builder)
        {
            //Added new deficiency type to support Chart->Deficiencies in the EMR UI
            builder.DataBuilder.SetDefaultData(AddDeficiencyType());
        }

        /// <summary>
        /// The row sets fieldnum 100 and uicontext 27, with seqnum, chtsrchfldenabled and flags all
        /// 0. It is returned as a one-item list for SetDefaultData.
        /// </summary>
        internal static IEnumerable<chtsearchfieldcfg> AddDeficiencyType()
        {
            return new List<chtsearchfieldcfg>
            {
                new chtsearchfieldcfg
                {
                    fieldnum = 100,
                    uicontext = 27,
                    seqnum = 0,
                    chtsrchfldenabled = 0,
                    flags = 0
                }
            };
        }
    }
}
