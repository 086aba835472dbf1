using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Core.Data;

namespace Meldanix.Core
{
    /// <summary>
    /// A query for finding <see cref="Keyword"/>s. This is typically used to perform keyword automatch searches.
    /// <para>The search takes place against a <see cref="KeywordType"/>.</para>
    /// <para>Set the search value using <see cref="Value"/>.</para>
    /// <para>Specify if the match should be exact or partial, <see cref="StrictSearch"/>.</para>
    /// </summary>
    public sealed class KeywordQuery : QueryBase<KeywordQueryState, KeywordResults>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KeywordQuery"/> class.
        /// </summary>
        /// <param name="session">The session associated with this query.</param>
        public KeywordQuery(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// The keyword type searched for.
        /// </summary>
        public KeywordType KeywordType
        {
            // The getter hands back the state's stored type, so changing the type after Value was
            // set does not re-encrypt that value.
            get { return State.KeywordType; }
            set { State.KeywordType = value; }
        }

        /// <summary>
        /// The keyword type to search on.
        /// </summary>
        /// <param name="keywordType"></param>
        public void SetKeywordType(KeywordType keywordType)
        {
            State.KeywordType = keywordType;
        }

        /// <summary>
        /// When searching against a DataSet, this is the Value to match.
        /// </summary>
        public string Value
        {
            get
            {
                return State.Value;
            }
            set
            {
                // For encrypted keyword types the stored search value is the encrypted form, so
                // the type must be set before Value or a plain value is stored.
                string searchValue = value;

                KeywordType keywordType = State.KeywordType;

                if (State.KeywordType != null
                    && State.KeywordType.IsEncrypted
                    && keywordType != null)
                {
                    searchValue = EncryptedKeywordUtility.Encrypt(value, keywordType);
                }
                State.Value = searchValue;
            }
        }

        /// <summary>
        /// True, if matches should be exact, otherwise for partial matches, false.
        /// </summary>
        public bool StrictSearch
        {
            get { return State.StrictSearch; }
            set { State.StrictSearch = value; }
        }

        /// <summary>
        /// True, if Keyword should be queried against a Dataset directly. If false, will
        /// query the keyword against the Document table.
        /// </summary>
        public bool UseDataSet
        {
            get { return State.UseDataSet; }
            set { State.UseDataSet = value; }
        }

        /// <summary>
        /// Performs the query with the configured parameters.
        /// </summary>
        /// <returns></returns>
        public override KeywordResults Execute()
        {
            bool useDataSet = false;
            // Dataset types other than combo can only be searched through the dataset, so
            // UseDataSet is ignored for them.
            if (KeywordType.UsesDataSet && KeywordType.DataType != KeywordDataType.Combo)
            {
                // Force using dataset since that is the only option
                useDataSet = true;
            }
            else
            {
                useDataSet = UseDataSet;
            }


            // Causes us to use the Datasets view.
            if (useDataSet)
            {
                return Core.KeywordDataSet.GetDataSet(Session, KeywordType, Value, StrictSearch);
            }
            else if (!Session.Security.IsKeywordTypeSecurityOverridden() &&
                     !User.GetAvailableKeywordTypes(Session).Contains(KeywordType))
            {
                return new KeywordDataSetResults(Session, KeywordType);
            }

            KeywordDataAccess kda = new KeywordDataAccess(Session);

            System.Text.StringBuilder query = new System.Text.StringBuilder(128);
            List<ParameterInfo> parameters = GenerateQuery(query);

            CompiledOperation comOp = new CompiledOperation(query, parameters);
            // The generated text is run as built, without turning values into parameters.
            comOp.SuppressParameterization = true;
            KeywordDataSetValueResults results = kda.GetDataSetResults(comOp, KeywordType);

            KeywordDataSetResultsInternal dschc = new KeywordDataSetResultsInternal(Session, KeywordType, results);
            // Values come back as stored, so results are marked to decrypt encrypted types.
            dschc.MustDecrypt = true;

            return dschc;
        }

        /// <summary>
        /// Not supported for keyword queries.
        /// </summary>
        /// <returns>Never returns.</returns>
        public override TcustomResults Execute<TcustomResults>()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds a query for searching the configured keyword type.
        /// </summary>
        /// <param name="queryString">StringBuilder to write the query into.</param>
        /// <returns>A list of parameters for the query.</returns>
        public override List<ParameterInfo> GenerateQuery(StringBuilder queryString)
        {
            QueryGeneratorOptions options = QueryGeneratorOptions.AllowSort;
            // Types set to show distinct values only add Distinct to the generator options.
            if (this.KeywordType.DisplayDistinctOnly)
            {
                options |= QueryGeneratorOptions.Distinct;
            }

            QueryGenerator<PrimaryKeywordDescriptionBuilder> g = new QueryGenerator<PrimaryKeywordDescriptionBuilder>(this.Session, this.State, options);
            return g.Generate(queryString);
        }

        /// <summary>
        /// Reverts the query back to the default state.
        /// </summary>
        public override void Clear()
        {
            this.State.Clear();
        }

        /// <summary>
        /// Overridden only to pass through; the base copies the state so clones do not share it.
        /// </summary>
        public override object Clone()
        {
            return base.Clone();
        }

        /// <summary>
        /// Not supported for keyword queries.
        /// </summary>
        public override void GenerateDynamicQuery(DynamicQuery query)
        {
            throw new NotSupportedException();
        }
    }
}
