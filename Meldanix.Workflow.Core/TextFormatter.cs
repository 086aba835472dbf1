using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

using Microsoft.Extensions.Options;

using Meldanix.Applications.Web.Security;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Expressions;
using Meldanix.Expressions.Extensions;
using Meldanix.Keywords;
using Meldanix.Workflow.Core.Options;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core
{
	/// <summary>
	/// Provides functionality for formating %tokens like %d, %n, etc.
	/// </summary>
	internal class TextFormatter : ITextFormatter
	{
		public TextFormatter() { }

		public TextFormatter(ITextFormatterFacade textFormatterFacade, IOptions<WorkflowOptions> workflowOptions, Meldanix.ISession session, ICoreObjectList<Meldanix.Keywords.IKeyword> keywordList)
		{
			Guard.VerifyArgumentNotNull(textFormatterFacade, nameof(textFormatterFacade));
			Guard.VerifyArgumentNotNull(workflowOptions, nameof(workflowOptions));
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(keywordList, nameof(keywordList));

			this._textFormatterFacade = textFormatterFacade;
			this._workflowOptions = workflowOptions;
			this._session = (Session)session;
			this._keywordList = keywordList;

			this.Initialize(null, false);
		}

		public TextFormatter(ITextFormatterFacade textFormatterFacade, IOptions<WorkflowOptions> workflowOptions, 
			Meldanix.ISession session, IWorkItem workItem)
		{
			Guard.VerifyArgumentNotNull(textFormatterFacade, nameof(textFormatterFacade));
			Guard.VerifyArgumentNotNull(workflowOptions, nameof(workflowOptions));
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.DoNotVerify(workItem);

			this._textFormatterFacade = textFormatterFacade;
			this._workflowOptions = workflowOptions;
			this._session = (Session)session;
			this._workItem = workItem;

			this.Initialize(null, false);
		}

		public TextFormatter(ITextFormatterFacade textFormatterFacade, IOptions<WorkflowOptions> workflowOptions,
			Meldanix.ISession session, IWorkItem workItem, ILifeCycle lifeCycle, IQueue queue, IPropertyBag props)
		{
			Guard.VerifyArgumentNotNull(textFormatterFacade, nameof(textFormatterFacade));
			Guard.VerifyArgumentNotNull(workflowOptions, nameof(workflowOptions));
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.DoNotVerify(workItem);
			Guard.DoNotVerify(lifeCycle);
			Guard.DoNotVerify(queue);
			Guard.DoNotVerify(props);

			this._textFormatterFacade = textFormatterFacade;
			this._workflowOptions = workflowOptions;
			this._session = (Session)session;
			this._workItem = workItem;
			this._lifeCycle = lifeCycle;
			this._queue = queue;

			this.Initialize(props, false);
		}

		public TextFormatter(ITextFormatterFacade textFormatterFacade, IOptions<WorkflowOptions> workflowOptions,
			Meldanix.ISession session, IWorkItem workItem, ILifeCycle lifeCycle, IQueue queue, IPropertyBag props, bool formatForHTML)
		{
			Guard.VerifyArgumentNotNull(textFormatterFacade, nameof(textFormatterFacade));
			Guard.VerifyArgumentNotNull(workflowOptions, nameof(workflowOptions));
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.DoNotVerify(workItem);
			Guard.DoNotVerify(lifeCycle);
			Guard.DoNotVerify(queue);
			Guard.DoNotVerify(props);

			this._textFormatterFacade = textFormatterFacade;
			this._workflowOptions = workflowOptions;
			this._session = (Session)session;
			this._workItem = workItem;
			this._lifeCycle = lifeCycle;
			this._queue = queue;

			this.Initialize(props, formatForHTML);
		}

		private TextFormatter(TextFormatter existing)
		{
			Guard.VerifyArgumentNotNull(existing, nameof(existing));

			this._workflowOptions = existing._workflowOptions;
			this._session = existing._session;
			this._workItem = existing._workItem;
			this._lifeCycle = existing._lifeCycle;
			this._queue = existing._queue;
			this._keywordList = existing._keywordList;
			this._alwaysMask = existing._alwaysMask;
			this._textFormatterFacade = existing._textFormatterFacade;
			// Initialize sets FormatForHTML, so NewLineToHtmlLineBreakConvOptions is copied after
			// it to keep an HtmlEncodeOnly setting. Checksum state and separators are not copied.
			this.Initialize(existing._props, existing.FormatForHTML);
			this.NewLineToHtmlLineBreakConvOptions = existing.NewLineToHtmlLineBreakConvOptions;
		}

		#region ITextFormatter Members

		public bool FormatForHTML
        {
			get
			{
				// FormatForHTML is a view of NewLineToHtmlLineBreakConvOptions; setting it to
				// false selects Default, which also turns off HtmlEncodeOnly.
				return this.NewLineToHtmlLineBreakConvOptions == NewLineToHtmlLineBreakConvOption.ConvertAndHtmlEncode;
			}
			set
			{
				this.NewLineToHtmlLineBreakConvOptions = value ? NewLineToHtmlLineBreakConvOption.ConvertAndHtmlEncode : NewLineToHtmlLineBreakConvOption.Default;
	 		}
		}

		public bool EncodeHTML { get; set; } = true;

		public NewLineToHtmlLineBreakConvOption NewLineToHtmlLineBreakConvOptions { get; set; }

		public string KeywordSeparator { get; set; } = "-";

		public string LastKeywordSeparator { get; set; } = "-";

		#endregion

		/// <summary>
		/// Gets the work item's Life Cycle ID.
		/// </summary>
		private long? LifeCycleID => this._lifeCycle?.ID;

		/// <summary>
		/// Gets the work item's Life Cycle Name.
		/// </summary>
		private string LifeCycleName => this._lifeCycle?.Name ?? string.Empty;

		/// <summary>
		/// Gets the work item's Queue ID.
		/// </summary>
		private long? QueueID => this._queue?.ID;

		/// <summary>
		/// Gets the work item's Queue Name.
		/// </summary>
		private string QueueName => this._queue?.Name ?? string.Empty;

		/// <summary>
		/// Gets the document date.
		/// </summary>
		private DateTime? DocumentDate => this._workItem?.Date;

		/// <summary>
		/// Gets the document stored date.
		/// </summary>
		private DateTime? DocumentStoredDate => this._workItem?.InitialDate;

		/// <summary>
		/// Gets the document date and time.
		/// </summary>
		private DateTime? DocumentTime => this._workItem?.Date;

		/// <summary>
		/// Gets the stored document date and time.
		/// </summary>
		private DateTime? DocumentStoredTime => this._workItem?.InitialDate;

		/// <summary>
		/// Gets the document name.
		/// </summary>
		private string DocumentName
		{
			get
			{
				if (this._workItem != null)
				{
					return (this._workItem as Meldanix.INameLocalized).NameLocalized;
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Gets the user name.
		/// </summary>
		private string UserName => (this._userInfo != null) ? (this._userInfo as Meldanix.ICoreObjectIndexedByNonUniqueName).Name : string.Empty;

		/// <summary>
		/// Gets the user's real name.
		/// </summary>
		private string RealUserName => (_userInfo != null) ? _userInfo.RealName : string.Empty;

		/// <summary>
		/// Returns the creators name for the document
		/// </summary>
		private string DocumentCreatorsName
		{
			get
			{
				if (_workItem != null)
				{
					var user = this._textFormatterFacade.CachedUserInfoProvider.GetUserInfo(this._session.DataSourceName, this._workItem.UserID);
					
					if (user != null)
					{
						return (user as ICoreObjectIndexedByNonUniqueName).Name;
					}
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Gets the work item ID.
		/// </summary>
		private long? DocumentID => this._workItem?.ID;

		/// <summary>
		/// Gets the document note count.
		/// </summary>
		private int? DocumentNoteCount
		{
			get
			{
				var doc = this._workItem as IDocument;

				return doc?.Notes.Count;
			}
		}

		/// <summary>
		/// Gets the institution name.
		/// </summary>
		private string InstitutionName
		{
			get
			{
				if (this._workItem != null)
				{
					return TextFormatter.GetInstitutionName(this._session, this._workItem.Institution);
				}

				return string.Empty;
			}
		}

		private string _checkSumValue = string.Empty;

		/// <summary>
		/// Gets a value indicating whether the data is for an embedded token or not.
		/// </summary>
		private bool IsForEmbedToken { get; set; }

		/// <summary>
		/// Initializes the Text Formatter.
		/// </summary>
		/// <param name="props">The properties.</param>        
		/// <param name="formatForHTML">Format text for HTML?</param>
		private void Initialize(IPropertyBag props, bool formatForHTML)
		{
			Guard.DoNotVerify(props);

			this.FormatForHTML = formatForHTML;
			this._workflowTrace = WorkflowTrace.GetWorkflowTrace(this._session);
			// User info is resolved once, at construction, for the session user; %U and %R reflect
			// that snapshot.
			this._userInfo = this._textFormatterFacade.CachedUserInfoProvider.GetUserInfo(_session.DataSourceName, _session.User.ID);

			if (props == null)
			{
				// Without an explicit bag, %V tokens read the session property bag, reusing a
				// previously cached copy.
				this._props = this._textFormatterFacade.PropertyBagProvider.GetSessionPropertyBag(this._session, PropertyBagCachePolicy.UsePreviouslyCachedBag);
			}
			else
			{
				this._props = props;
			}
		}

		#region State Variables

		/// <summary>
		/// Holds the user info.
		/// </summary>
		private IUserInfo _userInfo;

		/// <summary>
		/// Holds the property bag of the work item.
		/// </summary>
		private IPropertyBag _props;

		/// <summary>
		/// Holds the <see cref="IWorkflowTrace"/>.
		/// </summary>
		private IWorkflowTrace _workflowTrace;

		/// <summary>
		/// Holds a <code>bool</code> value indicating if the class should <b>always</b> mask encrypted keywords.
		/// </summary>
		private bool _alwaysMask;

		/// <summary>
		/// Holds a <code>bool</code> value indicating if we found a checksum token or not.
		/// </summary>
		private bool _hasCheckSumToken;

		private readonly ITextFormatterFacade _textFormatterFacade;
		private readonly IOptions<WorkflowOptions> _workflowOptions;
		private readonly Session _session;
		private readonly IWorkItem _workItem;
		private readonly ILifeCycle _lifeCycle;
		private readonly IQueue _queue;
		private readonly ICoreObjectList<Meldanix.Keywords.IKeyword> _keywordList;

		#endregion State Variables

		#region Text Expansion

		private class TextExpansionContext : IDisposable
		{
			private readonly TextFormatter _textFormatter;
			private List<(string Token, object Value)> _tokensToValues = new List<(string, object)>();
			private bool _disposed;

			public TextExpansionContext(TextFormatter formatter)
			{
				Guard.VerifyArgumentNotNull(formatter, nameof(formatter));

				_textFormatter = formatter;
			}

			public IFormatProvider Formatter { get; set; } = CultureInfo.CurrentCulture;
			public IEnumerable<(string Token, object Value)> TokensToValues => _tokensToValues;
			public bool ExpandAsSQL { get; set; }

			public bool AlwaysMask
			{
				get => _textFormatter._alwaysMask;
				set => _textFormatter._alwaysMask = value;
			}

			public bool HasCheckSumToken
			{
				get => _textFormatter._hasCheckSumToken;
				set => _textFormatter._hasCheckSumToken = value;
			}

			public string CheckSumValue
			{
				get => _textFormatter._checkSumValue;
				set => _textFormatter._checkSumValue = value;
			}

			protected virtual void Dispose(bool disposing)
			{
				if (!_disposed)
				{
					if (disposing)
					{
						this.AlwaysMask = false;
						this.HasCheckSumToken = false;
						this.CheckSumValue = string.Empty;
					}

					_disposed = true;
				}
			}

			public void Dispose()
			{
				// Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
				Dispose(disposing: true);
				GC.SuppressFinalize(this);
			}

			public void AddExpandedToken(string token, object value)
			{
				Guard.StringIsNotNullOrWhitespace(token, nameof(token));
				Guard.DoNotVerify(value);

				this._tokensToValues.Add((token, value));
			}
		}

		#endregion Text Expansion

		#region Public Methods

		public string ExpandText(string text)
		{
			Guard.VerifyArgumentNotNull(text, nameof(text));

			// Disposing the context resets the masking flag and the checksum state on this
			// formatter, so checksum state never carries over from one ExpandText call to the
			// next.
			using (TextExpansionContext ctx = new TextExpansionContext(this))
			{
				ctx.AlwaysMask = false;

				return this.ExpandTextImpl(text, ctx);
			}
		}

		public string ExpandSQL(string text, out IEnumerable<(string token, object value)> tokenToValues)
		{
			Guard.VerifyArgumentNotNull(text, nameof(text));

			using (TextExpansionContext ctx = new TextExpansionContext(this))
			{
				ctx.AlwaysMask = false;
				ctx.ExpandAsSQL = true;
				// SQL expansion formats values with the invariant culture, so numbers and dates
				// bound as parameters do not depend on the current thread culture.
				ctx.Formatter = CultureInfo.InvariantCulture;

				var expandedSQL = this.ExpandTextImpl(text, ctx);
				tokenToValues = ctx.TokensToValues;

				return expandedSQL;
			}
		}

		public string ExpandTextMaskAllEncryptedKWs(string text)
		{
			Guard.VerifyArgumentNotNull(text, nameof(text));

			using (TextExpansionContext ctx = new TextExpansionContext(this))
			{
				ctx.AlwaysMask = true;

				return this.ExpandTextImpl(text, ctx);
			}
		}

		#endregion

		#region Private Methods

		private string ExpandTextImpl(string text, TextExpansionContext ctx)
		{
			Guard.VerifyArgumentNotNull(text, nameof(text));
			Guard.VerifyArgumentNotNull(ctx, nameof(ctx));

			if (this.NewLineToHtmlLineBreakConvOptions == NewLineToHtmlLineBreakConvOption.ConvertAndHtmlEncode)
			{
				// Windows line endings are replaced first so "\r\n" yields one "<br>" rather than
				// a stray "\r" followed by "<br>".
				text = text.Replace("\r\n", "<br>").Replace("\n", "<br>");
			}

			// The evaluator closes over ctx, so every match in this call shares one context and
			// records its token and value in order; ExpandSQL relies on that order to bind each
			// "?" placeholder.
			MatchEvaluator converter = (match) => MatchEval(match, ctx);
			Regex tokenRegex = new Regex(TextFormatterTokenType.ExpressionString);
			string workItemText = tokenRegex.Replace(text, converter);

			// The first pass only learns whether a %S token exists and yields text with %S
			// expanded to empty. The checksum is computed from that text, then the original text
			// is expanded again so the second %S match returns the stored checksum.
			if (this._hasCheckSumToken)
			{
				ctx.CheckSumValue = CalcCheckSum(workItemText);

				// This second pass adds every token to ctx again, so after a checksum expansion
				// TokensToValues holds each token twice, first-pass values before second-pass
				// values.
				return tokenRegex.Replace(text, converter);
			}

			return workItemText;
		}

		/// <summary>
		/// Match evaluator of replacing text passed in to the method.
		/// </summary>
		/// <param name="match">The actual text that should be replaced with the corresponding token.</param>
		/// <returns>A string where all the tokens in the match evaluator have been replaced according to a specific rule.</returns>
		private string MatchEval(Match match, TextExpansionContext ctx)
		{
			Guard.VerifyArgumentNotNull(match, nameof(match));
			Guard.VerifyArgumentNotNull(ctx, nameof(ctx));

			TextFormatterFormatType formatType = TextFormatterFormatType.None;

			string matchValue = match.Value;
			object token = match.Value;
			string formatted = match.Value;

			if (matchValue.CompareTo("%%") == 0)
			{
				//If the token is just a percent sign,
				//just return one
				formatted = "%";
			}
			else if (matchValue.StartsWith("%EMBED"))
			{
				// Strips the "%EMBED" prefix and the closing character; for example "%EMBED(abc)"
				// has length 11, and Substring(7, 3) yields "abc".
				string search = matchValue.Trim().Substring(7, matchValue.Length - 8).Trim();
				// The nested formatter shares session, work item and options but has its own
				// checksum state, and IsForEmbedToken makes its checksum cover the embedded query
				// text rather than the document ID.
				var embedFormatter = new TextFormatter(this) { IsForEmbedToken = true };
				formatted = ctx.AlwaysMask ? embedFormatter.ExpandTextMaskAllEncryptedKWs(search) : embedFormatter.ExpandText(search);
				token = formatted;
			}
			else if (matchValue.StartsWith("%UPOP"))
			{
				WorkflowUPOPTokenFormatterContext context =
					new WorkflowUPOPTokenFormatterContext(this._lifeCycle, this._queue, this._workItem);

				UPOPTokenFormatter upopTokenFormatter = new UPOPTokenFormatter(matchValue, context);
				formatted = upopTokenFormatter.GetUri();
				token = formatted;
			}
			else
			{
				//Identify the token type and remove the extra junk around the token
				if (matchValue.Length >= 3 && matchValue[2] == '(')
				{
					switch (matchValue[1].ToString())
					{
						case "U":
							formatType = TextFormatterFormatType.Upper;
							break;
						case "L":
							formatType = TextFormatterFormatType.Lower;
							break;
						case "C":
							formatType = TextFormatterFormatType.Capitalize;
							break;
						case "W":
							formatType = TextFormatterFormatType.CapitalizeWords;
							break;
						default:
							formatType = TextFormatterFormatType.None;
							break;
					}
					if (matchValue.EndsWith(")"))
					{
						// With a closing parenthesis, both "%X(" and ")" are removed: "%W(Q2)" has
						// length 6 and Substring(3, 2) gives "Q2".
						matchValue = $"%{matchValue.Substring(3, matchValue.Length - 4)}";
					}
					else
					{
						matchValue = $"%{matchValue.Substring(3, matchValue.Length - 3)}";
					}
				}

				token = GetTokenValue(formatType, matchValue, ctx.Formatter, out formatted);

				//if we are not correcting text show the token as webtext
				if (this.NewLineToHtmlLineBreakConvOptions == NewLineToHtmlLineBreakConvOption.ConvertAndHtmlEncode ||
				    this.NewLineToHtmlLineBreakConvOptions == NewLineToHtmlLineBreakConvOption.HtmlEncodeOnly)
				{
					if (this.EncodeHTML)
					{
						// Encoding happens before newlines become "<br>", so the inserted tags are
						// not themselves escaped.
						formatted = HttpUtility.HtmlEncode(formatted).Replace("\r\n", "<br>").Replace("\n", "<br>");
                    }
					else
					{
						formatted = formatted.Replace("\r\n", "<br>").Replace("\n", "<br>");
					}
				}
			}

			ctx.AddExpandedToken(matchValue, token);

			// In SQL mode every token, including "%%", becomes a positional "?" and its value goes
			// to the context list, so user data never enters the SQL text itself.
			return ctx.ExpandAsSQL ? "?" : formatted;
		}

		/// <summary>
		/// Indentifies a token and returns the value of the token.
		/// </summary>
		/// <param name="formatType">The format type.</param>
		/// <param name="token">The token string.</param>
		/// <param name="formatter">The Format Provider to be used to format the value.</param>
		/// <param name="formatted">The formatted value of the token.</param>
		/// <returns>Returns the object matching the token string.</returns>
		private object GetTokenValue(TextFormatterFormatType formatType, string token, IFormatProvider formatter, out string formatted)
		{
			Guard.VerifyArgumentNotNull(token, nameof(token));
			Guard.VerifyArgumentNotNull(formatter, nameof(formatter));

			// setup return values.
			formatted = token;
			object actual = token;

			bool formattedText = false;

			// figure out which token to use and assign and format it
			if (token.CompareTo("%D") == 0 || token.CompareTo("%D2") == 0)
			{
				actual = this.DocumentDate;
				if (this.DocumentDate.HasValue)
					formatted = this.DocumentDate.Value.ToString(_session.DateFormat);
				else
					formatted = String.Empty;
			}
			else if (token.CompareTo("%D1") == 0)
			{
				actual = this.DocumentStoredDate;
				if (this.DocumentStoredDate.HasValue)
					formatted = this.DocumentStoredDate.Value.ToString(_session.DateFormat);
				else
					formatted = String.Empty;
			}
			else if (token.CompareTo("%I") == 0 || token.CompareTo("%I2") == 0)
			{
				actual = this.DocumentTime;
				if (this.DocumentTime.HasValue)
					formatted = this.DocumentTime.Value.ToString(_session.TimeFormat);
				else
					formatted = String.Empty;
			}
			else if (token.CompareTo("%I1") == 0 || token.CompareTo("%T") == 0)
			{
				actual = this.DocumentStoredTime;
				if (this.DocumentStoredTime.HasValue)
					formatted = this.DocumentStoredTime.Value.ToString(_session.TimeFormat);
				else
					formatted = String.Empty;
			}
			else if (token.CompareTo("%N") == 0) //Document Name
			{
				actual = this.DocumentName;
				formatted = this.DocumentName;
			}
			else if (token.CompareTo("%U") == 0) //User
			{
				actual = this.UserName;
				formatted = this.UserName;
			}
			else if (token.CompareTo("%R") == 0) //User's Real Name
			{
				actual = this.RealUserName;
				formatted = this.RealUserName;
			}
			else if (token.CompareTo("%C") == 0) //Creator's Name
			{
				actual = this.DocumentCreatorsName;
				formatted = this.DocumentCreatorsName;
			}
			else if (token.CompareTo("%#") == 0)
			{
				actual = this.DocumentID;
				if (this.DocumentID.HasValue)
					formatted = this.DocumentID.Value.ToString();
				else
					formatted = String.Empty;
			}
			else if (token.CompareTo("%P") == 0) //Document Note Count
			{
				actual = this.DocumentNoteCount;
				if (this.DocumentNoteCount.HasValue)
					formatted = this.DocumentNoteCount.Value.ToString();
				else
					formatted = String.Empty;
			}
			else if (token.CompareTo("%B") == 0) //Institution Name
			{
				actual = this.InstitutionName;
				formatted = this.InstitutionName;
			}
			else if (token.CompareTo("%L") == 0) //LifeCycle ID
			{
				actual = this.LifeCycleID;
				if (this.LifeCycleID.HasValue)
					formatted = this.LifeCycleID.Value.ToString();
				else
					formatted = string.Empty;
			}
			else if (token.CompareTo("%L2") == 0) //LifeCycle Name
			{
				actual = this.LifeCycleName;
				formatted = this.LifeCycleName;
			}
			else if (token.CompareTo("%Q") == 0) //Queue ID
			{
				actual = this.QueueID;
				if (this.QueueID.HasValue)
					formatted = this.QueueID.Value.ToString();
				else
					formatted = string.Empty;
			}
			else if (token.CompareTo("%Q2") == 0) //Queue Name
			{
				actual = this.QueueName;
				formatted = this.QueueName;
			}
			else if (token.CompareTo("%S") == 0) //Checksum
			{
				if (this._hasCheckSumToken)
				{
					actual = this._checkSumValue;
					formatted = this._checkSumValue;
				}
				else
				{
					this._hasCheckSumToken = true;
					// Setting the flag here makes ExpandTextImpl run a second pass; on that pass
					// this branch returns the computed checksum instead. The flag is cleared only
					// when the expansion context is disposed.
					actual = string.Empty; // We need to skip the first token we find, so that we expand the preceding text.
					formatted = string.Empty;
				}
			}
			else if (token.StartsWith("%V"))
			{
				actual = this.HandlePropertyToken(token, formatter, out formatted);
			}
			else if (token.StartsWith("%M"))
			{
				actual = this.HandleWorkItemMetadataToken(token, formatter, out formatted);
			}
			else if (token.StartsWith("%K"))
			{
				actual = this.HandleKeywordToken(formatType, token, out formatted);
				formattedText = true;
			}

			if (!formattedText)
			{
				formatted = this.FormatText(formatType, formatted);
			}

			return actual;
		}

		/// <summary>
		/// Used to calculate the checksum string. This makes sure that a URL does not get tampered
		/// with between client side and server side code.
		/// </summary>
		/// <param name="queryString">The rest of the query string.</param>
		/// <returns>A string with the checksum value.</returns>
		/// <remarks>
		/// The checksum is created using the configured checksum key and either
		/// the work item ID or, for embedded tokens, the query string that this
		/// method is passed.
		/// </remarks>
		private string CalcCheckSum(string queryString)
		{
			Guard.VerifyArgumentNotNull(queryString, nameof(queryString));

			// A missing key fails the whole expansion with a configuration error only when a %S
			// token is present.
			string key = this._workflowOptions.Value.PopChecksumKey;

			if (String.IsNullOrWhiteSpace(key))
			{
				throw new ConfigurationErrorsException("ChecksumKey is not configured, please add the appropriate key for Pop Integrations.");
			}

			ChecksumCreator checksumCreator = null;
			if (this.IsForEmbedToken)
			{
				checksumCreator = new ChecksumCreator(queryString, key);
			}
			else
			{
				// Outside embedded tokens the checksum covers only the document ID, or an empty
				// string with no work item, not the expanded text passed in.
				checksumCreator = new ChecksumCreator(this.DocumentID?.ToString() ?? string.Empty, key);
			}

			if (this._workflowOptions.Value.EnableLegacyChecksumCreation)
			{
				return checksumCreator.CreateChecksum(1);
			}
			else
			{
				return checksumCreator.CreateChecksum();
			}
		}

		/// <summary>
		/// Gets the keywords the keyword token is pointed at as a List
		/// </summary>
		/// <param name="keyTypeID">The ID of the keyword.</param>
		/// <param name="keyCount">The number of keywords the token requires.</param>
		/// <returns>The List of keywords for the specified keyword type.</returns>
		private List<IKeyword> GetKeywords(long keyTypeID, long keyCount)
		{
			Guard.DoNotVerify(keyTypeID);
			Guard.VerifyArgumentGreaterThanEqualZero(keyCount, nameof(keyCount));

			List<IKeyword> keywords = new List<IKeyword>();
			IKeywordType reqKeyType = this._textFormatterFacade.KeywordTypeProvider.GetKeywordType(_session.DataSourceName, keyTypeID);

			var foundKeywords = new CoreObjectList<IKeyword>();

			if (reqKeyType != null)
			{
				if (_workItem != null)
				{
					// When a work item is present, its keywords are used and the constructor
					// keyword list is ignored.
					foundKeywords.AddRange(((IWorkItemWithKeywords)_workItem).GetKeywordsOfType(reqKeyType));
				}
				else if (_keywordList != null)
				{
					foundKeywords.AddRange(this._keywordList.Where(i => i.KeywordType == reqKeyType));
				}
			}

			// Only the first keyCount keywords found are taken, in the order the source returns
			// them.
			int count = Math.Min(foundKeywords.Count, Convert.ToInt32(keyCount));
			for (var i = 0; i < count; i++)
			{
				IKeyword keyword = foundKeywords[i];
				if (this._alwaysMask)
				{
					keywords.Add(keyword);
				}
				else
				{
					keywords.Add(keyword);
				}
			}

			return keywords;
		}

		private string LocalizeKeyword(IKeyword keyword)
		{
			Guard.VerifyArgumentNotNull(keyword, nameof(keyword));

			if (_alwaysMask)
			{
				// Masking uses the forced security mask of the keyword, hiding protected values
				// even for users allowed to see them.
				return keyword.GetLocalizedString(ForceSecurityMask.Yes).Trim();
			}
			else
			{
				return keyword.GetLocalizedString().Trim();
			}
		}

		/// <summary>
		/// Handles the case where the given token is a keyword token.
		/// </summary>
		/// <param name="formatType">The Text Formatter Format Type</param>
		/// <param name="token">The token string.</param>
		/// <param name="formatted">The formatted value of the token.</param>
		/// <returns>A <see cref="string"/> representing the value of the keyword token.</returns>
		private object HandleKeywordToken(TextFormatterFormatType formatType, string token, out string formatted)
		{
			Guard.VerifyArgumentNotNull(token, nameof(token));

			object actual = string.Empty;
			formatted = string.Empty;
			string keyTypeIDStr = string.Empty;

			// A keyword token has the form "%K<typeId>" or "%K<typeId>.<count>"; "%K12.3" gives
			// type 12 and up to 3 values.
			int pos = token.IndexOf(".");
			if (pos < 0)
			{
				keyTypeIDStr = token.Substring(2);
			}
			else if (pos > 2)
			{
				keyTypeIDStr = token.Substring(2, pos - 2);
			}

			// Default the keyType to 0
			long keyTypeID = 0;
			// Default the keyCount to 1
			long keyCount = 1;
			// If the type ID does not parse, keyTypeID is 0 and the count stays 1, so the count
			// part is ignored.
			if (Int64.TryParse(keyTypeIDStr, out keyTypeID) &&
				pos > 0 && pos < (token.Length - 1))
			{
				//	There is a keyword count attribute available
				string keyCountStr = token.Substring(pos + 1, token.Length - pos - 1);
				if (keyCountStr.CompareTo("*") == 0)
				{
					// "*" requests all values; GetKeywords converts the count to Int32, so
					// Int32.MaxValue is the largest usable count.
					keyCount = Int32.MaxValue;
				}
				else
				{
					if (!Int64.TryParse(keyCountStr, out keyCount))
					{
						keyCount = 1;
					}

					// A count of zero is treated as one. A negative count is not replaced here and
					// fails the guard in GetKeywords.
					if (keyCount == 0)
					{
						keyCount = 1;
					}
				}
			}

			List<IKeyword> keywords = this.GetKeywords(keyTypeID, keyCount);

			// Multiple values are joined as text and the joined text becomes the bound value; a
			// single value binds its raw value instead.
			if (keywords.Count > 1)
			{
				var temp = keywords.Select(i => LocalizeKeyword(i)).ToList();
				StringBuilder keyListBuffer = new StringBuilder(temp.Sum(s => s.Length) + temp.Count * 2);
				for (int loop = 0; loop < temp.Count; loop++)
				{
					if (keyListBuffer.Length > 0)
					{
						string sep = (loop == (temp.Count - 1)) ? LastKeywordSeparator : KeywordSeparator;
						// A comma separator gets a single trailing space; any other separator is
						// padded on both sides, so "-" gives "a - b". The literal "\t" and "\n"
						// become a tab and CRLF.
						if (sep.CompareTo(",") == 0)
						{
							sep = ", ";
						}
						else
						{
							sep = $" {sep} ";
						}
						sep = sep.Replace("\\t", "\t");
						sep = sep.Replace("\\n", "\r\n");

						keyListBuffer.Append(sep);
					}

					var keyword = temp[loop];
					string keyText = FormatText(formatType, keyword);

					keyListBuffer.Append(keyText);
				}
				formatted = keyListBuffer.ToString();
				actual = formatted;
			}
			else if (keywords.Count > 0)
			{
				IKeyword keyword = keywords.First();
				if (keyword != null)
				{
					// A single blank keyword expands to an empty string.
					if (!keyword.IsBlank)
					{
						actual = keyword.RawValue;
						formatted = FormatText(formatType, this.LocalizeKeyword(keyword));
					}
				}
			}

			return actual;
		}

		/// <summary>
		/// Handles the case where the given token is a value token.
		/// </summary>
		/// <param name="token">The token string.</param>
		/// <param name="formatter">The IFormatProvider used for string conversion.</param>
		/// <param name="formatted">The formatted value of the token.</param>
		/// <returns>The <see cref="object"/> associated with the value of the token value.</returns>
		private object HandlePropertyToken(string token, IFormatProvider formatter, out string formatted)
		{
			Guard.VerifyArgumentNotNull(token, nameof(token));
			Guard.VerifyArgumentNotNull(formatter, nameof(formatter));

			string key = token.Substring(2);
			formatted = string.Empty;
			object result = formatted;
			// Property arrays follow the same rule: one element binds the element, more than one
			// binds the joined string, and a missing or empty array yields empty text.
			if (this._textFormatterFacade.PropertyBagService.TryGetPropertyArray(this._props, key, out Array array))
			{
				if (array.Length > 1)
				{
					formatted = WorkflowUtils.ConvertObjectValueToString(array, formatter);
					result = formatted;
				}
				else if (array.Length == 1)
				{
					result = array.GetValue(index: 0);
					formatted = Convert.ToString(result, provider: formatter);
				}
			}

			return result;
		}

		private object HandleWorkItemMetadataToken(string token, IFormatProvider formatter, out string formatted)
		{
			Guard.VerifyArgumentNotNull(token, nameof(token));
			Guard.VerifyArgumentNotNull(formatter, nameof(formatter));

			string key = token.Substring(2);
			formatted = string.Empty;
			object result = formatted;
			if (this._workItem != null)
			{
				var metadataValue = this._workItem.GetMetadataValue(key);
				// Metadata arrays with one element bind the element itself; longer arrays bind
				// their joined text.
				if (metadataValue != null && metadataValue.GetType().IsArray)
				{
					if (((Array)metadataValue).Length > 1)
					{
						formatted = WorkflowUtils.ConvertObjectValueToString(metadataValue, formatter);
						result = formatted;
					}
					else if (((Array)metadataValue).Length == 1)
					{
						result = ((Array)metadataValue).GetValue(index: 0);
						formatted = Convert.ToString(result, provider: formatter);
					}
				}
				else
				{
					result = metadataValue ?? string.Empty;
					formatted = Convert.ToString(metadataValue, provider: formatter);
				}
			}

			return result;
		}

		/// <summary>
		/// Formats a string.
		/// </summary>
		/// <param name="formatType">The format type.</param>
		/// <param name="text">The text that we want to format.</param>
		/// <returns>A string with the given format.</returns>
		private string FormatText(TextFormatterFormatType formatType, string text)
		{
			Guard.VerifyArgumentNotNull(text, nameof(text));

			switch (formatType)
			{
				case TextFormatterFormatType.Lower:
					return text.ToLower();
				case TextFormatterFormatType.Upper:
					return text.ToUpper();
				case TextFormatterFormatType.Capitalize:
					return this.FormatTextCapitalize(text);
				case TextFormatterFormatType.CapitalizeWords:
					return this.FormatTextCapitalizeWords(text);
				case TextFormatterFormatType.None:
				default:
					return text;
			}
		}

		/// <summary>
		/// Formats a string with the first character in upper case and the 
		/// subsequent characters in lower case.
		/// </summary>
		/// <param name="text">The text to be capitalized.</param>
		/// <returns>A string.</returns>
		private string FormatTextCapitalize(string text)
		{
			Guard.VerifyArgumentNotNull(text, nameof(text));

			// Capitalization starts at the first word character, so leading punctuation or spaces
			// are kept and "(abc" becomes "(Abc".
			var results = Regex.Match(text, @"\w");
			if (!results.Success)
			{
				return text;
			}

			string leadCharacter = text[results.Index].ToString();
			leadCharacter = leadCharacter.ToUpper();

			string restCharacters = text.Substring(results.Index + 1);
			restCharacters = restCharacters.ToLower();

			return $"{text.Substring(0, results.Index)}{leadCharacter}{restCharacters}";
		}

		/// <summary>
		/// Formats a string with the first character of each word in upper case and the 
		/// subsequent characters in lower case.
		/// </summary>
		/// <param name="text">The text to be formatted.</param>
		/// <returns>A string.</returns>
		private string FormatTextCapitalizeWords(string text)
		{
			Guard.VerifyArgumentNotNull(text, nameof(text));

			// The capture group keeps the whitespace runs in the split result, so the original
			// spacing is preserved when the words are rejoined.
			string[] words = Regex.Split(text, @"([\s]+)");
			StringBuilder resultsBuffer = new StringBuilder(words.Sum(s => s.Length));
			foreach (string word in words)
			{
				resultsBuffer.Append(this.FormatTextCapitalize(word));
			}

			return resultsBuffer.ToString();
		}

		/// <summary>
		/// Gets the institution's name from the database based on the institution ID. This
		/// is used by the %B token to find to the institution's name.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="institutionId">The institution ID.</param>
		/// <returns>The institution's name.</returns>
		private static string GetInstitutionName(ISession session, long institutionId)
		{
			string result = string.Empty;
			Institution inst = ((DataObjectListBase<Institution>)Institution.GetInstitutions(session.DataSourceName)).Find(institutionId);

			if (inst != null)
			{
				result = inst.Name;
			}

			return result;
		}
		#endregion Private Methods
	}
}
