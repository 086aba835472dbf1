using System;
using Guard = Meldanix.Common.Guard;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Meldanix.Logging;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Fake;

namespace Meldanix.WorkView.Core;

/// <summary>
/// Class AttributeMask.
/// </summary>
public class AttributeMask : BasicDataObjectContainer<rmmask>, IAttributeMask {
	private string _validationRegularExpression;
	private string _validationUnMaskRegularExpression;
	private readonly IDataObjectHelper _dataObjectHelper;
	private readonly ICoreAbsStrings _strings;

	/// <summary>
	/// Creates an AttributeMask object.
	/// </summary>
	/// <param name="dataSourceName">The datasource name.</param>
	/// <param name="dataObject">An active database row that is specific to a given object.</param>
	/// <param name="dataObjectHelper">A factory and link to many core methods needed by various data objects.</param>
	/// <param name="strings">The strings.</param>
	/// <exception cref="ArgumentNullException">dataSourceName</exception>
	/// <exception cref="ArgumentNullException">dataObjectHelper</exception>
	internal AttributeMask(
		string dataSourceName, rmmask dataObject,
		IDataObjectHelper dataObjectHelper, ICoreAbsStrings strings)
		: base(dataObject) {

		Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
		Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
		Guard.VerifyArgumentNotNull(strings, nameof(strings));

		DataSourceName = dataSourceName;
		_dataObjectHelper = dataObjectHelper;
		_strings = strings;
	}

	/// <summary>
	/// Gets the provider access.
	/// </summary>
	/// <value>The provider access.</value>
	private IProviderAccess ProviderAccess => _dataObjectHelper.ProviderAccess;

	/// <summary>
	/// Gets the legacy work view.
	/// </summary>
	/// <value>The legacy work view.</value>
	private ILegacyWorkView LegacyWorkView => _dataObjectHelper.LegacyWorkView;

	/// <summary>
	/// Gets the name of the data source.
	/// </summary>
	/// <value>The name of the data source.</value>
	public string DataSourceName { get; private set; }

	/// <summary>
	/// Gets the identifier.
	/// </summary>
	[DatabaseColumn("maskid")]
	public long ID {
		get { return DataObject.maskid; }
	}

	/// <summary>
	/// Gets the name.
	/// </summary>
	[DatabaseColumn("maskname")]
	public string Name {
		get { return DataObject.maskname; }
	}

	/// <summary>
	/// Gets the description.
	/// </summary>
	[DatabaseColumn("description")]
	public string Description {
		get { return DataObject.description; }
	}

	/// <summary>
	/// Gets the maskpattern.
	/// </summary>
	[DatabaseColumn("maskpattern")]
	public string AttributeMaskPattern {
		get { return DataObject.maskpattern; }
	}

	/// <summary>
	/// Gets the placeholder.
	/// </summary>
	/// <returns></returns>
	public string AttributeMaskPlaceholder {
		get {
			var len = DataObject?.maskpattern?.Length ?? 0;
			
			// A null pattern gives an empty string, because len is 0 there.
			if (DataObject.maskpattern == null) {
				return string.Empty.PadRight(len);
			}
			// If maskplaceholder is null, this throws a NullReferenceException. A short
			// placeholder is padded with spaces to the pattern length without '?' characters:
			// pattern "999-9999" with placeholder "" gives 8 spaces.
			if (DataObject.maskplaceholder == string.Empty ||
				DataObject.maskplaceholder.Length < len) {
				//if maskplaceholder is not populated or is not at least as long as maskpattern, pad the maskpattern for placeholder formatting
				return DataObject.maskplaceholder.PadRight(AttributeMaskPattern.Replace("?", "").Length);
			}
			return DataObject.maskplaceholder;
		}
	}


	/// <summary>
	/// Gets the flags.
	/// </summary>
	[DatabaseColumn("flags")]
	public long Flags {
		get { return DataObject.flags; }
	}

