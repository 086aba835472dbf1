/*
 * Models the rows a workflow task editor shows for attribute assignments, query constraints, sort
 * orders, property assignments and screen actions. Each *Info class holds one row's data. Each
 * *ControlItem wraps an info for a bound view and turns its Changed event into PropertyChanged
 * notifications for its display columns. The *Parameters classes bundle arguments and check them
 * with Guard when they are constructed. The license services answer whether any of a fixed list of
 * product types is licensed, and the category singleton groups task types under one localized
 * name.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks.Attributes;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.WorkView;
using Meldanix.Workflow.Tasks;
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView
{

	/// <summary>
	/// Reads every value straight from the wrapped AttributeInfo, so the item keeps no copies that
	/// could drift from the info.
	/// </summary>
	public class AttributeControlItem : INotifyPropertyChanged
	{
		private IRepository _repository;

		private AttributeInfo _attributeInfo;

		public AttributeControlItem(IRepository repository, AttributeInfo attributeInfo)
		{
			_repository = repository;
			_attributeInfo = attributeInfo;
			// From here on, every Update on the info that really changes something raises these
			// three notifications, so a bound grid refreshes all three columns together.
			_attributeInfo.Changed += delegate
			{
				OnPropertyChanged("Name");
				OnPropertyChanged("SetterTypeAsString");
				OnPropertyChanged("Value");
			};
		}

		public AttributeInfo AttributeInfo
		{
			get
			{
				return _attributeInfo;
			}
		}

		public string Name
		{
			get
			{
				return _attributeInfo.Name;
			}
		}

		public string SetterTypeAsString
		{
			get
			{
				// Any setter type other than Property or Constant gives an empty string rather
				// than throwing, so such a row shows a blank cell.
				return _attributeInfo.SetterType switch
				{
					SetterType.Property => Strings.GetString("STR_RC_PROPERTY"), 
					SetterType.Constant => Strings.GetString("STR_RC_CONSTANT_VALUE"), 
					_ => string.Empty, 
				};
			}
		}

		public string Value
		{
			get
			{
				return _attributeInfo.Value;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// With no listener attached, the call does nothing.
		/// </summary>
		protected void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// Holds one attribute assignment. Name, numeric address and class ID are fixed at
	/// construction; setter type and value change only through Update.
	/// </summary>
	public class AttributeInfo : INotifyPropertyChanged
	{
		private string _name;

		private SetterType _setterType;

		private string _value;

		private string _numericAddress;

		private ItemID _classID;

		public ItemID ClassID
		{
			get
			{
				return _classID;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public string NumericAddress
		{
			get
			{
				return _numericAddress;
			}
		}

		public SetterType SetterType
		{
			get
			{
				return _setterType;
			}
		}

		public string Value
		{
			get
			{
				return _value;
			}
		}

		public AttributeInfo(string name, SetterType setterType, string value, string numericAddress, ItemID classID)
		{
			_name = name;
			_setterType = setterType;
			_value = value;
			_numericAddress = numericAddress;
			_classID = classID;
		}

		/// <summary>
		/// Compares both fields first, so Changed fires only on a real change. For example,
		/// Update(Constant, "5") on an info already holding Constant and "5" raises nothing, while
		/// Update(Constant, "6") raises Changed once. String != compares by value, so null and ""
		/// count as different.
		/// </summary>
		public void Update(SetterType setterType, string value)
		{
			if (_setterType != setterType || _value != value)
			{
				_setterType = setterType;
				_value = value;
				OnChanged();
			}
		}

		/// <summary>
		/// Carries no detail about what changed; listeners re-read all the values they show.
		/// </summary>
		public event EventHandler Changed;

		public void OnChanged()
		{
			if (this.Changed != null)
			{
				this.Changed(this, EventArgs.Empty);
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// The constructor requires a non-empty dataAddress but accepts any attribute value, including
	/// null or "". DataAddress stays settable after construction.
	/// </summary>
	public class AttributeValueParameters
	{
		public SetterType SourceType { get; }

		public string DataAddress { get; set; }

		public string AttributeValue { get; }

		public AttributeValueParameters(SetterType sourceType, string dataAddress, string attributeValue)
		{
			Guard.StringIsNotNullOrEmpty(dataAddress, "dataAddress");
			SourceType = sourceType;
			DataAddress = dataAddress;
			AttributeValue = attributeValue;
		}
	}

	/// <summary>
	/// Wraps one ConstraintInfo for a constraint grid and turns its operator, connector and
	/// grouping into the text each column shows.
	/// </summary>
	public class ConstraintControlItem : INotifyPropertyChanged
	{
		private IRepository _repository;

		private ConstraintInfo _constraintInfo;

		public ConstraintInfo ConstraintInfo
		{
			get
			{
				return _constraintInfo;
			}
		}

		public string Name
		{
			get
			{
				return _constraintInfo.Name;
			}
		}

		public string NumericAddress
		{
			get
			{
				return _constraintInfo.NumericAddress;
			}
		}

		public string SetterTypeAsString
		{
			get
			{
				return _constraintInfo.SetterType switch
				{
					SetterType.Property => Strings.GetString("STR_RC_PROPERTY"), 
					SetterType.Constant => Strings.GetString("STR_RC_CONSTANT_VALUE"), 
					_ => string.Empty, 
				};
			}
		}

		/// <summary>
		/// True only for SetterType.Constant; Property and any other setter type give false.
		/// </summary>
		public bool IsConstantSetterType
		{
			get
			{
				return _constraintInfo.SetterType == SetterType.Constant;
			}
		}

		public string OperatorAsString
		{
			get
			{
				// Shows the operator as SQL-like text. For example, wvNotEqualTo gives "<>" and
				// wvNull gives "IS NULL"; an operator not listed gives an empty string.
				return _constraintInfo.Operator switch
				{
					wvOperator.wvEqualTo => "=", 
					wvOperator.wvGreaterThan => ">", 
					wvOperator.wvGreaterThanOrEqual => ">=", 
					wvOperator.wvIn => "IN", 
					wvOperator.wvLessThan => "<", 
					wvOperator.wvLessThanOrEqual => "<=", 
					wvOperator.wvLike => "LIKE", 
					wvOperator.wvNotEqualTo => "<>", 
					wvOperator.wvNotLike => "NOT LIKE", 
					wvOperator.wvNotNull => "NOT NULL", 
					wvOperator.wvNull => "IS NULL", 
					_ => string.Empty, 
				};
			}
		}

		public string Value
		{
			get
			{
				return _constraintInfo.Value;
			}
		}

		public string Connector
		{
			get
			{
				// Any connector other than Or shows as "AND", the same as ConstraintInfo's default
				// connector, so this column is never blank.
				return _constraintInfo.Connector switch
				{
					wvConnector.AndConnector => "AND", 
					wvConnector.OrConnector => "OR", 
					_ => "AND", 
				};
			}
		}

		/// <summary>
		/// Reads the LeftOpen flag from Grouping. The setter passes the current Grouping, that flag
		/// and the new bool to FlagUtility.SetFlag and stores the result through
		/// ConstraintInfo.Grouping, which raises Changed on every write.
		/// </summary>
		public bool LeftParenthesis
		{
			get
			{
				return FlagUtility.IsFlagSet(_constraintInfo.Grouping, wvGrouping.LeftOpen);
			}
			set
			{
				_constraintInfo.Grouping = (wvGrouping)FlagUtility.SetFlag(_constraintInfo.Grouping, wvGrouping.LeftOpen, value);
			}
		}

		/// <summary>
		/// Works like LeftParenthesis but on the RightClosed flag of the same Grouping value.
		/// </summary>
		public bool RightParenthesis
		{
			get
			{
				return FlagUtility.IsFlagSet(_constraintInfo.Grouping, wvGrouping.RightClosed);
			}
			set
			{
				_constraintInfo.Grouping = (wvGrouping)FlagUtility.SetFlag(_constraintInfo.Grouping, wvGrouping.RightClosed, value);
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public ConstraintControlItem(IRepository repository, ConstraintInfo constraintInfo)
		{
			_repository = repository;
			_constraintInfo = constraintInfo;
			// Every Changed from the info, whether it comes from Update or a Grouping write,
			// re-announces these five columns.
			_constraintInfo.Changed += delegate
			{
				OnPropertyChanged("Name");
				OnPropertyChanged("SetterTypeAsString");
				OnPropertyChanged("Value");
				OnPropertyChanged("OperatorAsString");
				OnPropertyChanged("Connector");
			};
		}

		protected void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// Holds one constraint row. Name and numeric address are fixed; setter type, value, operator
	/// and connector change together through Update, and grouping changes through its own setter.
	/// </summary>
	public class ConstraintInfo : INotifyPropertyChanged
	{
		private string _name;

		private SetterType _setterType;

		private string _value;

		private wvOperator _op;

		private string _numericAddress;

		private wvConnector _conn;

		private wvGrouping _grouping;

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public string NumericAddress
		{
			get
			{
				return _numericAddress;
			}
		}

		public SetterType SetterType
		{
			get
			{
				return _setterType;
			}
		}

		public string Value
		{
			get
			{
				return _value;
			}
		}

		public wvOperator Operator
		{
			get
			{
				return _op;
			}
		}

		public wvConnector Connector
		{
			get
			{
				return _conn;
			}
		}

		/// <summary>
		/// Unlike Update, this setter does not compare with the old value, so every assignment
		/// raises Changed.
		/// </summary>
		public wvGrouping Grouping
		{
			get
			{
				return _grouping;
			}
			set
			{
				_grouping = value;
				OnChanged();
			}
		}

		/// <summary>
		/// The connector defaults to And and the grouping to NoParens, so a constraint built from
		/// the first five arguments alone is an ungrouped AND clause.
		/// </summary>
		public ConstraintInfo(string name, SetterType setterType, string value, wvOperator op, string numericAddress, wvConnector conn = wvConnector.AndConnector, wvGrouping grouping = wvGrouping.NoParens)
		{
			_name = name;
			_setterType = setterType;
			_value = value;
			_op = op;
			_numericAddress = numericAddress;
			_conn = conn;
			_grouping = grouping;
		}

		/// <summary>
		/// Writes all four fields and raises Changed once if at least one of them differs. Grouping
		/// is left untouched, so editing a row keeps its parentheses.
		/// </summary>
		public void Update(SetterType setterType, string value, wvOperator op, wvConnector conn)
		{
			if (_setterType != setterType || _value != value || _op != op || _conn != conn)
			{
				_setterType = setterType;
				_value = value;
				_op = op;
				_conn = conn;
				OnChanged();
			}
		}

		public event EventHandler Changed;

		public void OnChanged()
		{
			if (this.Changed != null)
			{
				this.Changed(this, EventArgs.Empty);
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// dataAddress must be non-empty; ConstraintValue is not checked and may be null or empty.
	/// DataAddress and ConstraintValue stay settable after construction, while the other values are
	/// fixed.
	/// </summary>
	public class ConstraintParameters
	{
		public wvOperator Operator { get; }

		public SetterType SetterType { get; }

		public string DataAddress { get; set; }

		public wvConnector Connector { get; }

		public wvGrouping Grouping { get; }

		public string ConstraintValue { get; set; }

		public ConstraintParameters(wvOperator wvOperator, SetterType sourceType, string dataAddress, wvConnector wvConnector, wvGrouping wvGrouping, string constraintValue)
		{
			Guard.VerifyArgumentNotNull<wvOperator>(wvOperator, "wvOperator");
			Guard.VerifyArgumentNotNull<SetterType>(sourceType, "sourceType");
			Guard.StringIsNotNullOrEmpty(dataAddress, "dataAddress");
			Guard.VerifyArgumentNotNull<wvConnector>(wvConnector, "wvConnector");
			Guard.VerifyArgumentNotNull<wvGrouping>(wvGrouping, "wvGrouping");
			Operator = wvOperator;
			SetterType = sourceType;
			DataAddress = dataAddress;
			Connector = wvConnector;
			Grouping = wvGrouping;
			ConstraintValue = constraintValue;
		}
	}

	/// <summary>
	/// Counts the module as licensed when at least one product type in a fixed list is licensed.
	/// </summary>
	internal class LicenseService : LicenseServiceBase
	{
		/// <summary>
		/// Order changes only how many license calls are made, because the checks below stop at the
		/// first licensed entry.
		/// </summary>
		private static readonly ProductType[] WorkViewProductTypes =
		{
			(ProductType)133,
			(ProductType)134,
			(ProductType)292,
			(ProductType)135,
			(ProductType)300,
			(ProductType)136,
			(ProductType)293,
			(ProductType)296,
			(ProductType)294,
			(ProductType)298,
			(ProductType)299,
			(ProductType)297,
			(ProductType)295,
			(ProductType)595,
			(ProductType)648
		};

		public LicenseService(ConfigurationModule module)
			: base(module)
		{
		}

		/// <summary>
		/// Delegates to the static check, so instance callers and static callers share one rule.
		/// </summary>
		public override bool IsLicensed(ILicenseService licenseService)
		{
			return WorkviewIsLicensed(licenseService);
		}

		public static bool WorkviewIsLicensed(ILicenseService licenseService)
		{
			// Any stops at the first match. If the second entry is licensed, only two
			// IsProductLicensed calls are made; if none is licensed, every entry is tried and the
			// result is false.
			return WorkViewProductTypes.Any(productType => licenseService.IsProductLicensed(productType));
		}

		/// <summary>
		/// Applies the same rule per session: true if the session is licensed for at least one
		/// listed product type.
		/// </summary>
		public static bool WorkViewIsSessionLicensed(ISession session, ILicenseService licenseService)
		{
			return WorkViewProductTypes.Any(productType => licenseService.IsSessionLicensedForProduct(session, productType));
		}
	}

	internal class NoLicenseService : LicenseServiceBase
	{
		public NoLicenseService(ConfigurationModule module)
			: base(module)
		{
		}

		/// <summary>
		/// Reports not licensed for any license service; the argument is never consulted.
		/// </summary>
		public override bool IsLicensed(ILicenseService licenseService)
		{
			return false;
		}
	}

	/// <summary>
	/// Wraps one PropertyInfo for a property-assignment grid. The class id given here is used to
	/// turn numeric data addresses into symbolic ones for display.
	/// </summary>
	public class PropertyControlItem : INotifyPropertyChanged
	{
		private IRepository _repository;

		private PropertyInfo _propertyInfo;

		private long _classId;

		public PropertyInfo PropertyInfo
		{
			get
			{
				return _propertyInfo;
			}
		}

		/// <summary>
		/// Unlike the other wrappers, the name is writable here and is passed straight to the info;
		/// the write raises no notification.
		/// </summary>
		public string PropertyName
		{
			get
			{
				return _propertyInfo.PropertyName;
			}
			set
			{
				_propertyInfo.PropertyName = value;
			}
		}

		public string SetterTypeAsString
		{
			get
			{
				return _propertyInfo.SetterType switch
				{
					PropertySetterType.Attribute => Strings.GetString("STR_RC_ATTRIBUTE"), 
					PropertySetterType.Template => Strings.GetString("STR_RC_TEMPLATE"), 
					PropertySetterType.Constant => Strings.GetString("STR_CONSTANT"), 
					PropertySetterType.Calculation => Strings.GetString("STR_OS_CALCULATION"), 
					_ => string.Empty, 
				};
			}
		}

		/// <summary>
		/// Returns the one field that matters for the current setter type: the template, the
		/// calculation, the constant or the data address.
		/// </summary>
		public string SignificantValue
		{
			get
			{
				PropertySetterType setterType = _propertyInfo.SetterType;
				if (setterType == PropertySetterType.Template)
				{
					// Previews at most the first 60 characters of the template, with a null
					// template treated as empty. Carriage returns are dropped and line feeds and
					// tabs become spaces, so "Dear\r\n\tX" becomes "Dear  X", with one space from
					// \n and one from \t. Cutting happens first, so dropped \r characters can
					// leave fewer than 60.
					string fullTemplate = _propertyInfo.Template ?? string.Empty;
					string template = fullTemplate.Substring(0, Math.Min(fullTemplate.Length, 60));
					if (template.IndexOf('\r') != -1)
					{
						template = template.Replace("\r", "");
					}
					if (template.IndexOf('\n') != -1)
					{
						template = template.Replace("\n", " ");
					}
					if (template.IndexOf('\t') != -1)
					{
						template = template.Replace("\t", " ");
					}
					return template;
				}
				if (setterType == PropertySetterType.Calculation)
				{
					// Returned as stored. It is null unless the XML constructor found a
					// calculation element or a caller set it.
					return _propertyInfo.Calculation;
				}
				if (setterType == PropertySetterType.Constant)
				{
					return _propertyInfo.ConstantValue;
				}
				// An attribute setter shows its data address in readable form; any other setter
				// type shows nothing.
				return (setterType != PropertySetterType.Attribute) ? string.Empty : displayableDataAddress(_propertyInfo.DataAddress);
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// This classId is kept apart from the info's own ClassID, and only this one is used for
		/// address lookups.
		/// </summary>
		public PropertyControlItem(IRepository repository, long classId, PropertyInfo propertyInfo)
		{
			_repository = repository;
			_propertyInfo = propertyInfo;
			_classId = classId;
			_propertyInfo.Changed += delegate
			{
				OnPropertyChanged("PropertyName");
				OnPropertyChanged("SetterTypeAsString");
				OnPropertyChanged("SignificantValue");
				OnPropertyChanged("ConstantValue");
				OnPropertyChanged("Calculation");
				OnPropertyChanged("TriggerID");
			};
		}

		protected void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Raises every column notification at once, for callers that edit the PropertyInfo through
		/// its setters, which raise no event.
		/// </summary>
		public void Update()
		{
			OnPropertyChanged("PropertyName");
			OnPropertyChanged("SetterTypeAsString");
			OnPropertyChanged("SignificantValue");
			OnPropertyChanged("TriggerID");
			OnPropertyChanged("Calculation");
			OnPropertyChanged("Constant");
			OnPropertyChanged("ConstantValue");
		}

		/// <summary>
		/// Null or empty gives "". Only addresses starting with a digit are translated: "12" is
		/// passed with the class id to WVClass.ToSymbolicAddress, while "Name", or any address
		/// whose class cannot be found, comes back unchanged. The repository must be the concrete
		/// Repository type, or the cast throws InvalidCastException.
		/// </summary>
		private string displayableDataAddress(string source)
		{
			WVClass wvClass;
			if (StringUtils.IsNullOrEmpty(source))
			{
				return "";
			}
			if (char.IsDigit(source[0]) && WVClass.TryFindByID((Meldanix.Configuration.Repository.Repository)_repository, new ItemID(RepositoryItemType.WVClass, _classId), out wvClass))
			{
				return wvClass.ToSymbolicAddress(source);
			}
			return source;
		}
	}

	/// <summary>
	/// Holds one property assignment. Unlike the other info types, every field has a public setter
	/// and none raises Changed, so owners call OnChanged or PropertyControlItem.Update after
	/// editing.
	/// </summary>
	public class PropertyInfo : INotifyPropertyChanged
	{
		private string _name;

		private long _applicationID;

		private long _classID;

		private PropertySetterType _setterType;

		private string _dataAddress;

		private bool _previous;

		private string _constantValue;

		private string _template;

		private string _calculation;

		/// <summary>
		/// Builds a new ItemID of type WVClass from the stored long on each read; an unset id gives
		/// an ItemID holding 0.
		/// </summary>
		public ItemID ClassID
		{
			get
			{
				return new ItemID(RepositoryItemType.WVClass, _classID);
			}
		}

		public ItemID ApplicationID
		{
			get
			{
				return new ItemID(RepositoryItemType.WVApplication, _applicationID);
			}
		}

		public string PropertyName
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public string DataAddress
		{
			get
			{
				return _dataAddress;
			}
			set
			{
				_dataAddress = value;
			}
		}

		public string ConstantValue
		{
			get
			{
				return _constantValue;
			}
			set
			{
				_constantValue = value;
			}
		}

		public string Calculation
		{
			get
			{
				return _calculation;
			}
			set
			{
				_calculation = value;
			}
		}

		public PropertySetterType SetterType
		{
			get
			{
				return _setterType;
			}
			set
			{
				_setterType = value;
			}
		}

		public string Template
		{
			get
			{
				return _template;
			}
			set
			{
				_template = value;
			}
		}

		public bool Previous
		{
			get
			{
				return _previous;
			}
			set
			{
				_previous = value;
			}
		}

		public event EventHandler Changed;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Starts with empty strings, the Attribute setter type and zero ids; the calculation stays
		/// null.
		/// </summary>
		public PropertyInfo()
		{
			_name = "";
			_setterType = PropertySetterType.Attribute;
			_dataAddress = "";
			_previous = false;
			_template = "";
			_classID = 0L;
			_applicationID = 0L;
			_constantValue = "";
		}

		/// <summary>
		/// Leaves the constant value and the calculation null.
		/// </summary>
		public PropertyInfo(string name, PropertySetterType setterType, string dataAddress, bool previous, string template, long classID, long applicationID)
		{
			_name = name;
			_setterType = setterType;
			_dataAddress = dataAddress;
			_previous = previous;
			_template = template;
			_classID = classID;
			_applicationID = applicationID;
		}

		/// <summary>
		/// Each missing node falls back to "", 0, false or setter type 1. The sourcetype attribute
		/// is parsed as a number and cast, so "3" gives the PropertySetterType whose value is 3.
		/// Non-numeric text makes Convert throw FormatException, and previous must read "True" or
		/// "False", in any letter case.
		/// </summary>
		public PropertyInfo(XmlElement xmlParameter)
		{
			XmlNode xmlNode = null;
			xmlNode = xmlParameter.SelectSingleNode("@name");
			_name = ((xmlNode != null) ? xmlNode.InnerText : string.Empty);
			xmlNode = xmlParameter.SelectSingleNode("@sourcetype");
			_setterType = (PropertySetterType)((xmlNode != null) ? Convert.ToInt64(xmlNode.InnerText) : 1);
			xmlNode = xmlParameter.SelectSingleNode("@dataaddress");
			_dataAddress = ((xmlNode != null) ? xmlNode.InnerText : string.Empty);
			xmlNode = xmlParameter.SelectSingleNode("@previous");
			_previous = ((xmlNode != null) ? Convert.ToBoolean(xmlNode.InnerText) : false);
			// Scans direct children only; if an element appears twice, the later one wins, and a
			// missing element leaves its field null.
			foreach (XmlNode childNode in xmlParameter.ChildNodes)
			{
				if (childNode.Name == "template")
				{
					_template = childNode.InnerText;
				}
				else if (childNode.Name == "calculation")
				{
					_calculation = childNode.InnerText;
				}
			}
			// Without an @, the path selects child elements, so applicationid and classid are read
			// from elements while name and constant are read from attributes.
			xmlNode = xmlParameter.SelectSingleNode("applicationid");
			_applicationID = ((xmlNode != null) ? Convert.ToInt64(xmlNode.InnerText) : 0);
			xmlNode = xmlParameter.SelectSingleNode("classid");
			_classID = ((xmlNode != null) ? Convert.ToInt64(xmlNode.InnerText) : 0);
			xmlNode = xmlParameter.SelectSingleNode("@constant");
			_constantValue = ((xmlNode != null) ? xmlNode.InnerText : string.Empty);
		}

		public void OnChanged()
		{
			if (this.Changed != null)
			{
				this.Changed(this, EventArgs.Empty);
			}
		}

		protected void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// Checks only sourceType and a non-empty propertyName; every other value may be empty or zero.
	/// All values are read-only after construction.
	/// </summary>
	public class PropertyValueParameters
	{
		public PropertySetterType SourceType { get; }

		public string PropertyName { get; }

		public string DataAddress { get; }

		public bool PreviousAttributeValue { get; }

		public long TriggerID { get; }

		public string ConstantValue { get; }

		public string Template { get; }

		public string Calculation { get; }

		public long ApplicationID { get; }

		public long ClassID { get; }

		public PropertyValueParameters(PropertySetterType sourceType, string propertyName, string dataAddress, bool usePreviousAttributeValue, long triggerID, string constantValue, string template, string calculation, long applicationID, long classID)
		{
			Guard.VerifyArgumentNotNull<PropertySetterType>(sourceType, "sourceType");
			Guard.StringIsNotNullOrEmpty(propertyName, "propertyName");
			SourceType = sourceType;
			PropertyName = propertyName;
			DataAddress = dataAddress;
			PreviousAttributeValue = usePreviousAttributeValue;
			TriggerID = triggerID;
			ConstantValue = constantValue;
			Template = template;
			Calculation = calculation;
			ApplicationID = applicationID;
			ClassID = classID;
		}
	}

	/// <summary>
	/// Names one screen action by id. Nothing in this class changes its fields after construction.
	/// </summary>
	public class ScreenActionInfo : INotifyPropertyChanged
	{
		private string _name;

		private long _id;

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public long ID
		{
			get
			{
				return _id;
			}
		}

		public ScreenActionInfo(long id, string name)
		{
			_name = name;
			_id = id;
		}

		public event EventHandler Changed;

		public void OnChanged()
		{
			if (this.Changed != null)
			{
				this.Changed(this, EventArgs.Empty);
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// Requires a positive action id and a non-empty name, so an id of 0 or -1 fails the check.
	/// </summary>
	public class ScreenActionParameters
	{
		public long ActionID { get; }

		public string ActionName { get; }

		public ScreenActionParameters(long actionID, string actionName)
		{
			Guard.VerifyArgumentGreaterThanZero(actionID, "actionID");
			Guard.StringIsNotNullOrEmpty(actionName, "actionName");
			ActionID = actionID;
			ActionName = actionName;
		}
	}

	/// <summary>
	/// Wraps one SortInfo for a sort grid, re-announcing both of its columns whenever the info
	/// changes.
	/// </summary>
	public class SortControlItem : INotifyPropertyChanged
	{
		private IRepository _repository;

		private SortInfo _sortInfo;

		public SortInfo SortInfo
		{
			get
			{
				return _sortInfo;
			}
		}

		public string Name
		{
			get
			{
				return _sortInfo.Name;
			}
		}

		public string SortTypeAsString
		{
			get
			{
				// Gives localized labels for the two named orders; any other value shows blank.
				return _sortInfo.SortType switch
				{
					SortInfo.SortTypeOptions.Ascending => Strings.GetString("STR_RC_WVC_ASCENDING"), 
					SortInfo.SortTypeOptions.Descending => Strings.GetString("STR_RC_WVC_DESCENDING"), 
					_ => string.Empty, 
				};
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public SortControlItem(IRepository repository, SortInfo sortInfo)
		{
			_repository = repository;
			_sortInfo = sortInfo;
			_sortInfo.Changed += delegate
			{
				OnPropertyChanged("Name");
				OnPropertyChanged("SortTypeAsString");
			};
		}

		protected void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	public class SortInfo : INotifyPropertyChanged
	{
		/// <summary>
		/// Ascending is 0 and Descending is 1. Field is another name for 0, so a sort stored as
		/// Field equals Ascending and shows as ascending.
		/// </summary>
		public enum SortTypeOptions
		{
			Ascending,
			Descending,
			// A sort by the field's value, in ascending order: the default when none is stored.
			Field = Ascending
		}

		private string _name;

		private SortTypeOptions _sortType;

		private string _numericAddress;

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public SortTypeOptions SortType
		{
			get
			{
				return _sortType;
			}
		}

		/// <summary>
		/// Raises Changed only when the order really changes, so repeating the current order is a
		/// no-op.
		/// </summary>
		public void Update(SortTypeOptions sortType)
		{
			if (_sortType != sortType)
			{
				_sortType = sortType;
				OnChanged();
			}
		}

		public string NumericAddress
		{
			get
			{
				return _numericAddress;
			}
		}

		public SortInfo(string name, SortTypeOptions sortType, string numericAddress)
		{
			_name = name;
			_sortType = sortType;
			_numericAddress = numericAddress;
		}

		public event EventHandler Changed;

		public event PropertyChangedEventHandler PropertyChanged;

		public void OnChanged()
		{
			if (this.Changed != null)
			{
				this.Changed(this, EventArgs.Empty);
			}
		}

		protected void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// The constructor requires a non-empty dataAddress; DataAddress stays settable afterwards,
	/// while SortType is fixed.
	/// </summary>
	public class SortParameters
	{
		public SortInfo.SortTypeOptions SortType { get; }

		public string DataAddress { get; set; }

		public SortParameters(SortInfo.SortTypeOptions sortType, string dataAddress)
		{
			Guard.VerifyArgumentNotNull<SortInfo.SortTypeOptions>(sortType, "sortType");
			Guard.StringIsNotNullOrEmpty(dataAddress, "dataAddress");
			SortType = sortType;
			DataAddress = dataAddress;
		}
	}

	/// <summary>
	/// Marks a task type as belonging to the shared WorkviewTaskTypeCategory instance.
	/// </summary>
	public class TaskTypeWorkViewCategoryAttribute : TaskTypeCategoryAttributeBase
	{
		public TaskTypeWorkViewCategoryAttribute()
			: base(WorkviewTaskTypeCategory.Instance)
		{
		}
	}

	/// <summary>
	/// Adds no behaviour of its own; Tconfig must be a reference type that implements
	/// ITaskTypeConfiguration.
	/// </summary>
	internal class WorkviewConfigurationServiceBase<Tconfig> : ConfigurationServiceBase<Tconfig> where Tconfig : class, ITaskTypeConfiguration
	{
		public WorkviewConfigurationServiceBase(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}
	}

	public class WorkviewTaskTypeCategory : Meldanix.Common.Core.Workflow.Tasks.ITaskTypeCategory
	{
		/// <summary>
		/// Created once, when the type is initialized. Instance always returns this object, so
		/// every task type marked with TaskTypeWorkViewCategoryAttribute shares it.
		/// </summary>
		private static WorkviewTaskTypeCategory _instance = new WorkviewTaskTypeCategory();

		/// <summary>
		/// Fixed literal, so every instance reports the same ID.
		/// </summary>
		private Guid _id = new Guid("1B9FE60D-EB2C-4F7A-98BE-845BE2F97040");

		public static WorkviewTaskTypeCategory Instance
		{
			get
			{
				return _instance;
			}
		}

		public Guid ID
		{
			get
			{
				return _id;
			}
		}

		/// <summary>
		/// Looked up on each read, so Name and Description follow the current localization.
		/// </summary>
		public string Name
		{
			get
			{
				return Strings.GetString("STR_RC_WORKVIEW");
			}
		}

		public string Description
		{
			get
			{
				return Strings.GetString("STR_WV_TASK_CATEGORY_DESC");
			}
		}

		public bool CanBeHidden
		{
			get
			{
				return true;
			}
		}
	}
}
