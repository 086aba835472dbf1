using Meldanix.Common;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	/// Class representing one class trigger
	/// </summary>
	class ClassTrigger : BasicDataObjectContainer<rmclasstrigger>, IClassTrigger
	{
		#region Constructors 

		/// <summary>
		/// Constructor
		/// </summary>
		public ClassTrigger(
			string dataSourceName,
			rmclasstrigger dataObject,
			IDataObjectHelper dataObjectHelper)
			: base(dataObject)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			Guard.VerifyArgumentNotNull(
				dataObjectHelper, nameof(dataObjectHelper));

			DataSourceName = dataSourceName;

			DataObjectHelper = dataObjectHelper;

			// PublicationOnly lets racing threads each build the list, but only the first result
			// is kept; a builder that throws is run again on the next read.
			_bucketTargetAddressAttributeIDs = new Lazy<List<long>>(
				() => GetBucketTargetAddressAttributeIDs(),
				LazyThreadSafetyMode.PublicationOnly);

			_attributesCausingRecalculate = new Lazy<List<long>>(
				() => GetAttributesCausingReCalculate(),
				LazyThreadSafetyMode.PublicationOnly);
		}

		private readonly object _lockSync = new object();

		#endregion // Constructors

		#region Private Properties

		private IProviderAccess ProviderAccess
		{
			get { return DataObjectHelper.ProviderAccess; }
		}

		private IClassProvider ClassProvider
		{ get { return ProviderAccess.ClassProvider; } }

		private IClassTriggerBucketProvider BucketProvider
		{
			get { return ProviderAccess.ClassTriggerBucketProvider; }
		}

		private IDataObjectHelper DataObjectHelper { get; }

		#endregion // Private Properties

		#region Public Properties

		public string DataSourceName { get; private set; }

		/// <summary>
		/// Unique ID
		/// </summary>
		[DatabaseColumn("classtriggerid")]
		public long ID
		{
			get { return this.DataObject.classtriggerid; }
		}

		/// <summary>
		/// Type of Aggregate function
		/// </summary>
		[DatabaseColumn("aggregatetype")]
		public AggregateType AggregateType
		{
			get { return (AggregateType)this.DataObject.aggregatetype; }
		}

		public IEnumerable<long> AttributesCausingRecalculate => _attributesCausingRecalculate.Value;

		public ICoreObjectList<IClassTriggerBucket> Buckets => BucketProvider.GetClassTriggerBucketsForAggregate(DataSourceName, ID);

		/// <summary>
		/// Bucket Attribute Address?
		/// </summary>
		[DatabaseColumn("bucketselectaddr")]
		public string BucketSelectorAddress
		{
			get { return this.DataObject.bucketselectaddr; }
		}

		public IEnumerable<long> BucketTargetAddressAttributeIDs => _bucketTargetAddressAttributeIDs.Value;

		/// <summary>
		/// WorkView Class ID
		/// </summary>
		[DatabaseColumn("classid")]
		public long ClassID
		{
			get { return this.DataObject.classid; }
		}

		/// <summary>
		/// Constraint Attribute Address?
		/// </summary>
		[DatabaseColumn("constraintaddress")]
		public string ConstraintDataAddress
		{
			get { return this.DataObject.constraintaddress; }
		}

		/// <summary>
		/// Constraint Set ID?
		/// </summary>
		[DatabaseColumn("constraintsetid")]
		public long ConstraintSetID
		{
			get { return this.DataObject.constraintsetid; }
		}

		/// <summary>
		/// Trigger Description
		/// </summary>
		[DatabaseColumn("rmdescription")]
		public string Description
		{
			get { return this.DataObject.rmdescription; }
		}

		public bool DirectlyAffectsLocalObjectData
		{
			get
			{
				AggregateType at = AggregateType;
				// True only for types from Value to AttributeCopy, which relies on the enum order,
				// and only when the target address has no dot, so it names a local attribute. A
				// null TargetAddress throws here.
				if ((at >= AggregateType.Value && at <= AggregateType.AttributeCopy) && TargetAddress.IndexOf('.') == -1)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Trigger which events to execute this for: see ObjectEventType
		/// </summary>
		[DatabaseColumn("eventtype")]
		public ObjectEventType EventTypes
		{
			get { return (ObjectEventType)this.DataObject.eventtype; }
		}

		/// <summary>
		/// Flags on this trigger indicating special handling
		/// </summary>
		[DatabaseColumn("flags")]
		public long Flags
		{
			get { return this.DataObject.flags; }
		}

		public bool IsBucketed
		{
			get
			{
				// Asks the bucket provider every time, so each read of this property queries the
				// bucket list again.
				return this.Buckets.Count > 0;
			}
		}

		/// <summary>
		/// True if this class trigger is for a calculation 
		/// (As Opposed to something like maintaining an attribute value)
		/// </summary>
		[DatabaseColumn("flags", (long)AggregateFlags.UseCalculatedSource)]
		public bool IsCalculation
		{
			get { return FlagUtility.IsFlagSet(this.Flags, AggregateFlags.UseCalculatedSource); }
		}

		/// <summary>
		/// True if disabled
		/// </summary>
		[DatabaseColumn("disabled", 1)]
		public bool IsDisabled
		{
			get { return this.DataObject.disabled == 1; }
		}

		[DatabaseColumn("flags", (long)AggregateFlags.IsForAttributeMaintenance)]
		public bool IsForAttributeMaintenance
		{
			get { return FlagUtility.IsFlagSet(this.Flags, AggregateFlags.IsForAttributeMaintenance); }
		}

		[DatabaseColumn("flags", (long)AggregateFlags.EnableLiveUpdate)]
		public bool IsLiveUpdateEnabled
		{
			get { return FlagUtility.IsFlagSet(this.Flags, AggregateFlags.EnableLiveUpdate); }
		}

		public IEquationManifest Manifest
		{
			get
			{
				if (_manifest == null)
				{
					// Checked again under the lock so that only one thread parses SourceSpec. The
					// lock is static and therefore shared by all triggers.
					lock (_manifestLock)
					{
						if (_manifest == null)
						{
							_manifest = EquationManifest.ToPostfix(this.SourceSpec, false);
						}
					}
				}

				return _manifest;
			}
		}

		/// <summary>
		/// Trigger Name
		/// </summary>
		[DatabaseColumn("rmname")]
		public string Name
		{
			get { return this.DataObject.rmname; }
		}

		/// <summary>
		/// Alternate WorkView Class ID
		/// </summary>
		[DatabaseColumn("sourceclassid")]
		public long SourceClassID
		{
			get { return this.DataObject.sourceclassid; }
		}

		/// <summary>
		/// Filter
		/// </summary>
		[DatabaseColumn("sourcefilterid")]
		public long SourceFilterID
		{
			get { return this.DataObject.sourcefilterid; }
		}

		/// <summary>
		/// Source Specification?
		/// </summary>
		[DatabaseColumn("sourcespec")]
		public string SourceSpec
		{
			get { return this.DataObject.sourcespec; }
		}

		/// <summary>
		/// Target Address (a "dotted address" to the target attribute)
		/// </summary>
		[DatabaseColumn("targetaddress")]
		public string TargetAddress
		{
			get { return this.DataObject.targetaddress; }
		}

		public long TargetAddressAttributeID
		{
			get
			{
				// Resolved on first read; afterwards the cached value stays, including 0 for an
				// unresolved address and -1 for a bad one.
				if (_targetAddressAttributeID == null)
					GetTargetAddressAttributeID();
				return _targetAddressAttributeID.Value;
			}
		}

		/// <summary>
		/// Test Data Attribute Address?
		/// </summary>
		[DatabaseColumn("testdataaddress")]
		public string TestDataAddress
		{
			get { return this.DataObject.testdataaddress; }
		}

		/// <summary>
		/// Test Filter ID?
		/// </summary>
		[DatabaseColumn("testfilterid")]
		public long TestFilterID
		{
			get { return this.DataObject.testfilterid; }
		}

		/// <summary>
		/// Test Operator: see wvOperator.
		/// </summary>
		[DatabaseColumn("testoperator")]
		public wvOperator TestOperator
		{
			get { return (wvOperator)this.DataObject.testoperator; }
		}

		/// <summary>
		/// Test Type
		/// </summary>
		[DatabaseColumn("testtype")]
		public long TestType
		{
			get { return this.DataObject.testtype; }
		}

		/// <summary>
		/// Test Value (string) 
		/// </summary>
		[DatabaseColumn("testvalue")]
		public string TestValue
		{
			get { return this.DataObject.testvalue; }
		}

		/// <summary>
		/// ID of the local attribute this trigger is for
		/// </summary>
		[DatabaseColumn("triggerattrid")]
		public long TriggerAttributeID
		{
			get { return this.DataObject.triggerattrid; }
		}

		/// <summary>
		/// True if there is a test condition for execution
		/// </summary>
		public bool UseCondition
		{
			// Any non-zero test type means there is a condition, whatever its value.
			get { return this.TestType == 0 ? false : true; }
		}

		public bool ShouldMatchConfiguredClassExactly
		{
			get
			{
				return
					FlagUtility.IsFlagSet(Flags, AggregateFlags.ExtendedClassesRequireConfiguration)
					|| FlagUtility.IsFlagSet(Flags, AggregateFlags.IsExactlyForConfiguredClass);
			}
		}

		public bool AllowUserEdits
		{
			get
			{
				return FlagUtility.IsFlagSet(Flags, AggregateFlags.UserEditable);
			}
		}

		private static readonly object _manifestLock = new object();
		#endregion // Public properties

		#region Public members

		public List<long> GetAttributesCausingReCalculate()
		{
			List<long> attributeIds = new List<long>();
			// An empty list means nothing causes a recalculation, for example when the class is
			// not found.
			if (DataSourceName != null)
			{
				IClass aggClass = ClassProvider.FromID(DataSourceName, ClassID);

				if (aggClass != null)
				{
					// Add the condition attribute
					if (UseCondition)
					{
						string attrName = TestDataAddress;
						// Only the first segment of a dotted condition address is a local
						// attribute; for "Case.Status" the lookup uses "Case".
						int dotIdx = attrName.IndexOf('.');
						if (dotIdx != -1)
							attrName = attrName.Substring(0, dotIdx);

						IAttribute condAttr = aggClass.Attributes.Find(attrName);
						if (condAttr != null && !attributeIds.Contains(condAttr.ID))
							attributeIds.Add(condAttr.ID);
					}

					// Add the calc attributes
					if (IsCalculation)
					{
						// The manifest is parsed again here instead of using the cached Manifest
						// property.
						foreach (object oCalcAttr in EquationManifest.ToPostfix(SourceSpec, false).AttributeManifest)
						{
							string calcAttrDottedAddress = oCalcAttr.ToString();
							IDottedAddress dotAddr = DataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(DataSourceName, aggClass, calcAttrDottedAddress);
							try
							{
								foreach (IAttribute calcAttr in dotAddr.GetAllDottedAddressAttributes())
								{
									if (calcAttr != null)
									{
										if (!attributeIds.Contains(calcAttr.ID))
											attributeIds.Add(calcAttr.ID);
									}
								}
							}
							catch (Exception x)
							{
								// A calc address that fails to resolve is logged and skipped, so
								// one bad reference does not drop the other attributes.
								ErrorViewerWriter.Write(x, true, null, LogLevel.Error);
							}

						}
					}
					else if (AggregateType != AggregateType.AttributeInverse)
					{
						// Count over "*" counts objects and reads no attribute, so nothing is
						// added for it.
						if (!(AggregateType == AggregateType.Count && SourceSpec == "*"))
						{
							IDottedAddress dotAddr = DataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(DataSourceName, aggClass, SourceSpec);
							foreach (IAttribute calcAttr in dotAddr.GetAllDottedAddressAttributes())
							{
								if (calcAttr != null && !attributeIds.Contains(calcAttr.ID))
									attributeIds.Add(calcAttr.ID);
							}
						}
					}
				}
			}
			return attributeIds;
		}

		public List<long> GetBucketTargetAddressAttributeIDs()
		{
			List<long> attrIDs = new List<long>();
			if ((!String.IsNullOrEmpty(DataSourceName))
				&& (!this.IsDisabled)
				&& (this.IsBucketed))
			{
				// the target attribute is on the bucketed class
				IClass wvclass = ClassProvider.FromID(DataSourceName, this.ClassID);
				// Throws if the class is not found or TargetAddress names no attribute on it. The
				// bucket addresses are resolved against the related class.
				wvclass = wvclass.Attributes.Find(this.TargetAddress).RelatedClass;
				// get each of the buckets and find the attribute for the bucketed class
				foreach (IClassTriggerBucket stdbuck in Buckets)
				{
					long attrID = GetTargetAddressAttributeID(wvclass, stdbuck);
					// A bucket whose address does not resolve adds 0, so the list keeps one entry
					// per bucket, in bucket order.
					attrIDs.Add(attrID);
				}
			}
			return attrIDs;
		}

		public bool GetReferencesTextTypeAttributes(ISession session)
		{
			AggregateType aggType = AggregateType;

			// only pre-fetch LongText attrs on attr copies
			if (aggType != AggregateType.AttributeCopy)
				return false;

			IClass wvClass = ClassProvider.FromID(DataSourceName, ClassID);

			if ((attrIsLocalLongTextAndTriggersFullObjectFetch(
					session, wvClass, TargetAddress)) ||
				(attrIsLocalLongTextAndTriggersFullObjectFetch(
					session, wvClass, TestDataAddress)))
			{
				return true;
			}

			// This cast assumes the manifest exposes a List<object>; any other collection type
			// throws InvalidCastException.
			List<object> sources = (List<object>)Manifest.AttributeManifest;
			foreach (object source in sources)
			{
				string dataAddress = source != null ? source.ToString() : null;
				if (attrIsLocalLongTextAndTriggersFullObjectFetch(
					session, wvClass, dataAddress))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the Target Address Attribute ID - the 
		/// last attribute in the dotted target address
		/// </summary>
		public long GetTargetAddressAttributeID()
		{
			// Reset first so that a disabled, bucketed or unresolved trigger caches 0 rather than
			// a stale ID.
			_targetAddressAttributeID = 0;
			if ((this.DataSourceName != null)
				&& (!this.IsDisabled)
				&& (StringUtils.IsNotNullOrEmpty(this.TargetAddress)))
			{
				// if the target address doesn't have a dot in it, load 
				// it because we need the attribute ID immediatly.
				// if it has a dot it really only needs to be
				// resolved on the first execution so we'll let
				// it happen naturally
				IClass wvclass = ClassProvider.FromID(this.DataSourceName, this.ClassID);
				if ((!this.IsBucketed) && (wvclass != null))
				{
					try
					{
						DottedAddress address = new DottedAddress(this.DataSourceName, wvclass,
								this.TargetAddress, this.ProviderAccess);
						IAttribute addArr = address.GetLastAttribute(false);
						if (addArr != null)
							_targetAddressAttributeID = addArr.ID;
					}
					catch (System.Exception)
					{
						ErrorViewerWriter.WriteMessage("Class Trigger ({0}: {1}) has an invalid Target Address" +
								" ({2})", Name, ID, this.TargetAddress);
						// -1 marks an address that threw while resolving, so it can be told apart
						// from 0, an address that gave no attribute.
						_targetAddressAttributeID = -1;
					}
				}
			}
			return _targetAddressAttributeID.Value;
		}

		public long GetTargetAddressAttributeID(IClass wvclass, IClassTriggerBucket bucket)
		{
			long retval = 0;
			if (wvclass != null)
			{
				// Unlike the parameterless overload, exceptions here are not caught.
				DottedAddress address = new DottedAddress(this.DataSourceName, wvclass,
						bucket.TargetAddress, this.ProviderAccess);
				IAttribute addArr = address.GetLastAttribute(false);
				if (addArr != null)
					retval = addArr.ID;
			}
			return retval;
		}

		public bool ShouldExecuteForEvent(ObjectEventType eventType)
		{
			if (this.IsDisabled)
			{
				return false;
			}

			// Update always runs every enabled trigger, whatever its configured event types.
			if (eventType == ObjectEventType.Update)
			{
				return true;
			}

			// Association-change triggers and association-change events only match each other;
			// either side without the bit rejects the other.
			if (((this.EventTypes & ObjectEventType.AssociationChange) != 0)
				&& (((eventType & ObjectEventType.AssociationChange) == 0)))
			{
				return false;
			}

			if (((eventType & ObjectEventType.AssociationChange) != 0)
				&& (((this.EventTypes & ObjectEventType.AssociationChange) == 0)))
			{
				return false;
			}

			// Beyond that, at least one configured event bit must overlap the event's bits within
			// Any.
			ObjectEventType evType = (eventType & ObjectEventType.Any);
			if ((this.EventTypes & evType) == 0)
			{
				return false;
			}

			return true;
		}

		public bool GetNeedToMatchSpecificExtensionClasses(ISession session)
		{
			if (!_needToMatchSpecificExtensionClasses.HasValue)
			{
				lock (_lockSync)
				{
					if (!_needToMatchSpecificExtensionClasses.HasValue)
					{
						// Computed once using the data source of the first session that asks;
						// later calls return that cached answer even for another data source.
						IClass baseClass = ClassProvider.FromID(session.DataSourceName, this.ClassID);
						_needToMatchSpecificExtensionClasses = CheckApplicableExtensionClasses(baseClass);
					}
				}
			}

			return _needToMatchSpecificExtensionClasses.Value;
		}

		public List<long> GetApplicableExtensionClasses(ISession session)
		{
			if (_extensionClassIDList == null)
			{
				lock (_lockSync)
				{
					if (_extensionClassIDList == null)
					{
						List<long> idList = new List<long>();
						IClass baseClass = ClassProvider.FromID(session.DataSourceName, this.ClassID);
						appendApplicableExtensionClasses(idList, baseClass);
						_extensionClassIDList = idList;
					}
				}
			}

			return _extensionClassIDList;
		}
		#endregion // Public methods

		#region Private members

		/// <summary>
		/// Checks recursively if the baseClass requires the consumers to search by extended class
		/// We are not confident we can move this down to the sql level, as some drivers (Microsoft SQL) run into issues with recursion.
		/// </summary>
		/// <param name="baseClass"></param>
		private bool CheckApplicableExtensionClasses(IClass baseClass)
		{
			ICoreObjectList<IClass> extendedClasses = baseClass.GetExtensionClasses(ClassFlags.NoFlags);
			foreach (IClass extendedClass in extendedClasses)
			{
				// True as soon as any extension class, at any depth, does not inherit this
				// configuration.
				if ((extendedClass.Flags & ClassFlags.ExtendedClassesInheritConfiguration) != ClassFlags.ExtendedClassesInheritConfiguration)
				{
					return true;
				}
				else
				{
					if (CheckApplicableExtensionClasses(extendedClass))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Gets a list of the extended class ids that have been configured to use the config from this class
		/// </summary>
		private void appendApplicableExtensionClasses(List<long> idlist, IClass baseClass)
		{
			// The base class is always first in the list; a class is recursed into only if it
			// inherits the configuration, so a non-inheriting class cuts off its whole subtree.
			idlist.Add(baseClass.ID);
			ICoreObjectList<IClass> extendedClasses = baseClass.GetExtensionClasses(ClassFlags.NoFlags);
			foreach (IClass extendedClass in extendedClasses)
			{
				if ((extendedClass.Flags & ClassFlags.ExtendedClassesInheritConfiguration) == ClassFlags.ExtendedClassesInheritConfiguration)
				{
					appendApplicableExtensionClasses(idlist, extendedClass);
				}
			}
		}

		private bool attrIsLocalLongTextAndTriggersFullObjectFetch(
			ISession session, IClass wvClass, string dataAddress)
		{
			// Dotted addresses reach other objects, so only local attributes can force a full
			// object fetch.
			if (StringUtils.IsNullOrEmpty(dataAddress) || (dataAddress.IndexOf('.') != -1))
				return false;

			DottedAddress testAddr = new DottedAddress(session, wvClass, dataAddress, this.ProviderAccess);

			IAttribute lastAttr = testAddr.GetLastAttribute(false);
			return ((lastAttr != null) && lastAttr.IsLongTextAttribute);
		}

		#endregion // Private members

		private readonly Lazy<List<long>> _bucketTargetAddressAttributeIDs;

		/// <summary>
		/// Id of the attribute for the last part of the
		/// target address Dotted Address
		/// </summary>
		private long? _targetAddressAttributeID = null;
		private bool? _needToMatchSpecificExtensionClasses = null;
		private volatile List<long> _extensionClassIDList;
		private Lazy<List<long>> _attributesCausingRecalculate;
		private volatile EquationManifest _manifest;
	}
}
