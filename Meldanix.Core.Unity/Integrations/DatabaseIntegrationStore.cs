/*
 * Reads and writes Integration records through a unityappinfo data-access object. Every row passes
 * through the censor's SanitizeDirtyColumns whenever the injected IConvertService converts it to
 * or from an Integration. Single-row lookups dispose their data enumerator at once. Multi-row
 * lookups hand the enumerator to a lazy iterator, which disposes it when enumeration ends. Creates
 * and updates convert the Integration to a row, write it, throw InvalidOperationException on
 * failure, and convert the written row back with the passed Integration as the related value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Meldanix.Core.Unity.Data.Integrations;
using Meldanix.Core.Unity.Utilities;
using FenteLor;

namespace Meldanix.Core.Unity.Integrations
{
    [SuppressMessage("SonarQube", "S110", Scope = "type")]
    internal class DatabaseIntegrationStore
    {
        /// <summary>
        /// The data access, censor and converter are shared by every method and held for the life
        /// of the store.
        /// </summary>
        private readonly unityappinfoDataAccess _dataAccess;
        private readonly unityappinfoCensor _censor;
        private readonly IConvertService _convertService;

        private unityappinfoDataAccess DataAccess =>
            _dataAccess;
        private unityappinfoCensor Censor =>
            _censor;
        private IConvertService ConvertService =>
            _convertService;

        /// <summary>
        /// The arguments are stored as given; none is checked for null here.
        /// </summary>
        public DatabaseIntegrationStore(
            unityappinfoDataAccess dataAccess,
            unityappinfoCensor censor,
            IConvertService convertService)
        {
            _dataAccess = dataAccess;
            _censor = censor;
            _convertService = convertService;
        }

        [SuppressMessage("SonarQube", "S1168", Justification = "Intentional")]
        [SuppressMessage("SonarQube", "OnBase:S3010")]
        public Integration GetById(LongId id)
        {
            // A default id returns null without querying, which matches SanitizeIds dropping the
            // default id in the multi-id lookup.
            if (id == default)
            {
                return null;
            }

            unityappinfo item;
            using (var enumerator = DataAccess.SelectById(id))
            {
                // Only the first row is read; any further rows for the same id are ignored, unlike
                // the identity-name lookup, which rejects duplicates.
                item = enumerator.MoveNext() ? enumerator.Current : null;
            }

            if (item == null)
            {
                return null;
            }

            return ToSanitizedIntegration(item);
        }

        [SuppressMessage("SonarQube", "S1168", Justification = "Empty collection")]
        public IEnumerator<Integration> GetByIds(IEnumerable<LongId> ids)
        {
            // Duplicates and the default id are removed first. For example, ids {5, 5, 0, 7}
            // become {5, 7}, and an input holding only defaults returns an empty enumerator
            // without touching the data access.
            var sanitizedIds = SanitizeIds(ids);
            if (sanitizedIds.Count == 0)
            {
                return Enumerable.Empty<Integration>().GetEnumerator();
            }

            IEnumerator<unityappinfo> rows = null;
            // Once GenerateSanitizedIntegrations receives the row enumerator, that iterator owns
            // its disposal. The catch disposes rows only when a failure happens before that
            // handoff, then rethrows the original exception.
            try
            {
                rows = DataAccess.SelectByIds(sanitizedIds);
                return GenerateSanitizedIntegrations(rows);
            }
            catch
            {
                if (rows != null)
                {
                    rows.Dispose();
                }
                throw;
            }
        }

        [SuppressMessage("SonarQube", "S1168", Justification = "Intentional")]
        public Integration GetByIdentityName(String name)
        {
            unityappinfo item;
            // The name is passed to the data access unchecked, so a null or empty name is handled
            // however SelectByIdentityName treats it.
            using (var enumerator = DataAccess.SelectByIdentityName(name))
            {
                item = enumerator.MoveNext() ? enumerator.Current : null;
                // A second row means the identity name is not unique, so the lookup fails rather
                // than picking one of the matches arbitrarily.
                if (item != null && enumerator.MoveNext())
                {
                    throw CreateMultipleIntegrationsWithNameException(name);
                }
            }

            if (item == null)
            {
                return null;
            }

            return ToSanitizedIntegration(item);
        }

        [SuppressMessage("SonarQube", "S1168", Justification = "Empty collection")]
        public IEnumerator<Integration> GetAll()
        {
            IEnumerator<unityappinfo> rows = null;
            try
            {
                rows = DataAccess.SelectAll();
                return GenerateSanitizedIntegrations(rows);
            }
            catch
            {
                if (rows != null)
                {
                    rows.Dispose();
                }
                throw;
            }
        }

        [SuppressMessage("SonarQube", "S1168", Justification = "Null collection")]
        [SuppressMessage("SonarQube", "S2234", Justification = "Arguments are reversed")]
        public Integration CreateNew(Integration source)
        {
            var row = ToNewSanitizedunityappinfo(source);
            // Insert reports success as a bool; false becomes an exception whose message uses
            // source's ToString text.
            var insertResult = DataAccess.Insert(row);
            if (!insertResult)
            {
                throw CreateFailedInsertException(source);
            }
            // The inserted row is converted back with source as the related Integration, so the
            // converter can draw on source's values instead of looking them up again.
            return ToSanitizedIntegration(row, source);
        }

        [SuppressMessage("SonarQube", "S1168", Justification = "Null collection")]
        [SuppressMessage("SonarQube", "S2234", Justification = "Arguments are reversed")]
        public Integration ModifyExisting(Integration existing, Integration changes)
        {
            var row = MergeToSanitizedunityappinfo(existing, changes);
            // Zero affected rows is treated as failure; any positive count is accepted as success.
            var updateCount = DataAccess.Update(row);
            if (updateCount == 0)
            {
                throw CreateFailedUpdateException(existing);
            }

            return ToSanitizedIntegration(row, existing);
        }

        private unityappinfo ToNewSanitizedunityappinfo(Integration target)
        {
            var schemaTarget = ConvertService.Tounityappinfo(target);
            // IsNew is set after conversion, so it overrides whatever value the converter left on
            // the row.
            schemaTarget.IsNew = true;
            Censor.SanitizeDirtyColumns(schemaTarget);
            return schemaTarget;
        }

        private unityappinfo MergeToSanitizedunityappinfo(Integration existing, Integration changes)
        {
            // The converter merges changes over existing into one row, which is sanitized before
            // it is written.
            var schemaTarget = ConvertService.Tounityappinfo(existing, changes);
            Censor.SanitizeDirtyColumns(schemaTarget);
            return schemaTarget;
        }

        [SuppressMessage("SonarQube", "S1168", Justification = "Empty collection")]
        private static ICollection<LongId> SanitizeIds(IEnumerable<LongId> target)
        {
            // HashSet removes duplicate ids; a null ids argument makes the HashSet constructor
            // throw ArgumentNullException.
            var ids = new HashSet<LongId>(target);
            ids.Remove(default(LongId));
            return ids;
        }

        private Integration ToSanitizedIntegration(unityappinfo target)
        {
            return ToSanitizedIntegration(target, null);
        }

        private Integration ToSanitizedIntegration(unityappinfo target, Integration related)
        {
            // Rows read from storage go through the same censor as rows being written, so
            // sanitizing applies in both directions.
            Censor.SanitizeDirtyColumns(target);
            return ConvertService.ToIntegration(target, related);
        }

        private IEnumerator<Integration> GenerateSanitizedIntegrations(IEnumerator<unityappinfo> rows)
        {
            // The using disposes the row enumerator when the loop finishes, when the consumer
            // disposes this iterator early, or when a conversion throws. A consumer that neither
            // finishes nor disposes leaves the rows open.
            using (rows)
            {
                while (rows.MoveNext())
                {
                    var integration = ToSanitizedIntegration(rows.Current);
                    yield return integration;
                }
            }
        }

        private static Exception CreateMultipleIntegrationsWithNameException(String name)
        {
            // The message is formatted with the current culture, so its text may vary with the
            // thread's culture settings.
            var message = string.Format(
                CultureInfo.CurrentCulture,
                "Multiple Integrations found with identity name: {0}",
                name);

            return new InvalidOperationException(message);
        }

        private static Exception CreateFailedInsertException(Integration source)
        {
            var message = string.Format(
                CultureInfo.CurrentCulture,
                "Failed to insert Integration: {0}",
                source);

            return new InvalidOperationException(message);
        }

        private static Exception CreateFailedUpdateException(Integration source)
        {
            var message = string.Format(
                CultureInfo.CurrentCulture,
                "Failed to update Integration: {0}",
                source);

            return new InvalidOperationException(message);
        }

        /// <summary>
        /// With two arguments, Tounityappinfo merges changes over existing. ToIntegration receives
        /// a related Integration, which is null on the plain read paths.
        /// </summary>
        public interface IConvertService
        {
            [SuppressMessage("SonarQube", "S1168", Justification = "Empty collection")]
            unityappinfo Tounityappinfo(Integration target);
            [SuppressMessage("SonarQube", "S1168", Justification = "Empty collection")]
            unityappinfo Tounityappinfo(Integration existing, Integration changes);
            Integration ToIntegration(unityappinfo target, Integration related);
        }
    }
}
