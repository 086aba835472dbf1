using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.WorkView;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Workflow.Internal;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

using IAttribute = Meldanix.WorkView.IAttribute;
using IUser = Meldanix.IUser;
using StringUtils = Meldanix.StringUtils;
using Guard = Meldanix.Common.Guard;
using FlagUtility = Meldanix.Common.FlagUtility;
using ICoreAbsStrings = Meldanix.WorkView.CoreAbstractions.Meldanix.Localization.ICoreAbsStrings;

#nullable enable

namespace Meldanix.WorkView.Core
{
	/// <summary>
	/// Description of WorkViewUtility.
	/// </summary>
	internal class WorkViewUtility : IWorkViewUtility
	{
		public static string[] MeldanixDataLiterals = { "=", "<>", "<", ">", "<=", ">=", "LIKE", "NOT LIKE", "IN", "EndIn", "NoOp", "NOT IN" };

		private readonly IMacroStringManagerFactory _macroStringManagerFactory;
		private readonly IProviderAccess _providerAccess;
		private readonly IDataObjectHelper _dataObjectHelper;
		private readonly IQueryItemService _queryItemService;
		private readonly ICoreAbsStrings _coreAbsStrings;
		private readonly ILegacyWorkView _legacyWorkView;

		public Microsoft.Extensions.Logging.ILogger GetLogger()
			=> Logger.AuditLogger.Logger;

		public WorkViewUtility(
			IMacroStringManagerFactory macroStringManagerFactory,
			IProviderAccess providerAccess,
			IDataObjectHelper dataObjectHelper,
			IQueryItemService queryItemService,
			ICoreAbsStrings coreAbsStrings,
			ILegacyWorkView legacyWorkView)
		{
			Guard.VerifyArgumentNotNull(providerAccess, nameof(providerAccess));
			Guard.VerifyArgumentNotNull(macroStringManagerFactory, nameof(macroStringManagerFactory));
			Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
			Guard.VerifyArgumentNotNull(queryItemService, nameof(queryItemService));
			Guard.VerifyArgumentNotNull(coreAbsStrings, nameof(coreAbsStrings));
			Guard.VerifyArgumentNotNull(legacyWorkView, nameof(legacyWorkView));

			_macroStringManagerFactory = macroStringManagerFactory;
			_providerAccess = providerAccess;
			_dataObjectHelper = dataObjectHelper;
			_queryItemService = queryItemService;
			_coreAbsStrings = coreAbsStrings;
			_legacyWorkView = legacyWorkView;
		}

		/// <summary>
		/// Stock attribute ids whose columns live on the object instance table.
		/// </summary>
		public static bool IsStockAttributeOnRmObjectInstanceTable(long attributeId)
		{
			switch (attributeId)
			{
				case 1:
				case 51:
				case 52:
				case 53:
				case 54:
				case 55:
					return true;
			}
			return false;
		}

