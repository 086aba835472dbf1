/*
 * Collects a workflow task's configuration in memory and then writes it to the database in one
 * pass inside a caller's transaction. The configuration covers custom properties, direct column
 * values, XML, keyword-type lists, panel fields, a target task type and a related-item
 * configuration. The row type Tdataobject decides every branch: GenAction is handled as an action,
 * anything else as a rule, and DeleteTaskConfiguration throws at save time for types other than
 * GenAction or Ruletable. The Set, SetXxx and WriteColumn methods only fill private fields;
 * SaveToDatabase deletes stored configuration, resets row columns, then applies column values,
 * properties, XML, keyword types, panel fields, the task-type change and finally the related
 * configuration. Because the related step runs last, its flag and type changes win over earlier
 * column writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core;
using Meldanix.Core.Workflow.Common.Flags;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using GenAction = FenteLor.action;
using Ruletable = FenteLor.ruletable;
using Panelfield = FenteLor.panelfield;
using IRelatedDocumentTaskConfiguration = Meldanix.Common.Core.Workflow.Tasks.IRelatedDocumentTaskConfiguration;

namespace Meldanix.Workflow.Core.Configuration
{
    /// <summary>
    /// One instance wraps one row object. Its task id and task type are read once in the
    /// constructor, and state builds up across calls until SaveToDatabase writes it.
    /// </summary>
    internal class TaskTypeConfigurationInternalWriter<Tdataobject> : ITaskTypeConfigurationInternalWriter where Tdataobject : DataObject
    {
        /// <summary>
        /// Pending column writes keyed by column. A second WriteColumn for the same column replaces
        /// the first value, and SaveToDatabase applies each entry through _dbColumns2Delegate after
        /// the reset done by deletion.
        /// </summary>
        private readonly Dictionary<DatabaseColumn, object> _dataObjectColumn2Value = new();
        /// <summary>
        /// Property bag to be saved. Keys compare case-insensitively, so "Name" and "NAME" are one
        /// entry and the last Set wins.
        /// </summary>
        private readonly Dictionary<string, object> _properties = new( StringComparer.InvariantCultureIgnoreCase );
        private readonly IPortfolioRelationService _portfolioRelationService;
        /// <summary>
        /// Static map from each writable column to a setter that unboxes the value to the column's
        /// type and assigns it on the row, viewed as GenAction or Ruletable. Only the columns
        /// listed here can be written, and both WriteColumn and SaveToDatabase throw for any other
        /// column. An unboxing cast such as (Int64)v throws InvalidCastException if the boxed value
        /// is a different type, for example a boxed Int32.
        /// </summary>
        private static readonly IReadOnlyDictionary<DatabaseColumn, Action<Tdataobject, object>> _dbColumns2Delegate = new Dictionary<DatabaseColumn, Action<Tdataobject, object>>
        {
            //Action GenAction Columns
            {
                GenAction.Columns.ACTIONHELP, ( o, v ) => o.GetDataObjectAs<Tdataobject, GenAction>().actionhelp = ( String ) v
            },
            {
                GenAction.Columns.ACTIONDESC, ( o, v ) => o.GetDataObjectAs<Tdataobject, GenAction>().actiondesc = ( String ) v
            },
            {
                GenAction.Columns.DLLNAME, ( o, v ) => o.GetDataObjectAs<Tdataobject, GenAction>().dllname = ( String ) v
            },
            {
                GenAction.Columns.FORMNUM, ( o, v ) => o.GetDataObjectAs<Tdataobject, GenAction>().formnum = ( Int64 ) v
            },
            {
                GenAction.Columns.FUNCTIONNAME, ( o, v ) => o.GetDataObjectAs<Tdataobject, GenAction>().functionname = ( String ) v
            },
            {
                GenAction.Columns.ITEMTYPENUM, ( o, v ) => o.GetDataObjectAs<Tdataobject, GenAction>().itemtypenum = ( Int64 ) v
            },
            {
                GenAction.Columns.KEYVALUECHAR, ( o, v ) => o.GetDataObjectAs<Tdataobject, GenAction>().keyvaluechar = ( String ) v
            },
            {
                GenAction.Columns.KEYTYPENUM, ( o, v ) => o.GetDataObjectAs<Tdataobject, GenAction>().keytypenum = ( Int64 ) v
            },
            {
                GenAction.Columns.KEYTYPENUM2, ( o, v ) => o.GetDataObjectAs<Tdataobject, GenAction>().keytypenum2 = ( Int64 ) v
            },
            {
                GenAction.Columns.KEYWORDNUM, ( o, v ) => o.GetDataObjectAs<Tdataobject, GenAction>().keywordnum = ( Int64 ) v
            },
            {
                GenAction.Columns.KEYOPERATOR, ( o, v ) => o.GetDataObjectAs<Tdataobject, GenAction>().keyoperator = ( Int64 ) v
            },
            {
                GenAction.Columns.LCNUM, ( o, v ) => o.GetDataObjectAs<Tdataobject, GenAction>().lcnum = ( Int64 ) v
            },
            {
                GenAction.Columns.NOTETYPENUM, ( o, v ) => o.GetDataObjectAs<Tdataobject, GenAction>().notetypenum = ( Int64 ) v
            },
            {
                GenAction.Columns.NOTILISTNUM, ( o, v ) => o.GetDataObjectAs<Tdataobject, GenAction>().notilistnum = ( Int64 ) v
            },
            {
                GenAction.Columns.PQUEUENUM, ( o, v ) => o.GetDataObjectAs<Tdataobject, GenAction>().pqueuenum = ( Int64 ) v
            },
            {
                GenAction.Columns.STATENUMFROM, ( o, v ) => o.GetDataObjectAs<Tdataobject, GenAction>().statenumfrom = ( Int64 ) v
            },
            {
                GenAction.Columns.STATENUMTO, ( o, v ) => o.GetDataObjectAs<Tdataobject, GenAction>().statenumto = ( Int64 ) v
            },
            {
                GenAction.Columns.FLAGS, ( o, v ) =>
                {
                    // The row's current flags are read so that the bits under the mask survive the
                    // write.
                    GenAction genAction = o.GetDataObjectAs<Tdataobject, GenAction>();
                    // Bits of the existing flags that fall inside the mask are kept and OR'd into
                    // the new value. The caller can add those bits through this column but cannot
                    // clear them, and every other bit comes from v. If a masked bit is set now and
                    // v is 0, the result is that masked bit alone.
                    Int64 flags2mask = genAction.flags & 0x40001800L;
                    genAction.flags = ( Int64 ) v | flags2mask;
                }
            },
            {
                GenAction.Columns.FLAGS2, ( o, v ) =>
                {
                    GenAction genAction = o.GetDataObjectAs<Tdataobject, GenAction>();
                    // Same rule for flags2 with its own mask: masked bits already set stay set,
                    // and all other bits are taken from v.
                    Int64 flags2mask = genAction.flags2 & 0x67L;
                    genAction.flags2 = ( Int64 ) v | flags2mask;
                }
            },
            //Action RuleTable Columns
            {
                Ruletable.Columns.ANSWERKEYTYPE, ( o, v ) => o.GetDataObjectAs<Tdataobject, Ruletable>().answerkeytype = ( Int64 ) v
            },
            {
                Ruletable.Columns.BUTTON1TEXT, ( o, v ) => o.GetDataObjectAs<Tdataobject, Ruletable>().button1text = ( String ) v
            },
            {
                Ruletable.Columns.BUTTON2TEXT, ( o, v ) => o.GetDataObjectAs<Tdataobject, Ruletable>().button2text = ( String ) v
            },
            {
                Ruletable.Columns.BUTTON3TEXT, ( o, v ) => o.GetDataObjectAs<Tdataobject, Ruletable>().button3text = ( String ) v
            },
            {
                Ruletable.Columns.DEFAULTBUTTON, ( o, v ) => o.GetDataObjectAs<Tdataobject, Ruletable>().defaultbutton = ( Int64 ) v
            },
            {
                Ruletable.Columns.DLLNAME, ( o, v ) => o.GetDataObjectAs<Tdataobject, Ruletable>().dllname = ( String ) v
            },
            {
                Ruletable.Columns.FUNCTIONNAME, ( o, v ) => o.GetDataObjectAs<Tdataobject, Ruletable>().functionname = ( String ) v
            },
            {
                Ruletable.Columns.KEYOPERATOR, ( o, v ) => o.GetDataObjectAs<Tdataobject, Ruletable>().keyoperator = ( Int64 ) v
            },
            {
                Ruletable.Columns.ITEMTYPENUM, ( o, v ) => o.GetDataObjectAs<Tdataobject, Ruletable>().itemtypenum = ( Int64 ) v
            },
            {
                Ruletable.Columns.NOTETYPENUM, ( o, v ) => o.GetDataObjectAs<Tdataobject, Ruletable>().notetypenum = ( Int64 ) v
            },
            {
                Ruletable.Columns.QUESTIONTEXT, ( o, v ) => o.GetDataObjectAs<Tdataobject, Ruletable>().questiontext = ( String ) v
            },
            {
                Ruletable.Columns.STATENUM, ( o, v ) => o.GetDataObjectAs<Tdataobject, Ruletable>().statenum = ( Int64 ) v
            },
            {
                Ruletable.Columns.FLAGS, ( o, v ) =>
                {
                    Ruletable ruletable = o.GetDataObjectAs<Tdataobject, Ruletable>();
                    // Same rule for the Ruletable flags column: bits inside the mask are kept from
                    // the current row and OR'd with the new value.
                    Int64 flags2Mask = ruletable.flags & 0xA4000L;
                    ruletable.flags = ( Int64 ) v | flags2Mask;
                }
            }
        };
        /// <summary>
        /// Compressed XML configuration. It stays null until SetXml, SetCompressedXml or
        /// WriteFromTaskConfiguration assigns it, and SaveToDatabase uncompresses it for the XML
        /// save.
        /// </summary>
        private byte[] _compressedXml;
        /// <summary>
        /// Target task type ID. Guid.Empty, the default, means SaveToDatabase leaves the row's type
        /// columns as they are.
        /// </summary>
        private Guid _changeTaskTypeTo;
        private readonly Tdataobject _dataObject;
        /// <summary>
        /// Related-item configuration, applied last by SaveToDatabase. When it is null, that step
        /// does nothing.
        /// </summary>
        private Meldanix.Workflow.Tasks.IRelatedTaskConfiguration _relatedConfiguration;
        private readonly Guid _taskType;
        private readonly Int64 _taskId;
        /// <summary>
        /// Two keyword-type ID lists: index 0 is the first set and index 1 the second. Both start
        /// empty, so a save without SetTaskxKeywordTypes passes empty sequences rather than null.
        /// </summary>
        private IEnumerable<Int64>[] _taskxKeywordTypes = { Enumerable.Empty<Int64>(), Enumerable.Empty<Int64>() };
        /// <summary>
        /// Pairs of keyword type ID and value, saved for rules only. The sequence comes from a
        /// deferred Select, so it is enumerated at save time.
        /// </summary>
        private IEnumerable<Tuple<Int64, String>> _rulexKeywordValues;
        /// <summary>
        /// Panel fields, saved only for action rows. Defaults to empty so the save call always gets
        /// a sequence.
        /// </summary>
        private IEnumerable<Panelfield> _panelFields = Enumerable.Empty<Panelfield>();

        /// <summary>
        /// Both arguments are required. Task id and type are captured here, so later changes to the
        /// row's columns do not change which task id the properties are saved under.
        /// </summary>
        public TaskTypeConfigurationInternalWriter( Tdataobject dataObject, IPortfolioRelationService portfolioRelationService )
        {
            Guard.VerifyArgumentNotNull( dataObject, nameof( dataObject ) );
            Guard.VerifyArgumentNotNull( portfolioRelationService, nameof( portfolioRelationService ) );
            _dataObject = dataObject;
            _portfolioRelationService = portfolioRelationService;
            _taskId = _dataObject.GetTaskId();
            _taskType = _dataObject.GetTaskType();
        }

        /// <summary>
        /// Only records the target type's ID. The row's actiontype and addintypeid columns are
        /// rewritten near the end of SaveToDatabase.
        /// </summary>
        public void SetTaskType( ActionType actionType )
        {
            _changeTaskTypeTo = Meldanix.Common.Core.WorkflowUtils.GetActionTypeID( actionType );
        }

        /// <summary>
        /// Rule counterpart: records the rule type's ID for the type change applied at save.
        /// </summary>
        public void SetTaskType( RuleType ruleType )
        {
            _changeTaskTypeTo = Meldanix.Common.Core.WorkflowUtils.GetRuleTypeID( ruleType );
        }

        /// <summary>
        /// Value-type overloads go through SetValue. Reference-type overloads go through
        /// SetRefValue, which also rejects null.
        /// </summary>
        public void Set( String key, Boolean value )
        {
            SetValue( key, value );
        }

        public void Set( String key, Int64 value )
        {
            SetValue( key, value );
        }

        public void Set( String key, String value )
        {
            SetRefValue( key, value );
        }

        public void Set( String key, DateTime value )
        {
            SetValue( key, value );
        }

        /// <summary>
        /// The raw id is wrapped in an ItemID by casting IDType to RepositoryItemType, so the bag
        /// holds an ItemID rather than a number.
        /// </summary>
        public void Set( String key, IDType idType, Int64 id )
        {
            ItemID value = new( (RepositoryItemType)idType, id );
            SetRefValue( key, value );
        }

        public void Set( String key, Boolean[] value )
        {
            SetRefValue( key, value );
        }

        public void Set( String key, Int64[] value )
        {
            SetRefValue( key, value );
        }

        public void Set( String key, String[] value )
        {
            SetRefValue( key, value );
        }

        public void Set( String key, DateTime[] value )
        {
            SetRefValue( key, value );
        }

        /// <summary>
        /// This writer does not take form fields; the call always throws NotSupportedException.
        /// </summary>
        public void Set( String key, IFormField[] value )
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Forwards the id's type and number to the IDType overload. The id must be non-null
        /// because its members are read.
        /// </summary>
        public void Set( String key, IItemID id )
        {
            Set( key, id.IDType, id.ID );
        }

        /// <summary>
        /// Each id becomes an ItemID of the same type, and the list is stored as an array. For ids
        /// {5, 7}, two ItemIDs are stored. An empty sequence stores an empty array, which is not
        /// null and so is accepted.
        /// </summary>
        public void Set( String key, IDType idType, IEnumerable<Int64> ids )
        {
            List<ItemID> values = new();
            foreach ( Int64 id in ids )
            {
                ItemID value = new( (RepositoryItemType)idType, id );
                values.Add( value );
            }

            SetRefValue( key, values.ToArray() );
        }

        /// <summary>
        /// Like the overload above, but each element carries its own IDType, so one array can mix
        /// item types.
        /// </summary>
        public void Set( String key, IEnumerable<Tuple<IDType, Int64>> values )
        {
            List<ItemID> itemIDValues = new();
            foreach ( Tuple<IDType, Int64> value in values )
            {
                ItemID itemIDValue = new( (RepositoryItemType)value.Item1, value.Item2 );
                itemIDValues.Add( itemIDValue );
            }

            SetRefValue( key, itemIDValues.ToArray() );
        }

        /// <summary>
        /// The reserved-name check runs first, so a reserved key throws before anything is stored.
        /// The value is boxed into the bag.
        /// </summary>
        private void SetValue<Tvalue>( String key, Tvalue value ) where Tvalue : struct
        {
            VerifyPropertyNameIsNotReserved( key );
            _properties[ key ] = value;
        }

        /// <summary>
        /// The reserved check comes before the null check, so a reserved key with a null value
        /// throws the reserved-name exception rather than ArgumentNullException.
        /// </summary>
        private void SetRefValue<Tvalue>( String key, Tvalue value ) where Tvalue : class
        {
            VerifyPropertyNameIsNotReserved( key );
            if ( value == null )
            {
                throw new ArgumentNullException( nameof( value ) );
            }

            _properties[ key ] = value;
        }

        /// <summary>
        /// Compresses the XML at once; only the compressed bytes are kept, and they are
        /// uncompressed again at save.
        /// </summary>
        public void SetXml( String xml )
        {
            Guard.DoNotVerify( xml );
            _compressedXml = xml.Compress();
        }

        /// <summary>
        /// Stores the bytes exactly as given, with no compression step.
        /// </summary>
        public void SetCompressedXml( Byte[] compressedXml )
        {
            Guard.DoNotVerify( compressedXml );
            _compressedXml = compressedXml;
        }

        public void SetFormFields( IEnumerable<IFormField> formFields )
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Replaces any earlier related configuration, including one copied in by
        /// WriteFromTaskConfiguration.
        /// </summary>
        public void SetRelatedConfiguration( Meldanix.Workflow.Tasks.IRelatedTaskConfiguration relatedConfiguration )
        {
            Guard.DoNotVerify( relatedConfiguration );
            _relatedConfiguration = relatedConfiguration;
        }

        /// <summary>
        /// Records the bag type through SetWFPropertyBagType and keeps the "IsPropertyBagScoped"
        /// entry in step with it: set to true for Scoped, removed for any other type. These writes
        /// go straight to _properties, so they skip the reserved-name check.
        /// </summary>
        public void SetPropertyBagType( PropertyBagType propertyBagType )
        {
            _properties.SetWFPropertyBagType( propertyBagType );
            if ( propertyBagType == PropertyBagType.Scoped )
            {
                _properties[ "IsPropertyBagScoped" ] = (Boolean) true;
            }
            else
            {
                _properties.Remove( "IsPropertyBagScoped" );
            }
        }

        /// <summary>
        /// Queues a typed column value for SaveToDatabase. Columns missing from the delegate map
        /// are refused here, so the error shows up before saving. The value is applied after the
        /// deletion reset, so it replaces the zero or empty value the reset wrote.
        /// </summary>
        public void WriteColumn<Tvalue>( DatabaseColumn<Tvalue> column, Tvalue value )
        {
            if ( !_dbColumns2Delegate.ContainsKey( column ) )
            {
                throw new Exception( $"Unsupported column: {column}" );
            }

            // Requires the column object's runtime type to be DatabaseColumn<Tvalue>, so the value
            // type matches what the delegate will unbox.
            if ( !( typeof( DatabaseColumn<> ) ).MakeGenericType( typeof( Tvalue ) ).IsAssignableFrom( column.GetType() ) )
            {
                throw new Exception( $"Value {value} (Type: {typeof( Tvalue )}) does not match database column {column.Name} data type {column.DataType}" );
            }

            _dataObjectColumn2Value[ column ] = value;
        }

        /// <summary>
        /// Shared guard for every Set path. Any name that IsPropertyNameReserved reports is refused
        /// with a general Exception.
        /// </summary>
        private void VerifyPropertyNameIsNotReserved( String propertyName )
        {
            if ( propertyName.IsPropertyNameReserved() )
            {
                throw new Exception( "Property name '" + propertyName + "' is reserved for Workflow use" );
            }
        }

        /// <summary>
        /// Saves action configuration to the database using the <see cref="TaskConfigurationDataAccess"/>
        /// </summary>
        public void SaveToDatabase( TransactionScope transaction )
        {
            // Deletion comes first because it clears stored configuration and resets row columns.
            // Column values and flags written afterwards survive; if the order were swapped, the
            // reset would wipe them.
            TaskConfigurationDataAccess dataAccess = new();
            DeleteTaskConfiguration( dataAccess, transaction, _dataObject );
            // Applies the queued column writes through their delegates. The lookup repeats the
            // WriteColumn check.
            foreach ( KeyValuePair<DatabaseColumn, Object> pair in _dataObjectColumn2Value )
            {
                DatabaseColumn dbColumn = pair.Key;
                Object value = pair.Value;
                if ( _dbColumns2Delegate.TryGetValue( dbColumn, out Action<Tdataobject, Object> action ) )
                {
                    action( _dataObject, value );
                }
                else
                {
                    throw new Exception( $"Unsupported column: {dbColumn}" );
                }
            }

            // Anything other than GenAction is handled as a rule from here on.
            // DeleteTaskConfiguration has already thrown for types that are neither GenAction nor
            // Ruletable.
            Boolean isActionConfiguration = typeof( Tdataobject ) == typeof( GenAction );
            foreach ( KeyValuePair<String, Object> pair in _properties )
            {
                // For actions this key is left out of the bag. For actions, the property is
                // written only by the related-document step, from the related configuration's
                // folder type.
                if ( ( typeof( Tdataobject ) == typeof( GenAction ) ) && String.Equals( pair.Key, "Related Query Folder Type", StringComparison.OrdinalIgnoreCase ) )
                {
                    continue;
                }

                // The last argument is false when the task's type is the KEVALPerformValue action
                // type and true for every other type.
                Boolean shouldSyncKevalPerformValue = _taskType == Meldanix.Common.Core.WorkflowUtils.GetActionTypeID( ActionType.KEVALPerformValue );

                if ( isActionConfiguration )
                {
                    transaction.SetActionConfigurationProperty( _taskId, pair.Key, pair.Value, !shouldSyncKevalPerformValue );
                }
                else
                {
                    transaction.SetRuleConfigurationProperty( _taskId, pair.Key, pair.Value, !shouldSyncKevalPerformValue );
                }
            }

            // Stored XML is uncompressed and saved through the action or rule XML method.
            if ( isActionConfiguration )
            {
                dataAccess.SaveActionXmlConfiguration( transaction, _taskId, _compressedXml.Uncompress() );
            }
            else
            {
                dataAccess.SaveRuleXmlConfiguration( transaction, _taskId, _compressedXml.Uncompress() );
            }

            // Runs twice, first with false and then with true. List 0 is sent with secondSet false
            // and list 1 with secondSet true.
            foreach ( Boolean secondSet in new[] {false, true} )
            {
                IEnumerable<Int64> keywordTypeIds = secondSet ? _taskxKeywordTypes[ 1 ] : _taskxKeywordTypes[ 0 ];
                if ( isActionConfiguration )
                {
                    dataAccess.AddActionxKeywordTypes( transaction, _taskId, keywordTypeIds, false, secondSet );
                }
                else
                {
                    dataAccess.AddRulexKeywordTypes( transaction, _taskId, keywordTypeIds, false, secondSet );
                }
            }

            // Rule-only step: a null sequence counts as empty, and each (keyword type, value) pair
            // is added with the value. For actions the pairs are enumerated but nothing is
            // written.
            foreach ( Tuple<Int64, String> rulexKeywordValue in _rulexKeywordValues ?? Enumerable.Empty<Tuple<Int64, String>>() )
            {
                if ( !isActionConfiguration )
                {
                    dataAccess.AddRulexKeywordType( transaction, _taskId, rulexKeywordValue.Item1, rulexKeywordValue.Item2, false, true );
                }
            }

            // Panel fields are saved for actions only; rules cannot hold any because
            // SetPanelFields throws for them.
            if ( isActionConfiguration )
            {
                dataAccess.AddPanelFields( transaction, _taskId, _panelFields );
            }

            //If the task type was changed after first creation then we have to update the configuration now since the only way actions/rules
            //under current schema can determine their type is either by the flags field or by the ruletype/actiontype fields with GUID values.
            //This allows us to change the object into any existing tasktype in the system and persist those properties.   
            if ( _changeTaskTypeTo != Guid.Empty )
            {
                // The same Guid sets both the numeric type column and the addintypeid string. This
                // runs after the column delegates and before the related step, so that step can
                // still remap the new type.
                if ( isActionConfiguration )
                {
                    GenAction genAction = _dataObject.GetDataObjectAs<Tdataobject, GenAction>();
                    genAction.actiontype = ( Int64 ) _changeTaskTypeTo.GetActionTypeFromActionTypeID();
                    genAction.addintypeid = _changeTaskTypeTo.ToString();
                }
                else
                {
                    Ruletable ruletable = _dataObject.GetDataObjectAs<Tdataobject, Ruletable>();
                    ruletable.ruletype = ( Int64 ) _changeTaskTypeTo.GetRuleTypeFromRuleTypeID();
                    ruletable.addintypeid = _changeTaskTypeTo.ToString();
                }
            }

            // Runs last. Its remapping looks at the actiontype or ruletype after any SetTaskType
            // change.
            SaveRelatedConfiguration( transaction, dataAccess );
        }

        /// <summary>
        /// Does nothing when no related configuration was set; otherwise dispatches on the row
        /// type.
        /// </summary>
        private void SaveRelatedConfiguration( TransactionScope transaction, TaskConfigurationDataAccess dataAccess )
        {
            if ( _relatedConfiguration == null )
            {
                return;
            }

            if ( typeof( Tdataobject ) == typeof( GenAction ) )
            {
                SaveActionRelatedConfiguration( transaction, dataAccess );
            }
            else
            {
                SaveRuleRelatedConfiguration( transaction, dataAccess );
            }
        }

        /// <summary>
        /// For Attributes configurations, a non-reference action type that has a related variant is
        /// switched to it. For example, GoToFolder becomes GoToRelatedFolder and addintypeid gets
        /// that type's ID, while types outside the switch stay unchanged. A ReferenceType action
        /// gets the related-query-folder flag instead. Any other configuration type is cast to
        /// IPortfolioTaskConfiguration, and the cast throws if the object does not implement it.
        /// </summary>
        private void SaveActionRelatedConfiguration( TransactionScope transaction, TaskConfigurationDataAccess dataAccess )
        {
            GenAction genAction = GetDataObjectAs<GenAction>();
            if ( _relatedConfiguration.RelatedTaskConfigurationType == RelatedTaskConfigurationType.Attributes )
            {
                if ( genAction.actiontype != ( Int64 ) ActionType.ReferenceType )
                {
                    ActionType? newActionType = null;
                    // Switches on the stored numeric actiontype cast to the enum; a value with no
                    // case leaves newActionType null.
                    switch ( ( ActionType ) genAction.actiontype )
                    {
                        case ActionType.CopyReportPageToFolder:
                            newActionType = ActionType.CopyReportPageToNewRelativeDocumentInACopiedFolder;
                            break;
                        case ActionType.CopyReportPageToDocument:
                            newActionType = ActionType.CopyReportPageToNewRelativeDocumentInACurrentFolder;
                            break;
                        case ActionType.MoveReportPageToFolder:
                            newActionType = ActionType.MoveReportPageToNewRelativeDocumentInAMovedFolder;
                            break;
                        case ActionType.MoveReportPageToDocument:
                            newActionType = ActionType.MoveReportPageToNewRelativeDocumentInACurrentFolder;
                            break;
                        case ActionType.Reporting_AddPageToDocument_ActionID:
                            newActionType = ActionType.AddApplicationReportToRelatedDocument;
                            break;
                        case ActionType.RestoreRecallItem:
                            newActionType = ActionType.RestoreRecallItemToRelatedDocument;
                            break;
                        case ActionType.GoToFolder:
                            newActionType = ActionType.GoToRelatedFolder;
                            break;
                        case ActionType.Reporting_AddPageToFolder_ActionID:
                            newActionType = ActionType.AddApplicationReportToRelatedFolder;
                            break;
                        case ActionType.OpenDocumentTypeQueryTab:
                            newActionType = ActionType.OpenRelatedDocumentTypeQueryTab;
                            break;
                        case ActionType.OpenFunctionTypeQueryTab:
                            newActionType = ActionType.OpenRelatedFunctionTypeQueryTab;
                            break;
                        case ActionType.NewProcessFromFolder:
                            newActionType = ActionType.NewProcessOnRelatedFolder;
                            break;
                        case ActionType.CopyDocumentToSelectedFolder:
                            newActionType = ActionType.CopyDocumentToNewRelativeFolder;
                            break;
                        case ActionType.LabelPrintFolder:
                            newActionType = ActionType.LabelPrintRelatedFolder;
                            break;
                        case ActionType.NoteSearchByKeyword:
                            newActionType = ActionType.NoteSearchByRelatedKeyword;
                            break;
                        case ActionType.RestoreRecallFolder:
                            newActionType = ActionType.RestoreRecallRelatedFolder;
                            break;
                        case ActionType.ShowChecklist:
                            newActionType = ActionType.ShowChecklistOnRelatedDocument;
                            break;
                        case ActionType.IndexSearchByKeyword:
                            newActionType = ActionType.SearchByRelatedKeyword;
                            break;
                        case ActionType.MoveDocumentToSelectedFolder:
                            newActionType = ActionType.MoveDocumentToNewRelativeFolder;
                            break;
                        case ActionType.RShowChecklist:
                            newActionType = ActionType.ShowRelatedChecklist;
                            break;
                        case ActionType.RestoreUndeletedRevision:
                            newActionType = ActionType.RestoreUndeletedRevisionOnRelatedDocument;
                            break;
                        case ActionType.AddNotePage:
                            newActionType = ActionType.AddNotePageToRelatedFolder;
                            break;
                        case ActionType.ShowNote:
                            newActionType = ActionType.ShowRelatedNote;
                            break;
                        case ActionType.OpenFolderTypeQueryTab:
                            newActionType = ActionType.OpenRelatedFolderTypeQueryTab;
                            break;
                        case ActionType.SetFolderTypeQueryTab:
                            newActionType = ActionType.SetRelatedFolderTypeQueryTab;
                            break;
                    }

                    // Only a matched mapping changes the row. Both the numeric type and the
                    // addintypeid string are updated so they agree.
                    if ( newActionType.HasValue )
                    {
                        genAction.actiontype = ( Int64 ) newActionType.Value;
                        genAction.addintypeid = Meldanix.Common.Core.WorkflowUtils.GetActionTypeID( newActionType.Value ).ToString();
                    }
                }
                else
                {
                    // ActionRelatedQueryFolderTypeID flag support for actions which previously did not have RelatedType Attributes.
                    genAction.flags2 = genAction.flags2.SetFlag( ActionFlags2.ActionRelatedQueryFolderTypeID, true );
                }

                // An Attributes configuration must implement IRelatedDocumentTaskConfiguration, or
                // this cast throws InvalidCastException.
                SaveActionRelatedDocumentConfiguration( dataAccess, transaction, genAction, ( IRelatedDocumentTaskConfiguration ) _relatedConfiguration );
            }
            else
            {
                SaveActionRelatedPortfolioConfiguration( transaction, genAction, ( IPortfolioTaskConfiguration ) _relatedConfiguration );
            }
        }

        /// <summary>
        /// Rule counterpart of the action step, with its own type map. For example, DirectEntry
        /// becomes PortfolioScreenEntry, and a ReferenceType rule gets HasRelatedQueryFolderType
        /// set instead.
        /// </summary>
        private void SaveRuleRelatedConfiguration( TransactionScope transaction, TaskConfigurationDataAccess dataAccess )
        {
            Ruletable dbRule = GetDataObjectAs<Ruletable>();
            if ( _relatedConfiguration.RelatedTaskConfigurationType == RelatedTaskConfigurationType.Attributes )
            {
                if ( dbRule.ruletype != ( Int64 ) RuleType.ReferenceType )
                {
                    RuleType? newRuleType = null;
                    // The Int64 column is narrowed to Int32 before the enum cast, and unmatched
                    // values leave newRuleType null.
                    switch ( ( RuleType ) ( Int32 ) dbRule.ruletype )
                    {
                        case RuleType.PortfolioCoverSheet:
                            newRuleType = RuleType.PortfolioRelatedQueryEntryForm;
                            break;
                        case RuleType.PortfolioFolderTypeCoversheet:
                            newRuleType = RuleType.PortfolioRelatedQueryFolderTypeCoversheet;
                            break;
                        case RuleType.PortfolioCoverSheetEdit:
                            newRuleType = RuleType.PortfolioRelatedQueryEntryFormEdit;
                            break;
                        case RuleType.PortfolioViewCoverSheet:
                            newRuleType = RuleType.PortfolioViewRelatedQueryEntryForm;
                            break;
                        case RuleType.FrmCoverSheet:
                            newRuleType = RuleType.PortfolioRelatedEntryForm;
                            break;
                        case RuleType.ViewNoteCover:
                            newRuleType = RuleType.PortfolioRelatedNoteView;
                            break;
                        case RuleType.CombinedCoverPage:
                            newRuleType = RuleType.PortfolioRelatedCombinedCoverPage;
                            break;
                        case RuleType.DirectEntry:
                            newRuleType = RuleType.PortfolioScreenEntry;
                            break;
                        case RuleType.DelayedFolderTypePageCount:
                            newRuleType = RuleType.DelayedFolderTypeRelatedPageCount;
                            break;
                    }

                    if ( newRuleType.HasValue )
                    {
                        dbRule.ruletype = ( Int64 ) newRuleType.Value;
                        dbRule.addintypeid = Meldanix.Common.Core.WorkflowUtils.GetRuleTypeID( newRuleType.Value ).ToString();
                    }
                }
                else
                {
                    // RelatedQueryFolderTypeID flag support for rules which previously did not have RelatedType Attributes
                    dbRule.flags = dbRule.flags.SetFlag( RuleTableFlags.HasRelatedQueryFolderType, true );
                }

                SaveRuleRelatedDocumentConfiguration( dataAccess, transaction, dbRule, ( IRelatedDocumentTaskConfiguration ) _relatedConfiguration );
            }
            else
            {
                SaveRuleRelatedPortfolioConfiguration( transaction, dbRule, ( IPortfolioTaskConfiguration ) _relatedConfiguration );
            }
        }

        /// <summary>
        /// Dispatches on the static type parameter and also validates it. Any row type other than
        /// GenAction or Ruletable throws before any database work in SaveToDatabase.
        /// </summary>
        private void DeleteTaskConfiguration( TaskConfigurationDataAccess dataAccess, TransactionScope transaction, Tdataobject dataObject )
        {
            Guard.VerifyArgumentNotNull( dataObject, nameof( dataObject ) );

            if ( typeof( Tdataobject ) == typeof( GenAction ) )
            {
                DeleteActionConfiguration( dataAccess, transaction, ( GenAction ) ( Object ) dataObject );
            }
            else if ( typeof( Tdataobject ) == typeof( Ruletable ) )
            {
                DeleteRuleConfiguration( dataAccess, transaction, ( Ruletable ) ( Object ) dataObject );
            }
            else
            {
                throw new Exception( "Tdataobject must be action or ruletable" );
            }
        }

        /// <summary>
        /// Deletes stored configuration for actionnum, then resets the configurable columns to 0 or
        /// empty. It also clears the four flags the related steps can set, so a save without a
        /// related configuration leaves none of them behind from an earlier save.
        /// </summary>
        private void DeleteActionConfiguration( TaskConfigurationDataAccess dataAccess, TransactionScope transaction, GenAction dbAction )
        {
            dataAccess.DeleteActionConfiguration( transaction, dbAction.actionnum );
            dbAction.itemtypenum = 0;
            dbAction.notetypenum = 0;
            dbAction.keytypenum = 0;
            dbAction.keytypenum2 = 0;
            dbAction.keyoperator = 0;
            dbAction.keyvaluechar = String.Empty;
            dbAction.keywordnum = 0;
            dbAction.notilistnum = 0;
            dbAction.statenumfrom = 0;
            dbAction.statenumto = 0;
            dbAction.lcnum = 0;
            dbAction.formnum = 0;
            dbAction.dllname = String.Empty;
            dbAction.functionname = String.Empty;
            dbAction.pqueuenum = 0;
            dbAction.itemtypenum = 0;
            dbAction.flags = dbAction.flags.SetFlag( ActionFlags.DoesntAutoSaveResults, false );
            dbAction.flags2 = dbAction.flags2.SetFlag( ActionFlags2.BulkActionRunsOnSinglePortfolioTask, false );
            dbAction.flags2 = dbAction.flags2.SetFlag( ActionFlags2.ActionRelatedQueryFolderTypeID, false );
            dbAction.flags2 = dbAction.flags2.SetFlag( ActionFlags2.ActionRelatedIsPortfolioTask, false );
        }

        /// <summary>
        /// Rule counterpart of the reset. HasRelatedQueryFolderType is cleared only for
        /// ReferenceType rules, the only case in which SaveRuleRelatedConfiguration sets it.
        /// </summary>
        private void DeleteRuleConfiguration( TaskConfigurationDataAccess dataAccess, TransactionScope transaction, Ruletable dbRule )
        {
            dataAccess.DeleteRuleConfiguration( transaction, dbRule.rulenum );
            dbRule.affirmbutton = 0;
            dbRule.answerkeytype = 0;
            dbRule.keyoperator = 0;
            dbRule.button1text = String.Empty;
            dbRule.button2text = String.Empty;
            dbRule.button3text = String.Empty;
            dbRule.defaultbutton = 0;
            dbRule.itemtypenum = 0;
            dbRule.notetypenum = 0;
            dbRule.overridekeytype = 0;
            dbRule.overrideusergroup = 0;
            dbRule.questiontext = String.Empty;
            dbRule.statenum = 0;
            dbRule.dllname = String.Empty;
            dbRule.functionname = String.Empty;
            dbRule.flags = dbRule.flags.SetFlag( RuleTableFlags.DoesntAutoSaveResults, false );
            dbRule.flags = dbRule.flags.SetFlag( RuleTableFlags.RuleIsRelatedPortfolioTask, false );
            if ( dbRule.ruletype == ( Int64 ) RuleType.ReferenceType )
            {
                dbRule.flags = dbRule.flags.SetFlag( RuleTableFlags.HasRelatedQueryFolderType, false );
            }
        }

        /// <summary>
        /// Each RelatedType case sets one thing: a flag for ApplicationReport, a flags2 bit for
        /// KeyValue, the "Related Query Folder Type" property for FolderType, and the item type
        /// plus common keyword types for FolderTypeFromKeyword. The two flags after the switch are
        /// always written, so false values clear them as well.
        /// </summary>
        private void SaveActionRelatedDocumentConfiguration( TaskConfigurationDataAccess dataAccess, TransactionScope transaction, GenAction dbAction,
            IRelatedDocumentTaskConfiguration relatedConfig )
        {
            Guard.VerifyArgumentNotNull( dataAccess, nameof( dataAccess ) );
            Guard.VerifyArgumentNotNull( transaction, nameof( transaction ) );
            Guard.VerifyArgumentNotNull( dbAction, nameof( dbAction ) );
            Guard.VerifyArgumentNotNull( relatedConfig, nameof( relatedConfig ) );

            switch ( relatedConfig.RelatedType )
            {
                case RelatedDocumentConfigurationType.ApplicationReport:
                    dbAction.flags = dbAction.flags.SetFlag( ActionFlags.DoesntAutoSaveResults, true );
                    break;
                case RelatedDocumentConfigurationType.KeyValue:
                    dbAction.flags2 = dbAction.flags2.SetFlag( ActionFlags2.BulkActionRunsOnSinglePortfolioTask, true );
                    break;
                case RelatedDocumentConfigurationType.FolderType:
                    // With no folder type ID, no property is written; the reset before it leaves
                    // nothing from an earlier save.
                    if ( relatedConfig.FolderTypeID != null )
                    {
                        transaction.SetActionConfigurationProperty( dbAction.actionnum, "Related Query Folder Type", relatedConfig.FolderTypeID.DatabaseID, true );
                    }

                    break;
                case RelatedDocumentConfigurationType.FolderTypeFromKeyword:
                    //This information gets saved in the RelatedConfiguration prop on the configuration
                    if ( relatedConfig.DocumentTypeID != null )
                    {
                        dbAction.itemtypenum = relatedConfig.DocumentTypeID.DatabaseID;
                        // Each common keyword type is added with its own
                        // SearchMultipleValuesIndependently setting, and always as the first set
                        // (false).
                        foreach ( ICommonKeywordType commonKeywordType in relatedConfig.CommonKeywordTypes )
                        {
                            dataAccess.AddActionxKeywordType(
                                transaction,
                                dbAction.actionnum,
                                commonKeywordType.KeywordTypeID.DatabaseID,
                                commonKeywordType.SearchMultipleValuesIndependently,
                                false
                            );
                        }
                    }

                    break;
            }

            // The flags2 bit follows RequireAllCommonKeywords and the flags bit follows
            // LockRelated, for every RelatedType.
            dbAction.flags2 = dbAction.flags2.SetFlag( ActionFlags2.ActionPropogatesValuesOnMultiItems, relatedConfig.RequireAllCommonKeywords );
            dbAction.flags = dbAction.flags.SetFlag( ActionFlags.ActionUpsertsValuesInMemory, relatedConfig.LockRelated );
        }

        private void SaveRuleRelatedDocumentConfiguration( TaskConfigurationDataAccess dataAccess, TransactionScope transaction, Ruletable dbRule,
            IRelatedDocumentTaskConfiguration relatedConfig )
        {
            Guard.VerifyArgumentNotNull( dataAccess, nameof( dataAccess ) );
            Guard.VerifyArgumentNotNull( transaction, nameof( transaction ) );
            Guard.VerifyArgumentNotNull( dbRule, nameof( dbRule ) );
            Guard.VerifyArgumentNotNull( relatedConfig, nameof( relatedConfig ) );

            // Query options build up here and are always stored as "RelDocQueryOptions", even when
            // 0. For a KeyValue configuration with RequireAllCommonKeywords true, both
            // RelatedQueryCreateHitlist and RelatedQueryAnyKeywords end up set.
            Int64 relDocQueryOptions = 0;
            switch ( relatedConfig.RelatedType )
            {
                case RelatedDocumentConfigurationType.ApplicationReport:
                    dbRule.flags = dbRule.flags.SetFlag( RuleTableFlags.DoesntAutoSaveResults, true );
                    break;
                case RelatedDocumentConfigurationType.KeyValue:
                    relDocQueryOptions = relDocQueryOptions.SetFlag( RelatedDocumentQueryFlag.RelatedQueryCreateHitlist, true );
                    break;
                case RelatedDocumentConfigurationType.FolderType:
                    if ( relatedConfig.FolderTypeID != null )
                    {
                        transaction.SetRuleConfigurationProperty( dbRule.rulenum, "Related Query Folder Type", relatedConfig.FolderTypeID.DatabaseID, true );
                    }

                    break;
                case RelatedDocumentConfigurationType.FolderTypeFromKeyword:
                    //This information gets saved in the RelatedConfiguration prop on the configuration
                    if ( relatedConfig.DocumentTypeID != null )
                    {
                        dbRule.itemtypenum = relatedConfig.DocumentTypeID.DatabaseID;
                        foreach ( ICommonKeywordType commonKeywordType in relatedConfig.CommonKeywordTypes )
                        {
                            // Keyword types for rules are added with an empty value string, and
                            // always as the first set (false).
                            dataAccess.AddRulexKeywordType(
                                transaction,
                                dbRule.rulenum,
                                commonKeywordType.KeywordTypeID.DatabaseID,
                                String.Empty,
                                commonKeywordType.SearchMultipleValuesIndependently,
                                false
                            );
                        }
                    }

                    break;
            }

            // RelatedQueryAnyKeywords is set or cleared to match RequireAllCommonKeywords, after
            // the switch, so it applies to every RelatedType.
            relDocQueryOptions = relDocQueryOptions.SetFlag( RelatedDocumentQueryFlag.RelatedQueryAnyKeywords, relatedConfig.RequireAllCommonKeywords );
            transaction.SetRuleConfigurationProperty( dbRule.rulenum, "RelDocQueryOptions", relDocQueryOptions, true );
            dbRule.flags = dbRule.flags.SetFlag( RuleTableFlags.ModifiedValuesSentToPortfolio, relatedConfig.LockRelated );
        }

        /// <summary>
        /// A null configuration returns with the row unchanged. Otherwise the row is marked as a
        /// related portfolio task with auto-save turned back on, and one property is added for the
        /// chosen relation kind.
        /// </summary>
        private void SaveActionRelatedPortfolioConfiguration( TransactionScope transaction, GenAction dbAction, IPortfolioTaskConfiguration relatedConfig )
        {
            if ( relatedConfig == null )
            {
                return;
            }

            dbAction.flags = dbAction.flags.SetFlag( ActionFlags.DoesntAutoSaveResults, false );
            dbAction.flags2 = dbAction.flags2.SetFlag( ActionFlags2.ActionRelatedIsPortfolioTask, true );
            switch ( relatedConfig.RelatedType )
            {
                case RelatedPortfolioConfigurationType.PortfolioType:
                    // A missing id or ItemID.None writes no property, but the portfolio-task flags
                    // above are still set.
                    if ( relatedConfig.PortfolioTypeID != null && relatedConfig.PortfolioTypeID != ItemID.None )
                    {
                        transaction.AddActionConfigurationProperty( dbAction.actionnum, "WF_Related_PortfolioTypeID", relatedConfig.PortfolioTypeID );
                    }

                    break;
                case RelatedPortfolioConfigurationType.PortfolioRelation:
                    if ( relatedConfig.PortfolioRelationID != null && relatedConfig.PortfolioRelationID != ItemID.None )
                    {
                        transaction.AddActionConfigurationProperty( dbAction.actionnum, "WF_Related_PortfolioRelationID", relatedConfig.PortfolioRelationID );
                    }

                    break;
                case RelatedPortfolioConfigurationType.AdHocPortfolioRelation:
                    // Creates a new portfolio relation inside the same transaction and stores its
                    // id as an ItemID of type PortfolioRelation. Each save of an ad hoc
                    // configuration creates another relation.
                    Int64 portfolioRelationId = _portfolioRelationService.CreatePortfolioRelation( transaction, relatedConfig.AdHocPortfolioRelation );
                    transaction.AddActionConfigurationProperty(
                        dbAction.actionnum,
                        "WF_Related_AdHocPortfolioRelationID",
                        new ItemID( RepositoryItemType.PortfolioRelation, portfolioRelationId )
                    );

                    break;
            }

            dbAction.flags = dbAction.flags.SetFlag( ActionFlags.ActionUpsertsValuesInMemory, relatedConfig.LockRelated );
        }

        /// <summary>
        /// Rule counterpart: null returns early. Otherwise the rule is marked as a related
        /// portfolio task, one property is added per relation kind, and
        /// ModifiedValuesSentToPortfolio follows LockRelated.
        /// </summary>
        private void SaveRuleRelatedPortfolioConfiguration( TransactionScope transaction, Ruletable dbRule, IPortfolioTaskConfiguration relatedConfig )
        {
            if ( relatedConfig == null )
            {
                return;
            }

            dbRule.flags = dbRule.flags.SetFlag( RuleTableFlags.DoesntAutoSaveResults, false );
            dbRule.flags = dbRule.flags.SetFlag( RuleTableFlags.RuleIsRelatedPortfolioTask, true );
            switch ( relatedConfig.RelatedType )
            {
                case RelatedPortfolioConfigurationType.PortfolioType:
                    if ( relatedConfig.PortfolioTypeID != null && relatedConfig.PortfolioTypeID != ItemID.None )
                    {
                        transaction.AddRuleConfigurationProperty( dbRule.rulenum, "WF_Related_PortfolioTypeID", relatedConfig.PortfolioTypeID );
                    }

                    break;
                case RelatedPortfolioConfigurationType.PortfolioRelation:
                    if ( relatedConfig.PortfolioRelationID != null && relatedConfig.PortfolioRelationID != ItemID.None )
                    {
                        transaction.AddRuleConfigurationProperty( dbRule.rulenum, "WF_Related_PortfolioRelationID", relatedConfig.PortfolioRelationID );
                    }

                    break;
                case RelatedPortfolioConfigurationType.AdHocPortfolioRelation:
                    // As for actions, a new relation is created in the transaction on every save
                    // and its id is stored as a PortfolioRelation ItemID.
                    Int64 portfolioRelationId = _portfolioRelationService.CreatePortfolioRelation( transaction, relatedConfig.AdHocPortfolioRelation );
                    transaction.AddRuleConfigurationProperty(
                        dbRule.rulenum,
                        "WF_Related_AdHocPortfolioRelationID",
                        new ItemID( RepositoryItemType.PortfolioRelation, portfolioRelationId )
                    );

                    break;
            }

            dbRule.flags = dbRule.flags.SetFlag( RuleTableFlags.ModifiedValuesSentToPortfolio, relatedConfig.LockRelated );
        }

        /// <summary>
        /// Replaces one of the two lists; null becomes an empty sequence, so the save loop never
        /// receives null.
        /// </summary>
        public void SetTaskxKeywordTypes( IEnumerable<Int64> keywordTypeIds, Boolean secondSet )
        {
            if ( secondSet )
            {
                _taskxKeywordTypes[ 1 ] = keywordTypeIds ?? Enumerable.Empty<Int64>();
            }
            else
            {
                _taskxKeywordTypes[ 0 ] = keywordTypeIds ?? Enumerable.Empty<Int64>();
            }
        }

        /// <summary>
        /// Rules only; actions throw NotSupportedException. A null argument clears the pending
        /// pairs. Each value is paired with the one keyword type, so a later call replaces earlier
        /// pairs. Keyword type 12 with {"A", "B"} gives (12, "A") and (12, "B").
        /// </summary>
        public void SetRulexCheckKeywordValues( Int64 keywordTypeId, IEnumerable<String> keywordValues )
        {
            if ( typeof( Tdataobject ) != typeof( Ruletable ) )
            {
                throw new NotSupportedException();
            }

            if ( keywordValues == null )
            {
                _rulexKeywordValues = null;
                return;
            }

            // Select is deferred, so changes to keywordValues made before the save show up in what
            // is written.
            _rulexKeywordValues = keywordValues.Select( o => Tuple.Create( keywordTypeId, o ) );
        }

        /// <summary>
        /// The null check runs before the type check, so a null argument throws ArgumentNull even
        /// on a rule writer.
        /// </summary>
        public void SetPanelFields( IEnumerable<Panelfield> panelFields )
        {
            Guard.VerifyArgumentNotNull( panelFields, nameof( panelFields ) );
            if ( typeof( Tdataobject ) != typeof( GenAction ) )
            {
                throw new NotSupportedException();
            }

            _panelFields = panelFields;
        }

        /// <summary>
        /// Copies a whole configuration. Each entry not named in the exclusions (compared
        /// case-insensitively) goes to the Set overload for its runtime type, so reserved names
        /// still throw. Values of other types, such as DateTime, DateTime[] or null, are skipped
        /// without error. Afterwards the related configuration and compressed XML are replaced
        /// outright, even with null.
        /// </summary>
        public void WriteFromTaskConfiguration( ITaskConfiguration configuration, IEnumerable<String> excludePropertyNames )
        {
            Guard.VerifyArgumentNotNull( configuration, nameof( configuration ) );
            if ( excludePropertyNames == null )
            {
                excludePropertyNames = Enumerable.Empty<String>();
            }

            foreach ( KeyValuePair<String, Object> value in configuration )
            {
                String propertyName = value.Key;
                if ( excludePropertyNames.Contains( propertyName, StringComparer.InvariantCultureIgnoreCase ) )
                {
                    continue;
                }

                if ( value.Value is String str )
                {
                    Set( propertyName, str );
                }
                else if ( value.Value is Int64 num )
                {
                    Set( propertyName, num );
                }
                else if ( value.Value is Boolean flag )
                {
                    Set( propertyName, flag );
                }
                else if ( value.Value is ItemID id )
                {
                    // The ItemID is split into type and database id, and Set rebuilds an ItemID
                    // from them.
                    Set( propertyName, (IDType)id.Type, id.DatabaseID );
                }
                else if ( value.Value is String[] strValues )
                {
                    Set( propertyName, strValues );
                }
                else if ( value.Value is Int64[] intValues )
                {
                    Set( propertyName, intValues );
                }
                else if ( value.Value is Boolean[] boolValues )
                {
                    Set( propertyName, boolValues );
                }
                else if ( value.Value is ItemID[] idValues )
                {
                    // The projection is deferred, but the Set overload enumerates it at once into
                    // an ItemID array.
                    IEnumerable<Tuple<IDType, Int64>> mappedValues = idValues.Select( o => Tuple.Create( (IDType)o.Type, o.DatabaseID ) );
                    Set( propertyName, mappedValues );
                }
            }

            _relatedConfiguration = configuration.RelatedConfiguration;
            _compressedXml = configuration.CompressedXml;
            // The stored bag type is compared as Int32 with Scoped, and only then is
            // IsPropertyBagScoped added; otherwise any copied value stays as it is.
            if ( configuration.TryGetValue( "WFPropBagType", out Int64 value2 ) && ( Int32 ) value2 == ( Int32 ) PropertyBagType.Scoped )
            {
                Set( "IsPropertyBagScoped", true );
            }
        }

        /// <summary>
        /// Views the wrapped row as Tcast through the same helper the column delegates use.
        /// </summary>
        private Tcast GetDataObjectAs<Tcast>() where Tcast : DataObject
        {
            return _dataObject.GetDataObjectAs<Tdataobject, Tcast>();
        }
    }
}