	/// <summary>
	/// Gets the definitions.
	/// </summary>
	/// <value>The definitions.</value>
	public ICoreObjectList<IAttributeMaskDefinition> Definitions =>
		ProviderAccess.AttributeMaskDefinitionProvider.GetAttributeMaskDefinitionsForAttributeMaskPattern(
			DataSourceName, AttributeMaskPattern);

	/// <summary>
	/// Takes an unmasked value and applies the Attribute Mask.
	/// </summary>
	/// <param name="session">The session.</param>
	/// <param name="value">The value.</param>
	/// <returns>System.String.</returns>
	public string ApplyAttributeMaskToValue(ISession session, string value) {
		ISessionDiagnosticsHelper sessionDiagnosticsHelper = LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.Attributes);
		if(StringUtils.IsNullOrEmpty(value)) {
			sessionDiagnosticsHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Minimal,
				() => $"Attempted to validate Value: \"{value}\" for Mask: \"{AttributeMaskPattern}\"");
			//We'll let null and empty pass since we don't care about validation if we don't have Mask value.
			return value;
		}

		// A value that already fits the mask is returned as is. It is rejected when it could
		// equally be read as an unmasked value, because then the intended form cannot be told
		// apart.
		if(ValidateAttributeMask(session, value)) {
			if(PatternCouldBeAmbiguous(value) &&
				ValidateAttributeUnMask(session, value)) {
				throw new AmbiguousMaskValueException(
					_strings.GetString("STR_RC_WV_AMBIGUOUS_MASK_VALUE", value, AttributeMaskPattern, AttributeMaskPlaceholder));
			}
			return value;
		}

		//Masking assumes A Masked value is already inserted. NOT A RAW value.
		bool variableLength = false;
		string maskedValue = string.Empty;
		string pattern = AttributeMaskPattern;
		ICoreObjectList<IAttributeMaskDefinition> definitions = Definitions;
		// Characters are consumed in order. Literal mask positions insert placeholder characters
		// and take nothing from the value: pattern "999S99" with value "12345" and placeholder
		// "___-__" gives "123-45".
		Queue<char> valueQueue = new Queue<char>(value.ToCharArray());
		for (int i = 0; i < pattern.Length; i++) {
			var maskChar = pattern[i];
			// This assumes every pattern character has a definition. A missing one gives null, and
			// reading ID throws.
			var definition = definitions.FirstOrDefault(x => x.Placeholder[0] == maskChar);
			// The variable-length marker adds no character. Once it has been seen, later
			// placeholder indexes shift back by one because the marker has no placeholder slot.
			if (definition.ID == 6) { // variable length
				if (!valueQueue.HasItems()) {
					//This is where we are catching instances where we've already 
					//completed our section of the Variable Length, but the value 
					//is currently mid-mask
					break;
				}

				variableLength = true;
			}
			else if (definition.ID == 1) {
				//literal char
				maskedValue += AttributeMaskPlaceholder[variableLength ? i - 1 : i].ToString();
				continue; //literal chars don't take from the core value
			}
			else { //regular mask char
				if (!valueQueue.HasItems()) {
					if (variableLength) {
						//in this case tehre are no more character that we can throw in to a variable length block 
						//we've already distinctly processed
						break;
					}
					//Something's wrong, given we've passed our To a From and didn't touch a variable length block
					//Lets just pass everthing straight through	
					maskedValue = value;
					break;
				}
				else {
					//deque one item of value from the queue for every mask item
					maskedValue += valueQueue.Dequeue().ToString();
				}
			}
		}

		// This is to double-check resulting value, and ensure its correctness before returning
		if(!valueQueue.HasItems() && ValidateAttributeMask(session, maskedValue)) {
			return maskedValue;
		}
		//If all else fails, then return the source
		return value;
	}

	/// <summary>
	/// Ensures the masked value follows the correct mask pattern 
	/// </summary>
	/// <param name="session">The session.</param>
	/// <param name="value">The value.</param>
	/// <returns>System.Boolean.</returns>
	public bool ValidateAttributeMask(ISession session, string value) {
		ISessionDiagnosticsHelper sessionDiagnosticsHelper = LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.Attributes);
		if(StringUtils.IsNullOrEmpty(value)) {
			sessionDiagnosticsHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Minimal,
				() => $"Attempted to validate Value: \"{value}\" for Mask: \"{AttributeMaskPattern}\"");
			//We'll let null and empty pass since we don't care about validation if we don't have Mask value.
			return true;
		}

		string validationExpression = GetValidationExpression(session);
		bool valid = Regex.Match(value, validationExpression, RegexOptions.CultureInvariant).Success;

		return valid;
	}

	/// <summary>
	/// Validates the unmasked value.
	/// </summary>
	/// <param name="session">The session.</param>
	/// <param name="value">The value.</param>
	/// <returns>System.Boolean.</returns>
	public bool ValidateAttributeUnMask(ISession session, string value) {
		ISessionDiagnosticsHelper sessionDiagnosticsHelper = LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.Attributes);

		// The unmask expression leaves out literal positions, so it matches the bare characters
		// alone.
		string validationExpression = GetValidationExpression(session, true);
		bool valid = Regex.Match(value, validationExpression, RegexOptions.CultureInvariant).Success;

		sessionDiagnosticsHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Detailed,
			() => $"Validate UnMasked Value: \"{value}\" for Mask: \"{AttributeMaskPattern}\" using Expression: \"{validationExpression}\". Result = {(valid ? "Success" : "Failure")}");

		return valid;
	}

	/// <summary>
	/// Removes the attribute mask from value.
	/// </summary>
	/// <param name="session">The session.</param>
	/// <param name="value">The value.</param>
	/// <returns>System.String.</returns>
	public string RemoveAttributeMaskFromValue(ISession session, string value) {
		ISessionDiagnosticsHelper sessionDiagnosticsHelper = LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.Attributes);
		if(StringUtils.IsNullOrEmpty(value)) {
			sessionDiagnosticsHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Minimal,
				() => $"Attempted to unmask Value: \"{value}\" for Mask: \"{AttributeMaskPattern}\"");
			//We'll let null and empty pass since we don't care about validation if we don't have Mask value.
			return value;
		}

		// This mirrors ApplyAttributeMaskToValue. A value that already fits the unmasked form is
		// returned unless it also fits the masked form.
		if(ValidateAttributeUnMask(session, value)) {
			if(PatternCouldBeAmbiguous(value) &&
				ValidateAttributeMask(session, value)) {
				throw new AmbiguousMaskValueException(
					_strings.GetString("STR_RC_WV_AMBIGUOUS_MASK_VALUE", value, AttributeMaskPattern, AttributeMaskPlaceholder));
			}
			return value;
		}
		try {
			string unMaskedValue = string.Empty;

			// We need to remove all of the placeholder chars from the pattern.
			string pattern = AttributeMaskPattern.Replace("?", string.Empty);
			ICoreObjectList<IAttributeMaskDefinition> definitions = Definitions;
			for(int i = 0; i < value.Length; i++) {
				if(i >= pattern.Length) {
					break;//we have exceeded what we expect for a mask
				}
				var patternChar = pattern[i];
				var definition = definitions.FirstOrDefault(x => x.Placeholder[0] == patternChar);

				//These lines check the Value string and the Mask Pattern for any non-mask chars and add them to the Unmasked value.
				//These lines also check both the Value string and the Mask Pattern for the respective mask definition character and if
				//present add them to the Unmagked value only if they match the mask pattern definition.
				//The net result is to void characters from where they shouldn't be. 
				if(definition.ID != 1) {//not a literal char
					// Where the value shows the mask definition character itself, it is kept only
					// if it also satisfies that definition's Match. This way filler copied from
					// the pattern is dropped.
					if(value[i] != pattern[i]) {//if its not a mask char add back to the value
						unMaskedValue += value[i].ToString();
					}
					else {//passed above check now make sure its not a mask char in the value
						if(Regex.Match(value[i].ToString(), definition.Match, RegexOptions.CultureInvariant).Success) {
							unMaskedValue += value[i].ToString();
						}
					}
				}
			}

			if(ValidateAttributeUnMask(session, unMaskedValue)) {
				return unMaskedValue;
			}

			WarningLogWriter.Write($"Failed to remove mask \"{Name} ({AttributeMaskPattern})\" to value \"{value}\"");
			return value;
		}
		catch(Exception ex) {
			ErrorViewerWriter.Write(ex);
			return value;
		}
	}

	/// <summary>
	/// Checks the Pattern to see if it could be ambiguous
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
	private bool PatternCouldBeAmbiguous(string value) {
		//get the indexes at which we have a mask string (S) and a Mask Value (?)
		int maskStringIndex = AttributeMaskPattern.IndexOf('S');
		int maskValueIndex = AttributeMaskPattern.IndexOf('?');
		//if the string index is less than the value index, or within the value's length, then this may be an ambiguous value
		return (maskValueIndex > -1) && (maskStringIndex > -1) &&
			((maskStringIndex < maskValueIndex) || !(maskStringIndex > value.Length));
	}

	private string GetValidationExpression(ISession session, bool unmaskedExpression = false) {
		if (unmaskedExpression) {
			// Each expression is built once per instance and then cached. The session passed to
			// the first call is the one used for the build's logging.
			if (_validationUnMaskRegularExpression == null) {
				_validationUnMaskRegularExpression = buildValidationExpression(session, true);
			}
			return _validationUnMaskRegularExpression;
		}
		if (_validationRegularExpression == null) {
			_validationRegularExpression = buildValidationExpression(session);
		}
		return _validationRegularExpression;
	}

	private string buildValidationExpression(ISession session, bool unmaskedExpression = false) {
		ISessionDiagnosticsHelper sessionDiagnosticsHelper = LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.Attributes);
		ICoreObjectList<IAttributeMaskDefinition> definitions = Definitions;

		//This pattern matching algrithm can not match a regex string to the non-regex values within the pattern (i.e. placeholder chars),
		//therfor we must generate segments of the regex string as we iterate the pattern
		long variablePatternCount = 0;
		bool variableLength = false;
		Queue<string> segmentValidation = new Queue<string>();
		string compiledRegexString = string.Empty;
		string variableSegmentValidation = string.Empty;
		string pattern = AttributeMaskPattern;
		for (int i = 0; i < pattern.Length; i++) {
			var maskChar = pattern[i];
			if (maskChar == '?') {
				variableLength = true;
			}
			else if (maskChar == 'S') {
				if (!unmaskedExpression) { // literal chars apply to the full mask, but don't apply to the unmasked expression.
					if (variableLength) {
						// A literal position becomes a one-character class from the placeholder.
						// Inside the variable section the index moves back one because '?' has no
						// placeholder slot. Regex characters in the placeholder are not escaped
						// here.
						variableSegmentValidation += string.Format("[{0}]", AttributeMaskPlaceholder[i - 1]);
					}
					else {
						segmentValidation.Enqueue(string.Format("[{0}]", AttributeMaskPlaceholder[i]));
					}
				}
				continue; //Skip the rest of the iteration, as this char doesn't contribute to our regex
			}
			else { //regular mask char go look up the mask definition
				IAttributeMaskDefinition definition = definitions.FirstOrDefault(x => x.Placeholder[0] == maskChar);

				//we add the match pattern (regex string) to the specific segment of our generated regex string
				if (variableLength) {
					variablePatternCount++;
					variableSegmentValidation += getRegexStringFromDefinition(definition);
				}
				else {
					segmentValidation.Enqueue(getRegexStringFromDefinition(definition));
				}
			}

			//Regex Note:
			//if a char pattern (eg.[0-9]) in a regex string variable-length section is followed by more than a single (?)
			//this generates duplication when passed to "DeDuplicateRegularExpressions", since char patterns
			//don't recognoze (?) as anyting other than the matched char we need to keep separated
			if (variablePatternCount > 1) {
				variableSegmentValidation += "?";
			}
		}

		//since we know where our Variable Length characters are we can use repeated char groupings to reduce the length of the regex
		compiledRegexString = DeDuplicateRegularExpressions(segmentValidation);

		//at the end glue all the pieces of the regular expression string together.
		if (variableLength) {
			//in the case that there is a variable length section lets create capture groups in case we need them later
			compiledRegexString = string.Format("^({0})({1})?$",
				compiledRegexString, variableSegmentValidation);
		}
		else {
			compiledRegexString = string.Format("^({0})$",
				compiledRegexString);
		}

		sessionDiagnosticsHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Verbose,
			() => $"Generated full {(unmaskedExpression ? "UNMASK" : "MASK")} Validation Regular Expression: \"{compiledRegexString}\" for Mask: \"{AttributeMaskPattern}\"");

		return compiledRegexString;
	}

	/// <summary>
	/// Takes a Queue of expressions, looks for repeats, and replaces with {:count} notation.
	/// </summary>
	/// <param name="expressionQueue">A queue of expressions, one element per expression (not delimited).</param>
	/// <returns>A string matching the partial formats for double-braces notation as described by <see href="https://docs.microsoft.com/en-us/dotnet/standard/base-types/quantifiers-in-regular-expressions">MSDN</see></returns>
	private string DeDuplicateRegularExpressions(Queue<string> expressionQueue) {
		if (!expressionQueue.HasItems()) {
			return null;
		}
		string result = string.Empty;
		string currExpression = null;
		long count = 0;
		while (expressionQueue.HasItems()) {
			string expressionElement = expressionQueue.Dequeue();
			if (expressionElement == currExpression) {
				count++;
			}
			else {
				// On the first element, currExpression is null and adds nothing. Runs are
				// collapsed: "[a]","[a]","[b]" becomes "[a]{2}[b]".
				result += count > 1 ? string.Format("{0}{{{1}}}", currExpression, count) : currExpression;
				currExpression = expressionElement;
				count = 1;
			}
			if (!expressionQueue.HasItems()) {//clean up last item
				result += count > 1 ? string.Format("{0}{{{1}}}", currExpression, count) : currExpression;
				currExpression = expressionElement;
				count = 1;
			}
		}
		return result;
	}

	/// <summary>
	/// Builds the Regular Expression string described by the mask definition.
	/// </summary>
	/// <param name="definition">The definition.</param>
	/// <returns>System.String.</returns>
	private string getRegexStringFromDefinition(IAttributeMaskDefinition definition) {
		string matchStr = definition.Match;
		//remove "[" and "]" if they exist so these can be accounted for in escape strings
		if (matchStr.StartsWith("[", System.StringComparison.OrdinalIgnoreCase) && matchStr.EndsWith("]", System.StringComparison.OrdinalIgnoreCase)) {
			// The outer brackets are stripped so the contents are escaped and then wrapped again
			// in one class.
			matchStr = matchStr.Substring(1, matchStr.Length - 2);
		}
		// Definition 5's Match is used as raw regex with its brackets stripped and no class
		// wrapper.
		if (definition.ID == 5) {   // general mask definition
			return string.Format("{0}", matchStr); // don't want a regex char group for this special case
		}

		// Regex.Escape does not escape ']' or '}', so they are escaped here to keep them literal
		// inside the class.
		matchStr = Regex.Escape(matchStr).Replace("]", "\\]").Replace("}", "\\}"); //escape detected characters for regular expressions
		return string.Format("[{0}]", matchStr);//encase in a char block
	}
}
