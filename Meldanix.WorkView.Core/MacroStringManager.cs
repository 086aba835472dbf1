/*
 * Expands macro codes in a string: '%' and '~' each start a token, and other characters are copied
 * through. ResolveMacros walks the source with a cursor kept in fields (_sourceString, _ixSource,
 * _sb), and each append helper moves that cursor past the token it consumes, so one instance
 * resolves one string at a time. The constructor used sets the context: a data object, a bare
 * session, or a filter query with its current constraint. The Session, Institution and ObjectId
 * accessors fall back through these contexts in a fixed order. In filter query mode many tokens
 * also change the current constraint's operator, grouping or siblings and clear the query's
 * cacheable flag. Every macro value passes through the configurable encode function before it is
 * appended.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Meldanix.Data;
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Providers;
using System.Web;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.WorkView.Fake;
using Meldanix.Common.Core.WorkView;
using Meldanix.Types;
using WorkViewGroupping = Meldanix.WorkView.wvGrouping;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core
{
	public class MacroStringManager : IMacroStringManager
	{
		#region member variables
		/// <summary>
		/// Substituted when an ~[...] attribute macro resolves to null or empty text, or when a
		/// pseudo-object lookup finds no matching constraint list.
		/// </summary>
		public const string NullValueResult = "[NullValueResult]";
		/// <summary>
		/// Substituted for ~[...] when the base object id is 0 and no pseudo-object lookup can run;
		/// an error entry is also written to the error viewer.
		/// </summary>
		public const string NoBaseObjectId = "[NoBaseObjectID]";
		/// <summary>
		/// Output buffer for the current ResolveMacros call; the ~NULL token sets it to null, which
		/// makes ResolveMacros return null.
		/// </summary>
		private StringBuilder _sb;
		private string _sourceString;
		private int _sourceStringLen;
		/// <summary>
		/// Shared read cursor: each helper leaves it on the first character not yet consumed, or at
		/// or past _sourceStringLen to end the scan.
		/// </summary>
		private int _ixSource;
		private IProviderAccess _providerAccess;
		private IDataObjectHelper _dataObjectHelper;
		private IServiceAccess _serviceAccess;
		private ILegacyWorkView _legacyWorkView;
		private IClassTriggerManagerFactory _classTriggerManagerFactory;
		private ISessionDiagnosticsHelper loggingHelper;
		private IWorkViewContext _workViewContext;
		private IPropertyBagProvider _propertyBagProvider;
		/// <summary>
		/// Set only by the filter query constructor; formatConstraintForPseudoObject and several ~
		/// tokens change _filterConstraint in place and add siblings to _additionalConstraints.
		/// </summary>
		private IFilterQuery _filterQuery;
		private IFilterConstraint _filterConstraint;
		private IList<IFilterConstraint> _additionalConstraints;
		/// <summary>
		/// Set only by the session constructor; Session prefers it over the object's or the query's
		/// session.
		/// </summary>
		private Meldanix.ISession _session;
		#endregion

		#region private properties
		private IProviderAccess ProviderAccess
		{
			get
			{
				return _providerAccess;
			}
		}
		private IDataObjectHelper DataObjectHelper
		{
			get
			{
				return _dataObjectHelper;
			}
		}

		private ISequenceService SequenceService
		{
			get
			{
				return _serviceAccess.SequenceService;
			}
		}
		private IFilterQueryService FilterQueryService
		{
			get
			{
				return _serviceAccess.FilterQueryService;
			}
		}
		private IObjectService ObjectService
		{
			get
			{
				return _serviceAccess.ObjectService;
			}
		}
		private IWorkflowUtility WorkflowUtility
		{
			get
			{
				return _dataObjectHelper.WorkflowUtility;
			}
		}
		private IClassTriggerProvider ClassTriggerProvider
		{
			get
			{
				return _providerAccess.ClassTriggerProvider;
			}
		}
		private IFilterService FilterService
		{
			get
			{
				return _serviceAccess.FilterService;
			}
		}
		#endregion //private properties


		/// <summary>
		/// Applied to each resolved macro value but never to literal text copied from the source;
		/// the identity function by default.
		/// </summary>
		private Func<string, string> _encodeFunc = DefaultEncodeFunction;
		private static readonly Func<string, string> DefaultEncodeFunction = (string s) => s;
		/// <summary>
		/// Captured once when the instance is built, so all date macros resolved by one instance
		/// share the same clock reading, e.g. ~T and %DT in one string give the same moment.
		/// </summary>
		private DateTime _dateTime = DateTime.Now;

		/// <summary>
		/// Shared setup for the public constructors, which then supply the object, session or
		/// filter query context.
		/// </summary>
		private MacroStringManager(IProviderAccess providerAccess, IDataObjectHelper dataObjectHelper, IServiceAccess serviceAccess,
			IClassTriggerManagerFactory classTriggerManagerFactory, IWorkViewContext workViewContext, IPropertyBagProvider propertyBagProvider, ILegacyWorkView legacyWorkView)
		{
			_providerAccess = providerAccess;
			_dataObjectHelper = dataObjectHelper;
			_serviceAccess = serviceAccess;
			_legacyWorkView = legacyWorkView;
			_classTriggerManagerFactory = classTriggerManagerFactory;
			loggingHelper = _legacyWorkView.GetSessionDiagnosticsHelper(Session, SessionLoggingType.WorkView);
			_workViewContext = workViewContext;
			_propertyBagProvider = propertyBagProvider;
		}

		/// <summary>
		/// Object mode: %D1, %D2 and %U1 to %U4 read the object's audit fields, and %A reads its
		/// attributes.
		/// </summary>
		public MacroStringManager(IObject wvObject, IProviderAccess providerAccess, IDataObjectHelper dataObjectHelper, IServiceAccess serviceAccess, IClassTriggerManagerFactory classTriggerManagerFactory,
			IWorkViewContext workViewContext, IPropertyBagProvider propertyBagProvider, ILegacyWorkView legacyWorkView)
			: this(providerAccess, dataObjectHelper, serviceAccess, classTriggerManagerFactory, workViewContext, propertyBagProvider, legacyWorkView)
		{
			Object = wvObject;
		}

		/// <summary>
		/// Session mode: user, institution, date and sequence macros work, while ~[...] throws
		/// because there is no object or filter.
		/// </summary>
		public MacroStringManager(Meldanix.ISession session, IProviderAccess providerAccess, IDataObjectHelper dataObjectHelper, IServiceAccess serviceAccess, IClassTriggerManagerFactory classTriggerManagerFactory,
			IWorkViewContext workViewContext, IPropertyBagProvider propertyBagProvider, ILegacyWorkView legacyWorkView)
			: this(providerAccess, dataObjectHelper, serviceAccess, classTriggerManagerFactory, workViewContext, propertyBagProvider, legacyWorkView)
		{
			_session = session;
		}

		/// <summary>
		/// Filter query mode: constraint is the one whose value is being resolved, and macros may
		/// change its operator, grouping and value; additionalConstraints receives new siblings
		/// when pseudo-object constraints are expanded, so it must accept Add.
		/// </summary>
		public MacroStringManager(IFilterQuery query, IFilterConstraint constraint, IList<IFilterConstraint> additionalConstraints, IProviderAccess providerAccess, IDataObjectHelper dataObjectHelper, IServiceAccess serviceAccess, IClassTriggerManagerFactory classTriggerManagerFactory,
			IWorkViewContext workViewContext, IPropertyBagProvider propertyBagProvider, ILegacyWorkView legacyWorkView)
			: this(providerAccess, dataObjectHelper, serviceAccess, classTriggerManagerFactory, workViewContext, propertyBagProvider, legacyWorkView)
		{
			_filterQuery = query;
			_filterConstraint = constraint;
			_additionalConstraints = additionalConstraints;
		}

		/// <summary>
		/// Becomes true once formatConstraintForPseudoObject copies a constraint model's value and
		/// operator into the current constraint; nothing in this class sets it back to false.
		/// </summary>
		public bool ForceWildCardHandling
		{
			get;
			private set;
		}

		/// <summary>
		/// Passed to GetAttributeValueBy only on the %A path; the ~[...] paths pass false.
		/// </summary>
		public bool ForceMaskingToBeApplied
		{
			get;
			set;
		}

		#region private properties helpers
		private IObject Object
		{
			get;
			set;
		}
		private bool ObjectMode
		{
			get { return Object != null; }
		}
		private bool FilterQueryMode
		{
			get { return _filterQuery != null; }
		}
		private bool SessionMode
		{
			get { return !ObjectMode && !FilterQueryMode; }
		}
		/// <summary>
		/// Order: explicit session, then the object's session, then the query's session, else null;
		/// macros that read Session.User fail when it is null.
		/// </summary>
		private Meldanix.ISession Session
		{
			get
			{
				if (_session != null)
				{
					return _session;
				}
				if (Object != null)
				{
					return Object.Session;
				}
				if (_filterQuery != null)
				{
					return _filterQuery.Session;
				}
				return null;
			}
		}
		private IClass Class
		{
			get
			{
				if (Object != null)
				{
					return Object.Class;
				}
				return null;
			}
		}
		private string CreatedBy
		{
			get
			{
				if (Object != null)
				{
					return Object.CreatedBy;
				}
				return string.Empty;
			}
		}
		private DateTime CreatedDate
		{
			get
			{
				if (Object != null)
				{
					return Object.CreatedDate;
				}
				return new DateTime();
			}
		}
		private string RevisionBy
		{
			get
			{
				if (Object != null)
				{
					return Object.RevisionBy;
				}
				return string.Empty;
			}
		}
		private DateTime? RevisionDate
		{
			get
			{
				if (Object != null)
				{
					return Object.RevisionDate;
				}
				return null;
			}
		}
		private string CreatedByRealName
		{
			get
			{
				if (Object != null)
				{
					return Object.CreatedByRealName;
				}
				return string.Empty;
			}
		}
		private string RevisionByRealName
		{
			get
			{
				if (Object != null)
				{
					return Object.RevisionByRealName;
				}
				return string.Empty;
			}
		}
		private long Institution
		{
			get
			{
				if (Object != null)
				{
					return Object.Institution;
				}
				if (Session != null)
				{
					return Session.User.InstitutionID;
				}
				return 0;
			}
		}
		/// <summary>
		/// The object's ID first, then the query's base object ID when nonzero, else 0; feeds %#,
		/// ~OBJECTID and the ~[...] base object in object mode.
		/// </summary>
		private long ObjectId
		{
			get
			{
				if (Object != null)
				{
					return Object.ID;
				}
				if (_filterQuery != null && _filterQuery.BaseObjectID != 0)
				{
					return _filterQuery.BaseObjectID;
				}
				return 0;
			}
		}


		#endregion //private properties helpers
		#region public properties
		/// <summary>
		/// Write-only; assigning null restores the identity function.
		/// </summary>
		public Func<string, string> EncodeFunction { set { _encodeFunc = value ?? DefaultEncodeFunction; } }
		#endregion //public properties
		#region private methods
		/// <summary>
		/// Backs %A; empty outside object mode, and the only attribute read that applies
		/// ForceMaskingToBeApplied.
		/// </summary>
		private string GetAttributeValue(string dottedAddress)
		{
			if (Object != null)
				return Object.GetAttributeValueBy(dottedAddress, ForceMaskingToBeApplied);
			return string.Empty;
		}
		#endregion //private methods
		#region public methods
		/// <summary>
		/// Resolve all macros in the provided string.
		/// </summary>
		/// <param name="sourceString">string with possible macro speed codes</param>
		/// <returns>string with macros resolved</returns>
		public string ResolveMacros(string sourceString)
		{
			// When neither '~' nor '%' occurs, the source is returned unchanged and the scan
			// fields are not touched.
			string returnValue = sourceString;

			int pcIx = sourceString.IndexOf('~');
			int mcIx = sourceString.IndexOf('%');

			if (pcIx != -1 || mcIx != -1)
			{
				// Scan state is reset on each call, so a previous call's cursor or buffer does not
				// carry over.
				_sb = new StringBuilder(1024);
				_sourceString = sourceString;
				_sourceStringLen = sourceString.Length;
				_ixSource = 0;
				while (_ixSource < _sourceStringLen)
				{
					char ch = sourceString[_ixSource];
					switch (ch)
					{
						// Both macro helpers move _ixSource themselves, so the loop continues
						// without its own increment.
						case '%':
							appendPercentMacroResults();
							continue;
						case '~':
							appendTildeMacroResults();
							// ~NULL discards the buffer, making the whole result null, not only
							// that token.
							if (_sb == null)
								return null;
							continue;
						default:
							break;
					}
					_sb.Append(ch);
					_ixSource++;
				}
				returnValue = _sb.ToString();
			}
			// The entry is written at trace level when nothing changed and at error level when any
			// macro changed the string.
			var workViewLogLevel = SessionDiagnosticsLogLevel.WorkView.LogTrace;
			if (sourceString != returnValue)
			{
				workViewLogLevel = SessionDiagnosticsLogLevel.WorkView.LogError;
			}
			loggingHelper?.WriteToLog((long)workViewLogLevel, () => $"Resolving macro : [{sourceString}] to [{returnValue}]");
			return returnValue;
		}
		#endregion //public methods
		#region private helpers
		/// <summary>
		/// Fills a pseudo-object macro from the query's constraints instead of a stored object. The
		/// macro address is resolved against the class, and the constraint list is looked up by
		/// numeric form first, then by named form. The first model's value and operator go onto the
		/// current constraint; each further model becomes a sibling on the same filter and data
		/// address, and the original and its siblings are wrapped in one parenthesised group.
		/// Example: models with values 5 and 7 leave the current constraint at 5 and add one
		/// sibling at 7 that carries the closing paren.
		/// </summary>
		private string formatConstraintForPseudoObject(long classID, string macroDottedAddress, Dictionary<string, List<ConstraintModel>> dottedAddressToConstraints)
		{
			var classFromFilter = ProviderAccess.ClassProvider.FromID(Session, classID);
			var resolvedAddress = ProviderAccess.DottedAddressProvider.CreateDottedAddress(Session, classFromFilter, macroDottedAddress);
			List<ConstraintModel> initialConstraints;

			IFilterConstraint newFilterConstraint = null;

			string resolvedValue = NullValueResult;

			if (dottedAddressToConstraints.TryGetValue(resolvedAddress.NumericDottedAddress, out initialConstraints) ||
				dottedAddressToConstraints.TryGetValue(resolvedAddress.NamedDottedAddress, out initialConstraints))
			{
				// A missing or empty list leaves every constraint untouched and returns
				// NullValueResult.
				if (initialConstraints.HasItems())
				{
					var initialConstraint = initialConstraints[0];

					resolvedValue = initialConstraint.Value;

					// handle multiple constraints
					for (int i = 1; i < initialConstraints.Count; i++)
					{
						// Each sibling copies filter and data address from the current constraint
						// but takes operator, value, connector and grouping from its model.
						var additionalConstraint = initialConstraints[i];

						newFilterConstraint = new FilterConstraint(_filterConstraint.DataSourceName, DataObjectHelper)
						{
							FilterID = _filterConstraint.FilterID,
							DataAddress = _filterConstraint.DataAddress,
							Operator = additionalConstraint.Operator,
							AttributeValue = additionalConstraint.Value,
							ConnectorFlags = additionalConstraint.Connector,
							GroupingFlags = additionalConstraint.Grouping
						};

						_additionalConstraints.Add(newFilterConstraint);
					}

					// newFilterConstraint holds the last sibling added, so it receives the closing
					// paren and the tail of the group.
					if (newFilterConstraint != null)
					{
						// need to wrap in parens
						if (_filterConstraint.GroupingFlags == WorkViewGroupping.Left)
						{
							// The constraint already opens a group, so one more left paren opens
							// the new inner group around it and its siblings.
							_filterConstraint.LeftParenCount++;
							newFilterConstraint.GroupingFlags = WorkViewGroupping.Right;
						}
						else if (_filterConstraint.GroupingFlags == WorkViewGroupping.Both)
						{
							// A constraint that both opened and closed a group keeps its left side
							// and hands its closing role to the last sibling.
							_filterConstraint.GroupingFlags = WorkViewGroupping.Left;
							newFilterConstraint.GroupingFlags = WorkViewGroupping.Right;
							_filterConstraint.LeftParenCount++;
						}
						else
						{
							// A plain constraint opens the group, and the last sibling closes it.
							_filterConstraint.GroupingFlags = WorkViewGroupping.Left;
							newFilterConstraint.GroupingFlags = WorkViewGroupping.Right;
						}

						// Parent scope moves to the last sibling while the original becomes
						// embedded.
						if (_filterConstraint.ConstraintScope == ConstraintScope.Parent)
						{
							_filterConstraint.ConstraintScope = ConstraintScope.Embedded;
							newFilterConstraint.ConstraintScope = ConstraintScope.Parent;
						}

						// Closing parens the original carried now follow the last sibling, so
						// enclosing groups still close after the whole set.
						newFilterConstraint.RightParenCount += _filterConstraint.RightParenCount;
						_filterConstraint.RightParenCount = 0;

						// The last sibling keeps the original's connector to whatever follows,
						// while the original now links to the siblings with the first model's
						// connector.
						newFilterConstraint.ConnectorFlags = _filterConstraint.ConnectorFlags;

						_filterConstraint.ConnectorFlags = initialConstraint.Connector;
					}

					_filterConstraint.AttributeValue = initialConstraint.Value;
					_filterConstraint.Operator = initialConstraint.Operator;

					ForceWildCardHandling = true;
				}
			}

			return resolvedValue;
		}

		/// <summary>
		/// Resolves the token after '~' and appends its encoded value, leaving _ixSource after what
		/// it consumed. Keywords are matched on the upper-cased remainder, so they ignore case.
		/// Several tokens (~?, ~!, ~=) consume everything to the end of the source, so they must
		/// come last in it, and ~NULL clears the buffer instead of appending.
		/// </summary>
		private void appendTildeMacroResults()
		{
			_ixSource++;
			// A trailing '~' is copied as is.
			if (_ixSource == _sourceStringLen)
			{
				_sb.Append('~');
				return;
			}
			char ch = _sourceString[_ixSource];
			string value = String.Empty;
			// sCompare is the whole remainder upper-cased, so '~user' matches USER just as '~USER'
			// does.
			string sCompare = _sourceString.Substring(_ixSource).ToUpper();
			bool tokenDone = false;
			switch (ch)
			{
				case 'W':
				case 'w':
					if (sCompare.StartsWith("WORKFLOW"))
					{
						// The macro text comes from the constraint's AttributeValue; the cursor
						// then moves past the next ']' in the source.
						value = resolveWorkflowMacro(Session, _filterQuery, _filterConstraint);
						_ixSource = _sourceString.IndexOf(']', _ixSource) + 1;
						tokenDone = true;
					}
					break;
				case 'U':
				case 'u':
					// Accepts USER, or a lone 'U' that is the entire remainder; four characters
					// are skipped in both cases.
					if (sCompare.StartsWith("USER") || sCompare == "U")
					{
						value = Session.User.Name;
						// In a filter, a user-dependent value turns caching off, and a '*' or '%'
						// anywhere in the source turns the operator into a LIKE form.
						if (FilterQueryMode)
						{
							markFilterQueryAsNotCachable();
							checkSpecForWildCardMarker();
						}
						_ixSource += 4;
						tokenDone = true;
					}
					break;
				case 'R':
				case 'r':
					if (sCompare.StartsWith("REALNAME"))
					{
						// In object mode REALNAME is the object creator's real name, otherwise the
						// session user's.
						if (ObjectMode)
							value = CreatedByRealName;
						else
						{
							value = Session.User.RealName;
							if (FilterQueryMode)
							{
								markFilterQueryAsNotCachable();
								checkSpecForWildCardMarker();
							}
						}
						_ixSource += 8;
						tokenDone = true;
					}
					break;
				case 'O':
				case 'o':
					if (sCompare.StartsWith("OBJECTID"))
					{
						var objectId = ObjectId;
						value = objectId.ToString();
						_ixSource += 8;
						tokenDone = true;
					}
					break;
				case 'E':
				case 'e':
					if (sCompare.StartsWith("EMPTY"))
					{
						value = String.Empty;
						_ixSource += 5;
						tokenDone = true;
					}
					break;
				case 'N':
				case 'n':
					// Returns at once without appending; ResolveMacros sees the null buffer and
					// returns null.
					if (sCompare.StartsWith("NULL"))
					{
						tokenDone = true;
						value = null;
						_sb = null;
						_ixSource += 4;
						return;
					}
					break;
				case 'I':
				case 'i':
					tokenDone = true;
					var instituationId = Session.User.InstitutionID;
					value = instituationId.ToString();
					skipToEndOfToken();
					break;
				case '[':
					// Attribute macro: ~[address], ~[<address>] for pseudo objects, or an address
					// with ':' for associations. A filter query supplies base object, class and
					// call-stack constraints, object mode uses the object, and session mode
					// throws.
					long fbobid = 0;
					long fbclassid = 0;
					bool pseudoObjectMode = false;
					Dictionary<string, List<ConstraintModel>> macroStringConstraints = new Dictionary<string, List<ConstraintModel>>();
					if (FilterQueryMode) //within a filter constraint
					{
						markFilterQueryAsNotCachable();
						fbobid = _filterQuery.BaseObjectID;
						fbclassid = _filterQuery.BaseClassID;
						macroStringConstraints = _filterQuery.DottedAddressConstraints;
					}
					else if (ObjectMode)
					{
						fbobid = ObjectId;
						fbclassid = Class.ID;
					}
					else
					{
						throw new System.Exception(sCompare + " macro requires a valid object context - no object or filter set");
					}

					// Skips the '[' so the cursor rests on the address or on '<'.
					_ixSource++;

					// maybe we got '<' with no ']'?
					if (_ixSource < _sourceStringLen)
					{
						pseudoObjectMode = (_sourceString[_ixSource] == '<');
					}

					string mda = string.Empty;
					if (pseudoObjectMode)
					{
						// Pseudo form: the address runs to '>', and the character after it,
						// expected to be ']', is skipped as well.
						_ixSource++;
						mda = getCharsUntil('>');
						_ixSource++;
					}
					else
					{
						// The plain form allows nested brackets, e.g. ~[x[y]] yields x[y].
						mda = getCharsUntil(']', '[');
					}

					if (fbobid != 0)
					{
						IObject obj = null;

						if (fbobid <= 0)
						{
							// a negative base object id falls back on the class
							obj = _providerAccess.ObjectProvider.GetObject(Session, fbclassid, fbobid, GetObjectFlags.NoCreate);
						}
						else
						{
							obj = _providerAccess.ObjectProvider.GetObject(Session, fbobid, GetObjectFlags.NoCreate);
						}

						// A colon marks an association path: the associated objects' IDs, made
						// positive, form a list like (12,15), or (0) when there are none.
						if (mda.Contains(":"))
						{
							ICoreObjectList<IObject> objectList = ObjectService.GetAssociatedObjects(Session, obj, mda);
							if (objectList.HasItems())
							{
								StringBuilder attrValueTemp = new StringBuilder(objectList.Count * 10);
								foreach (IObject current in objectList)
								{
									attrValueTemp.AppendFormat("{0},", Math.Abs(current.ID));
								}
								value = String.Format("({0})", attrValueTemp.ToString().TrimEnd(new char[] { ',' }));
							}
							else
							{
								value = String.Format("(0)");
							}

							// Contains maps to NotIn and any other operator to In, the same
							// mapping ~< uses.
							if (_filterConstraint.Operator == wvOperator.Contains)
							{
								_filterConstraint.Operator = wvOperator.NotIn;
							}
							else
							{
								_filterConstraint.Operator = wvOperator.In;
							}
						}
						else
						{
							// NamedDottedAddress mapping
							Dictionary<string, List<ConstraintModel>> namedDottedAddressConstraints = (!pseudoObjectMode) ? null/* indicates first lookup to assoc class constraints completely handled by function default */ : macroStringConstraints; // indicates fallback lookup to call stack constraints

							// Only the pseudo form consults the query's constraints before reading
							// the object; empty text becomes NullValueResult.
							var resolvedValue = getAttributeValue(mda, namedDottedAddressConstraints, obj);

							value = (String.IsNullOrEmpty(resolvedValue)) ? NullValueResult : resolvedValue;
						}
					}
					else // fbobid == 0
					{
						//try to handle call stack resolution of dotted addresses if it exit
						if (pseudoObjectMode && macroStringConstraints != null && fbclassid != 0)
						{
							// No base object: a pseudo macro with a known base class is filled
							// from the query's constraints instead.
							value = formatConstraintForPseudoObject(fbclassid, mda, macroStringConstraints);
						}
						else
						{
							value = NoBaseObjectId;

							var errorString = string.Format("The macro form ~[attr] require a valid object context - no object set");
							Meldanix.Logging.ErrorViewerWriter.Write(-1, errorString, Microsoft.Extensions.Logging.LogLevel.Error);
						}
					}

					tokenDone = true;
					break;
				case '{':
					{
						// ~{name} reads a runtime variable first, then the session property bag; a
						// missing value gives empty text.
						markFilterQueryAsNotCachable();
						_ixSource++; // skip over the {
						string propName = getCharsUntil('}');
						object propValue_Obj = null;
						if (propName.Length > 0)
						{
							//if propName is a runtime vairable that exist use it

							if (_serviceAccess.SessionStateService.TryGetRuntimeVariable(Session, propName, out propValue_Obj))
							{
								value = Convert.ToString(propValue_Obj);
							}
							else
							{
								IPropertyBag pb = _propertyBagProvider.GetSessionPropertyBag(Session, PropertyBagCachePolicy.DatabaseOnly);
								if (!pb.TryGetValue(propName, out propValue_Obj))
								{
									// Only when the source also contains '}*': the applications of
									// the constraint filter's class are initialized, the bag is
									// refreshed and the lookup is repeated once.
									if (_sourceString.Contains("}*"))
									{
										//We might be missing an application property bag, use the filters class
										//to attempt to find it
										var filter = ProviderAccess.FilterProvider.FromID(Session.DataSourceName, _filterConstraint.FilterID, false);
										if (filter != null)
										{
											foreach (var appl in filter.Class.Applications)
											{
												_workViewContext.InitializeApplication(Session, appl);
											}
										}
										//Can't remove this refresh because theoretically there is a unlikely chance that
										//the property bag is already there, used (cached) before the application
										//was added and partially initializing the bag
										pb.Refresh();

										// try again to find the value
										pb.TryGetValue(propName, out propValue_Obj);
									}
								}
								value = (propValue_Obj == null) ? "" : propValue_Obj.ToString();
							}
						}
						else
						{
							value = string.Empty;
						}

						tokenDone = true;
						break;
					}
				case '?':
					{
						// ~?filter or ~?{cacheVar}filter runs the named filter and yields an IN
						// value built from its results; it consumes the rest of the source.
						markFilterQueryAsNotCachable();

						value = string.Empty;
						tokenDone = true;
						_ixSource++;
						string propName = string.Empty;
						string filterName = string.Empty;
						if (_sourceString[_ixSource] == '{')
						{
							_ixSource++;// skip over the {
							propName = getCharsUntil('}');
							// The filter name is the trimmed text after the first '}' in the whole
							// source, e.g. ~?{Ids} Open Cases gives Open Cases with cache name
							// Ids.
							int cIxNextStar = _sourceString.IndexOf('}');
							filterName = _sourceString.Substring(cIxNextStar + 1).Trim(); ;
							object propValue_Obj = null;
							// if propName is a runtime vairable that exist use it
							if (_serviceAccess.SessionStateService.TryGetRuntimeVariable(Session, propName, out propValue_Obj))
							{
								// A runtime variable that already holds a value is reused instead
								// of running the filter again.
								value = Convert.ToString(propValue_Obj);
								loggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.LogDebug, () => $"Retrieved cached subfilter constraint results from property {propName}: \"{value}\"");
							}
							else
							{
								loggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.LogDebug, () => $"Will cache subfilter constraint results for filter \"{filterName}\" to property {propName}: ");
							}
						}
						else
						{
							filterName = _sourceString.Substring(_ixSource).Trim();
						}

						// An empty cached value also falls through to running the filter.
						if (value == "")
						{
							if (filterName.Length == 0)
							{
								throw loggingHelper.LogException(new System.Exception("Filter ~? constraint macro misconconfigured: " + _sourceString), (long)SessionDiagnosticsLogLevel.WorkView.LogError);
							}

							IClass classLastInMDAChain = null;
							// With an outer filter, its class's applications are searched in turn
							// and the first match wins; without one, all filters of the data
							// source are searched.
							if (_filterQuery != null && _filterQuery.Filter != null)
							{
								classLastInMDAChain = _filterQuery.Filter.Class;
							}

							IFilter innerFilter = null;

							//resolve constraint filter
							if (classLastInMDAChain == null)
							{
								innerFilter = ProviderAccess.FilterProvider.GetFilters(Session.DataSourceName).Find(filterName);
							}
							else
							{
								//since ~? can be used in any filterconstraint macro we need to search all the applications
								foreach (IApplication app in classLastInMDAChain.Applications)
								{
									innerFilter = ((Application)app).Filters.Find(filterName);
									if (innerFilter != null)
									{
										break;
									}
								}
							}

							if (innerFilter != null)
							{
								var fqProps = new FilterQuery.CreateFilterQueryProps(Session, innerFilter);

								// The subquery inherits the outer query's base class, base object
								// and call-stack constraints, so macros inside it resolve against
								// the same context.
								if (_filterQuery != null)
								{
									fqProps.BaseClassId = _filterQuery.BaseClassID;
									fqProps.BaseObjectId = _filterQuery.BaseObjectID;
									fqProps.DottedAddressConstraints = _filterQuery.DottedAddressConstraints;
								}

								IQueryResults queryResults = FilterQueryService.CreateFilterQuery(fqProps).Execute(-1);

								value = FilterService.CreateInClauseValueFromQueryResults(Session, queryResults);

								// if we have a valid cache var cache the results
								if (Meldanix.StringUtils.IsNotNullOrEmpty(propName))
								{
									// Stored under the cache name so later ~?{name} macros in this
									// session reuse the result.
									_serviceAccess.SessionStateService.SetRuntimeVariable(Session, propName, value);
								}
							}
							else
							{
								throw loggingHelper.LogException(new System.Exception("Unable to find filter for ~? subquery macro: " + filterName), (long)SessionDiagnosticsLogLevel.WorkView.LogError);
							}
						}

						if (_filterConstraint != null)
						{
							// Equals maps to In and Contains to NotIn; other operators stay as
							// they are.
							if (_filterConstraint.Operator == wvOperator.Equals)
							{
								_filterConstraint.Operator = wvOperator.In;
							}
							else if (_filterConstraint.Operator == wvOperator.Contains)
							{
								_filterConstraint.Operator = wvOperator.NotIn;
							}
						}

						_ixSource = _sourceStringLen; // all done now
					}
					break;
				case '!': //resolve ~!<dataset.attrname> to a list of dataset values
					// Only in a filter; elsewhere the token is not resolved and '~!' is written
					// out.
					if (FilterQueryMode) //within a filter constraint
					{
						value = string.Empty;
						tokenDone = true;
						StringBuilder setValues = new StringBuilder(1000);
						setValues.Append('(');
						// The dataset name is everything after '!', so this macro must end the
						// source.
						string attrName = _sourceString.Substring(_ixSource + 1);
						IDataSet dataset = ProviderAccess.DataSetProvider.GetDataSets(Session.DataSourceName).Find(attrName);
						if (dataset != null)
						{
							foreach (IDataSetValue dsValue in dataset.GetDataSetValues())
							{
								// Each value is wrapped in single quotes with inner quotes
								// doubled, e.g. O'Neil becomes 'O''Neil'.
								setValues.Append("'" + (Convert.ToString(dsValue.DataValue) ?? string.Empty).Replace("'", "''") + "',");
							}
						}

						// if we got nothing, put in a null
						if (setValues.Length == 1)
						{
							// An unknown or empty dataset yields (null); otherwise the trailing
							// comma is dropped and the list closed, e.g. ('a','b').
							setValues.Append("null)");
						}
						else
						{   // trim off the trailing comma
							setValues.Length--;
							// cap it off with a closing paren
							setValues.Append(')');
						}

						value = setValues.ToString();

						if (_filterConstraint != null)
						{
							if (_filterConstraint.Operator == wvOperator.Equals)
							{
								_filterConstraint.Operator = wvOperator.In;
							}
							else if (_filterConstraint.Operator == wvOperator.Contains)
							{
								_filterConstraint.Operator = wvOperator.NotIn;
							}
						}

						_ixSource = _sourceStringLen; // all done now
					}
					else
					{
						_ixSource++;
					}
					break;
				case '<':
					{
						// ~<group> needs a filter query and constraint; it yields the group's user
						// IDs like (3,9), or (0) for an unknown or empty group.
						this.validateFilterQueryMode();
						markFilterQueryAsNotCachable();
						_ixSource++; // skip over the <
						string groupName = getCharsUntil('>');

						var userGroup = _dataObjectHelper.WorkViewUtility.GetUserGroupFromName(Session.DataSourceName, groupName);
						if (userGroup == null)
						{
							// dig up which filter is causing the problem to warn the admin
							IFilterProvider fpcb = ProviderAccess.FilterProvider;
							IFilter fcb = fpcb.FromID(Session, this._filterConstraint.FilterID, false);
							// An unknown group is reported with the filter's name so it can be
							// traced to its configuration.
							Meldanix.Logging.ErrorViewerWriter.WriteMessage("The configured macro for filter ({0}) yielded a user group ({1}) that does not exist.",
								fcb.Name, groupName);
						}
						else
						{
							var users = userGroup.GetUsers(Session);
							if (users.Count > 0)
							{
								var userIds = new StringBuilder();
								foreach (var user in users)
								{
									userIds.AppendFormat("{0},", user.ID);
								}
								value = String.Format("({0})", userIds.ToString().TrimEnd(new char[] { ',' }));
							}
						}
						if (string.IsNullOrEmpty(value))
						{
							value = String.Format("(0)");
						}

						if (this._filterConstraint != null)
						{
							if (this._filterConstraint.Operator == wvOperator.Contains)
								this._filterConstraint.Operator = wvOperator.NotIn;
							else
								this._filterConstraint.Operator = wvOperator.In;
						}

						tokenDone = true;
					}
					break;
				case 't':
				case 'T':
					// ch is already T or t here, so each ~T token is a date; e.g.
					// ~TODAY+2:MM/dd/yyyy reads the spec +2:MM/dd/yyyy, adds two days and formats.
					if (sCompare.StartsWith("T", StringComparison.OrdinalIgnoreCase)) //today ?
					{
						markFilterQueryAsNotCachable();
						string specs = getAdvancedDataTimeSpec(true);
						value = getAdvancedDateTimeValueForMacro(_dateTime, specs);
						tokenDone = true;
					}
					break;
				case 'F':
				case 'f':
					if (sCompare.StartsWith("FIRSTOFMONTH"))
					{
						markFilterQueryAsNotCachable();
						string specs = getAdvancedDataTimeSpec(true);
						DateTime rel = WorkViewUtility.MoveToFirstDayOfMonth(_dateTime);
						value = getAdvancedDateTimeValueForMacro(rel, specs);
						tokenDone = true;
					}
					break;
				case 'L':
				case 'l':
					if (sCompare.StartsWith("LASTOFMONTH") || sCompare.StartsWith("LASTBUSINESSDAY")
						|| sCompare.StartsWith("LASTWEEKDAY"))
					{
						markFilterQueryAsNotCachable();
						string specs = getAdvancedDataTimeSpec(true);
						DateTime rel;
                        // The base date is chosen by searching the whole source: LASTOFMONTH
                        // first, then LASTWEEKDAY, else LASTBUSINESSDAY.
                        if (_sourceString.ToUpper().Contains("LASTOFMONTH"))
                        {
                            rel = WorkViewUtility.MoveToLastDayOfMonth(_dateTime);
                        }
                        else if (_sourceString.ToUpper().Contains("LASTWEEKDAY"))
                        {
                            rel = WorkViewUtility.MoveToLastWeekDay(_dateTime);
                        }
                        else
                        {
                            rel = WorkViewUtility.MoveToLastBusinessDay(_dateTime);
                        }
                        value = getAdvancedDateTimeValueForMacro(rel, specs);
						tokenDone = true;
					}
					break;
				case '=':
					{
						markFilterQueryAsNotCachable();
						//resolve the special ~=trigger_name that invokes the named ClassTrigger
						string triggerName = _sourceString.Substring(2);
						IClassTrigger ct = ClassTriggerProvider.GetClassTriggerByName(Session.DataSourceName, triggerName, true);
						if (ct == null)
						{
							throw new System.Exception("Trigger named in ~= macro not found: " + triggerName);
						}
						else
						{
							// The trigger runs as a programmatic event against the current object,
							// which is null outside object mode; its result, or empty text, is the
							// value.
							var classTriggerManager = this._classTriggerManagerFactory.CreateClassTriggerManager(Session, Object);
							object result = classTriggerManager.ProcessClassTriggers(ObjectEventType.ProgrammaticEvent, ct.ID);
							value = (result == null) ? "" : result.ToString();
						}
					}
					tokenDone = true;
					_ixSource = _sourceStringLen; // all done now
					break;
			}
			if (!tokenDone)
			{
				_sb.Append('~');
				_sb.Append(ch);
			}
			else
			{
				// A recognized token appends only its encoded value; the '~' itself is dropped.
				_sb.Append(_encodeFunc(value));
			}
		}

		/// <summary>
		/// Reads an attribute for ~[...], first trying call-stack constraints when initialLookup is
		/// given. An exact match on the resolved address, named form before numeric, returns the
		/// first constraint's value. Otherwise, for a dotted address, a constraint on the first
		/// segment is parsed as an object ID, that object is loaded and the rest of the numeric
		/// address is read from it; e.g. a first-segment constraint of 123 makes the remainder come
		/// from object 123. A non-numeric value makes long.Parse throw; with no match,
		/// fallbackObject supplies the value.
		/// </summary>
		private string getAttributeValue(string dataAddress, Dictionary<string, List<ConstraintModel>> initialLookup, IObject fallbackObject)
		{
			// Without an object the result is empty, even when constraints could answer.
			if (fallbackObject == null)
			{
				return string.Empty;
			}

			if (initialLookup != null)
			{
				List<ConstraintModel> constraints = null;
				var resolvedAddress = ProviderAccess.DottedAddressProvider.CreateDottedAddress(Session, fallbackObject.Class, dataAddress);

				if (initialLookup.TryGetValue(resolvedAddress.NamedDottedAddress, out constraints) || initialLookup.TryGetValue(resolvedAddress.NumericDottedAddress, out constraints))
				{
					// A match whose list is empty falls through to the object's own value.
					if (constraints.Count > 0)
					{
						return constraints[0].Value;
					}
				}
				else if (resolvedAddress.NumericDottedAddress.Contains("."))
				{
					// resolve first step of chain
					var namedPart = resolvedAddress.NumericDottedAddress.Substring(0, resolvedAddress.NumericDottedAddress.IndexOf('.'));
					var numericPart = resolvedAddress.NamedDottedAddress.Substring(0, resolvedAddress.NamedDottedAddress.IndexOf('.'));
					var remainder = resolvedAddress.NumericDottedAddress.Substring(resolvedAddress.NumericDottedAddress.IndexOf('.') + 1);

					if (initialLookup.TryGetValue(namedPart, out constraints) || initialLookup.TryGetValue(numericPart, out constraints))
					{
						if (constraints.Count > 0)
						{
							var initialLookupObject = ProviderAccess.ObjectProvider.GetObject(Session, long.Parse(constraints[0].Value),
								GetObjectFlags.NoCreate);

							return initialLookupObject.GetAttributeValueBy(remainder, false);
						}
					}
				}
			}

			return fallbackObject.GetAttributeValueBy(dataAddress, false);
		}

		/// <summary>
		/// Resolves the token after '%'; ch is the code letter and ch2 the character after it, or a
		/// space past the end. Most codes skip the rest of their letters, while codes that leave
		/// the cursor on ch let ResolveMacros copy that character literally, so %5 becomes %5.
		/// </summary>
		private void appendPercentMacroResults()
		{
			_ixSource++;
			if (_ixSource == _sourceStringLen)
			{
				_sb.Append('%');
				return;
			}
			char ch = _sourceString[_ixSource];
			char ch2 = (_ixSource + 1 < _sourceStringLen) ? _sourceString[_ixSource + 1] : ' ';
			string value = String.Empty;
			switch (ch)
			{
				case 'N':
				case 'n':
					// %N and %C give the class name and localized display name, empty outside
					// object mode.
					value = (Class != null) ? Class.Name : String.Empty;
					skipToEndOfToken();
					break;
				case 'C':
				case 'c':
					value = (Class != null) ? Class.DisplayNameLocalized : String.Empty;
					skipToEndOfToken();
					break;
				case 'I':
				case 'i':
					value = Institution.ToString();
					skipToEndOfToken();
					break;
				case 'D':
				case 'd':
					{ //process date specs ~[dddd]/~T/~F/~L/~W and modified date references
						// %D1 and %D2 give the object's created and revision dates as text;
						// outside object mode they are handled as date spec forms.
						if (ObjectMode && (ch2 == '1' || ch2 == '2'))
						{
							switch (ch2)
							{
								case '1':
									value = Convert.ToString(CreatedDate);
									break;
								case '2':
									value = Convert.ToString(RevisionDate);
									break;
							}
							// Allowing '1' and '2' lets the skip consume the digit along with the
							// letter, so %D1 is consumed whole.
							skipToEndOfToken("12");
							break;
						}
						// Reads an optional bracketed spec like %DT[-1:ddd]; ch2 then picks the
						// base date.
						string datespecs = getBracketedAdvancedDataTimeSpec();
						switch (ch2)
						{
							case 'T':
							case 't':
								// Only %DT includes the time of day when no format is given; the
								// other forms default to the short date.
								value = getAdvancedDateTimeValueForMacro(_dateTime, datespecs, true);
								break;
							case 'F':
							case 'f':
								DateTime fom = WorkViewUtility.MoveToFirstDayOfMonth(_dateTime);
								value = getAdvancedDateTimeValueForMacro(fom, datespecs);
								break;
							case 'L':
							case 'l':
								DateTime eom = WorkViewUtility.MoveToLastDayOfMonth(_dateTime);
								value = getAdvancedDateTimeValueForMacro(eom, datespecs);
								break;
							case 'W':
							case 'w':
								DateTime lastweekday = WorkViewUtility.MoveToLastWeekDay(_dateTime);
								value = getAdvancedDateTimeValueForMacro(lastweekday, datespecs);
								break;
							case 'B':
							case 'b':
								DateTime lastworkday = WorkViewUtility.MoveToLastBusinessDay(_dateTime);
								value = getAdvancedDateTimeValueForMacro(lastworkday, datespecs);
								break;
							case ' ':
							case '[':
							default:
								value = getAdvancedDateTimeValueForMacro(_dateTime, datespecs);
								break;
						}
					}
					break;
				case 'U':
				case 'u':
					// %U1 to %U4 give the object's creator, reviser and their real names;
					// otherwise %U is the session user's name.
					if (ObjectMode && (ch2 == '1' || ch2 == '2' || ch2 == '3' || ch2 == '4'))
					{
						switch (ch2)
						{
							case '1':
								value = CreatedBy;
								break;
							case '2':
								value = RevisionBy;
								break;
							case '3':
								value = CreatedByRealName;
								break;
							case '4':
								value = RevisionByRealName;
								break;
						}
						skipToEndOfToken("1234");
						break;
					}

					value = Session.User.Name;
					skipToEndOfToken();
					break;
				case 'R':
				case 'r':
					if (ObjectMode)
						value = Session.User.RealName;
					else
						value = Session.User.RealName;
					skipToEndOfToken();
					break;
				case '#':
					// %# is a single character, so only that one is skipped.
					value = Convert.ToString(ObjectId);
					_ixSource++;
					break;
				case 'A':
				case 'a':
					// %A reads a data address such as %a(1.2) or %aName and looks it up on the
					// object.
					string data = getDataAddress();
					value = GetAttributeValue(data);
					break;
				case 'S':
					// Only uppercase %S[seq] or %S[seq:mask] is a sequence; without '[' the value
					// is empty and the S is then copied by ResolveMacros.
					if (ch2 == '[')
					{
						_ixSource += 2; // skip over the [
						string seqData = getCharsUntil(']');
						value = getSequenceValue(Session, seqData);
					}
					break;
				case 'e':
				case 'E':
					{
						if (ch2 == ':')
						{
							// The user name is the source from index 3, i.e. after '%E:' when the
							// macro opens the string; a name without an email comes back
							// unchanged.
							var userName = _sourceString.Substring(3);
							loggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.LogTrace, () => $"Getting email address for user: {userName}");
							value = translateUserNameToEmail(Session, userName);
							loggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.LogDebug, () => $"Email address for user: {value}");
						}
						else
						{
							var user = Session.User;
							value = user.EmailAddress;
							loggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.LogDebug, () => $"Email address for current user: {value}");
						}

						// Moving the cursor past the end stops the scan, so %E must be the last
						// macro in the source.
						_ixSource = _sourceStringLen + 1; // all done now
					}
					break;
				case 'g':
				case 'G':
					{
						// %G:group yields the members' addresses joined by ';'; without ':' the
						// value is empty and the G is copied.
						if (ch2 == ':')
						{
							_ixSource += 2;
							var groupName = _sourceString.Substring(3);
							loggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.LogTrace, () => $"Getting email address for group: {groupName}");
							value = translateUserGroupNameToEmails(Session, groupName);
							loggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.LogDebug, () => $"Email addresses for group: {value}");
							_ixSource = _sourceStringLen + 1; // all done now
						}
					}
					break;
				// %% is an escaped percent sign.
				case '%':
					value = "%";
					_ixSource++;
					break;
				default:
					// Unknown code: a '%' is written and the code character is copied by
					// ResolveMacros on the next pass.
					value = "%";
					break;
			}
			_sb.Append(_encodeFunc(value));
		}

		/// <summary>
		/// Advances over letters and over any characters listed in nonAlphaDigits, stopping at a
		/// space, any other character or the end; e.g. from 'D' in '%D1 x' with "12" it stops at
		/// the space.
		/// </summary>
		private void skipToEndOfToken(string nonAlphaDigits = null)
		{
			while (_ixSource < _sourceStringLen)
			{
				char ch = _sourceString[_ixSource];
				if (ch == ' ' || (!char.IsLetter(ch) && (nonAlphaDigits == null || nonAlphaDigits.IndexOf(ch) == -1)))
					break;
				_ixSource++;
			}
		}

		/// <summary>
		/// Reads the address after %A. A letter first means a named address of letters, digits and
		/// dots; otherwise a numeric one of digits, where dots count only inside parentheses. With
		/// '(' the stop character, normally ')', is consumed; without it the cursor steps back so
		/// that character is copied. E.g. %a(1.2) gives 1.2, and %a12.x gives 12 and leaves .x as
		/// text.
		/// </summary>
		private string getDataAddress()
		{
			bool ds = false;
			bool parenUsed = false;
			StringBuilder attr = new StringBuilder(255);

			_ixSource++; // skip 'a' or 'A'

			// need to make a case for FK with a number e.g. a(1.2) e.g. (1.2)
			// if and FK is in the middle of the test then terminated by a non alpha numeric char
			// if an FK is at the end then end of the string is a fine terminator

			// determine if we have a paren
			if (_ixSource < _sourceStringLen)
			{
				if (_sourceString[_ixSource] == '(')
				{
					parenUsed = true;
					_ixSource++; // skip over (
				}

				// determine if the dotted address is direct attr address or an fk address
				if (char.IsLetter(_sourceString[_ixSource]))
				{
					ds = true;
				}
			}

			while (_ixSource < _sourceStringLen)
			{
				char ch = _sourceString[_ixSource++];
				if (ds)
				{
					if (ch == '.' || char.IsLetter(ch) || char.IsDigit(ch))
					{
						attr.Append(ch);
						continue;
					}

					if (!parenUsed)
						_ixSource--;
					break;
				}
				else
				{
					if (char.IsDigit(ch) || (parenUsed && ch == '.'))
					{
						attr.Append(ch);
						continue;
					}

					if (!parenUsed)
						_ixSource--;
					break;
				}
			}
			return attr.ToString();
		}

		/// <summary>
		/// Builds the SQL for ~Workflow[lifeCycle\queue] from the constraint's AttributeValue,
		/// which must contain '[' and end with ']'. The class is the filter's class, or for a
		/// dotted data address the class of its last attribute; when that attribute is a stock
		/// attribute, the related class of the next-to-last segment is used.
		/// </summary>
		private string resolveWorkflowMacro(Meldanix.ISession session, IFilterQuery filterQuery, IFilterConstraint constraint)
		{
			validateFilterQueryMode(filterQuery, constraint);
			var value = constraint.AttributeValue;
			var macroException = "~Workflow macro must be in the form ~Workflow[lifeCycleName\\queueNameOr*]. Given: " + value;
			var bracketIndex = value.IndexOf('[');
			if (bracketIndex == -1)
			{
				throw new ApplicationException(macroException);
			}
			var macroSegment = value.Substring(bracketIndex);
			var ma = constraint.DataAddress;
			var filter = filterQuery.Filter;
			var lastAttr = filter.Class;
			var classId = lastAttr.ID;
			if (ma.IndexOf('.') >= 0)
			{
				var attr = WorkViewUtility.GetLastAttributeFromDottedAddress(_providerAccess, session.DataSourceName, lastAttr, ma);
				if (attr is StockAttribute)
				{
					var sParts = ma.Split('.');
					var dottedAddress1 = sParts[sParts.Length - 2];
					attr = WorkViewUtility.GetLastAttributeFromDottedAddress(_providerAccess, session.DataSourceName, dottedAddress1);
					classId = attr.RelatedClassID;
				}
				else
				{
					classId = attr.ClassID;
				}
			}


			if (macroSegment.StartsWith("["))
			{
				macroSegment = macroSegment.Substring(1);
			}
			if (macroSegment.EndsWith("]"))
			{
				macroSegment = macroSegment.Substring(0, macroSegment.Length - 1);
			}
			else
			{
				throw new ApplicationException(macroException);
			}
			// [LC] gives no queue, [LC\Q] gives Q with its sub-queues, and [LC\\Q], whose middle
			// part is empty, gives Q alone; more than three parts, or three with a filled middle,
			// throws.
			var splitted = macroSegment.Split('\\');
			if (splitted.Length == 0 || splitted.Length > 3 || (splitted.Length == 3 && !String.IsNullOrEmpty(splitted[1])))
			{
				throw new ApplicationException(macroException);
			}
			var lcName = splitted[0];
			var queueName = String.Empty;
			if (splitted.Length == 3)
			{
				queueName = splitted[2];
			}
			else if (splitted.Length == 2)
			{
				queueName = splitted[1];
			}
			var includeSubQueue = splitted.Length == 2;


			return WorkflowUtility.GetSQLForWorkflowQueueMacro(session, classId, lcName, queueName, filterQuery, includeSubQueue);
		}

		/// <summary>
		/// Throws unless both a query and a constraint are present; ~Workflow and ~&lt; read both.
		/// </summary>
		private static void validateFilterQueryMode(IFilterQuery filterQuery, IFilterConstraint constraint)
		{
			if (filterQuery == null || constraint == null)
				throw new System.Exception("Macro requires a valid filterQuery and constraint to be provided");
		}
		private void validateFilterQueryMode()
		{
			validateFilterQueryMode(_filterQuery, this._filterConstraint);
		}

		/// <summary>
		/// Called by macros whose value varies with the user, the clock or session state; does
		/// nothing outside filter query mode.
		/// </summary>
		private void markFilterQueryAsNotCachable()
		{
			if (_filterQuery == null)
				return;
			_filterQuery.IsCacheable = false;
		}

		/// <summary>
		/// Returns the text from the cursor up to the terminator and moves the cursor past it. With
		/// nestedLevelStartsWith, each opener adds a level, so from 'x' in 'x[y]]' it returns
		/// 'x[y]'. If no terminator closes the text, empty text is returned and the cursor stays
		/// put.
		/// </summary>
		private string getCharsUntil(char terminator, char? nestedLevelStartsWith = null)
		{
			int ix = -1;

			if (nestedLevelStartsWith != null && (ix = _sourceString.IndexOf(nestedLevelStartsWith.Value, _ixSource)) != -1)
			{
				long nested = 1;
				while (nested > 0 && ix < _sourceString.Length)
				{
					char c = _sourceString[ix];
					if (c == terminator)
					{
						if (--nested == 0)
							break;
					}
					else if (c == nestedLevelStartsWith.Value)
					{
						nested++;
					}
					ix++;
				}
				if (nested > 0)
					ix = -1;
			}
			else
			{
				ix = _sourceString.IndexOf(terminator, _ixSource);
			}
			if (ix == -1)
				return String.Empty; // should be an exception but retain compatibility with previous logic
			int oldIx = _ixSource;
			_ixSource = ix + 1;
			return _sourceString.Substring(oldIx, ix - oldIx);
		}

		/// <summary>
		/// Unit for date math, chosen by the letter that ends the offset.
		/// </summary>
		private enum Units
		{
			Days,
			Months,
			Years
		}
		/// <summary>
		/// Applies optional date math and a format to dateTime. data is '+n' or '-n' with an
		/// optional unit letter m or y (days otherwise), then ':' and a format; a leading ':' gives
		/// only a format, and anything else is all format. E.g. '+3m:MM/dd/yyyy' adds three months
		/// before formatting, and '-2' subtracts two days.
		/// </summary>
		internal static string getAdvancedDateTimeValueForMacro(DateTime dateTime, string data, bool includeTimeByDefault = false)
		{
			//parse date math data and format spec.
			Units units = Units.Days;
			long offset = 0;
			string format = String.Empty;

			if (data.Length > 0)
			{
				int ix = data.IndexOf(':');
				if (data.StartsWith("+") || data.StartsWith("-"))
				{//math data
					if (ix > -1)
					{
						format = data.Remove(0, ix + 1);
						int lookForUnitsAt = ix;
						units = getDateMathUnits(data, ref lookForUnitsAt);
						// The offset keeps its sign: '+3' parses to 3 and '-2' to -2.
						offset = Convert.ToInt64(data.Substring(0, lookForUnitsAt));
					}
					else
					{
						int lookForUnitsAt = data.Length;
						units = getDateMathUnits(data, ref lookForUnitsAt);
						data = data.Substring(0, lookForUnitsAt);
						offset = Convert.ToInt64(data);
					}
				}
				else if (data.StartsWith(":")) //no date math - just format data
				{
					format = data.Remove(0, ix + 1);
				}
				else
				{ //assume all format no math
					format = data;
				}
			}
			if (offset != 0)
			{
				switch (units)
				{
					case Units.Days:
						dateTime = dateTime.AddDays((int)offset);
						break;
					case Units.Months:
						dateTime = dateTime.AddMonths((int)offset);
						break;
					case Units.Years:
						dateTime = dateTime.AddYears((int)offset);
						break;
				}
			}
			if (format.Length > 0)
			{
				// Known format names go through DateTimeFormatUtility; anything else is handled as
				// a legacy format string.
				DateTimeFormat newFormat = DateTimeFormatUtility.GetDateFormatNoException(format);
				if (newFormat != DateTimeFormat.UnknownDateTimeFormat)
					return DateTimeFormatUtility.ToString(dateTime, newFormat);

				return WorkViewUtilities.ConvertLegacyDateFormat(format, dateTime);
			}
			// Without a format, the full date and time is returned only when includeTimeByDefault
			// is set.
			return (includeTimeByDefault) ? dateTime.ToString() : dateTime.ToShortDateString();
		}

		/// <summary>
		/// Checks the character before lookForUnitsAt; a non-digit is the unit letter and is
		/// stepped over so the number ends before it. m or M means months, y or Y years, and any
		/// other letter days.
		/// </summary>
		private static Units getDateMathUnits(string data, ref int lookForUnitsAt)
		{
			Units units;
			units = Units.Days;
			char uc = data[lookForUnitsAt - 1];
			if (!char.IsDigit(uc))
			{ //is 'd','D' or 'y','Y" or 'm','M'
				lookForUnitsAt = lookForUnitsAt - 1;
				switch (uc)
				{
					case 'M':
					case 'm':
						units = Units.Months;
						break;
					case 'Y':
					case 'y':
						units = Units.Years;
						break;
				}
			}
			return units;
		}

		/// <summary>
		/// Reads the current token, up to the next space or the end when untilSpaceOrEnd, else over
		/// letters and '012%:+-/', and returns it from its first '+', else first '-', else first
		/// ':' past position 0; with none of these the spec is empty. E.g. LASTOFMONTH-1 gives -1.
		/// </summary>
		internal string getAdvancedDataTimeSpec(bool untilSpaceOrEnd = false)
		{
			string spec = String.Empty;
			int ixBase = _ixSource;
			if (untilSpaceOrEnd)
			{
				_ixSource = _sourceString.IndexOf(' ', ixBase);
				if (_ixSource == -1)
					_ixSource = _sourceStringLen;
			}
			else
			{
				skipToEndOfToken("012%:+-/");
			}

			string talFormat = _sourceString.Substring(ixBase, _ixSource - ixBase);
			int ix = talFormat.IndexOf('+');
			if (ix > 0)
			{
				spec = talFormat.Substring(ix);
			}
			else
			{
				ix = talFormat.IndexOf('-');
				if (ix > 0)
					spec = talFormat.Substring(ix);
				else
				{
					ix = talFormat.IndexOf(':');
					if (ix > 0)
						spec = talFormat.Substring(ix);
				}
			}
			return spec;
		}

		/// <summary>
		/// Expects the cursor on the D of %D. The spec starts after a '[' right after D, or after
		/// one letter from TtFfBbLl0, and the cursor then moves past the closing ']'; with no
		/// bracket the letters are skipped and the spec is empty. E.g. %DF[+1] gives +1.
		/// </summary>
		internal string getBracketedAdvancedDataTimeSpec()
		{ //e.g. "~[T[-2:ddd)]" or "~[d[/T/t[-2,ddd)]"
			string dtValidChars = "TtFfBbLl0";
			char ch_1 = (_ixSource + 1 < _sourceStringLen) ? _sourceString[_ixSource + 1] : ' ';
			char ch_2 = ' ';
			if (dtValidChars.IndexOf(ch_1) != -1)
			{
				ch_2 = (_ixSource + 2 < _sourceStringLen) ? _sourceString[_ixSource + 2] : ' ';
			}

			int spec_start_ix;
			if (ch_1 == '[')
			{
				spec_start_ix = _ixSource + 2;
			}
			else if (ch_2 == '[')
			{
				spec_start_ix = _ixSource + 3;
			}
			else
			{
				skipToEndOfToken();
				return String.Empty;
			}

			string dtSpec = String.Empty;
			int end_ix = _sourceString.IndexOf(']', spec_start_ix);
			if (end_ix != -1)
			{
				dtSpec = _sourceString.Substring(spec_start_ix, end_ix - spec_start_ix);
				_ixSource = end_ix + 1;
			}
			return dtSpec;
		}

		/// <summary>
		/// Returns the value of a sequence resolved with the sequence format mask.
		/// </summary>
		/// <param name="data">Formatted string containing the sequence name and format mask.</param>
		/// <returns>Sequence.</returns>
		internal string getSequenceValue(Meldanix.ISession session, string data)
		{
			string value = String.Empty;
			string sSeqName = String.Empty;
			string sSeqSpec = String.Empty;
			// data is a sequence name or numeric ID, optionally followed by ':' and a mask; a name
			// that parses as a number is looked up by ID.
			int ixColon = data.IndexOf(':');
			if (ixColon > 0)
			{
				sSeqName = data.Substring(0, ixColon);
				sSeqSpec = data.Remove(0, ixColon + 1);
			}
			else
			{
				sSeqName = data;
			}
			long nSeqId = 0;
			long nSeqNbr = 0;
			ISequence seq = null;
			if (Int64.TryParse(sSeqName, out nSeqId))
			{
				seq = _providerAccess.SequenceProvider.FromID(session.DataSourceName, nSeqId);
			}
			else
			{
				seq = _providerAccess.SequenceProvider.FromName(session.DataSourceName, sSeqName);
			}
			nSeqNbr = SequenceService.GetSequenceCurrentDBValue(session.DataSourceName, seq);
			if (sSeqSpec.Length > 0)
			{
				// A %X form is checked before %ld: %4X with 255 gives 00FF, and INV-%6ld with 42
				// gives INV-000042; without a mask the bare number is returned.
				int mpos = sSeqSpec.IndexOf("%");
				int hpos = sSeqSpec.IndexOf("X", mpos);
				int dpos = sSeqSpec.IndexOf("ld", mpos);
				if (hpos > -1)
				{
					string sHexLen = string.Empty;
					string sMask = sSeqSpec.Substring(mpos, hpos - mpos + 1);
					if (String.Compare(sMask, "%X", true, CultureInfo.InvariantCulture) != 0)
					{
						sHexLen = sMask.Substring(1, sMask.Length - 2);
					}
					string sf = "{0:X" + sHexLen + "}";
					sSeqSpec = sSeqSpec.Replace(sMask, String.Format(sf, nSeqNbr));
				}
				else if (dpos > -1)
				{
					string sLen = string.Empty;
					string sMask = sSeqSpec.Substring(mpos, dpos - mpos + 2);
					if (String.Compare(sMask, "%ld", true, CultureInfo.InvariantCulture) != 0)
					{
						sLen = sMask.Substring(1, sMask.Length - 3);
					}
					string sf = "{0:d" + sLen + "}";
					sSeqSpec = sSeqSpec.Replace(sMask, String.Format(sf, nSeqNbr));
				}
				value = sSeqSpec;
			}
			else
			{
				value = Convert.ToString(nSeqNbr);
			}
			return value;
		}

		/// <summary>
		/// A '*' or '%' anywhere in the source makes Equals a Like and Contains a NotLike; other
		/// operators stay.
		/// </summary>
		private void checkSpecForWildCardMarker()
		{
			if (_sourceString.Contains("*") || _sourceString.Contains("%"))
			{
				if (this._filterConstraint.Operator == wvOperator.Equals)
					this._filterConstraint.Operator = wvOperator.Like;
				else if (this._filterConstraint.Operator == wvOperator.Contains)
					this._filterConstraint.Operator = wvOperator.NotLike;
			}
		}

		/// <summary>
		/// Falls back to the given name, after logging, when the user is unknown or has no email.
		/// </summary>
		private string translateUserNameToEmail(Meldanix.ISession session, string source)
		{
			var user = _dataObjectHelper.WorkViewUtility.UserFromName(session.DataSourceName, source, UserType.All);
			if (user != null && user.EmailAddress.IsNotNullOrEmpty())
			{
				return user.EmailAddress;
			}
			return reportBadUserEmail(source);
		}
		/// <summary>
		/// Joins members' addresses with ';' without a trailing separator; members lacking one are
		/// logged and left out, and an unknown group returns its own name.
		/// </summary>
		private string translateUserGroupNameToEmails(Meldanix.ISession session, string source)
		{
			var userGroup = _dataObjectHelper.WorkViewUtility.GetUserGroupFromName(session.DataSourceName, source);
			if (userGroup != null)
			{

				StringBuilder sb = new StringBuilder(200);
				foreach (var user in userGroup.GetUsers(session))
				{
					if (user != null && user.EmailAddress.IsNotNullOrEmpty())
					{
						sb.Append(user.EmailAddress + ";");
					}
					else
					{
						reportBadUserEmail(user.Name);
					}
				}
				if (sb.Length > 0)
				{
					sb.Length--;
				}
				return sb.ToString();
			}

			return reportBadGroupName(source);
		}
		/// <summary>
		/// Logs when a logger exists and returns the input unchanged, so the output holds the name
		/// in place of an address.
		/// </summary>
		private string reportBadUserEmail(string source)
		{
			if (loggingHelper != null)
			{
				loggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.LogError, () =>
				{
					return $"Invalid user name OR user has no valid email address associated: {source}";
				});
			}
			return source;
		}
		private string reportBadGroupName(string source)
		{
			if (loggingHelper != null)
			{
				loggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.LogError, () => $"Invalid user group name - group not found: {source}");
			}
			return source;
		}

		#endregion
	}
}
