using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Logging;
using Meldanix.Workflow;
using System.Text;
using Meldanix.Keywords;

namespace Meldanix.Core.DocumentPackets
{
	/// <summary>
	/// Class for formatting text tokens.
	/// </summary>
	internal class TextFormatter
	{
		//Special token processing tokens
		private const string KEYWORD_TOKEN = @"K\d+(\.((\d{1,2})|(\*))?)?";
		/// <summary>
		/// Keyword tokens carry a type ID and an optional count, so they are looked up by their
		/// two-character prefix instead of the whole token.
		/// </summary>
		private static readonly Dictionary<string, TokenType> SpecialProcessingTokens =
					new Dictionary<string, TokenType>() { { "%K", TokenType.Keyword } };
		//Ordinary tokens
		private static readonly Dictionary<string, TokenType> OrdinaryTokens =
			new Dictionary<string, TokenType>() 
				{ 
					{ "%#", TokenType.ItemID }, 
					{ "%B", TokenType.InstitutionName },
					{ "%C", TokenType.ItemCreatorUserName },
					{ "%D", TokenType.ItemDate },
					{ "%D1", TokenType.ItemInitialDate },
					{ "%D2", TokenType.ItemDate },
					{ "%E", TokenType.DocPacketTemplateName },
					{ "%I", TokenType.ItemTime },
					{ "%I1", TokenType.ItemInitialTime },
					{ "%I2", TokenType.ItemTime },
					{ "%N", TokenType.ItemName },
					{ "%R", TokenType.UserRealName },
					{ "%T", TokenType.ItemInitialTime },
					{ "%U", TokenType.UserName },
					{ "%G", TokenType.DateGenerated }
				};

		// Private data
		private readonly Session _session;
		private readonly IWorkItem _item;
		private readonly UserInfo _userInfo;
		private readonly string _templateName = string.Empty;
		private string _keyWordSeparator = "-";
		private string _lastKeyWordSeparator = "-";
		private bool _alwaysMask;
		private static string _regExprString = string.Empty;
		private Dictionary<string, ICurrencyFormat> _currencyFormats = new Dictionary<string, ICurrencyFormat>();
		private readonly HashSet<string> _tokensInExpansion = new HashSet<string>();

		private enum TokenType
		{
			None,
			ItemID,
			ItemName,
			ItemDate,
			ItemTime,
			ItemInitialDate,
			ItemInitialTime,
			UserName,
			UserRealName,
			ItemCreatorUserName,
			InstitutionName,
			Keyword,
			DocPacketTemplateName,
			DateGenerated
		}
		
		private enum FormatType
		{
			None,
			UpperCase,
			LowerCase,
			Capitalize,
			CapitalizeWords
		}
        
