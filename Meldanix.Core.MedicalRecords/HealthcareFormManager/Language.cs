/*
 * Builds the list of languages in which packets are available, each with the set of packet IDs it
 * covers. GetLanguages runs two queries in order: one reads the primary locale of the forms linked
 * to each packet, the other reads the translated locales of those forms. Each query's rows are
 * grouped by locale ID, so a locale appears once within that query's results, and its packet IDs
 * are collected into a HashSet. Primary results come first in the returned list; the two groupings
 * are separate, so a locale found by both queries appears twice, once from each.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data.Legacy;
using System.Collections.Generic;
using Schema = FenteLor;

namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    /// <summary>
    /// Represents a language that has access to one packet or more.
    /// </summary>
    public class Language
    {
        private readonly long _localeID;
        private readonly string _name;
        /// <summary>
        /// Holds the packet ID set handed to the constructor; it is stored as passed.
        /// </summary>
        private readonly IEnumerable<long> _packetIDs;

        public long LocaleID
        {
            get { return _localeID; }
        }

        public string Name
        {
            get { return _name; }
        }

        public IEnumerable<long> PacketIDs
        {
            get { return _packetIDs; }
        }

        public Language(long localeID, string name, IEnumerable<long> packetIDs)
        {
            _localeID = localeID;
            _name = name;
            _packetIDs = packetIDs;
        }

        public static IEnumerable<Language> GetLanguages(string dataSourceName)
        {
            LanguageDataAccess dataAccess = new LanguageDataAccess(dataSourceName);
            return dataAccess.GetLanguages();
        }
    }

    internal class LanguageDataAccess : DataAccessBase
    {
        
        internal LanguageDataAccess(string dataSourceName) : base(dataSourceName) { }

        /// <summary>
        /// Groups primary-language rows by primarylcid. The first row seen for a locale supplies
        /// the name used for it, and later rows for that locale only add their packet number.
        /// Example: rows (locale 10, packet 5), (10, packet 7), (20, packet 5) give two languages,
        /// 10 with packets {5, 7} and 20 with {5}.
        /// </summary>
        private IEnumerable<Language> executePrimaryLanguagesQuery()
        {
            //Maps the related packets to a specific language
            Dictionary<long, HashSet<long>> packetIDsByLanguageID = new Dictionary<long, HashSet<long>>();
            List<Schema.ufform> primaryPrfFormDataObjects = new List<Schema.ufform>();
            foreach (var tuple in _getPrimaryLanguagesQuery.ExecuteList(NewDataOperation()))
            {
                Schema.ufform formDataObject = tuple.GetDataObject<Schema.ufform>();
                HashSet<long> packetIDs;
                if (!packetIDsByLanguageID.TryGetValue(formDataObject.primarylcid, out packetIDs))
                {
                    packetIDs = new HashSet<long>();
                    packetIDsByLanguageID.Add(formDataObject.primarylcid, packetIDs);
                    // Added only when the locale is first seen, so there is one Language per
                    // locale, in the order locales first appear in the rows.
                    primaryPrfFormDataObjects.Add(formDataObject);
                }

                // The HashSet ignores a packet number already recorded for this locale.
                packetIDs.Add(tuple.GetDataObject<Schema.prfpacket>().prfpacketnum);

            }
            //Converts each primary LCID ufform row to a language object
            return primaryPrfFormDataObjects.Convert(
                formDataObject => new Language(
                                        formDataObject.primarylcid,
                                        formDataObject.localename,
                                        packetIDsByLanguageID[formDataObject.primarylcid]
                                    )
            );

        }

        /// <summary>
        /// Same grouping as the primary query, keyed by the uflocale lcid; the first row for each
        /// lcid supplies the locale name.
        /// </summary>
        private IEnumerable<Language> executeTranslatedLanguagesQuery()
        {
            //Maps the related packets to a specific language
            Dictionary<long, HashSet<long>> packetIDsByLanguageID = new Dictionary<long, HashSet<long>>();
            List<Schema.uflocale> translatedLocaleDataObjects = new List<Schema.uflocale>();
            foreach (var tuple in _getTranslatedLanguagesQuery.ExecuteList(NewDataOperation()))
            {
                Schema.uflocale languageDataObject = tuple.GetDataObject<Schema.uflocale>();
                HashSet<long> packetIDs;
                if (!packetIDsByLanguageID.TryGetValue(languageDataObject.lcid, out packetIDs))
                {
                    packetIDs = new HashSet<long>();
                    packetIDsByLanguageID.Add(languageDataObject.lcid, packetIDs);
                    translatedLocaleDataObjects.Add(languageDataObject);
                }

                packetIDs.Add(tuple.GetDataObject<Schema.prfpacket>().prfpacketnum);
            }

            //Converts each translated LCID uflocale row to a language object
            return translatedLocaleDataObjects.Convert(
                languageDataObject => new Language(
                                           languageDataObject.lcid,
                                           languageDataObject.localename,
                                           packetIDsByLanguageID[languageDataObject.lcid])
            );
        }
        /// <summary>
        /// Primary languages are added before translated ones, and no merging is done across the
        /// two lists.
        /// </summary>
        internal IEnumerable<Language> GetLanguages()
        {
            List<Language> languages = new List<Language>();
            languages.AddRange(executePrimaryLanguagesQuery());
            languages.AddRange(executeTranslatedLanguagesQuery());
            return languages;
        }

        #region Queries
        /// <summary>
        /// Distinct removes repeated rows from the packet-to-form joins; only forms with a non-zero
        /// primarylcid are returned.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getPrimaryLanguagesQuery =
            Meldanix.Data.StaticQuery.Select
                .Distinct
                .Columns(
                    Schema.ufform.Columns.PRIMARYLCID,
                    Schema.ufform.Columns.LOCALENAME,
                    Schema.prfpacket.Columns.All
                )
                .From<Schema.prfpacket>()
                    .InnerJoin<Schema.prfpacketxufform>().On
                    .Column(Schema.prfpacket.Columns.PRFPACKETNUM).Equals.Column(Schema.prfpacketxufform.Columns.PRFPACKETNUM)
                    .InnerJoin<Schema.ufform>().On
                    .Column(Schema.prfpacketxufform.Columns.UFFORMNUM).Equals.Column(Schema.ufform.Columns.UFFORMNUM)
                .Where // Default languages only
                    .Column(Schema.ufform.Columns.PRIMARYLCID).NotEquals.ConstantValue(0)
            .EndQuery;

        /// <summary>
        /// Joins each packet's forms to their uflocale rows, then to ufform where the locale's
        /// FORMREVNUM equals a form's MAXREVNUM. There is no Distinct and no filter here, so any
        /// repeated locale and packet pairs collapse only in the grouping step.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getTranslatedLanguagesQuery =
            Meldanix.Data.StaticQuery.Select
                .Columns(
                    Schema.uflocale.Columns.LCID,
                    Schema.uflocale.Columns.LOCALENAME,
                    Schema.prfpacket.Columns.All
                )
                .From<Schema.prfpacket>()
                    .InnerJoin<Schema.prfpacketxufform>().On
                    .Column(Schema.prfpacket.Columns.PRFPACKETNUM).Equals.Column(Schema.prfpacketxufform.Columns.PRFPACKETNUM)
                    .InnerJoin<Schema.uflocale>().On
                    .Column(Schema.prfpacketxufform.Columns.UFFORMNUM).Equals.Column(Schema.uflocale.Columns.UFFORMNUM)
                    .InnerJoin<Schema.ufform>().On
                    .Column(Schema.uflocale.Columns.FORMREVNUM).Equals.Column(Schema.ufform.Columns.MAXREVNUM)
            .EndQuery;
        #endregion
    }
}
