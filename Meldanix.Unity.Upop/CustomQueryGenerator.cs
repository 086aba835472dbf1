namespace Meldanix.Unity.Upop
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Canvas.Automation;

    #endregion

    /// <summary>
    /// Generates UPOP objects for the OOTB Custom Query
    /// </summary>
    public class CustomQueryGenerator : UpopGenerator, IUpopLinkGenerator, IUpopFileGenerator
    {
        #region Public Properties

        /// <summary>
        /// Gets and sets the query's starting date.
        /// </summary>
        public DateTime? FromDate { get; set; }

        /// <summary>
        /// Gets and sets the query's full-text search value.
        /// </summary>
        public string FullTextSearchValue { get; set; }

        /// <summary>
        /// Gets the Query ID.
        /// </summary>
        public long ID { get;  internal set; }

        /// <summary>
        /// Gets the Query Name.
        /// </summary>
        public string Name { get;  internal set; }

        /// <summary>
        /// Gets and sets the query's ending date.
        /// </summary>
        public DateTime? ToDate { get; set; }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Entries are added only through AddKeyword. A null entry can appear only through internal
        /// access, and Validate catches it.
        /// </summary>
        internal List<UpopKeyword> Keywords { get; } = new List<UpopKeyword>();

        #endregion

        #region Internal Constructor

        internal CustomQueryGenerator()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds a keyword to the internal list of keywords with the default operator of <see cref="KeywordOperator.Equal"/>
        /// and the default relation of <see cref="KeywordRelation.And"/>.
        /// </summary>
        /// <param name="keyword">
        /// The keyword to be added.
        /// </param>
        /// <exception cref="System.ArgumentException">
        /// Thrown when parameter <paramref name="keyword"/> is null.
        /// </exception>
        public void AddKeyword(Keyword keyword)
        {
            // Equal and And are the defaults applied by the shorter overloads.
            AddKeyword(keyword, KeywordOperator.Equal, KeywordRelation.And);
        }

        /// <summary>
        /// Adds a keyword to the internal list of keywords with the supplied operator <paramref name="operator"/> and the default relation of <see cref="KeywordRelation.And"/>.
        /// </summary>
        /// <param name="keyword">
        /// The keyword to be added.
        /// </param>
        /// <param name="operator">
        /// The keyword operator.
        /// </param>
        /// <exception cref="System.ArgumentException">
        /// Thrown when parameter <paramref name="keyword"/> is null.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Thrown when parameter <paramref name="operator"/>
        /// is not defined on its Enum.
        /// </exception>
        public void AddKeyword(Keyword keyword, KeywordOperator @operator)
        {
            AddKeyword(keyword, @operator, KeywordRelation.And);
        }

        /// <summary>
        /// Adds a keyword to the internal list of keywords with the default operator of <see cref="KeywordOperator.Equal"/> and the supplied relation <paramref name="connector"/>.
        /// </summary>
        /// <param name="keyword">
        /// The keyword to be added.
        /// </param>
        /// <param name="connector">
        /// The controller for how this keyword and the previous keyword relate.
        /// </param>
        /// <exception cref="System.ArgumentException">
        /// Thrown when parameter <paramref name="keyword"/> is null.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Thrown when parameter <paramref name="connector"/>
        /// is not defined on its Enum.
        /// </exception>
        public void AddKeyword(Keyword keyword, KeywordRelation connector)
        {
            AddKeyword(keyword, KeywordOperator.Equal, connector);
        }

        /// <summary>
        /// Adds a keyword to the internal list of keywords with the supplied operator <paramref name="operator"/>
        /// and the supplied relation <paramref name="connector"/>.
        /// </summary>
        /// <param name="keyword">
        /// The keyword to be added.
        /// </param>
        /// <param name="operator">
        /// The keyword operator.
        /// </param>
        /// <param name="connector">
        /// The controller for how this keyword and the previous keyword relate.
        /// </param>
        /// <exception cref="System.ArgumentException">
        /// Thrown when parameter <paramref name="keyword"/> is null.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Thrown when parameters <paramref name="operator"/> or <paramref name="connector"/>
        /// are not defined on their respective Enums.
        /// </exception>
        public void AddKeyword(Keyword keyword, KeywordOperator @operator, KeywordRelation connector)
        {
            if (keyword == null)
            {
                throw ArgumentExceptions.ObjectNull("keyword");
            }
            // IsDefined rejects values cast from arbitrary integers, and combined flag values fail
            // it as well.
            if (!Enum.IsDefined(typeof(KeywordOperator), @operator))
            {
                throw ArgumentExceptions.UndefinedEnum("operator", @operator);
            }
            if (!Enum.IsDefined(typeof(KeywordRelation), connector))
            {
                throw ArgumentExceptions.UndefinedEnum("connector", connector);
            }

            // The keyword is converted at add time, so later changes to the Keyword object are not
            // reflected.
            Keywords.Add(GenerateUpopKeyword(keyword, @operator, connector));
        }

        /// <summary>
        /// Returns a <see cref="Meldanix.Canvas.Automation.CustomQueryAction" />
        /// parameterized with all of the necessary values stored by this
        /// builder.
        /// </summary>
        protected virtual CustomQueryAction GenerateAction()
        {
            var openAction = new StandardCustomQueryActionProperties
            {
                CustomQueryID = ID,
                QueryName = Name,
                FromDate = FromDate,
                ToDate = ToDate,
                FullTextSearchValue = FullTextSearchValue,
                IsFolderType = false,
                Keywords = Keywords
            };

            return new CustomQueryAction(openAction);
        }


        /// <summary>
        /// Creates a self-contained UPOP file with the data stored in this
        /// builder.
        /// </summary>
        /// <returns>
        /// A new UPOP file represented as a
        /// <see cref="Meldanix.Unity.PageData">
        /// Meldanix.Unity.PageData
        /// </see>
        /// object.
        /// </returns>
        public PageData CreateUpopFile()
        {
            Validate();
            return CreateUpopFile(GenerateAction());
        }

        /// <summary>
        /// Creates a UPOP link that contains a single UPOP action using the values
        /// specified in this builder.
        /// </summary>
        /// <returns>
        /// The URL of the new UPOP action.
        /// </returns>
        public string CreateUpopLink()
        {
            Validate();
            return CreateUpopLink(GenerateAction());
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns a UpopKeyword parameterized with the supplied data.
        /// </summary>
        private static UpopKeyword GenerateUpopKeyword(Keyword keyword, KeywordOperator op, KeywordRelation connector)
        {
            // The enum values travel as their numeric long values.
            return new UpopKeyword
            {
                ID = keyword.KeywordType.ID,
                TypeName = keyword.KeywordType.Name,
                Connector = (long)connector,
                Operator = (long)op,
                CurrencyFormat = keyword.KeywordType.DataType == KeywordDataType.SpecificCurrency
                    ? keyword.CurrencyFormat.ID
                    : 0L,
                Value = keyword.IsBlank ? string.Empty : Convert.ToString(keyword.Value)
            };
        }

        /// <summary>
        /// Uses validation logic for the Query.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when the Query ID is less than or equal to 0.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when the Query Name is <c>null</c> or empty.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when the FromDate occurs later than the ToDate.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown when a UPOP Keyword is null.
        /// </exception>
        private void Validate()
        {
            if (ID <= 0)
            {
                throw new InvalidOperationException("ID must be greater than zero.");
            }

            // Whitespace-only names count as empty.
            if (string.IsNullOrEmpty(Name) || Name.Trim().Length == 0)
            {
                throw new InvalidOperationException("Name cannot be empty.");
            }

            if (Keywords.Any(kw => kw == null))
            {
                throw new InvalidOperationException("The keywords list cannot contain null items.");
            }

            // An open range is allowed when either date is null. Equal dates pass.
            if (FromDate.HasValue && ToDate.HasValue && FromDate > ToDate)
            {
                throw new InvalidOperationException("FromDate cannot occur after ToDate.");
            }
        }

        #endregion
    }
}