        #region Constructor
		/// <summary>
		/// Builds the token matching expression.
		/// </summary>
		static TextFormatter()
		{
			StringBuilder sb = new StringBuilder(64);
			// The "%%" escape comes first, so a literal percent is consumed before "%" can be read
			// as the start of another token.
			sb.AppendFormat(@"%%|");
			//cannot delegate to a function so we must iterate over all valid date formats
			sb.AppendFormat(@"{0}|", BuildExpr('D', true));
			sb.AppendFormat(@"{0}|", BuildExpr('I', true));
			sb.AppendFormat(@"{0}|", BuildExpr('T', false));
			sb.AppendFormat(@"{0}|", BuildExpr('N', false));
			sb.AppendFormat(@"{0}|", BuildExpr('U', false));
			sb.AppendFormat(@"{0}|", BuildExpr('R', false));
			sb.AppendFormat(@"{0}|", BuildExpr('C', false));
			sb.AppendFormat(@"{0}|", BuildExpr('#', false));
			sb.AppendFormat(@"{0}|", BuildExpr('B', false));
			sb.AppendFormat(@"{0}|", BuildExpr('E', false));
			sb.AppendFormat(@"{0}|", BuildExpr('G', false));
			sb.Append(@"%K\d+(\.((\d{1,2})|(\*))?)?|");
			// These are the case-format forms of the keyword token, such as "%U(K12.3)". MatchEval
			// removes the format letter and the parentheses before the lookup.
			sb.Append(@"%(L|U|C|W)\(K\d+(\.((\d{1,2})|(\*))?)?\)|");//format tokens
			_regExprString = sb.ToString();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="session"></param>
		/// <param name="templateName"></param>
		/// <param name="item"></param>
		public TextFormatter(Session session, string templateName, IWorkItem item)
		{
			Guard.VerifyArgumentNotNull(session, "session");

			_templateName = templateName ?? string.Empty;
			_session = session;
			_item = item;
			// The current user's info is looked up once, when the formatter is built. If it is not
			// found, the user-name tokens expand to an empty string.
			_userInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(session.User.ID);

		}

		#endregion

        #region Public Properties

        public string KeywordSeparator
		{
			get { return _keyWordSeparator;}
			set { _keyWordSeparator = value;}
		}
		
		public string LastKeywordSeparator
		{
			get { return _lastKeyWordSeparator;}
			set { _lastKeyWordSeparator = value;}
		}

		#endregion

        #region Private Properties

        private static string RegExprString
		{
			get
			{
				return _regExprString;
			}
		}

		/// <summary>
		/// Gets the item date value.
		/// </summary>		
		private string ItemDate
		{
			get
			{
				if (_item == null)
					return string.Empty;

				// %D and %D2 both map to this value. %D1 reads the initial date instead.
				return _item.Date.ToString(_session.DateFormat);
			}
		}

		/// <summary>
		/// Gets the item initial  date value.
		/// </summary>		
		private string ItemInitialDate
		{
			get
			{
				if (_item == null)
					return string.Empty;

				return _item.InitialDate.ToString(_session.DateFormat);
			}
		}

		/// <summary>
		/// Gets the item time value.
		/// </summary>		
		private string ItemTime
		{
			get
			{
				if (_item == null)
					return string.Empty;

				return _item.Date.ToString(_session.TimeFormat);
			}
		}

		/// <summary>
		/// Gets the item initial time value.
		/// </summary>		
		private string ItemInitialTime
		{
			get
			{
				if (_item == null)
					return string.Empty;

				return _item.InitialDate.ToString(_session.TimeFormat);
			}
		}

		/// <summary>
		/// Gets the Item name
		/// </summary>		
		private string ItemName
		{
			get
			{
				if (_item == null)
					return string.Empty;

				return _item.DecoratedNameLocalized;
			}
		}

		/// <summary>
		/// Gets the user name 
		/// </summary>		
		private string UserName
		{
			get
			{
				if (_userInfo == null)
					return string.Empty;

				return _userInfo.Name;
			}
		}

		/// <summary>
		/// Gets the user real name
		/// </summary>		
		private string UserRealName
		{
			get
			{
				if (_userInfo == null)
					return string.Empty;

				return _userInfo.RealName;
			}
		}

		/// <summary>
		/// Gets the Item creator name.
		/// </summary>		
		private string ItemCreatorUserName
		{
			get
			{
                UserInfo userinfo = null;
                if (_item != null)
                {
                    // The creator is looked up on every access. No work item, or a creator that is
                    // not found, gives an empty string.
                    userinfo = CachedUserInfoProvider.GetCachedUserInfo(_session.DataSourceName).Find(_item.UserID);
                }

                if (userinfo == null)
					return string.Empty;

				return userinfo.Name;
			}
		}

		/// <summary>
		/// Gets the item identifier.
		/// </summary>		
		private string ItemID
		{
			get
			{
				if (_item == null)
					return string.Empty;

				return _item.ID.ToString();
			}
		}

		/// <summary>
		/// Gets the institution name.
		/// </summary>		
		private string InstitutionName
		{
			get
			{
                Institution institution = null;
                if (_item != null)
                {
                    institution = Institution.GetInstitutions(_session.DataSourceName).Find(_item.Institution);
                }
				
				if (institution == null)
					return string.Empty;

				return institution.Name ;
			}
		}

		/// <summary>
		/// Gets the Docpacket template name.
		/// </summary>		
		private string DocPacketTemplateName
		{
			get
			{
				return _templateName;
			}
		}

		public Dictionary<string, ICurrencyFormat> CurrencyFormats
        {
			get { return _currencyFormats; }
        }

        #endregion
                
        #region Public Methods

		/// <summary>
		/// Expand only keyword token. DOES NOT accept other tokens such as database list value
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public IEnumerable<string> ExpandKeywordToken(string text)
		{
			List<string> returnValues = new List<string>();
			// When the whole text is exactly one keyword token, each value is returned as its own
			// entry. Any ".n" count is ignored, and no separators or case format are applied.
			if (Regex.IsMatch(text, @"^%K\d+(\.((\d{1,2})|(\*))?)?$"))
			{
				TraceLogWriter.Write($"Exact keyword token '{text}' found. Retrieving all its values");
				GetKeywordTokenIdentifiers(text, out long keyTypeID, out int keyCount);
				returnValues= GetKeywordValues(keyTypeID, int.MaxValue);
			}
			else
			{
				TraceLogWriter.Write($"Token found that is not exact keyword token match '{text}'. Expanding the values.");
				string result =ExpandText(text);
				returnValues.Add(result);
			}
            return returnValues;
        }

		/// <summary>
		/// Expands a valid text string. Uses the keyword value masks in hiddenKeys as a limiter.
		/// Any valid token can be provided as part of the text.
		/// </summary>
		/// <param name="text">Text and/or tokens to expand.</param>
		/// <returns>A text string with all valid tokens expanded and any hidden keywords removed</returns>
		public string ExpandText(string text)
		{
			// The flag is reset here so that a masked expansion run earlier on this instance does
			// not affect this one.
			_alwaysMask = false;
			MatchEvaluator me = new MatchEvaluator(MatchEval);
			Regex r = new Regex(RegExprString);
			return r.Replace(text, me);
		}

		/// <summary>
		/// Expands the text with all encrypted keyword values masked.
		/// </summary>
		public string ExpandTextMaskAllEncryptedKWs(string text)
		{
			// _alwaysMask is instance state that MatchEval reads during Replace, including the
			// nested replacements. It must stay set until Replace returns, and it is cleared
			// afterwards.
			_alwaysMask = true;
			MatchEvaluator me = new MatchEvaluator(MatchEval);
			Regex r = new Regex(RegExprString);
			string results = r.Replace(text, me);
			_alwaysMask = false;
			return results;
		}

		#endregion

        #region Private Methods

		/// <summary>
		/// Delegate for performing token replacement.
		/// </summary>
		private string MatchEval(Match m)
		{
			FormatType formatType = FormatType.None;  //default is none
			string foundToken = m.Value;
			string replacement = m.Value;
			if (foundToken.CompareTo("%%") == 0)
			{
				replacement = "%";
				return replacement;
			}

			// "%%" has already returned, so any token of three or more characters can safely be
			// indexed at position 2.
			if (foundToken.Length >= 3)	//Verify that we can pull a token and format type ( token prefix and paren and letter)
			{
				// Only the format forms have "(" right after the format letter. Every other token
				// keeps FormatType.None.
				if (foundToken[2] == '(')	//this COULD be a a format token!
				{
					switch (foundToken[1])
					{
						case 'U':
							formatType = FormatType.UpperCase;
							break;

						case 'L':
							formatType = FormatType.LowerCase;
							break;

						case 'C':
							formatType = FormatType.Capitalize;
							break;

						case 'W':
							formatType = FormatType.CapitalizeWords;
							break;

						default:
							formatType = FormatType.None;
							break;
					}

					//ok now strip out the format type and continue
					if (foundToken.EndsWith(")"))
					{
						// Example: "%U(K12.3)" is 9 characters long. Substring(3, 5) gives
						// "K12.3", so the lookup sees "%K12.3" with FormatType.UpperCase.
						foundToken = string.Format("%{0}", foundToken.Substring(3, foundToken.Length - 4));
					}
					else
					{
						foundToken = string.Format("%{0}", foundToken.Substring(3, foundToken.Length - 3));
					}
				}
			}

			replacement = _tokensInExpansion.Contains(foundToken) ? m.Value : GetTokenValue(formatType, foundToken);
			if (!string.IsNullOrEmpty(replacement) && _tokensInExpansion.Add(foundToken))
			{
				try
				{
					MatchEvaluator me = new MatchEvaluator(MatchEval);
					Regex r = new Regex(RegExprString);
					// A returned value is expanded again, so tokens inside values, such as a keyword
					// value that holds "%#", are resolved too. The nested call reads the same
					// _alwaysMask flag. A token met again inside its own value is left as it is.
					replacement = r.Replace(replacement, me);
				}
				finally
				{
					_tokensInExpansion.Remove(foundToken);
				}
			}
			return replacement;
		}

		/// <summary>
		/// Replaces a token with a value if possible.
		/// </summary>
		/// <param name="formatType">Format type</param>
		/// <param name="token">Token.</param>
		/// <returns>The translated token if a value exists, the given token otherwise.</returns>
		private string GetTokenValue(FormatType formatType, string token)
		{
			string retString = token;
			bool skipFormat = false;
			if (!string.IsNullOrEmpty(token) && token.Length > 1)
			{
				//ok now try to translate the token to a value
				TokenType tokenType = TokenType.None;
				// Ordinary tokens must match the whole string. Keyword tokens match only on their
				// "%K" prefix, because the type ID and count follow it.
				if (!OrdinaryTokens.TryGetValue(token, out tokenType) && !SpecialProcessingTokens.TryGetValue(token.Substring(0, 2), out tokenType))
				{
					tokenType = TokenType.None;
				}
				
				// A token with no known type becomes an empty string. It is not left in the text.
				retString = string.Empty;
				switch (tokenType)
				{
					case TokenType.ItemID:
						retString = this.ItemID;
						break;
					case TokenType.ItemDate:
						retString = this.ItemDate;
						break;
					case TokenType.ItemInitialDate:
						retString = this.ItemInitialDate;
						break;
					case TokenType.ItemTime:
						retString = this.ItemTime;
						break;
					case TokenType.ItemInitialTime:
						retString = this.ItemInitialTime;
						break;
					case TokenType.ItemName:
						retString = this.ItemName;
						break;
					case TokenType.UserName:
						retString = this.UserName;
						break;
					case TokenType.UserRealName:
						retString = this.UserRealName;
						break;
					case TokenType.ItemCreatorUserName:
						retString = this.ItemCreatorUserName;
						break;					
					case TokenType.InstitutionName:
						retString = this.InstitutionName;
						break;					
					case TokenType.Keyword:
						retString = HandleKeywordToken(formatType, token);
						// Case formatting is applied to each keyword value inside
						// HandleKeywordToken. Skipping it here keeps the separators from being
						// upper-cased or lower-cased.
						skipFormat = true;
						break;					
					case TokenType.DocPacketTemplateName:
						retString = this.DocPacketTemplateName;
						break;
					case TokenType.DateGenerated:
						// The generated date comes from the data source's clock, not the local
						// machine's, and uses the session's date format.
						retString = DataSource.GetDataSourceTime(_session.DataSourceName).ToString(_session.DateFormat);
						break;
					
				}
				//Format the string as appropriate.
				if (!skipFormat && !string.IsNullOrEmpty(retString))
				{
					retString = FormatText(formatType, retString);
				}
			}
			return retString;
		}

		/// <summary>
		/// Handles a Keyword token.
		/// This correctly handles encryption and retrieves all possible keywords based on the token's type
		/// </summary>
		/// <param name="formatType">Format type</param>
		/// <param name="token">Token.</param>
		/// <returns>The translated token if a value exists, the given token otherwise.</returns>
		private string HandleKeywordToken(FormatType formatType, string token)
		{
			GetKeywordTokenIdentifiers(token, out long keyTypeID, out int keyCount);
			List<string> keywords = GetKeywordValues(keyTypeID,keyCount);

			// The capacity assumes about two characters per separator. A longer separator only
			// makes the builder grow.
			StringBuilder keywordBuilder = new StringBuilder(keywords.Sum(s => s.Length) + (keywords.Count*2));
			//This builder caches the string concatenations, and ensures memory is only allocated once
			//That is to say, every concatenation will use the same underlying memory
			for (int i = 0; i < keywords.Count; i++)
			{
				if (keywordBuilder.Length > 0)
				{
					// The last separator is used only before the final value. Example: values A,
					// B, C with separators "-" and "and" give "A - B and C".
					bool isLast = i == keywords.Count - 1;
					string separator = (isLast ? _lastKeyWordSeparator : _keyWordSeparator);
					// A plain "," becomes ", ". Every other separator is padded with one space on
					// each side.
					if (separator.CompareTo(",") == 0)
					{
						separator = ", ";
					}
					else
					{
						separator = string.Format(" {0} ", separator);
					}

					// The literal escapes "\t" and "\n" are turned into a tab and a newline after
					// the padding is added, so the padding spaces stay around them.
					separator = separator.Replace("\\t", "\t");
					separator = separator.Replace("\\n", Environment.NewLine);
					keywordBuilder.Append(separator);
                }
				
				string newKeywordString = FormatText(formatType, keywords[i]);
				keywordBuilder.Append(newKeywordString);
			}
			return keywordBuilder.ToString();
		}

		private void GetKeywordTokenIdentifiers(string token, out long keywordTypeID, out int keyCount)
		{
			// Example: "%K12.3" splits into "12" and "3". "%K12." gives "12" and an empty part,
			// which keeps the count at 1. A type ID that fails to parse becomes 0.
			var parts = token.Substring(2).Split('.');

			//first part will always be a keyword Type ID
			long.TryParse(parts[0], out keywordTypeID);
			keyCount = 1;

			//second part optional
			// can be '*' for all
			// or a number - the count you want
			if (parts.Length == 2 && !string.IsNullOrWhiteSpace(parts[1]))
			{
				if (string.Equals(parts[1], "*", StringComparison.OrdinalIgnoreCase))
				{
					// "*" asks for every value. GetKeywordValues limits the loop to the number of
					// keywords that actually exist.
					keyCount = int.MaxValue; //not technically true, but this is an ok limit
				}
				else
				{
					int.TryParse(parts[1], out keyCount);
					// A count of "0", or one that fails to parse, is raised to 1, so a keyword
					// token always asks for at least one value.
					keyCount = Math.Max(1, keyCount);
				}
			}
		}

		private List<string> GetKeywordValues(long keyTypeID, int keyCount)
		{
			
			List<string> returnValues = new List<string>();
			if (_item is IWorkItemWithKeywords workItem)
			{
				KeywordType keyType = KeywordType.FromID(_session.DataSourceName, keyTypeID);
				if (keyType != null)
				{
					KeywordList keywords = new KeywordList();
					keywords.AddRange(workItem.GetKeywordsOfType(keyType).Cast<Keyword>());
					for (int i = 0, c = Math.Min(keywords.Count, keyCount); i < c; i++)
					{
						Keyword keyword = keywords[i];
						string val;
						if (_alwaysMask)
						{
							// The masked form is used for encrypted keywords whenever
							// ExpandTextMaskAllEncryptedKWs is running.
							val = keyword.GetLocalizedString(ForceSecurityMask.AlwaysMask).Trim();
						}
						else
						{
							val = keyword.GetLocalizedString().Trim();
						}
						// Currency formats are keyed by the displayed string. When two values look
						// the same, the first format seen is kept. The dictionary keeps growing
						// across every expansion done by this instance.
						if (keyword.KeywordType.DataType == KeywordDataType.Currency && !_currencyFormats.ContainsKey(val))
						{
							_currencyFormats.Add(val, keyword.CurrencyFormat);
						}
						returnValues.Add(val);
					}//end for
				}
			}

			return returnValues;
		}

		/// <summary>
		/// Formats the text according to the given format type.
		/// </summary>
		/// <param name="formatType">Format type</param>
		/// <param name="text">Text.</param>
		/// <returns>The result of the formatting.</returns>
		private string FormatText(FormatType formatType, string text)
		{
			string retString;
			switch (formatType)
			{
				case FormatType.LowerCase:		//lowercase
					retString = text.ToLower();
					break;
				case FormatType.UpperCase:		//uppercase
					retString = text.ToUpper();
					break;
				case FormatType.Capitalize:	//capitalize first letter
					retString = FormatTextCapitalize(text);
					break;
				case FormatType.CapitalizeWords:	//capitalize words
					retString = FormatTextCapitalizeWords(text);
					break;
				default:
					//no format
					retString = text;
					break;
			}
			return retString;
		}

		/// <summary>
		/// Capitalizes the given text string appropriately.  Keeps any leading non-word characters
		/// and reduces the remainder of the string to lowercase.
		/// </summary>
		/// <param name="text">Input text string.</param>
		/// <returns>The formatted text string.</returns>
		private string FormatTextCapitalize(string text)
		{
			// Text before the first word character is kept as it is. Example: "  hELLO" becomes "
			// Hello".
			Match m = Regex.Match(text, @"\w");
			if (!m.Success)
				return text;

			string firstChar = text[m.Index].ToString();
			firstChar = firstChar.ToUpper();

			string rest = text.Substring(m.Index + 1);
			rest = rest.ToLower();

			return text.Substring(0, m.Index) + firstChar + rest;
		}

		/// <summary>
		/// Capitalizes all words in the given text string appropriately.  Whitespace between the words
		/// is captured and kept as it is.
		/// </summary>
		/// <param name="text">Input text string.</param>
		/// <returns>The formatted text string.</returns>
		private string FormatTextCapitalizeWords(string text)
		{
			StringBuilder sb = null;
			// The capture group keeps the whitespace runs in the split result. Example: "ab  cd"
			// splits into "ab", "  " and "cd", so the spacing is restored exactly when the parts
			// are joined.
			string[] words = Regex.Split(text, @"([\s]+)");
			if (words.Length > 0)
			{
				sb = new StringBuilder(words.Sum(s => s.Length));
				foreach (string s in words)
				{
					sb.Append(FormatTextCapitalize(s));
				}
			}
			return sb.ToString();
		}
		#endregion

		/// <summary>
		/// match1and2 lets the token take an optional "1" or "2" suffix, as the date and time
		/// tokens do. Each letter gets both a bare form and a parenthesised format form.
		/// </summary>
		private static string BuildExpr(char token, bool match1and2)
		{
			StringBuilder sb = new StringBuilder(64);
			if (match1and2)
			{
				// The lookahead stops the bare form from matching when "(" follows it. Without it,
				// "%D" would match at the start of text that is meant to be read as a format form.
				sb.AppendFormat(@"%{0}(1|2)?(?!\()|", token);
				sb.AppendFormat(@"%(L|U|C|W|G)\({0}(1|2)?\)", token);
			}
			else
			{
				sb.AppendFormat(@"%{0}(?!\()|", token);
				sb.AppendFormat(@"%(L|U|C|W|G)\({0}\)", token);
			}
			return sb.ToString();
		}
	}
}
