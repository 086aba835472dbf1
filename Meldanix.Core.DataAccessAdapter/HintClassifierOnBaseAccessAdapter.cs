/*
 * Records keyword statistics for document classification, storing a count per document type for a
 * given tool and key phrase. The factory builds the adapter either from a session or from a data
 * source name, creating a context for that data source when none is passed.
 * UpdatePhraseInformation resolves document types by GUID and finds or inserts the phrase for the
 * tool. It then inserts or updates one count row per resolved document type, and throws
 * InvalidOperationException when any write reports failure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Common.DataCapture.Classification;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Factory class for HintClassifierOnBaseAccess adapters.
    /// </summary>
    public class HintClassifierOnBaseAccessAdapterFactory : IHintClassifierOnBaseAccessFactory
    {
        /// <see cref="IHintClassifierOnBaseAccessFactory.Create(Session)"/>
        public IHintClassifierOnBaseAccess Create(Session session)
        {
            // The session's data source name both selects the context and is stored by the
            // adapter.
            return Create(session, HintClassifierOnBaseContext.Create(session.DataSourceName));
        }

        /// <see cref="IHintClassifierOnBaseAccessFactory.Create(Session, IHintClassifierOnBaseContext)"/>
        public IHintClassifierOnBaseAccess Create(Session session, IHintClassifierOnBaseContext context)
        {
            return new HintClassifierOnBaseAccessAdapter(session, context);
        }

        /// <see cref="IHintClassifierOnBaseAccessFactory.Create(string)"/>
        public IHintClassifierOnBaseAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, HintClassifierOnBaseContext.Create(dataSourceName));
        }

        /// <see cref="IHintClassifierOnBaseAccessFactory.Create(string, IHintClassifierOnBaseContext)"/>
        public IHintClassifierOnBaseAccess Create(string dataSourceName, IHintClassifierOnBaseContext context)
        {
            // Adapters built from a name have no session, so their ConvertTo calls receive a null
            // session.
            return new HintClassifierOnBaseAccessAdapter(dataSourceName, context);
        }
    }

    /// <summary>
    /// Adapter class for HintClassifierOnBaseAccess.
    /// </summary>
    public class HintClassifierOnBaseAccessAdapter : IHintClassifierOnBaseAccess
    {
        private string _dataSourceName;
        private IHintClassifierOnBaseContext _context;
        /// <summary>
        /// Stays null when the adapter is built from a data source name.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Internal constructor for use only by the factory.
        /// </summary>
        /// <param name="session">The session associated with this HintClassifierOnBaseAccess adapter.</param>
        /// <param name="context">The context for this HintClassifierOnBaseAccess adapter.</param>
        internal HintClassifierOnBaseAccessAdapter(Session session, IHintClassifierOnBaseContext context)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        /// <summary>
        /// Constructor used by the factory.
        /// </summary>
        /// <param name="dataSourceName">The custom name given to the datasource in the hsp file.</param>
        /// <param name="context">The context associated with this HintClassifierOnBaseAccess adapter.</param>
        public HintClassifierOnBaseAccessAdapter(string dataSourceName, IHintClassifierOnBaseContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;
        }

        /// <summary>
        /// Example: documentTypeInformation {"A": 3, "B": 5} where only key "A" matches a stored
        /// document type yields one entry (that type, 3). The phrase is then found or created, and
        /// its count row for that type is inserted with 3, or updated by passing 3 to
        /// UpdateNBDocCountByID.
        /// </summary>
        public void UpdatePhraseInformation(long toolID, string keyphrase, IDictionary<string, long> documentTypeInformation)
        {
            Dictionary<ClassifyDocType, long> relavantDocTypes = documentTypeInformation
                .Select(docType =>
                {
                    // One lookup per GUID; an unknown GUID gives a null key, which the Where
                    // removes before ToDictionary, since ToDictionary would throw on a null key.
                    classifydoctypes classifyDocType = _context.GetDocTypeByGUID(docType.Key);
                    return new KeyValuePair<ClassifyDocType, long>(
                        classifyDocType?.ConvertTo<classifydoctypes, ClassifyDocType>(_dataSourceName, _session), docType.Value);
                })
                .Where(p => p.Key != null)
                .ToDictionary(p => p.Key, p => p.Value);

            // When no GUID resolves, nothing is written, not even the phrase.
            if (relavantDocTypes.Any())
            {
                classifynbkeywords getPhrase = _context.GetPhraseByTool(toolID, keyphrase);
                ClassifyNBKeyword phrase = getPhrase?.ConvertTo<classifynbkeywords, ClassifyNBKeyword>(_dataSourceName, _session);

                // A missing phrase is created for this tool; if the insert returns false, the
                // method throws before any count row is touched.
                if (phrase == null)
                {
                    phrase = new ClassifyNBKeyword(toolID, keyphrase);
                    bool success = _context.InsertClassifynbkeywordsItem(phrase.As<ClassifyNBKeyword, classifynbkeywords>());
                    if (!success)
                    {
                        // The message names the tool ID, the key phrase and the target table.
                        throw new InvalidOperationException(string.Format("Insert ({0},{1}) into {2} failed!",
                            toolID.ToString(CultureInfo.InvariantCulture), keyphrase, classifynbkeywords.TableName));
                    }
                }

                // Every count row below is keyed on phrase.ID as it stands on the phrase object,
                // whether it was found or just created.
                foreach (KeyValuePair<ClassifyDocType, long> docType in relavantDocTypes)
                {
                    // The count row is looked up by document type ID and phrase ID; if none is
                    // found a new row is inserted, otherwise the existing row is updated by its
                    // own ID.
                    classifynbdoctypes getCountInfo = _context.GetNBCountByDocTypeAndPhrase(docType.Key.ID, phrase.ID);
                    ClassifyNBDocType docInfo = getCountInfo?.ConvertTo<classifynbdoctypes, ClassifyNBDocType>(_dataSourceName, _session);

                    if (docInfo == null)
                    {
                        docInfo = new ClassifyNBDocType(docType.Key.ID, phrase.ID, docType.Value);
                        bool success = _context.InsertClassifyNBDocTypeItem(docInfo.As<ClassifyNBDocType, classifynbdoctypes>());
                        if (!success)
                        {
                            throw new InvalidOperationException(string.Format("Insert ({0},{1},{2}) into {3} failed!",
                                docType.Key.ID.ToString(CultureInfo.InvariantCulture), phrase.ID.ToString(CultureInfo.InvariantCulture),
                                docType.Value.ToString(CultureInfo.InvariantCulture), classifynbdoctypes.TableName));
                        }
                    }
                    else
                    {
                        // The update must affect exactly one row; any other result throws. No
                        // transaction is opened in this method, so writes from earlier iterations
                        // remain.
                        if (_context.UpdateNBDocCountByID(docType.Value, docInfo.ID) != 1)
                        {
                            throw new InvalidOperationException(string.Format("Update ({0},{1},{2}) into {3} failed!",
                                docType.Key.ID.ToString(CultureInfo.InvariantCulture), phrase.ID.ToString(CultureInfo.InvariantCulture),
                                docType.Value.ToString(CultureInfo.InvariantCulture), classifynbdoctypes.TableName));
                        }
                    }
                }
            }
        }
    }
}