		public static bool IsStockAttributeOnRmObjectTable(long attributeId)
		{
			switch (attributeId)
			{
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 55:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Stock attribute ids stored on the class table; 98 and 99 are also treated specially in
		/// SQLColumnAliasFromFilterViewAttribute.
		/// </summary>
		public static bool IsStockAttributeOnRmClassTable(long attributeId)
		{
			switch (attributeId)
			{
				case 4:
				case 98:
				case 99:
					return true;
			}
			return false;
		}

		public static KeywordOperator WVOperatorToKeywordOperator(wvOperator wvOp)
		{
			switch (wvOp)
			{
				case wvOperator.Equals:
					return KeywordOperator.Equals;
				case wvOperator.LessThan:
					return KeywordOperator.LessThan;
				case wvOperator.GreaterThan:
					return KeywordOperator.GreaterThan;
				case wvOperator.LessThanEqual:
					return KeywordOperator.LessThanOrEqualTo;
				case wvOperator.GreaterThanEqual:
					return KeywordOperator.GreaterThanOrEqualTo;
				case wvOperator.NotEqual:
					return KeywordOperator.NotEquals;
				case wvOperator.In:
					return KeywordOperator.In;
				case wvOperator.NotIn:
					return KeywordOperator.NotIn;
				default:
					// Operators without a keyword counterpart, such as Contains or IsBlank, throw.
					throw new ArgumentException($"Operator type {wvOp} not supported for keyword mappings.");
			}
		}

		/// <summary>
		/// Makes a column name alias from the column name. For example:
		/// 12078.12087 -> _12078_12087
		/// </summary>
		/// <param name="columnName">Column name from filter constraint information to alias.</param>
		/// <returns></returns>
		internal static string MakeAliasColumnName(string columnName)
		{
			// Example: "12078.12087" becomes "_12078_12087". The reverse mapping is lossless only
			// while names contain no '_'.
			return "_" + columnName.Replace('.', '_');
		}

		/// <summary>
		/// Converts a column alias name to a column name. For example:
		/// _12078_12087 -> 12078.12087
		/// </summary>
		/// <param name="aliasColumnName">Alias column name.</param>
		/// <returns></returns>
		internal static string AliasColumnNameToColumnName(string aliasColumnName)
		{
			string s = aliasColumnName;

			// Throws on an empty string.
			if (s[0] == '_')
				s = aliasColumnName.Substring(1);

			s = s.Replace('_', '.');

			return s;
		}

		/// <summary>
		/// Combines column names using commas as the separator.  If there is a NULL column, it will treat
		/// that column as a '1' (which is an identity value for products).
		/// </summary>
		/// <param name="columnName">The name of the column to CreateDBAggregateProductString</param>
		/// <param name="dbProvider">The name of the database provider</param>
		/// <param name="returnAsAlias">[OPTIONAL] The alias for the resulting select column (or NULL to not use one)</param>
		/// <returns></returns>
		public static string CreateDBAggregateProductString(string columnName, DatabaseProvider dbProvider, string? returnAsAlias = null)
		{
			const string caseWhenColumnNullStart = "CASE WHEN ";
			const string caseWhenColumnNullMiddle = " IS NULL THEN 1 ELSE ";
			const string caseWhenColumnNullEnd = " END";

			string whenColumnNull = caseWhenColumnNullStart + columnName + caseWhenColumnNullMiddle + columnName + caseWhenColumnNullEnd;

			const string modStart = "MOD(";
			const string modEnd = ",2)";
			const string modSimple = " % 2";

			const string lnStart = "LN";
			const string lnSimple = "LOG";

			string modString = string.Empty;
			string isNegativeValueString = modSimple;
			string mathLogString = lnSimple;

			// Oracle needs MOD(x,2) and LN, while other providers use "x % 2" and LOG. The mod
			// pieces are split into a prefix and a suffix so that a single expression template
			// serves both syntaxes.
			if (dbProvider == DatabaseProvider.ORACLE)
			{
				modString = modStart;

				isNegativeValueString = modEnd;
				mathLogString = lnStart;
			}

			string returnAsAliasStr = String.IsNullOrWhiteSpace(returnAsAlias) ? "" : " AS \"" + returnAsAlias + "\"";

			// Computes the product of a column as EXP(SUM(LN|x|)), since SQL has no PRODUCT
			// aggregate. NULLs count as 1, any zero forces the result to 0 through MIN(ABS(...)),
			// and the sign is -1 when the count of negatives is odd. Example: values 2, -3 and
			// NULL give EXP(LN 2 + LN 3) * 1 * (1 - 2*1) = -6. The result is rounded to 6 places.
			return "ROUND(EXP(SUM(CASE ABS(" + whenColumnNull + ") WHEN 0 THEN 0 "
				   + "ELSE " + mathLogString + "(ABS(" + whenColumnNull + ")) END)) "
				   + "* CASE MIN(ABS(" + whenColumnNull + ")) WHEN 0 THEN 0 ELSE 1 END * (1 - 2 "
				   + "* (" + modString + "SUM(CASE WHEN " + whenColumnNull + " >= 0 THEN 0 ELSE 1 END) " + isNegativeValueString + ")),6) " + returnAsAliasStr;
		}

		string IWorkViewUtility.CreateDBAggregateProductString(string columnName, DatabaseProvider dbProvider, string returnAsAlias)
			=> CreateDBAggregateProductString(columnName, dbProvider, returnAsAlias);

		public static void SaveFile(string filename, byte[] data)
		{
			using(FileStream output = new FileStream(filename, FileMode.Create))
			{
				output.Write(data, 0, data.Length);
			}	// end of using block
		}

		public static byte[] ReadFile(string filename)
		{
			using(FileStream input = new FileStream(filename, FileMode.Open, FileAccess.Read))
			{
				// The length is cast to int, which limits this method to files smaller than 2 GB.
				int length = (int)input.Length;
				int offset = 0;
				byte[] data = new byte[length];

				// FileStream.Read may return fewer bytes than requested, so the loop keeps reading
				// until the whole length has been filled.
				while(length > 0)
				{
					int bytes = input.Read(data, offset, length);
					length -= bytes;
					offset += bytes;
				}

				return data;
			}	// end of using block
		}	// end of ReadFile()

		public static DatabaseColumn GetPrimaryIntegerKeyColumn<T>() where T : DataObject
		{
			TableDefinition tableDef = TableDefinitionManager.GetTableDefinition<T>();
			Meldanix.Data.ColumnDefinition[] primaryKey = tableDef.GetPrimaryColumnDefs();

			// Exactly one integer key column is required.
			if (primaryKey.Length != 1)
				throw new NotSupportedException($"Deletion requires a single primary key.  There are {primaryKey.Length}.");

			if (primaryKey[0].DataType != DataType.Integer)
				throw new NotSupportedException($"Deletion requires an integer primary key.  Key type is {primaryKey[0].DataType}.");

			return DatabaseColumn.Create(primaryKey[0].ColumnName, tableDef);
		}

		public static FilterExecutionContext GetExecutionContextForLayoutType(LayoutType layoutType)
		{
			switch (layoutType)
			{
				case LayoutType.QuickFolderReport:
					return FilterExecutionContext.QuickFilter;

				case LayoutType.Reports:
					return FilterExecutionContext.Report;

				case LayoutType.Folders:
					return FilterExecutionContext.Folder;

				case LayoutType.BrowseObjects:
					return FilterExecutionContext.ObjectBrowsing;

				default:
					throw new NotSupportedException($"Layout type {layoutType} not supported.");
			}
		}

		private static string getCallerInfo(StackTrace stTrace, int frameToGet)
		{
			// Returns an empty string when the requested frame does not exist. Frame 2 is the
			// caller of the method that called the public wrapper.
			if(stTrace.FrameCount > frameToGet)
			{
				StackFrame stFrame = stTrace.GetFrame(frameToGet);

				string sFullClassName = string.Empty;

				Type currentType = stFrame.GetMethod().DeclaringType;
				if(currentType != null)
				{
					sFullClassName = currentType.FullName;
				}

				int iLine = stFrame.GetFileLineNumber();
				string sLine = "";
				if(iLine > 0)
					sLine = " line " + iLine;

				return string.Format("{2}: {0}{1}", stFrame.GetMethod().Name, sLine, sFullClassName);
			}

			return "";
		}

		/// <summary>
		/// Gets the most immediate caller of the method that calls this one, parameters 2 -> null.
		/// </summary>
		/// <param name="frameToGet">Which method does this method get info for </param>
		/// <returns>The immediate parent</returns>
		public static string GetCallerInfo(int frameToGet = 2)
		{
			StackTrace stTrace = new StackTrace(true); //any StackTrace, or StackFrame involving line info is computationally intensive, so use it sparingly.

			return getCallerInfo(stTrace, frameToGet);
		}

		/// <summary>
		/// Gets all the Meldanix caller info "above" the method that called this one, as long as there is Meldanix code that calls it. i.e. as long as the methodFrame containing Meldanix. is a frame above this one
		/// </summary>
		/// <param name="frameToStart">Optional. Which frame to start checking for stack frame info containing "Meldanix."</param>
		/// <returns>String containing all the info about anascending methods that are Meldanix members, starting from the frame passed in.</returns>
		public static string GetAllMeldanixCallerInfo(int frameToStart = 2)
		{
			StackTrace stTrace = new StackTrace(true);

			StringBuilder sbCallerInfo = new StringBuilder(500);
			string sCallerInfo = getCallerInfo(stTrace, frameToStart);
			// Stops at the first frame whose class name lacks "Meldanix.". The trailing comma is
			// removed afterwards.
			while(sCallerInfo.Contains("Meldanix."))
			{
				sbCallerInfo.Append("\n\t" + sCallerInfo + ",");
				sCallerInfo = getCallerInfo(stTrace, ++frameToStart);
			}

			if(sbCallerInfo.Length > 0)
				sbCallerInfo.Length--;

			return sbCallerInfo.ToString();
		}

		internal static IUser UserFromName(string dataSourceName, string userName, UserType userType)
			=> Meldanix.Core.User.FromName(dataSourceName, userName, userType);

		IUser IWorkViewUtility.UserFromName(string dataSourceName, string userName, UserType userType)
			=> UserFromName(dataSourceName, userName, userType);

		internal static IUserGroup? GetUserGroupFromName(string dataSourceName, string name)
		{
			return Meldanix.Core.UserGroup.GetUserGroups(dataSourceName).Find(name);
		}

		IUserGroup? IWorkViewUtility.GetUserGroupFromName(string dataSourceName, string name)
			=> GetUserGroupFromName(dataSourceName, name);

		/// <summary>
		/// Compares the attribute's value to another value.
		/// </summary>
		/// <param name="attrValue"></param>
		/// <param name="op"></param>
		/// <param name="valueToCompare"></param>
		/// <returns></returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public static bool CompareAttributeValue(IAttributeValue attrValue, wvOperator op, string valueToCompare)
		{
			double distance = -1;

			if(op != wvOperator.IsBlank && op != wvOperator.IsNotBlank)
			{
				// Missing or empty attribute values are compared as an empty string,
				// case-insensitively. Example: empty against "abc" gives a negative distance, so
				// LessThan is true.
				if(attrValue == null || StringUtils.IsNullOrEmpty(attrValue.Value))
				{
					//If the attribute doesn't exist or the value
					//of the attribute is null, use an empty string.
					if(valueToCompare == null)
					{
						// don't want this to return InvalidOperationException
						distance = 0;
					}
					else
					{
						distance = String.Compare(String.Empty,
							valueToCompare, true);
					}
				}
				else
				{
					// An empty comparison value is replaced by the type's default, for example "0"
					// or "False", so an empty constraint behaves like a comparison with zero or
					// false.
					if(StringUtils.IsNullOrEmpty(valueToCompare))
						valueToCompare = GetDefaultValueForDataType(attrValue.Attribute.Type).ToString();

					AttributeType type = attrValue.Attribute.Type;

					// A '*' in the comparison value makes any non-text attribute compare as
					// ShortText, so a wildcard such as "12*" is matched as a pattern instead of
					// failing a numeric parse.
					if(!type.IsStringType() && valueToCompare != null && valueToCompare.IndexOf('*') != -1)
						type = AttributeType.ShortText;

					switch(type)
					{
						case AttributeType.UnsignedInteger:
						case AttributeType.Integer:
						case AttributeType.RelatedField:
						case AttributeType.Sequence:
							long toTestLong = 0;
							// A value that fails to parse is logged and then compared as 0; the
							// method does not stop on bad input.
							if(!long.TryParse(valueToCompare, out toTestLong))
							{
								ErrorViewerWriter.Write(-1,
									$"CompareAttributeValue failed: (Class: {attrValue.Attribute.Class!.DisplayName}) has an invalid value. Unable to convert '{((valueToCompare == null) ? "(null)" : valueToCompare)}' to an integer value.");
							}
							distance = (((AttributeValueInteger)attrValue).ActualValue ?? 0) - toTestLong;
							break;
						case AttributeType.Boolean:
							// Booleans yield only 0 or -1, so only Equals and DoesNotEqual are
							// meaningful for them. With -1, both LessThan and LessThanEqualTo are
							// true for any mismatch.
							if(StandardizeBooleanLiteral(valueToCompare) == ((AttributeValueBoolean)attrValue).ActualValue)
								distance = 0;
							else
								distance = -1;
							break;
						case AttributeType.Currency:
							decimal toTestCurr = 0.0M;
							if(!decimal.TryParse(valueToCompare, out toTestCurr))
							{
								ErrorViewerWriter.Write(-1,
									$"CompareAttributeValue failed: (Class: {attrValue.Attribute.Class!.DisplayName}) has an invalid value. Unable to convert '{valueToCompare}' to a currency value.");
							}
							distance = Convert.ToDouble(((AttributeValueCurrency)attrValue).ActualValue.GetValueOrDefault() - toTestCurr);
							break;
						case AttributeType.Float:
							double toTestFloat = 0;
							if(!double.TryParse(valueToCompare, out toTestFloat))
							{
								ErrorViewerWriter.Write(-1,
									$"CompareAttributeValue failed: (Class: {attrValue.Attribute.Class!.DisplayName}) has an invalid value. Unable to convert '{valueToCompare}' to a float value.");
							}
							distance = (((AttributeValueFloat)attrValue).ActualValue ?? 0) - toTestFloat;
							break;
						case AttributeType.Decimal:
							decimal toTestDecimal = 0.0M;
							if(!decimal.TryParse(valueToCompare, out toTestDecimal))
							{
								ErrorViewerWriter.Write(-1,
									$"CompareAttributeValue failed: (Class: {attrValue.Attribute.Class!.DisplayName}) has an invalid value. Unable to convert '{valueToCompare}' to a Decimal value.");
							}
							distance = Convert.ToDouble(((AttributeValueDecimal)attrValue).ActualValue.GetValueOrDefault() - toTestDecimal);
							break;
						case AttributeType.Date:
							distance = ((AttributeValueDate)attrValue).ActualValue.CompareToWithTimeStampCheck(valueToCompare);
							break;
						case AttributeType.DateTime:
							distance = ((AttributeValueDateTime)attrValue).ActualValue.CompareToWithTimeStampCheck(valueToCompare);
							break;
						case AttributeType.ShortText:
						case AttributeType.LongText:
						case AttributeType.Image:
						case AttributeType.Audio:
							// text field values could contain wildcards
							switch(op)
							{
								case wvOperator.Equals:
								case wvOperator.NotEqual:
								case wvOperator.Contains:
								case wvOperator.DoesNotContain:
									// A wildcard match returns 0 and a miss returns -1, so
									// Contains is treated as equality against a pattern the caller
									// has already wrapped in '*'.
									distance = Meldanix.Core.CoreUtility.StringCompareToWildcard(valueToCompare, attrValue.Value!);
									break;
								default:
									distance = String.Compare(Convert.ToString(attrValue.Value), valueToCompare, true);
									break;
							}
							break;
					}
				}
			}	// end of if(op != wvOperator.IsBlank && op != wvOperator.IsNotBlank)

			bool retVal = false;

			/////////////////////////////////////////
			// Note for Text Values with wildcards //
			/////////////////////////////////////////
			// Normally for 'EQUALS', we want to do a string comparison.
			// But we have to be careful of '*' text.  In that case, the string
			// compare will return positive or negative numbers depending
			// on whether the constraint is greater or less than the attribute value.

			switch(op)
			{
				// Operators not listed here, such as SoundsLike, leave the result false instead of
				// throwing.
				case wvOperator.Equals:
				case wvOperator.Contains: // contains is an "equals" with '*' against each end of the string, thus compare for equality	
					retVal = (distance == 0);
					break;
				case wvOperator.NotEqual:
				case wvOperator.DoesNotContain:
					retVal = (distance != 0);
					break;
				case wvOperator.LessThan:
					retVal = (distance < 0);
					break;
				case wvOperator.LessThanEqual:
					retVal = (distance <= 0);
					break;
				case wvOperator.GreaterThan:
					retVal = (distance > 0);
					break;
				case wvOperator.GreaterThanEqual:
					retVal = (distance >= 0);
					break;
				case wvOperator.IsBlank:
					retVal = (attrValue == null || String.IsNullOrEmpty(Convert.ToString(attrValue.Value)));
					break;
				case wvOperator.IsNotBlank:
					retVal = (attrValue != null && !String.IsNullOrEmpty(Convert.ToString(attrValue.Value)));
					break;
			}

			return retVal;
		}

		/// <summary>
		/// Compares the attribute's value to another value.
		/// </summary>
		/// <param name="dataType">Attribute value data type</param>
		/// <param name="attrValue">Attribute value</param>
		/// <param name="testValue">Test value</param>
		/// <param name="op">operator to compare attribute value to test value</param>
		/// <returns>True if the attribute value satisfies the operator against the test value.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public static bool CompareValues(AttributeType dataType, object attrValue, string testValue, wvOperator op)
		{
			if(dataType == AttributeType.Date)
			{
				// For Date, any time part after the first space in the test value is dropped
				// before comparing.
				int spaceIdx = testValue.IndexOf(' ');
				if(spaceIdx != -1)
					testValue = testValue.Substring(0, spaceIdx);
			}
			long distance = -1;

			switch(dataType)
			{
				case AttributeType.Boolean:
					// Boolean values arriving as "0", "1" or empty are mapped to false or true
					// first, because Convert.ToBoolean accepts only "True" and "False" strings.
					string boolAttrValue = attrValue.ToString();
					if(StringUtils.IsNullOrEmpty(boolAttrValue))
						attrValue = false;
					else if(boolAttrValue == "0")
						attrValue = false;
					else if(boolAttrValue == "1")
						attrValue = true;

					if(StringUtils.IsNullOrEmpty(testValue))
						testValue = "false";
					else if(testValue == "0")
						testValue = "false";
					else if(testValue == "1")
						testValue = "true";

					//if value of testValue is 0 the return value of the compare will be 0.
					distance = (Convert.ToBoolean(attrValue) == Convert.ToBoolean(testValue)) ? 0 : 1;
					break;
				case AttributeType.UnsignedInteger:
				case AttributeType.Integer:
				case AttributeType.RelatedField:
				case AttributeType.Sequence:
					if(String.IsNullOrEmpty(attrValue.ToString()))
					{
						attrValue = "0"; // if it's not an attribute value (e.g.: objectid) then this setting will work.	If it is an attribute value, then the distance result will be reversed.
					}

					if(String.IsNullOrEmpty(testValue))
					{
						testValue = "0"; // otherwise, compare the attribute to zero
					}

					// Integer types are subtracted as Int64; empty values count as 0. Non-numeric
					// text makes Convert.ToInt64 throw, because there is no TryParse here.
					distance = Convert.ToInt64(attrValue) - Convert.ToInt64(testValue);
					break;
				case AttributeType.Float:
					if(String.IsNullOrEmpty(attrValue.ToString()))
						attrValue = "0.0";

					if(String.IsNullOrEmpty(testValue))
						testValue = "0.0";

					double attrValue1, attrValue2;
					bool areNumberTypes = false;
					if(double.TryParse(attrValue.ToString(), out attrValue1) && double.TryParse(testValue, out attrValue2))
					{
						areNumberTypes = true;
						//Instead of returning the actual distance, return -1, and 1 as all that really matters here is distance positive or negative.
						//This prevents the overflow that would have been experienced.
						double distTemp = attrValue1 - attrValue2;

						if(distTemp == 0)
						{
							distance = 0;
						}
						else
						{
							distance = distTemp < 0 ? -1 : 1;
						}
					}
					// When either side is not numeric, the comparison falls back to text, with
					// wildcard matching for Equals and DoesNotEqual.
					if(!areNumberTypes)
					{
						// Text fields can contain wildcards. In these cases,
						// we have to reset the "distance" value to somthing
						// non-zero and negative
						if(op == wvOperator.Equals || op == wvOperator.NotEqual)
						{
							distance = Meldanix.Core.CoreUtility.StringCompareToWildcard(testValue, attrValue.ToString());
						}
						else	// non-equals tests should be straight string comparisons
						{
							distance = String.Compare(Convert.ToString(attrValue.ToString()), testValue, true);
						}
					}
					break;
				case AttributeType.Currency:
				case AttributeType.Decimal:
					if(String.IsNullOrEmpty(attrValue.ToString()))
						attrValue = "0.0";

					if(String.IsNullOrEmpty(testValue))
						testValue = "0.0";

					decimal attrValueDec1, testValueDec2;
					bool areDecimalTypes = false;
					if(decimal.TryParse(attrValue.ToString(), out attrValueDec1) &&
						decimal.TryParse(testValue, out testValueDec2))
					{
						areDecimalTypes = true;
						//Instead of returning the actual distance, return -1, and 1 as all that really matters here is distance positive or negative.
						//This prevents the overflow that would have been experienced.
						decimal distTemp = attrValueDec1 - testValueDec2;

						if(distTemp == 0)
						{
							distance = 0;
						}
						else
						{
							distance = distTemp < 0 ? -1 : 1;
						}
					}

					if(!areDecimalTypes)
					{
						// Text fields can contain wildcards. In these cases,
						// we have to reset the "distance" value to somthing
						// non-zero and negative
						if(op == wvOperator.Equals || op == wvOperator.NotEqual)
						{
							distance = Meldanix.Core.CoreUtility.StringCompareToWildcard(testValue, attrValue.ToString());
						}
						else	// non-equals tests should be straight string comparisons
						{
							distance = String.Compare(Convert.ToString(attrValue.ToString()), testValue, true);
						}
					}
					break;
				case AttributeType.Date:
				case AttributeType.DateTime:
					DateTime dtAttrValue = new DateTime();

					if(!DateTime.TryParse(attrValue.ToString(), out dtAttrValue))
					{
						ErrorViewerWriter.Write(-1, $"The specified value to compare could not converted to a DateTime ({attrValue})");
					}

					// check date format - is it in the canonical format (4 digits year - 2 digit month - 2 digit day}? (len > 8)
					// -- and hyphens in the 5th and 8th spaces? (canonical format is yyyy-MM-dd)
					if(testValue.Length > 8 && testValue[4] == '-' && testValue[7] == '-')
					{
						DateTime formattedDt;
						if(dataType == AttributeType.Date)
						{
							if(!DateTime.TryParseExact(testValue, "yyyy-MM-dd", CultureInfo.CurrentCulture, DateTimeStyles.None, out formattedDt))
								formattedDt = DateTime.Parse(testValue);

							testValue = formattedDt.ToString("d");
						}
						else
						{
							if(!DateTime.TryParseExact(testValue, "yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture, DateTimeStyles.None, out formattedDt))
								formattedDt = DateTime.Parse(testValue);

							testValue = formattedDt.ToString("g");
						}
						// leave the time stamp off - the compare function will ignore them if they are not specified in testValue
					}

					distance = (long)dtAttrValue.CompareToWithTimeStampCheck(testValue);
					break;

				case AttributeType.ShortText:
				case AttributeType.LongText:
				case AttributeType.Image:
				case AttributeType.Audio:
					// text field values could contain wildcards
					switch(op)
					{
						case wvOperator.Equals:
						case wvOperator.NotEqual:
							// count how many wildcards are in our test string
							int wildCardWCount = 0;
							foreach(char c in testValue)
							{
								if(c == '*' || c == '?')
									wildCardWCount++;
							}

							// if there are too many wildcards in our test-string, then just do a simple string compare
							if(wildCardWCount > 17)
								distance = String.Compare(testValue, attrValue.ToString(), true);
							else
								distance = Meldanix.Core.CoreUtility.StringCompareToWildcard(testValue, attrValue.ToString());
							break;
						default:
							distance = String.Compare(Convert.ToString(attrValue.ToString()), testValue, true);
							break;
					}
					break;
				default:
					throw new Exception("Unknown attribute datatype.");
			}

			bool retVal = false;
			switch(op)
			{
				case wvOperator.Equals:
					retVal = (distance == 0);
					break;
				case wvOperator.NotEqual:
					retVal = (distance != 0);
					break;
				case wvOperator.LessThan:
					retVal = (distance < 0);
					break;
				case wvOperator.LessThanEqual:
					retVal = (distance <= 0);
					break;
				case wvOperator.GreaterThan:
					retVal = (distance > 0);
					break;
				case wvOperator.GreaterThanEqual:
					retVal = (distance >= 0);
					break;
				case wvOperator.IsBlank:
					// IsBlank here calls ToString on attrValue directly, so a null attrValue
					// throws; only an empty string counts as blank.
					retVal = (attrValue.ToString().Length == 0);
					break;
				case wvOperator.IsNotBlank:
					retVal = (attrValue.ToString().Length != 0);
					break;
				// Unlike CompareAttributeValue, an unknown operator throws here instead of
				// returning false.
				default:
					throw new NotImplementedException("The rule test operator (" + op.ToString() + ") is not implemented.");
			}	// end of switch(op)
			return retVal;
		}	// end of CompareValues()

		/// <summary>
		/// Converts
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static AttributeType NativeTypeToAttributeType(Type type)
		{
			if(type == typeof(Boolean) || type == typeof(bool))
				return AttributeType.Boolean;
			else if(type == typeof(Int64) || type == typeof(long) ||
				type == typeof(Int32) || type == typeof(int))
				return AttributeType.Integer;
			else if(type == typeof(Double) || type == typeof(float))
				return AttributeType.Float;
			else if(type == typeof(decimal))
				return AttributeType.Currency;
			else if(type == typeof(DateTime))
				return AttributeType.DateTime;
			else if(type == typeof(string) || type == typeof(string))
				return AttributeType.ShortText;

			return AttributeType.Unknown;
		}

		/// <summary>
		/// Takes an AttributeType and returns a "default" value with the proper data type.
		/// </summary>
		/// <param name="dataType">Data type of the value</param>
		/// <param name="currencyAsDecimal">Whether to get the default value of a currency attribute as a decimal instead of a string.</param>
		/// <returns>The default value for the AttributeType.  An Integer type returns an int, a Date returns a string.</returns>
		internal static object GetDefaultValueForDataType(AttributeType dataType, bool currencyAsDecimal = false)
		{
			switch(dataType)
			{
				case AttributeType.Boolean:
					return false;
				case AttributeType.UnsignedInteger:
				case AttributeType.Integer:
				case AttributeType.RelatedField:
				case AttributeType.Sequence:
					return 0;
				case AttributeType.ShortText:
				case AttributeType.LongText:
				case AttributeType.Image:
				case AttributeType.Audio:
					return "";
				case AttributeType.Currency:
					if(currencyAsDecimal)
						return 0.0m;
					else
						return "0.00";
				case AttributeType.Float:
					return (float)0.0;
				case AttributeType.Decimal:
					return 0.0m;
				case AttributeType.Date:
				case AttributeType.DateTime:
					// Dates default to a string, not a DateTime; callers that need a DateTime must
					// parse it.
					return "1/1/0001";
			}
			// Any type not listed here gets an int 0.
			return 0;
		}

		object IWorkViewUtility.GetDefaultValueForDataType(AttributeType dataType, bool currencyAsDecimal)
			=> GetDefaultValueForDataType(dataType, currencyAsDecimal);

		public static bool AttributeUsesIndex(FenteLor.rmattribute attr)
		{
			return attr.indextype == (long)IndexType.TextDatabase || attr.indextype == (long)IndexType.IndexedDatabase || attr.datatype == (long)AttributeType.RelatedField;
		}

		public static string NormalizeBooleanLiteral(object value)
		{
			if(value == null)
			{
				return "0";
			}

			string strValue = Convert.ToString(value);

			if(String.IsNullOrEmpty(strValue))
			{
				return "0";
			}

			bool isTrue = false;

			string testValue = strValue.ToUpperInvariant();
			// Only "1" or "TRUE", in any case, normalize to "1"; every other value gives "0".
			if(testValue == "1" || testValue == "TRUE")
			{
				isTrue = true;
			}

			if(!isTrue)
			{
				return "0";
			}

			return "1";
		}

		public static string RemoveTimeStampFromDateString(string source)
		{
			if(!StringUtils.IsNullOrEmpty(source))
			{
				int idxSpace = 0;
				// The cut is made only when the space is after position 0, so a leading space
				// leaves the string unchanged.
				if((idxSpace = source.IndexOf(' ')) > 0)
				{
					source = source.Substring(0, idxSpace);
				}
			}

			return source;
		}

		/// <summary>
		/// Given a literal value of either a bool-convertible object or a string, return the corresponding
		/// boolean value.
		/// </summary>
		public static bool StandardizeBooleanLiteral(object value)
		{
			return StandardizeBooleanLiteral(Convert.ToString(value));
		}

		/// <summary>
		/// Determines if a string is a true boolean value - a string of 1 or TRUE.
		/// </summary>
		/// <param name="value">A string to evaluate.</param>
		/// <returns>True if the string is one of its "true" values. False otherwise.</returns>
		public static bool StandardizeBooleanLiteral(string value)
		{
			if(string.IsNullOrEmpty(value))
				return false;

			bool retVal = false;
			string testValue = value.ToUpperInvariant();
			if(testValue == "1" || testValue == "TRUE")
				retVal = true;

			return retVal;
		}

		/// <summary>
		///  Find the keyword type that is associated with the default keyword value type.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="document"></param>
		/// <param name="defaultKeyTypeNum"></param>
		/// <returns></returns>
		public static string ResolveStringValueFromDefaultKeywordType(ISession session, IDocument document, long defaultKeyTypeNum)
		{
			string findKeywordType = string.Empty; // return value

			DefaultKeywordTypes type = (DefaultKeywordTypes)defaultKeyTypeNum;

			switch(type)
			{
				case DefaultKeywordTypes.cskObjectName:
					findKeywordType = document.Name;
					break;
				case DefaultKeywordTypes.cskObjectTypeName:
					findKeywordType = document.DocumentType.Name;
					break;
				case DefaultKeywordTypes.cskObjectCreationDate:
					findKeywordType = document.DocumentDate.ToString();
					break;
				case DefaultKeywordTypes.cskObjectID:
					findKeywordType = document.ID.ToString();
					break;
				case DefaultKeywordTypes.cskUserModified:
					long ownerID = document.UserID;

					var user = session.User;
					// Returns the session user's name, not the document owner's; ownerID is not
					// used.
					findKeywordType = user == null ? string.Empty : user.Name;
					break;
				default:
					string errorMessage = "Unhandled or undefined default keyword type number (" + defaultKeyTypeNum.ToString() + ").";
					ErrorViewerWriter.Write(-1, errorMessage);
					break;
			}
			return findKeywordType;
		}

		#region ResolveStringValue

		/// <summary>Resolves the macros within a macro string.<para />
		/// Supported macro strings are:<para />
		/// property name = ~[&lt;property&gt;]<para />
		/// 
		/// </summary>
		/// <param name="value"></param>
		/// <returns>The resolved string.	If no macros in the macroString, will return the macroString itself.</returns>
		public string ResolveStringValue(IObject wvObject, string macroString, bool forceMasking = false)
			=> ResolveStringValue(_macroStringManagerFactory, wvObject, macroString, forceMasking);

		public static string ResolveStringValue(
			IMacroStringManagerFactory msmFactory,
			IObject wvObject,
			string macroString,
			bool forceMasking = false)
		{
			IMacroStringManager msm = msmFactory.CreateMacroStringManager(wvObject);
			msm.ForceMaskingToBeApplied = forceMasking;
			return msm.ResolveMacros(macroString);
		}
		#endregion ResolveStringValue


		#region Date Functions

		public static DateTime MoveToFirstDayOfMonth(DateTime dt)
		{
			// Keeps the time of day, unlike the other date helpers below.
			return dt.Subtract(new TimeSpan(dt.Day - 1, 0, 0, 0));
		}

		public static DateTime MoveToLastDayOfMonth(DateTime dt)
		{
			// remove time
			dt = dt.Subtract(new TimeSpan(0, dt.Hour, dt.Minute, dt.Second, dt.Millisecond));
			// cacluate number of days in month and add to day
			int daysInMonth = CultureInfo.CurrentCulture.Calendar.GetDaysInMonth(dt.Year, dt.Month);
			return dt.Add(new TimeSpan((daysInMonth - dt.Day), 0, 0, 0));
		}

		public static DateTime MoveToLastBusinessDay(DateTime dt)
		{
			// remove time
			dt = dt.Subtract(new TimeSpan(0, dt.Hour, dt.Minute, dt.Second, dt.Millisecond));
			// if Monday, remove backward to Friday
			if(dt.DayOfWeek == DayOfWeek.Monday)
				return dt.AddDays(-3);
			// if Sunday, remove backward to Friday
			else if(dt.DayOfWeek == DayOfWeek.Sunday)
				return dt.AddDays(-2);
			// otherwise, remove by one day
			else
				return dt.AddDays(-1);

		}

		public static DateTime MoveToLastWeekDay(DateTime dt)
		{
			// remove time
			dt = dt.Subtract(new TimeSpan(0, dt.Hour, dt.Minute, dt.Second, dt.Millisecond));
			// if Monday, remove backward to Friday
			if(dt.DayOfWeek == DayOfWeek.Monday)
				return dt.AddDays(-3);
			// if Sunday, remove backward to Friday
			else if(dt.DayOfWeek == DayOfWeek.Sunday)
				return dt.AddDays(-2);
			// otherwise, remove by one day
			else
				return dt.AddDays(-1);
		}

		#endregion	// end of Date Functions

		/// <summary>
		/// Returns whether or not the product license is present for the correct version of work view.
		/// </summary>
		/// <param name="dataSourceName"></param>
		/// <returns></returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public static bool IsWorkViewLicensed(string dataSourceName)
		{
			try
			{
				var manager = Meldanix.Core.License.LicenseManager.GetLicenseManager(dataSourceName);
				return manager.IsProductLicensePresent(Meldanix.ProductType.WorkView)
					|| manager.IsProductLicensePresent(Meldanix.ProductType.WorkViewReportViewer)
					|| manager.IsProductLicensePresent(Meldanix.ProductType.WVLicense)
					|| manager.IsProductLicensePresent(Meldanix.ProductType.WVGLicense)
					|| manager.IsProductLicensePresent(Meldanix.ProductType.WVDMACSEdition)
					|| manager.IsProductLicensePresent(Meldanix.ProductType.WVExperiencedCSEdition)
					|| manager.IsProductLicensePresent(Meldanix.ProductType.WVStandardCSEdition)
					|| manager.IsProductLicensePresent(Meldanix.ProductType.WorkViewStandardObjectsEdition)
					|| manager.IsProductLicensePresent(Meldanix.ProductType.WorkViewEV);
			}
			catch
			{
				return false;
			}
		}
		#region objecthelper passthroughs

		/// <summary>
		/// Returns a wvOperator based on string input.
		/// </summary>
		/// <param name="op">op string</param>
		/// <returns>correct wvoperator</returns>
		public static wvOperator StringOperatorToWvOperator(string op)
			=> WorkViewUtilities.StringOperatorToWvOperator(op);

		/// <summary>
		/// Returns a wvConnector based on string input.
		/// </summary>
		/// <param name="conn">conn string</param>
		/// <returns>correct wvconnector</returns>
		public static wvConnector StringConnectorToWvConnector(string conn)
			=> WorkViewUtilities.StringConnectorToWvConnector(conn);

		/// <summary>
		/// Returns a wvGrouping based on string input.
		/// </summary>
		/// <param name="grouping">grouping string</param>
		/// <returns>correct wvgrouping</returns>
		public static wvGrouping StringGroupingToWvGrouping(string grouping)
			=> WorkViewUtilities.StringGroupingToWvGrouping(grouping);

		#endregion	// end of objecthelper passthroughs

		internal static string NamedDottedAddressToNumericDottedAddress(IProviderAccess providerAccess, string datasourceName, IClass wvClass, string dottedAddress)
		{
			string remainingAddress = dottedAddress;
			string convertedAddress = string.Empty;
			// Converts a name chain to an id chain, following each relation to its related class.
			// Example: "Account.Name" becomes "12078.12087" when Account is attribute 12078 and
			// relates to a class whose Name is 12087.
			int dotIndex = dottedAddress.IndexOf('.');

			// if there are 2 or more attribute id/names, we need to get the ID's of the others
			if (dotIndex > 0)
			{
				// process the first attribute in the string
				while(dotIndex > 0)
				{
					string attrName = remainingAddress.Substring(0, dotIndex);
					var attr = findAttribute(providerAccess, datasourceName, wvClass, attrName);
					string converted = Convert.ToString(attr.ID);
					convertedAddress = (convertedAddress.Length > 0) ? convertedAddress + "." + converted : converted;

					// if the attr type is a relation, resolve the related class
					if (attr.RelatedClassID > 0)
						wvClass = providerAccess.ClassProvider.FromID(datasourceName, attr.RelatedClassID);

					remainingAddress = remainingAddress.Remove(0, dotIndex + 1);	// remove the just operated on address
					dotIndex = remainingAddress.IndexOf('.');
				}

				// process the final attribute
				dotIndex = dottedAddress.LastIndexOf('.');

				string attrNameLast = dottedAddress.Substring(dotIndex + 1);
				IAttribute attrLast = findAttribute(providerAccess, datasourceName, wvClass, attrNameLast);
				convertedAddress = convertedAddress + "." + attrLast.ID.ToString();
			}
			// otherwise, it's a single attribute
			else
			{
				// get the single attribute's ID
				convertedAddress = Convert.ToString(findAttribute(providerAccess, datasourceName, wvClass, (string)dottedAddress).ID);
			}

			return convertedAddress;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings")]
		private static IAttribute findAttribute(IProviderAccess providerAccess, string datasourceName, IClass wvClass, string attrName)
		{
			// Lookup order is the class's own attributes, then stock attributes, then classes that
			// extend this class. The first match wins, and a name not found anywhere throws.
			IAttribute retVal = wvClass.Attributes.Find(attrName);
			if(retVal == null)
			{
				retVal = providerAccess.AttributeProvider.GetStockAttributes().Find(attrName);
			}
			if(retVal == null)
			{
				// check extended classes
				foreach(IClass extendedClass in wvClass.IsExtendedBy)
				{
					retVal = extendedClass.Attributes.Find(attrName);
					if(retVal != null)
						break;
				}

				if(retVal == null)
				{
					throw new Exception("Could not find Attribute with the specified name: " + attrName);
				}

			}
			return retVal;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings")]
		internal static IAttribute GetLastAttributeFromDottedAddress(IProviderAccess providerAccess, string datasourceName, IClass wvClass, string dottedAddress)
		{
			// if the first char is not a number, it's not an attribute id list
			// so get the attribute list for the address
			if(!Char.IsDigit(dottedAddress[0]))
				dottedAddress = ConvertToNumericDottedAddress(providerAccess, datasourceName, wvClass, dottedAddress);

			string remainingAddress = dottedAddress;
			int dotIndex = dottedAddress.IndexOf('.');
			long attrID = 0;

			if(dotIndex > 0)
			{
				while(dotIndex > 0)
				{
					long curAttrID = Convert.ToInt64(remainingAddress.Substring(0, dotIndex));
					var attr = findAttribute(providerAccess, datasourceName, wvClass, curAttrID);

					// if the attr type is a relation, resolve the related class
					if(attr.RelatedClassID > 0)
						wvClass = providerAccess.ClassProvider.FromID(datasourceName, attr.RelatedClassID);

					remainingAddress = remainingAddress.Remove(0, dotIndex + 1);	// remove the just operated on address
					dotIndex = remainingAddress.IndexOf('.');
				}

				// process the final attribute
				dotIndex = dottedAddress.LastIndexOf('.');
				attrID = Convert.ToInt64(dottedAddress.Substring(dotIndex + 1));
			}
			else
			{
				// get the single attribute's ID
				attrID = Convert.ToInt64(dottedAddress.Substring(dotIndex + 1));
			}

			return findAttribute(providerAccess, datasourceName, wvClass, attrID);
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings")]
		internal static IAttribute GetLastAttributeFromDottedAddress(IProviderAccess providerAccess, string datasourceName, string dottedAddress)
		{
			IAttribute retVal = null;
			int dotIndex = dottedAddress.LastIndexOf('.');
			long attrID;

			// if the address has relations.
			if(dotIndex > 0)
			{
				// process the final attribute
				attrID = Convert.ToInt64(dottedAddress.Substring(dotIndex + 1));
			}
			// otherwise, it's a single attribute
			else
			{
				// get the single attribute's ID
				attrID = Convert.ToInt64(dottedAddress);
			}

			// Stock attribute IDs are never class-specific integers below 100 (but are in some cases, 
			// associated with non-stock attribute IDs.)
			// First test for stock attribute, else test for other attribute types
			if(attrID <= 100)
				retVal = providerAccess.AttributeProvider.GetStockAttributes().Find(attrID);
			else
				retVal = providerAccess.AttributeProvider.GetAttributes(datasourceName).Find(attrID);

			return retVal;
		}


		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings")]
		internal static AttributeType GetAttributeTypeForDottedAddress(IProviderAccess providerAccess, string datasourceName, IClass wvClass, string dottedAddress)
		{
			AttributeType retVal = AttributeType.Unknown;
			string remainingAddress = dottedAddress;
			string resolvedAddress = string.Empty;
			int dotIndex = dottedAddress.IndexOf('.');

			// if there are 2 or more attribute id/names, we need to get the ID's of the others
			if(dotIndex > 0)
			{
				// process the first attribute in the string
				while(dotIndex > 0)
				{
					string attrName = remainingAddress.Substring(0, dotIndex);
					var attr = findAttribute(providerAccess, datasourceName, wvClass, attrName);
					string converted = Convert.ToString(attr.ID);
					resolvedAddress = (resolvedAddress.Length > 0) ? resolvedAddress + "." + converted : converted;

					// if the attr type is a relation, resolve the related class
					if(attr.RelatedClassID > 0)
						wvClass = providerAccess.ClassProvider.FromID(datasourceName, attr.RelatedClassID);

					remainingAddress = remainingAddress.Remove(0, dotIndex + 1);	// remove the just operated on address
					dotIndex = remainingAddress.IndexOf('.');
				}

				// process the final attribute
				dotIndex = dottedAddress.LastIndexOf('.');
				string attrName2 = dottedAddress.Substring(dotIndex + 1);
				retVal = findAttribute(providerAccess, datasourceName, wvClass, attrName2).Type;
			}
			// otherwise, it's a single attribute
			else
			{
				// get the single attribute's ID
				retVal = findAttribute(providerAccess, datasourceName, wvClass, dottedAddress).Type;
			}

			return retVal;
		}

		public AttributeType GetLastAttributeTypeForDottedAddress(string datasourceName, IClass wvClass, string dottedAddress)
		{
			return GetAttributeTypeForDottedAddress(_providerAccess, datasourceName, wvClass, dottedAddress);
		}

		internal static string NumericDottedAddressToNamedDottedAddress(IProviderAccess providerAccess, string datasourceName, IClass wvClass, string dottedAddress)
		{
			string namedAddress = string.Empty;

			if(dottedAddress.IndexOf('.') > 0)
			{
				string[] pieces = dottedAddress.Split(new char[] { '.' });

				foreach(string piece in pieces)
				{
					IAttribute attr = findAttribute(providerAccess, datasourceName, wvClass, (long)Convert.ToInt64(piece));
					string pieceName = attr.Name;
					namedAddress = namedAddress.Length > 0 ? namedAddress + "." + pieceName : pieceName;

					// if the piece is a relation, advance the wvClass to that relation.
					long pieceRelatedClass = attr.RelatedClassID;
					if(pieceRelatedClass > 0)
						wvClass = providerAccess.ClassProvider.FromID(datasourceName, pieceRelatedClass);
				}
			}
			else
			{
				// stock attrs don't need a wvClass to find
				long attrID = Convert.ToInt64(dottedAddress);
				if(attrID <= 100)
				{
					IAttribute attr = providerAccess.AttributeProvider.FromID(datasourceName, attrID);
					// The cast assumes the id belongs to a stock attribute; otherwise Name is read
					// from null.
					namedAddress = ((IAttribute)(attr as IStockAttribute)).Name;
				}
				else
				{
					namedAddress = findAttribute(providerAccess, datasourceName, wvClass, attrID).Name;
				}
			}

			return namedAddress;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings")]
		private static IAttribute findAttribute(IProviderAccess providerAccess, string datasourceName, IClass wvClass, long attrId)
		{
			IAttribute retVal = null;
			// The same 100 threshold marks stock ids. A stock id not found falls through to
			// wvClass, which must then be non-null.
			if(attrId <= 100)
			{
				retVal = providerAccess.AttributeProvider.GetStockAttributes().Find(attrId);
			}
			else if(wvClass == null)
			{
				retVal = providerAccess.AttributeProvider.FromID(datasourceName, attrId);
			}

			if(retVal == null)
			{
				retVal = wvClass.Attributes.Find(attrId);
				if(retVal == null)
				{
					retVal = providerAccess.AttributeProvider.GetStockAttributes().Find(attrId);
				}
			}

			if(retVal == null)
			{
				// check extended classes
				foreach(IClass extendedClass in wvClass.IsExtendedBy)
				{
					retVal = extendedClass.Attributes.Find(attrId);
					if(retVal != null)
						break;
				}

				if(retVal == null)
				{
					if(wvClass != null)
						throw new Exception($"Could not find Attribute with the specified id: {attrId}, (Class: {wvClass.ID}/{wvClass.Name})");
					throw new Exception($"Could not find Attribute with the specified id: {attrId} (No class specified).");
				}

			}

			return retVal;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings")]
		private static IAttribute findAttribute(IProviderAccess providerAccess, string datasourceName, long attrId)
		{
			IAttribute retVal = providerAccess.AttributeProvider.FromID(datasourceName, attrId);

			if(retVal == null)
			{
				retVal = providerAccess.AttributeProvider.GetStockAttributes().Find(attrId);
			}

			if(retVal == null)
			{
				throw new Exception("Could not find Attribute with the specified id: " + attrId.ToString());
			}

			return retVal;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings")]
		internal static string ConvertToNumericDottedAddress(IProviderAccess providerAccess, string datasourceName, IClass wvClass, string dottedAddress)
		{
			if(IsNamedDotAddress(dottedAddress))
			{
				Guard.VerifyArgumentNotNull(wvClass, "Class");
				return NamedDottedAddressToNumericDottedAddress(providerAccess, datasourceName, wvClass, dottedAddress);
			}

			return dottedAddress;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings")]
		internal static string ConvertToNamedDottedAddress(IProviderAccess providerAccess, string datasourceName, string dottedAddress)
		{
			if(!IsNamedDotAddress(dottedAddress))
			{
				string namedAddress = string.Empty;

				if(dottedAddress.IndexOf('.') > 0)
				{
					string[] pieces = dottedAddress.Split(new char[] { '.' });

					foreach(string piece in pieces)
					{
						string pieceName = findAttribute(providerAccess, datasourceName, Convert.ToInt64(piece)).Name;
						namedAddress = namedAddress.Length > 0 ? namedAddress + "." + pieceName : pieceName;
					}
				}
				else
				{
					namedAddress = findAttribute(providerAccess, datasourceName, Convert.ToInt64(dottedAddress)).Name;
				}
				return namedAddress;
			}

			return dottedAddress;
		}

		/**
		 * if the address has a letter in it, the address is a named .dot address.
		 */
		public static bool IsNamedDotAddress(string dottedAddress)
		{
			// An address counts as named if any segment fails to parse as Int64, so an empty
			// segment such as "12.." also counts as named.
			bool retVal = false;
			string[] pieces = dottedAddress.Split(new char[] { '.' });

			foreach(string str in pieces)
			{
				long parsedSegment = 0;
				if(Int64.TryParse(str, out parsedSegment) == false)
				{
					retVal = true;
					break;
				}
			}

			return retVal;
		}

		/// <summary>
		/// Takes a list of type T and returns the a string built out of the specified max batch length consisting of the strings of T
		/// separated by the specified separator char.	Can also remove the above items from the ending of the list.	For example: if the list were
		/// {"one", "two", "three"} and the batch and separator were set as {2, ,} the return would be "one two" and the list would now be {"three"}
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="list">List to extract from</param>
		/// <param name="seperator">Separator char to put in between the output strings</param>
		/// <param name="maxBatch">Max number of items to grab</param>
		/// <param name="removeBatchFromList">Determine whether or not to perform the delete on the source list</param>
		/// <returns></returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "1")]
		public static string ListToString<T>(List<T> list, char seperator, long maxBatch, bool removeBatchFromList) where T : new()
		{
			string retVal = "";
			// Example: with {"one","two","three"} and maxBatch 2, the result is "one,two", and
			// when removing, the list becomes {"three"}. The int casts assume maxBatch fits in an
			// int.
			if(list.Count <= maxBatch)
			{
				retVal = ListToString<T>(list, seperator);
				if(removeBatchFromList)
				{
					list.Clear();
				}
			}
			else
			{
				List<T> tempList = new List<T>();
				tempList.AddRange(list);
				tempList.RemoveRange((int)maxBatch, tempList.Count - (int)maxBatch);
				if(removeBatchFromList)
				{
					list.RemoveRange(0, (int)maxBatch);
				}
				retVal = ListToString<T>(tempList, seperator);
			}
			return retVal;
		}

		/// <summary>
		/// Takes a list of type T and returns the a string built out of the strings of T
		/// separated by the specified separator char.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="list">List to extract from</param>
		/// <param name="separator">Separator char to put in between the output strings</param>
		/// <returns></returns>
		public static string ListToString<T>(IEnumerable<T> list, char separator) where T : new()
		{
			string retVal = string.Empty;
			foreach(T type in list)
			{
				retVal = retVal + type.ToString() + separator.ToString();
			}

			// TrimEnd removes every trailing separator, including one that is part of the last
			// item's own text.
			return retVal.TrimEnd(new char[] { separator });
		}


		public static Operator wvOperatorToMeldanixDataOperator(wvOperator wvOperator)
		{
			Operator retVal = Operator.Invalid;
			switch(wvOperator)
			{
				case wvOperator.Equals:
					retVal = Operator.Equals;
					break;
				case wvOperator.LessThan:
					retVal = Operator.LessThan;
					break;
				case wvOperator.GreaterThan:
					retVal = Operator.GreaterThan;
					break;
				case wvOperator.LessThanEqual:
					retVal = Operator.LessThanOrEqual;
					break;
				case wvOperator.GreaterThanEqual:
					retVal = Operator.GreaterThanOrEqual;
					break;
				case wvOperator.NotEqual:
					retVal = Operator.NotEquals;
					break;
				case wvOperator.SoundsLike:
					throw new NotImplementedException("The SOUNDEX operator has not been implemented in Meldanix.Data yet.");
				case wvOperator.Contains:
					retVal = Operator.Like;
					break;
				case wvOperator.DoesNotContain:
					retVal = Operator.NotLike;
					break;
				case wvOperator.In:
					retVal = Operator.In;
					break;
				case wvOperator.NotIn:
					retVal = Operator.NotIn;
					break;
			}
			return retVal;
		}

		public static Connector wvConnectorToMeldanixDataConnector(wvConnector wvConnector)
		{
			Connector retVal = Connector.Invalid;
			switch(wvConnector)
			{
				case wvConnector.AndConnector:
					retVal = Connector.And;
					break;
				case wvConnector.OrConnector:
					retVal = Connector.Or;
					break;
			}
			return retVal;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings")]
		public static IDottedAddress ConvertAliasToDottedAddress(IProviderAccess providerAccess, ISession session, IClass wvClass, string alias)
		{
			string dottedAddress = string.Empty;

			// 1. if the name does not contain an _, it's not marked as an alias
			if(!alias.Contains("_"))
			{
				throw new Exception(" Invalid alias name.");
			}

			// 2. remove all _'s, replace them with .
			dottedAddress = alias.Replace('_', '.').Remove(0, 1);

			// 3. create a new dotted address for it using the api call
			return providerAccess.DottedAddressProvider.CreateDottedAddress(session, wvClass, dottedAddress);
		}

		public static string CheckAndEscapeDBStringValueForQuotes(string value)
		{
			if(value.IndexOf('\'') != -1)
			{
				return value.Replace(@"'", @"''");
			}

			return value;
		}

		public static bool TryGetLastAttributeIDFromColumnName(string columnName, out long attrID)
		{
			int lastUnderscoreIndex = columnName.LastIndexOf('_');
			// A missing or unparsable number leaves attrID at 0, so this returns false. An id of 0
			// cannot be told apart from a failure.
			long.TryParse(lastUnderscoreIndex == -1 ? columnName : columnName.Substring(lastUnderscoreIndex + 1), out attrID);
			return attrID != 0;
		}

		public static string ToIDListString(IEnumerable<long> idlist, char separator = ',')
		{
			if(idlist == null)
				return "";

			// The capacity guesses about six characters per id and enumerates the sequence twice.
			StringBuilder sb = new StringBuilder((idlist.Count()) * 6);
			foreach(long l in idlist)
			{
				sb.Append(l.ToString());
				sb.Append(separator);
			}

			if(sb.Length > 0)
				--sb.Length;

			return sb.ToString();
		}

		public List<long> StringToIDList(string source, char separator = ',')
			=> StringToIDs(source, true, separator).ToList();

		public IEnumerable<long> StringToIDs(string source, bool includeFailedParses, char separator = ',')
		{
			if(StringUtils.IsNotNullOrEmpty(source))
			{
				string[] allStrings = source.Split(new char[] { separator });
				foreach(string str in allStrings)
				{
					long convertedID = 0;
					long.TryParse(str, out convertedID);
					yield return convertedID;
				}
			}
		}

		public static long IndexOfAttributeID(string numericDataAddress, long attributeID)
		{
			long retVal = 0;
			long val = 0;
			foreach(char c in numericDataAddress)
			{
				if(c == '.')
				{
					if(val == attributeID)
						return retVal;
					val = 0;
					retVal++;
				}
				else
				{
					// Assumes the address contains only digits and dots. The return value is the
					// zero-based position of the id in the chain; for example, 12087 in
					// "12078.12087" gives 1.
					val = val * 10 + (c - '0');
				}
			}
			if(val == attributeID)
				return retVal;

			return -1;
		}

		public static string StripCurrencyFormatting(string source)
		{
			if(StringUtils.IsNullOrEmpty(source))
				return "";

			//PERF: no other part of this method in the routine is going to make the string buffer larger than the original source length, so construct it that way.
			int length = source.Length;
			var sb = new StringBuilder(length);

			foreach(char c in source)
			{
				// The first pass keeps only digits and separators, and turns '(' and '-' into '-'
				// so accounting-style negatives survive. A value like "(5)" becomes "-5".
				if(Char.IsDigit(c) || c == '.' || c == ',')
					sb.Append(c);
				else if(c == '(' || c == '-')
					sb.Append('-');
			}

			source = sb.ToString();
			sb.Length = 0;    //reset the StringBuilder we're reusing...

			if(source.Length == 0)
				return "";

			//Determine the decimal point character (,/.)...
			int lastCharIndex = source.Length - 1;
			// Char 8 is a non-printable sentinel that never survives the first pass, so when no
			// separator is found in the last three positions, every '.' and ',' is dropped in the
			// second pass.
			char decPoint = (char)8;    //populating the character with a non-printable character in the first place then determines if one is not found in the string
			char csc = source[lastCharIndex];
			// The decimal separator is whichever of '.' or ',' appears in the last, second-to-last
			// or third-to-last position. Example: "1.234,5" keeps ',' and becomes "1234,5", while
			// "1,234.56" keeps '.' and becomes "1234.56".
			if(csc == '.' || csc == ',')        //check last char
				decPoint = csc;
			else if(lastCharIndex >= 2)        //check for decimal, dime or nickel
			{
				csc = source[lastCharIndex - 1];
				if(csc == '.' || csc == ',')
					decPoint = csc;
				else if(lastCharIndex >= 3)
				{
					csc = source[lastCharIndex - 2];
					if(csc == '.' || csc == ',')
						decPoint = csc;
				}
			}

			//Remove all non-numeric characters except decPoint and '-'...
			foreach(char c in source)
			{
				if(Char.IsDigit(c) || c == decPoint || c == '-')
					sb.Append(c);
			}
			return sb.ToString();
		}	// end of StripCurrencyFormatting()

		/// <summary>
		/// Converts keyword values to the normalized form that WorkView requires that it be in.
		/// </summary>
		/// <param name="keyword"></param>
		/// <returns></returns>
		internal static string NormalizeKeywordValue(IKeyword keyword)
		{
			if(keyword.IsBlank)
				return "";

			//PERF: In this case, we expect the localized version to match the raw value so we skip stripping out all of the currency formatting on the string...
			string value = keyword.GetLocalizedString();

			//Verify whether the value is a currency format or a double type...
			decimal resultDecimal = 0.0M;
			if(keyword.CurrencyFormatID != 0L || keyword.DataType == KeywordDataType.Currency || keyword.DataType == KeywordDataType.Decimal)
			{
				bool doubleTypeOrCurrency = decimal.TryParse(value, out resultDecimal);

				//If the keyword is a double, currency, or actually has a type that DirectKeywordQuery uses, cleanse and return it...
				if(!doubleTypeOrCurrency)
				{
					value = keyword.RawValue!.ToString()!;

					//PERF: we only want to pay the currency format cost if we need to...
					if(StringUtils.IsNotNullOrEmpty(value) && !decimal.TryParse(value, out resultDecimal))
					{
						value = StripCurrencyFormatting(value);
					}
					else
					{
						value = resultDecimal.ToString();
					}
				}
				else
				{
					value = resultDecimal.ToString();
				}
			}
			return value;
		}

		/// <summary>
		/// Utility function to get the contents of the specified property, or an empty string an error occurs.
		/// </summary>
		/// <param name="properties"></param>
		/// <param name="propertyName"></param>
		/// <returns></returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public static string GetPropertyAsString(Meldanix.Workflow.PropertyBags.IPropertyBag? properties, string propertyName)
		{
			object? value = null;
			if(properties != null)
				properties.TryGetValue(propertyName, out value);

			return value == null ? "" : value.ToString()!;
		}

		/// <summary>
		/// Mimics StringCompare, but in the case of a '*' wildcard will return a match, regardless of location.
		/// </summary>
		/// <param name="wild"></param>
		/// <param name="tame"></param>
		/// <returns></returns>
		public static long StringCompareToWildcard(string wild, string tame)
		{
			string? wildCardPattern = GetWildCardRegExPattern(wild);
			if(wildCardPattern == null)
				return String.Compare(tame, wild, true);

			if(Regex.IsMatch(tame, wildCardPattern, RegexOptions.IgnoreCase))
				return 0;
			else
				return -1;
		}

		internal static string? GetWildCardRegExPattern(string wildCardString)
		{
			//******NOTE: THIS DOES NOT SUPPORT REGULAR EXPRESSIONS******
			if(!wildCardString.Contains('*') && !wildCardString.Contains('?'))
				return null;

			//Chop the given string up into characters, and check each one for possibly needing an
			//escape character preceding it.
			var rexBuilder = new StringBuilder(200);
			rexBuilder.Append('^');
			foreach(char currChar in wildCardString)
			{
				if(Char.IsLetterOrDigit(currChar))
					rexBuilder.Append(currChar);
				else if(currChar == '?')
					rexBuilder.Append('.');
				else if(currChar == '*')
					rexBuilder.Append(".*");
				else if(currChar == '_')
					rexBuilder.Append(currChar);
				else
				{
					rexBuilder.Append('\\');
					rexBuilder.Append(currChar);
				}
			}

			//Add the ending anchor.
			rexBuilder.Append('$');

			//Return what the client needs to build a regular expression.
			return rexBuilder.ToString();
		}

		/// <summary>
		/// Take a string that contains the specified literal and convert it to the proper Meldanix.Data.Operator.
		/// </summary>
		/// <param name="literal">A string value of the operator to be converted.</param>
		/// <returns>Meldanix.Data.Operator corresponding to the passed in string, Meldanix.Data.Operator.NoOp if not found.</returns>
		public static Operator LiteralToMeldanixDataOperator(string literal)
		{
			var retVal = Operator.NoOp;
			for(int i = 0; i < MeldanixDataLiterals.Length; i++)
			{
				if(MeldanixDataLiterals[i] == literal)
				{
					// The operator is taken from the literal's position in MeldanixDataLiterals, so
					// that array must stay in the same order as the Operator enum. Reordering or
					// inserting an entry silently changes which operator each literal maps to.
					retVal = (Operator)i;
					break;
				}
			}
			return retVal;
		}

		public static string NormalizeLineEndingsForMultilineValues(string valueToNormalize)
		{
			if(StringUtils.IsNotNullOrEmpty(valueToNormalize))
			{
				if(valueToNormalize.Contains("\r\n") || valueToNormalize.Contains('\r'))
				{
					// The value is first collapsed to "\n", so existing "\r\n" pairs are not
					// doubled, then expanded to "\r\n".
					valueToNormalize = valueToNormalize.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\r\n");
				}
			}

			return valueToNormalize;
		}

		public static bool IsSameClassAssociation(string dataSourceName, string strSourceDottedAddress, string strLinkedDottedAddress, long filterId)
		{
			if(StringUtils.IsNotNullOrEmpty(strSourceDottedAddress) && StringUtils.IsNotNullOrEmpty(strLinkedDottedAddress))
			{
				IFilter filter = ServiceProvider.GetRequiredService<IFilterProvider>().FromID(dataSourceName, filterId);
				IClass filterClass = filter.Class;

				IDottedAddress sourceDotAddress = ServiceProvider.GetRequiredService<IDottedAddressProvider>()
					.CreateDottedAddress(dataSourceName, filterClass, strSourceDottedAddress);

				IDottedAddress linkedDotAddress = ServiceProvider.GetRequiredService<IDottedAddressProvider>()
					.CreateDottedAddress(dataSourceName, filterClass, strLinkedDottedAddress);

				if(sourceDotAddress.IsValid && linkedDotAddress.IsValid)
				{
					// See if the filter is also an association
					// ***Do this by comparing the source and linked dotted addresses' first attribute classes' baseclasses for equality of the baseclasses
					IClassProvider classProvider = ServiceProvider.GetRequiredService<IClassProvider>();
					IClass sourceClass = classProvider
						.FromID(dataSourceName, sourceDotAddress.GetFirstAttribute().RelatedClassID);
					IClass linkedClass = classProvider
						.FromID(dataSourceName, linkedDotAddress.GetFirstAttribute().RelatedClassID);

					// Both ends are considered the same association when their first attributes
					// relate to classes that share a base class.
					if(sourceClass != null && linkedClass != null && sourceClass.BaseClass == linkedClass.BaseClass)
					{
						return true;
					}
				}
			}

			return false;
		}


		public static string SQLColumnAliasFromFilterViewAttribute(string dataSourceName, SQLString sqlString, IFilterViewAttribute fva)
		{
			string[] dotAddressChain = fva.DataAddress.Split('.');
			AttributeType FVAType = fva.AttributeType;
			IAttribute fvaAttribute = fva.GetAttribute();

			SQLString.SelectColumnList columns = sqlString.SelectColumns;
			Dictionary<string, string> tableAliases = sqlString.TargetTableAliasFromQualifiedAttributeSources;
			string currentAlias = String.Empty;

			string currentSourceTableAlias = sqlString.MainTableAlias;
			if(dotAddressChain.Length > 1)
			{
				// Follows the join aliases for each relation segment. The final segment is the
				// column itself and is handled below.
				for(int i = 0; i < dotAddressChain.Length - 1; ++i)
				{
					string currentAttribute = dotAddressChain[i];

					IAttribute sourceRelationshipAttribute = ServiceProvider.GetRequiredService<IAttributeProvider>()
						.FromID(dataSourceName, Convert.ToInt64(currentAttribute));

					string currentSourceQualifiedAttribute = currentSourceTableAlias + "." + sourceRelationshipAttribute.ColumnName;
					if(tableAliases.TryGetValue(currentSourceQualifiedAttribute, out currentAlias))
						currentSourceTableAlias = currentAlias;
				}
			}

			SQLString.SelectColumn sourceColumn = null;
			string fvaColumnName = fvaAttribute.ColumnName;
			if(fvaAttribute.IsStockAttribute)
			{
				if(((IStockAttribute)fvaAttribute).FromObjectTable
					|| fvaAttribute.ID == 99
					|| fvaAttribute.ID == 98)
				{
					// autoobjectlists palced the object id in the actual table of the parent/related class before selecting indirect values from that table
					// filters however place objectid in the class table and select from that one. Hence, when the Attribute is for
					// Objcts in autoobjectlists, there was an issue finding the object id
					string testIndirectRelationKey = currentSourceTableAlias + ".objectid";
					if(tableAliases.TryGetValue(testIndirectRelationKey, out currentAlias))
						currentSourceTableAlias = currentAlias;
					if(fvaAttribute.ID == 99
					|| fvaAttribute.ID == 98)
					{
						testIndirectRelationKey = currentSourceTableAlias + ".classid";
						if(tableAliases.TryGetValue(testIndirectRelationKey, out currentAlias))
							currentSourceTableAlias = currentAlias;
					}
				}
			}

			string testKeyName = currentSourceTableAlias + "." + fvaColumnName;
			if(FVAType == AttributeType.Image || FVAType == AttributeType.LongText
				|| FVAType == AttributeType.Audio)
			{
				if(tableAliases.TryGetValue(testKeyName, out currentAlias))
					sourceColumn = columns.FindContains(currentAlias, "memo");
			}
			else if(FVAType == AttributeType.ShortText && fvaAttribute.DataLen > 256)
			{
				if(tableAliases.TryGetValue(testKeyName, out currentAlias))
					sourceColumn = columns.FindContains(currentAlias, "rmtext");
			}
			else
			{
				sourceColumn = columns.Find(currentSourceTableAlias, fvaColumnName);
			}

			if(sourceColumn == null)
			{
				// can happen for the date filter, for example, where the we return the DATEDIFF column but do _not_ return the actual
				// DATE column itself. In this case, we can't return an alias because the reporting engine will complain about a missing
				// column anyway. Return the well-known value 'none' so the caller knows.
				return "none";
			}

			// get the right column name
			string colAlias = sourceColumn.Alias;
			if(StringUtils.IsNullOrEmpty(colAlias))
				colAlias = sourceColumn.ColumnName;

			// fix up the column alias to remove any periods, since those can't be written to the reporting database
			// colAlias could have something like : "Account.objectid"
			if(!columns.HasAtLeast(2, col => col.ColumnName.Contains(fvaColumnName)))
			{
				int startIndex = colAlias.IndexOf('.');
				if(startIndex != -1)
					colAlias = colAlias.Substring(startIndex + 1);
			}

			// since found alias could be <attrname> or <tablealias>.<attrname>, convert periods
			colAlias = colAlias.Replace('.', '_');
			return colAlias;
		}

		public static (string SourceDottedAddress, string LinkedDottedAddress)
			GetAssociationSourceAndLinkedInformationFromFilter(string dataSourceName, IFilter filter, long openObjectsClassId, bool isSameClassAssociation)
		{
			string leftHandSide = string.Empty;
			string rightHandSide = string.Empty;
			long sourceClassId = filter.Class.GetAssociatedClassId(openObjectsClassId);

			IClassProvider cProvider = ServiceProvider.GetRequiredService<IClassProvider>();
			IClass sourceClass = cProvider.FromID(dataSourceName, sourceClassId);
			IClass openObjectsClass = cProvider.FromID(dataSourceName, openObjectsClassId);
			foreach(IAttribute attribute in filter.Class.Attributes)
			{
				// For a same-class association, only the first attribute that points to the open
				// class becomes the left side. Later matches can fill the right side instead.
				if((isSameClassAssociation && string.IsNullOrEmpty(leftHandSide)) || !isSameClassAssociation)
				{
					// if the attribute points to the OpenObjects class, then it is the one we want to link
					if(openObjectsClass.ComponentClasses.Any(c => c.ID == attribute.RelatedClassID))
					{
						leftHandSide = attribute.ID.ToString();
						continue;
					}
				}

				// if the attribute points to or is the source class, then this is the one we want to populate
				if(sourceClass.ComponentClasses.Any(c => c.ID == attribute.RelatedClassID))
				{
					rightHandSide = attribute.ID.ToString();
				}
			}

			return (leftHandSide, rightHandSide);
		}


		public static (long DisplayID, long CreateID) GetAssociationDisplayAndCreateIDsFromFilter(ISession session, IFilter filter, long openObjectsClassId, bool isAssociation,
			bool isSameClassAssociation, bool isAddToList, long addListFilterId)
		{
			long displayClassID = 0;
			long createClassID = 0;
			if(isAssociation)
			{
				long sourceClassId = filter.Class.GetAssociatedClassId(openObjectsClassId);

				// when we 'open as' from an association, we want to use the open as class as the create class,
				// but use the displayClassID in the add path (thus allowing us to add existing objects that are within the same base class
				// as the displayclassid
				if(filter.OpenAsClass != 0)
				{
					displayClassID = filter.OpenAsClass;
					createClassID = filter.OpenAsClass;
				}
				else
				{
					displayClassID = sourceClassId;
					createClassID = displayClassID;
				}
			}

			// openobjects -> existing objects -> addlist current folder -> existing object list
			// OR related object sets
			else if(isAddToList || isSameClassAssociation)
			{
				displayClassID = filter.OpenAsClass != 0 ? filter.OpenAsClass : filter.ClassID;

				// if we have an original filter id, that determines what gets created
				if(addListFilterId > 0)
				{
					createClassID = ServiceProvider.GetRequiredService<IFilterProvider>()
						.FromID(session, addListFilterId).ClassID;
				}
				// otherwise create what the returned class is
				else
				{
					createClassID = filter.ClassID;
				}
			}
			return (displayClassID, createClassID);
		}

		public static string GetFileExtensionFromFileName(string FileName)
		{
			FileInfo fInfo = new FileInfo(FileName);
			// Returns the extension without the dot, or empty when there is none.
			if(fInfo.Extension.Length > 1)
				//stripping the dot character before returning.
				return fInfo.Extension.Substring(1);
			return string.Empty;
		}




		public long ResolveDefaultRelation(ISession session, Meldanix.WorkView.Data.IObjectDataAccess ObjectDataAccess, IAttribute attribute, string relatedValue, int bracketIdx)
		{
			// strip out the ']' char
			relatedValue = relatedValue.Replace("]", "");
			string relationalClassName = relatedValue.Remove(bracketIdx);
			string searchAttrString = relatedValue.Remove(0, bracketIdx + 1);
			if(string.Equals(searchAttrString, "objectname", StringComparison.OrdinalIgnoreCase) || string.Equals(searchAttrString, "rmobjectname", StringComparison.OrdinalIgnoreCase))
				searchAttrString = _providerAccess.AttributeProvider.FromID(session.DataSourceName, 2).ID.ToString();

			return ObjectDataAccess.GetObjectIdForDefaultRelationship(session, attribute.RelatedClassID, searchAttrString, relationalClassName);
		}

		/// <summary>Resolves the macros within a macro string.<para />
		/// Supported macro strings are:<para />
		/// property name = ~[&lt;property&gt;]<para />
		/// </summary>
		/// <param name="value"></param>
		/// <returns>The resolved string.	If no macros in the macroString, will return the macroString itself.</returns>
		public string ResolveStringValue(ISession session, string value, bool forceMasking = false)
		{
			IMacroStringManager msm = _macroStringManagerFactory.CreateMacroStringManager(session);
			msm.ForceMaskingToBeApplied = forceMasking;
			return msm.ResolveMacros(value);
		}

		public AccessRight GetUsersObjectRights(ISession session, IClass wvClass, IObject wvObject)
		{
			if(GetShouldCheckForLogging())
				GetLoggingHelper(session, Fake.SessionLoggingType.Security).WriteToLog(1, () => $"Getting users object rights for: {wvClass.Name} (#{wvClass.ID})/{wvObject.ID} (From {GetCallerInfo()})");
			return GetUsersObjectRights(session, wvClass, wvObject, null);
		}

		/// <summary>
		/// Gets the user's object rights for this class
		/// </summary>
		/// <returns></returns>
		public AccessRight GetUsersObjectRights(ISession session, IClass wvClass, IObject wvObject, IObject parentObject)
		{
			return GetUsersObjectRights(session, wvClass, wvObject, parentObject, false);
		}

		public AccessRight GetUsersObjectRights(ISession session, IClass wvClass, IObject wvObject, IObject parentObject, bool fromAppCloning)
		{
			AccessRight objectRight = AccessRight.None;

			// Precedence: && binds tighter than ||, so service accounts get these rights even when
			// wvObject is null.
			if(wvObject != null && wvObject.OriginatesFromWorkflow || session.User.IsServiceAccount)
			{
				objectRight = AccessRight.All & ~(AccessRight.ObjectEdit);
			}
			else if(fromAppCloning)
			{
				//NO security verification required while cloning an application - all objects have ALL the rights
				objectRight = AccessRight.All & ~(AccessRight.ObjectEdit);
			}
			else
			{
				//first check the rights that this user contains specific to the object
				objectRight = wvClass.GetRights(session, false);

				// Object-level security is applied only when the class grants some right. It can
				// only be applied to an object, or to the parent when there is no object.
				if(objectRight > AccessRight.None)
				{
					//now check the rights of the object (or the parent when there is no object)
					IObject toBeChecked = null;
					if(wvObject == null)
						toBeChecked = parentObject;
					else
						toBeChecked = wvObject;

					if(toBeChecked != null)
					{
						objectRight = _dataObjectHelper.SecurityAttributeResolverFactory
							.CreateSecurityAttributeResolver(session, wvClass)
							.ApplyRights(toBeChecked, objectRight);
					}
				}
			}
			return objectRight;
		}

		public IAttributeValue CreateDefaultAttributeValue(
			ISession session,
			Meldanix.WorkView.Data.IObjectDataAccess ObjectDataAccess,
			IAttribute attribute,
			IAttributeValueList pendingAttributeValues)
		{
			IAttributeValue retVal = null;

			string value = attribute.DefaultValue;

			if(value is object && value.Length > 0)
			{
				// A "~[<" macro is resolved only from the pending, uncommitted values. Other
				// defaults go through the session macro resolver.
				if(value.IndexOf("~[<") != -1)
				{
					// value may be simple grouped format with other attributes
					value = ResolveStringValueFromUncommittedAttributeValues(session, value, pendingAttributeValues);
				}
				else
				{
					// Value may be macro for default value and need to have it resolved to "real" data
					value = ResolveStringValue(session, value);

					//now if attribute is related field, the value is a subclass<spaceholder>.attribute name that we should resolve into a value.
					if(attribute.Type == AttributeType.RelatedField)
					{
						// Related-field defaults have the form "ClassName[attr]". "objectname" or
						// "rmobjectname" as attr maps to stock attribute 2.
						int relatedSplitterString = value.IndexOf("[");
						if(relatedSplitterString >= 0)
						{
							//spilt into two vars
							value = ResolveDefaultRelation(session, ObjectDataAccess, attribute, value, relatedSplitterString).ToString();
							// Resolution that finds no object returns id 0, which is passed on as
							// the value "0".
							if(value == "0")
							{
								string errorStr = "Failed to resolve default relation on attribute: " + attribute.Name + ". Leaving default relation blank";
								ErrorViewerWriter.Write(-1, errorStr);
							}
						}
						else
						{
							ErrorViewerWriter.Write(-1, "No attribute specified for default relation value, leaving default relation blank.");
						}
					}
				}

				// this may throw during construction.  The Attribute value creation function (which everyone uses), swallows the exception and writes a message to the LogViewer
				retVal = AttributeValue.CreateAttributeValue(session, attribute, value);
			}
			else if(attribute.Type == AttributeType.Boolean)
			{
				// we always want a boolean attribute value to exist - 
				// apparently this value as null messes up the capture forms
				// and from what I can see, we don't do anything with the boolean value after this
				retVal = AttributeValue.CreateAttributeValue(session, attribute, false);
			}

			return retVal;
		}

		public string ConvertToNamedDottedAddress(string dataSourceName, string dottedAddress)
			=> ConvertToNamedDottedAddress(_providerAccess, dataSourceName, dottedAddress);

		public string GetDisplayValue(string dataSourceName, string dottedAddress, object rawValue)
		{
			if(rawValue == null)
				return String.Empty;

			IAttribute attribute = GetLastAttributeFromDottedAddress(_providerAccess, dataSourceName, dottedAddress);
			return GetDisplayValue(attribute, rawValue);
		}

		public string GetDisplayValue(IAttribute attribute, object rawValue)
		{
			Guard.VerifyArgumentNotNull(attribute);

			if(rawValue == null)
				return string.Empty;

			AttributeType type = attribute.Type;
			switch(type)
			{
				case AttributeType.Date:
					if(rawValue is DateTime dv)
						return dv.ToShortDateString();

					// For dynamic SQL queries, the contents of a date field returns a string that must be parsed
					// to become a date
					if(DateTime.TryParse(rawValue.ToString(), out var dateVal))
						return dateVal.ToShortDateString();
					break;
				case AttributeType.Float:
					long precision = 6;

					if(attribute.SpecifyFloatPrecision)
						precision = attribute.DataLen;

					// Builds a format like "{0:F6}". A DataLen used as precision must be a small
					// non-negative number, or the format is invalid.
					return string.Format(string.Format("{{0:F{0}}}", precision), rawValue);
				case AttributeType.Decimal:
					return string.Format(string.Format("{{0:F{0}}}", attribute.DataLen), rawValue);
				case AttributeType.Currency:
					return string.Format("{0:F2}", rawValue);
			}

			return Convert.ToString(rawValue);
		}

		public string ResolveStringValueFromUncommittedAttributeValues(
			ISession session,
			string macroString,
			IAttributeValueList pendingAttributeValues)
		{
			string resolvedString = "";
			if(pendingAttributeValues == null || !pendingAttributeValues.HasItems())
			{
				return resolvedString;
			}

			int macroStartIdx = -1;

			if((macroStartIdx = macroString.IndexOf("~[<")) != -1)
			{
				// Only the first "~[<...>]" macro is resolved, and the result replaces the whole
				// string; any surrounding text is dropped.
				string propertyName = macroString.Substring(macroStartIdx + 3);
				macroStartIdx = propertyName.IndexOf(">]");
				if(macroStartIdx != -1)
				{
					propertyName = propertyName.Substring(0, macroStartIdx);

					// the property name could have a <classname>.<attribute.name> reference - handle it
					macroStartIdx = propertyName.IndexOf('.');

					if(macroStartIdx != -1)
					{
						string foreignAttributeName = propertyName.Substring(0, macroStartIdx);
						string foreignClassAttrName = propertyName.Substring(macroStartIdx + 1);

						// get any pending attribute
						IAttributeValue foreignKeyValue = pendingAttributeValues.FindByAttributeName(foreignAttributeName);
						if(foreignKeyValue != null)
						{
							// get the related object
							long foreignClassID = foreignKeyValue.Attribute.RelatedClassID;
							long foreignObjectID = Convert.ToInt64(foreignKeyValue.Value);

							// The related object is read without a security check, so the default
							// can draw on data the user may not see.
							IObject foreignObject = _providerAccess.ObjectProvider.GetObject(session, foreignClassID, foreignObjectID, GetObjectFlags.NoSecurity);

							if(foreignObject != null)
							{
								IAttributeValue finalValue = foreignObject.GetAttributeValueCore(foreignClassAttrName);
								resolvedString = finalValue == null || finalValue.RawValue == null ? "" : finalValue.Value!;
							}
						}
					}
					// otherwise, just resolve the attribute value from the pending values
					else
					{
						// get any attribute value from the pending key list.
						IAttributeValue keyValue = pendingAttributeValues.FindByAttributeName(propertyName);
						resolvedString = keyValue == null || keyValue.RawValue == null ? "" : keyValue.Value!;
					}
				}
			}

			return resolvedString;
		}

		/// <summary>
		/// This gets the catalogid from the filter, falls back to the application passed in if that catalog is 0.
		/// </summary>
		/// <param name="filter">filter to search for catalog info</param>
		/// <param name="appFromServerContext">The application object to get catalog info from, if the filter has no catalog</param>
		/// <returns></returns>
		public long DetermineCatalogIDFromFilter(IFilter filter, IApplication appFromServerContext)
		{
			IApplication tempApp;

			long catalogID = filter.CatalogNum;
			if(catalogID == 0)
			{
				//If the app is the app the filter's being run in context of - use the default catalog, great
				if(ApplicationUIAccessesFilter(appFromServerContext, filter))
				{
					catalogID = appFromServerContext.DefaultCatalogID;
				}
				else
				{
					//if the app specified as the default catalog providing app is also the app accessing the filter - go ahead and use that catalogID.
					catalogID = appFromServerContext.DefaultCatalogID;

					//Go through all the classes look for an app that has this filter in a filter bar to check whether the DCA has a Catalog defined or not
					foreach(IApplication tempApp2 in filter.Class.Applications)
					{
						if(ApplicationUIAccessesFilter(tempApp2, filter))
						{
							tempApp = tempApp2;
							catalogID = tempApp.DefaultCatalogID;
							break;
						}
					} // end foreach( IApplication tempApp in filter.Class.Applications )
				}
			}
			return catalogID;
		}

		/// <summary>
		/// Determines if inline editing operations (specifically add/update) on base class rows will cause those fields to be truncated.
		/// The rule for truncation is that if there are any attributes in a filter are not editable, then the attribute mandates the truncation. 
		/// However there is a special case for Image Attributes, that if the image attribute is in edit table mode, it will false positive as needing truncation. This should be ignored. 
		/// Also if any attribute is a text type, we require a truncation as this cannot be inlined edited (and we don't let it be set).
		/// Alternatively, if we are on an app which is not inline editable, we should also truncate that data.
		/// </summary>
		/// <param name="session">The user session making the edit. For checking security, etc.</param>
		/// <param name="filterId">The filter to checl whether or not the fields should be truncated.</param>
		/// <param name="isInlineEdit">True or false - are we doing inline editing?</param>
		/// <param name="editableFilterColumns">Lazy-retrieved by caller - these are all the editable inline columns for the current context.</param>
		/// <returns></returns>
		public bool ShouldOverrideTruncate(ISession session, long filterId, bool isInlineEdit, ICoreObjectList<IViewItemFilterColumn> editableFilterColumns = null)
		{
			// Without the caller's editable columns, nothing is truncated.
			if(editableFilterColumns == null)
				return false;

			Guard.VerifyArgumentNotNull(session, nameof(session));
			bool truncateAndDoNotUpdate = false;
			IFilter loadedFilter = _providerAccess.FilterProvider.FromID(session, filterId);
			if(loadedFilter != null && !FlagUtility.IsFlagSet(loadedFilter.Flags, FilterFlags.BasicFilter) && isInlineEdit)
			{
				// We check the root filter to ensure all columns can be edited, because if 
				// otherwise, we don't wish to allow the update - we need truncate the update
				// and take no action

				foreach(FilterViewAttribute viewAttribute in loadedFilter.ViewAttributes)
				{
					// Only direct attributes are checked; relation columns are skipped because
					// updates stay in one class hierarchy.
					if(!viewAttribute.DataAddress.Contains('.'))
					{
						// We don't need to worry if the dotted address has a relationship,
						// because by definition, to perform an update on the data,
						// we must be within the same class hierarchy;

						IAttribute lastAttribute = GetLastAttributeFromDottedAddress(_providerAccess, session.DataSourceName, viewAttribute.DataAddress);
						if(lastAttribute != null)
						{
							if(lastAttribute.Type == AttributeType.LongText
							   || lastAttribute.Type == AttributeType.Image	// images cannot be InlineEdited
							   || lastAttribute.Type == AttributeType.Audio
							   || (lastAttribute.DataLen > 256 && lastAttribute.Type == AttributeType.ShortText))  // text beyond the short text limit cannot be inline editted
							{
								IViewItemFilterColumn attr = editableFilterColumns.FirstOrDefault(o => string.Equals(o.DataAddress, viewAttribute.DataAddress));
								
								if(attr == null)
								{
									// Handle special case for Image Attributes being in Edit Table Mode, 
									// which currently means the Image attribute will not be found above and set this to true
									if(lastAttribute.Type != AttributeType.Image)
										truncateAndDoNotUpdate = true;
								}
								// actually in the layout? not editable
								else if(!FlagUtility.IsFlagSet(attr.Flags, Meldanix.WorkView.FilterColOption.Editable))
									truncateAndDoNotUpdate = true;

								if(truncateAndDoNotUpdate)
									break;
							}
						}
					}
				} // end foreach( ...
			} // end if( ...

			return truncateAndDoNotUpdate;
		}

		public bool HasRightsToDirectory(string path)
		{
			// https://stackoverflow.com/questions/1410127/c-sharp-test-if-user-has-write-access-to-a-folder

			try
			{
				WindowsIdentity currentIdentity = WindowsIdentity.GetCurrent();
				AuthorizationRuleCollection rules = Directory.GetAccessControl(path).GetAccessRules(true, true, typeof(SecurityIdentifier));

				bool allowed = false;
				foreach(FileSystemAccessRule rule in rules)
				{
					// Any matching Deny on WriteData returns false at once, whatever Allow rules
					// exist. No matching rule also means false.
					if(rule.IdentityReference == currentIdentity.User || currentIdentity.Groups.Contains(rule.IdentityReference))
					{
						if(FlagUtility.IsFlagSet(rule.FileSystemRights, FileSystemRights.WriteData))
						{
							if(rule.AccessControlType == AccessControlType.Allow)
								allowed = true;
							else
								return false;
						}
					}
				}

				return allowed;
			}
			catch(UnauthorizedAccessException)
			{
				return false;
			}
			catch(ArgumentNullException)
			{
				return false;
			}
			catch(IOException)
			{
				return false;
			}
			catch(PlatformNotSupportedException)
			{
				return true;
			}
			catch(SystemException)
			{
				return true;
			}
		}

		public string NumericDottedAddressToNamedDottedAddressFromDataBase(string dataSourceName, long classID, string dottedAddress)
		{
			var provider = _providerAccess.AttributeProvider;
			string namedAddress = string.Empty;

			if(dottedAddress.IndexOf('.') > 0)
			{
				string[] pieces = dottedAddress.Split(new char[] { '.' });

				foreach(string piece in pieces)
				{
					var attrID = Convert.ToInt64(piece);

					// Get attribute information from the rmattribute table
					var attr = provider.FromIDNonCache(dataSourceName, attrID);
					if(attr != null)
					{
						// get the name and add it to the current full name
						var pieceName = attr.Name;
						namedAddress = namedAddress.Length > 0 ? namedAddress + '.' + pieceName : pieceName;

						// if the piece is a relation, advance the wvClass to that relation.
						var pieceRelatedClass = attr.RelatedClassID;
						if(pieceRelatedClass > 0)
							classID = pieceRelatedClass;
					}
					// otherwise, check stock attributes
					else if(attrID <= 100)
					{
						// combine names together for the piece
						var sAttr = provider.GetStockAttributes().FirstOrDefault(x => x.ID == attrID);
						// Segments that are neither in the data source nor stock attributes are
						// skipped silently. classID is advanced but not used for lookups.
						namedAddress = namedAddress.Length > 0 ? namedAddress + '.' + sAttr.Name : sAttr.Name;
					}
				}
			}
			else
			{
				var attrID = Convert.ToInt64(dottedAddress);

				if(attrID <= 100)
				{
					var attr = provider.GetStockAttributes().FirstOrDefault(x => x.ID == attrID);
					namedAddress = attr.Name;
				}
				else
				{
					var attr = provider.FromIDNonCache(dataSourceName, attrID);
					namedAddress = attr.Name;
				}
			}

			return namedAddress;
		}

		public IFilter CreateFilter(
			ISession session,
			FenteLor.rmfilter filterDbObject,
			FenteLor.rmfilterviewattribute[] filterViewAttributeList,
			FenteLor.rmfiltersort[] filterSortList,
			FenteLor.rmfilterconstraint[] filterConstraintList,
			FenteLor.rmfilterentryattribute[] filterEntryAttributeList)
		{
			// first override the  filter id to be negative, because if we pass in a truly existing
			// id to the Filter constructor, it will ask the DB via filterdataaccess.currentworkviewdata
			// to perform the fetch for the underlying filter. We don't want that to happen!
			long filterId = filterDbObject.filterid;
			// A negative id stops the Filter constructor from loading the stored filter. The real
			// id is restored at the end, and constraints carry it meanwhile.
			filterDbObject.filterid = -1;

			Filter newFilter = new Filter(session.DataSourceName, filterDbObject, _dataObjectHelper, true);

			// We need to clean any cached SQL queries out of the filter, so 
			// when we do filter.GenerateFilterSQL below, it won't do a whole crapload of work to print out
			// a SQL statement that already exists
			_queryItemService.ClearFilterQuery(session, newFilter);

			// seems like these should be combined, but IDs are handled differently, so they are separate.
			long itemId = 0;
			var fixedConstraints = new CoreObjectList<IFilterConstraint>();
			foreach(var constraint in filterConstraintList)
			{
				// attr types
				string attrValue = constraint.attributevalue;
				var testDotAddr = _providerAccess.DottedAddressProvider.CreateDottedAddress(session, newFilter.Class, constraint.dataaddress);
				var lastAttr = testDotAddr.GetLastAttribute(false);

				var fixedConstraint = new FilterConstraint(session.DataSourceName, _dataObjectHelper)
				{
					FilterID = filterId,
					DataAddress = constraint.dataaddress,
					Operator = (wvOperator)constraint.rmoperator,
					AttributeValue = attrValue,
					ConnectorFlags = (wvConnector)constraint.connectorflags,
					GroupingFlags = (wvGrouping)constraint.groupingflags
				};
				// One counter numbers constraints, sorts and view attributes, so their ids are
				// unique across all three lists.
				fixedConstraint.ID = itemId++;
				fixedConstraints.Add(fixedConstraint);
			}
			newFilter.FixedConstraints = fixedConstraints;

			var fixedSorts = new CoreObjectList<IFilterSort>();
			foreach(var filterSort in filterSortList)
			{
				var fixedSort = new FilterSort(session.DataSourceName, filterSort, _dataObjectHelper);
				fixedSort.ID = itemId++;
				fixedSorts.Add(fixedSort);
			}
			newFilter.FixedSorts = fixedSorts;

			var viewAttributes = new CoreObjectList<IFilterViewAttribute>();
			foreach(var filterViewAttribute in filterViewAttributeList)
			{
				var fva = new FilterViewAttribute(session.DataSourceName, _dataObjectHelper)
				{
					FilterID = filterId,
					DataAddress = filterViewAttribute.dataaddress,
					HeadingName = filterViewAttribute.headingname,
				};
				fva.ID = itemId++;
				viewAttributes.Add(fva);
			}
			newFilter.ViewAttributes = viewAttributes;

			// now alter the filter id to the real DB object id
			newFilter.ID = filterId;

			return newFilter;
		}

		#region Sql Help

		/// <summary>
		/// Legacy SQL to return a SQLString object from some of our underlying SQL operations.
		/// </summary>
		/// <param name="session">User session for the SQL fetch</param>
		/// <param name="filterID">The filter ID to get SQL for.</param>
		/// <param name="includeOrderByClause">bool indicating whether to include an 'order by in the return value</param>
		/// <param name="formatForHumans">bool: are we trying to format the string for a non-DB-dependent user?</param>
		/// <param name="includeActiveStatus">Whether to include the 'active status' column (a Meldanix.Data legacy value provided by QueryDescription)</param>
		/// <param name="forAutofill"></param>
		/// <returns>The SQL statement.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Final catch of the core handler which will run when memory pressure is under control.")]
		public string GetFilterSQLByID(ISession session, long filterID, bool includeOrderByClause = true, bool formatForHumans = false, bool includeActiveStatus = false, bool forAutofill = false)
		{
			IFilter filter = _providerAccess.FilterProvider.FromID(session.DataSourceName, filterID, false);
			var filterQueryProps = new CreateFilterQueryProps(session, filter);
			IFilterQuery filterQuery = _dataObjectHelper.ServiceAccess.FilterQueryService.CreateFilterQuery(filterQueryProps);
			string sql = filterQuery.GenerateSQL(-1, false);

			// Applies the same text removal as the overload below.
			if(!includeActiveStatus)
				sql = sql.Replace("activestatus,", "");

			if(!includeOrderByClause)
			{
				// The cut is made at the first " ORDER BY", which assumes the outer ORDER BY is
				// the first one in the text.
				int sqlOrderByIndex = sql.IndexOf(" ORDER BY", StringComparison.InvariantCultureIgnoreCase);
				if(sqlOrderByIndex != -1)
					sql = sql.Substring(0, sqlOrderByIndex);
			}

			// formatForHumans uses the QueryResults object, and forAutofill does as well, but only if the filter is not a view filter.
			if(forAutofill | formatForHumans)
			{
				var queryResults = new QueryResults(_dataObjectHelper, session, filter, filter.Class, new GenericDataObjectList(), filterQuery);
				if(forAutofill)
				{
					ICoreObjectList<IFilterViewAttribute> viewAttributes = queryResults.FilterViewAttributes;

					SQLString mySql = new SQLString(_dataObjectHelper, sql);

					SQLString.SelectColumnList columns = new SQLString.SelectColumnList();

					foreach(FilterViewAttribute viewAttribute in viewAttributes)
					{
						// Replace the * with the object ID column in the resulting SQ
						SQLString.SelectColumn result = mySql.GetSelectColumnFromDataAddress(session, filter.Class, viewAttribute.DataAddress);
						if(result != null)
							columns.Add(result);
					}

					mySql.SelectColumns = columns;
					sql = mySql.SQL;

					if(mySql.WhereClause.Length > 0)
						sql += " AND ";
					else
						sql += " WHERE ";

					// Very cheap, but fast way to construct our autofill clause to choose the correct column from the results of the filter
					sql = sql + columns[0].ColumnName + " = ";
					switch(viewAttributes[0].GetAttribute().Type)
					{
						case AttributeType.UnsignedInteger:
						case AttributeType.Integer:
						case AttributeType.Float:
						case AttributeType.RelatedField:
						case AttributeType.Boolean:
						case AttributeType.Sequence:
						case AttributeType.Decimal:
							sql += "@primary";
							break;
						default:
							sql += "'@primary'";
							break;
					}
				}
				if(formatForHumans)
				{
					//PERF: assuming this has to change in this case since the concept of how one do the SELECT list in a query is very non-deterministic and difficult to determine at first glance...
					foreach(string wvHeading in filterQuery.GetFilterHeadingMap().Keys)
					{
						string displayHeading = filterQuery.GetFilterHeadingMap()[wvHeading];
						string queryHeading = wvHeading.Replace(".", "_");
						sql = sql.Replace("\"_" + queryHeading + "\"", "\"" + displayHeading + "\"");
					}

					//post-process the sql to take out all _XXX references and replace the name as well
					// first replace the "_1" (objectid) with "objectid"
					sql = sql.Replace("\"_1\"", "\"objectid\"");

					var filterClass = filterQuery.Filter.Class;
					// Each "_..." reference is resolved to a name and written back into sql, and the
					// search continues after the written name.
					int underscoreIndex = sql.IndexOf("\"_");
					while(underscoreIndex != -1)
					{
						underscoreIndex += 2;

						int endQuoteIndex = sql.IndexOf("\"", underscoreIndex);
						if(endQuoteIndex == -1)
							break;

						string attributeName = sql.Substring(underscoreIndex, endQuoteIndex - underscoreIndex);

						long attrID = 0;
						if(Int64.TryParse(attributeName, out attrID))
						{
							var attr = _providerAccess.AttributeProvider.FromID(session.DataSourceName, attrID);
							attributeName = attr.DisplayNameLocalized;
						}
						else
						{
							attributeName = NumericDottedAddressToNamedDottedAddress(_providerAccess, session.DataSourceName, filterClass, attributeName.Replace('_', '.'));
						}

						sql = sql.Substring(0, underscoreIndex - 1) + attributeName + sql.Substring(endQuoteIndex);
						underscoreIndex = sql.IndexOf("\"_", underscoreIndex + attributeName.Length);
					}
				}
			}
			return sql;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", MessageId = "System.Exception", Justification = "This wraps up an internal exceptions, and wraps it with a friendlier message or one more specific to the context in which it was already handled."),
		System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double", Justification = "Let me do this one thing and I'll leave you alone already.")]
		public string GetFilterSQLByID(ISession session, IFilter filter, DataOperation dop, bool includeOrderByClause = true,
			bool formatForHumans = false, bool includeActiveStatus = false, bool bypassSecurityAttributes = false)
		{
			string sql = string.Empty;

			try
			{
				var filterQueryProps = new CreateFilterQueryProps(session, filter, false);
				sql = _dataObjectHelper.ServiceAccess.FilterQueryService.CreateFilterQuery(filterQueryProps)
					.GenerateSQL(-1, bypassSecurityAttributes);
			}
			catch(Exception)
			{
				// Any query-generation failure is replaced by a localized message, and the
				// original exception is not kept.
				throw new Exception(_coreAbsStrings.GetString("STR_OS_REPORTVIEW_RESET_APPSERVER"));
			}

			if(!includeActiveStatus)
				sql = sql.Replace("activestatus,", "");

			if(!includeOrderByClause)
			{
				int sqlOrderByIndex = sql.IndexOf(" ORDER BY", StringComparison.InvariantCultureIgnoreCase);
				if(sqlOrderByIndex != -1)
				{
					sql = sql.Substring(0, sqlOrderByIndex);
				}
			}

			if(formatForHumans)
			{
				sql = replaceSelectColumnAliases(session, filter, sql);
			}
			return sql;
		}


		// Replaces the select column aliases in the SQL with the heading names of the filter's view attributes,
		// so the SQL can be shown in human terms.
		private string replaceSelectColumnAliases(ISession session, IFilter filter, string sql)
		{
			// break into the main chunks of the SQL
			SQLString mySql = new SQLString(_dataObjectHelper, sql);

			// go over all viewattributes and see if the matching select column can be found (file type
			// attributes, for instance, are not present in the SELECT clause)
			SQLString.SelectColumnList columns = new SQLString.SelectColumnList();
			// Aliases are replaced in SequenceID order. View attributes with no select column,
			// such as file types, are dropped from the select list.
			foreach(FilterViewAttribute viewAttribute in filter.ViewAttributes.OrderBy(x => x.SequenceID))
			{
				SQLString.SelectColumn selCol = mySql.GetSelectColumnFromDataAddress(session, filter.Class, viewAttribute.DataAddress);
				if(selCol != null)
				{
					string SelAlias = "\"" + selCol.Alias + "\"";
					string viewAlias = "\"" + viewAttribute.HeadingName + "\"";
					string stringReplace = selCol.StringSource.Replace(SelAlias, viewAlias);
					if(!stringReplace.EndsWith(viewAlias))
					{
						stringReplace = stringReplace + " " + viewAlias;
					}
					columns.Add(new SQLString.SelectColumn(selCol.FullColumnSpecification, viewAttribute.HeadingName, stringReplace));
				}
			}

			// replace old column aliases with new column aliases
			mySql.SelectColumns = columns;

			string outString = mySql.SQL;

			return outString;
		}


		#endregion

		/// <summary>
		/// Returns the keyword records belonging to the specified keyword record group.
		/// </summary>
		/// <param name="keywordRecords">The keyword records to filter</param>
		/// <param name="groupID">The keyword record type id to group on; 0 returns the ungrouped records</param>
		/// <returns></returns>
		public ICoreObjectList<IKeywordRecord> GetKeywordRecordsForGroup(IEnumerable<IKeywordRecord> keywordRecords, long groupID)
		{
			CoreObjectList<IKeywordRecord> filtered = new CoreObjectList<IKeywordRecord>();
			foreach(IKeywordRecord kwRecord in keywordRecords)
			{
				// A groupID of 0 selects records with no record type. A record type whose id is 0
				// would also match.
				if(kwRecord.KeywordRecordType != null)
				{
					if(kwRecord.KeywordRecordType.ID == groupID)
						filtered.Add(kwRecord);
				}
				else
				{
					//If we are searching for all ungrouped keyword records, add any that don't have a group.
					if(groupID == 0)
						filtered.Add(kwRecord);
				}
			}

			return filtered;
		}

		#region "Object IDs as the results of the Search Results"

		/// <summary>
		/// Determines if a specified column is one that is a "textid" column that might be pulled from a query. We
		/// need to know this so we can do special processing on the IDs pulled from the result, which are "textids" in some
		/// dtSearch values (e.g.: FTXXX, MKXXX, TKXXX, etc.)
		/// </summary>
		/// <param name="columnName">Column name to check for textid-ness</param>
		/// <returns>True if is a textid column. </returns>
		public bool IsTextIDColumn(string columnName)
		{
			// Hard-coded names of any "known" columns we know will send back textId's
			// FT = {0F3B11C4-FED6-4224-B8C5-1D620F7680B6}
			// TK = {05B395E4-7DC9-11d1-8E6A-00C04FC133C7}
			// MK = {64A1EFC2-D952-4629-8731-F52C68357272}
			// EA = {7D6AFCDD-E850-420e-83B6-1F2BF3F40B08}
			if(columnName.StartsWith("FT", StringComparison.InvariantCultureIgnoreCase)
			    || columnName.StartsWith("TK", StringComparison.InvariantCultureIgnoreCase)
			    || columnName.StartsWith("MK", StringComparison.InvariantCultureIgnoreCase)
			    || columnName.StartsWith("EA", StringComparison.InvariantCultureIgnoreCase))
				return true;

			return false;
		}
		#endregion	// end of textid funcs

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
			Justification = "Maintained from previous logic")]
		private bool ApplicationUIAccessesFilter(IApplication app, IFilter filter)
		{
			var filterBarProvider = _providerAccess.FilterBarProvider;
			var filterBarItemProvider = _providerAccess.FilterBarItemProvider;

			foreach(IFilterBar filterBar in filterBarProvider.GetFilterBarsForApplication(app.DataSourceName, app.ID))
			{
				var filterBarItems = filterBarItemProvider.GetFilterBarItemsForFilterBar(app.DataSourceName, filterBar.ID);
				foreach(FilterBarItem filterBarItem in filterBarItems)
				{
					if(filterBarItem.FilterID == filter.ID)
						return true;
				}
			}
			return false;
		}

		private bool GetShouldCheckForLogging()
			=> _legacyWorkView.GetShouldCheckForLogging();

		private ISessionDiagnosticsHelper GetLoggingHelper(ISession session, SessionLoggingType sessionLoggingType)
			=> _legacyWorkView.GetSessionDiagnosticsHelper(session, sessionLoggingType);

		/// <summary>
		/// Determines whether an attribute can be used as a unique indexable column.
		/// </summary>
		/// <param name="attribute"></param>
		/// <returns></returns>
		public bool IsUniqueIndexable(IAttribute attribute)
		{
			switch(attribute.Type)
			{
				// Text beyond the short text limit is not allowed as a unique indexable column
				case AttributeType.ShortText:
					// Short text longer than 256 characters cannot be a unique index.
					// UnsignedInteger, Boolean and RelatedField also return false.
					if(attribute.DataLen > 256)
						return false;
					return true;
				case AttributeType.Integer:
				case AttributeType.Decimal:
				case AttributeType.Float:
				case AttributeType.Date:
				case AttributeType.DateTime:
				case AttributeType.Sequence:
				case AttributeType.Currency:
					return true;
			}

			return false;
		}
	}
}
