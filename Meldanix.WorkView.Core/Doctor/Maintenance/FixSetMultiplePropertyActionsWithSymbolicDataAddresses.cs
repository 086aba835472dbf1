/*
 * Finds the configuration XML of workflow actions of one add-in type whose attribute property
 * setters use symbolic, non-numeric data addresses, and logs each one. In SaveChanges mode it
 * rewrites those addresses to numeric dotted addresses resolved against the action's class. All
 * matching rows are read into a list first, and then each action's XML is parsed and checked.
 * Before the first write, a backup copy of the action configuration table is created if none
 * exists. Changed XML is written back per action, and the overall heading ends with the count of
 * flagged properties.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Core.Data;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Core.Doctor;
using PropertySetterType = Meldanix.Core.Workflow.Tasks.Configuration.WorkView.PropertySetterType;

namespace Meldanix.WorkView.Core.Doctor.Maintenance
{
	internal class FixSetMultiplePropertyActionsWithSymbolicDataAddresses : WorkViewDoctorTestBase, IWorkViewDoctorTest
	{
		ISession _session;
		readonly IDottedAddressProvider _dottedAddressProvider;
		readonly IClassProvider _classProvider;

		/// <summary>
		/// Copies all action configuration rows into a new backup table; used for every provider
		/// except Oracle.
		/// </summary>
		string backupEntriesSQL = "SELECT * INTO dranerel.wvwfactioncfgBackup FROM dranerel.wfactioncfg";
		/// <summary>
		/// Oracle form of the same backup, using CREATE TABLE ... AS SELECT.
		/// </summary>
		string oracleBackupEntriesSQL = "CREATE TABLE dranerel.wvwfactioncfgBackup AS SELECT * FROM dranerel.wfactioncfg";
		/// <summary>
		/// Succeeds only when the backup table exists; checkAndCreateBackup treats any failure here
		/// as the signal to create it.
		/// </summary>
		string backupTableExistsSQL = "SELECT * FROM dranerel.wvwfactioncfgBackup";
		/// <summary>
		/// Columns in order: action number, ClassID property value, config XML, action name. The
		/// outer join leaves ClassID null when an action has no such property.
		/// </summary>
		string findEntriesToFixSQL = "SELECT xmlcfg.actionnum, classProp.propertyvalue \"classID\", xmlcfg.configxml, wfaction.actionname " +
			"FROM dranerel.wfactioncfg xmlcfg " +
			"LEFT OUTER JOIN dranerel.action wfaction ON wfaction.actionnum = xmlcfg.actionnum " +
			"LEFT OUTER JOIN dranerel.actionprops classProp ON classProp.actionnum = xmlcfg.actionnum AND classProp.propertyname = 'ClassID' " +
			"WHERE UPPER(wfaction.addintypeid) = 'FAC72C0A-BFE2-4F52-BEEA-6B0EC010C23C' " +
			"ORDER BY actionnum";

		/// <summary>
		/// Positional parameters: new XML first, then action number, matching the order in
		/// updateActionXML.
		/// </summary>
		string updateSQL = "UPDATE dranerel.wfactioncfg SET configxml = ? WHERE actionnum = ?";

		public FixSetMultiplePropertyActionsWithSymbolicDataAddresses(ISession session, ICoreAbsStrings coreAbsStrings, IDottedAddressProvider dottedAddressProvider, IClassProvider classProvider)
			: base(coreAbsStrings)
		{
			_session = session;
			_dottedAddressProvider = dottedAddressProvider;
			_classProvider = classProvider;
		}

		public Task RunAsync(IProgress<WVDoctorProgressInfo> progress, WVResultsLog log, WorkViewDoctorMode mode, CancellationToken cancellation)
		{
			WVResultsLogItem overall = new WVResultsLogItem( Strings.GetString("STR_WV_SETMULTIPLEPROPVALUES_TITLE") );
			log.Items.Add(overall);
			WVResultsLogItem actionsLog = null;

			bool performFix = (mode == WorkViewDoctorMode.SaveChanges);
			// Makes the backup check run once, just before the first write.
			bool isFirstChange = true;

			GenericDataAccess gda = new GenericDataAccess(_session.DataSourceName);

			Meldanix.Data.Legacy.DataOperation dop = gda.NewDataOperation();

			// Rows are buffered so that all updates run only after the reader has been disposed.
			List<(long actionNumber, long classId, string actionXml, string actionName)> actionsToCheck = new List<(long actionNumber, long classId, string actionXml, string actionName)>();

			Meldanix.Data.Legacy.CompiledOperation findActionCfgs = new Meldanix.Data.Legacy.CompiledOperation(findEntriesToFixSQL, new List<Meldanix.Data.ParameterInfo>());
			using (System.Data.IDataReader reader = dop.ExecuteReader(findActionCfgs))
			{
				while (reader.Read())
				{
					long actionNumber = Convert.ToInt64(reader.GetValue(0));
					// An action with no ClassID property has no class to resolve addresses
					// against, so it is skipped.
					if (reader.IsDBNull(1))
						continue;
					long classId = Convert.ToInt64(reader.GetValue(1));
					string actionXml = reader.IsDBNull(2) ? null : reader.GetString(2);
					string actionName = reader.IsDBNull(3) ? string.Empty : reader.GetString(3);

					// Rows with null or empty XML are never collected.
					if (!actionXml.IsNullOrEmpty())
					{
						actionsToCheck.Add( (actionNumber, classId, actionXml, actionName ) );

						cancellation.ThrowIfCancellationRequested();
					}
				}
			}

			WriteProgressToClient(progress, Strings.GetString("STR_WV_DOC_FINDING_ATTRIBUTES_ELLIPSIS"), 0);

			long propFixCount = 0;
			foreach( (long actionNumber, long classId, string actionXml, string actionName) in actionsToCheck)
			{
				XmlDocument xmlDoc = new XmlDocument();
				// Turns off resolution of external resources while the XML loads.
				xmlDoc.XmlResolver = null;
				xmlDoc.SecureLoadXml(actionXml);

				// Expects /Config/Settings/Properties/Property; an action missing any of these
				// levels is skipped without a log entry.
				XmlNode configNode = xmlDoc.SelectSingleNode("/Config/Settings");
				if (configNode != null)
				{
					XmlNode propertiesNode = configNode.SelectSingleNode("Properties");
					if (propertiesNode != null)
					{
						XmlNodeList propertiesClassCfg = propertiesNode.SelectNodes("Property");
						if (propertiesClassCfg != null && propertiesClassCfg.Count > 0)
						{
							// Looked up once per action; the class supplies the name for the log
							// text and the context for resolving addresses.
							IClass wvClass = _classProvider.FromID(_session.DataSourceName, classId);

							bool needsChangeSingleProp = false;
							bool isFirstIssueForAction = true;

							foreach (XmlNode property in propertiesClassCfg)
							{
								XmlNode attr = null;
								attr = property.SelectSingleNode("@sourcetype");
								// A property with no sourcetype attribute counts as an attribute (field)
								// source, so it is still checked.
								int propertySourceType = (attr == null) ? (int)PropertySetterType.Attribute : (int)Convert.ToInt64( attr.InnerText );

								if (propertySourceType == (int)PropertySetterType.Attribute)
								{ 
									attr = property.SelectSingleNode("@name");
									string propName = (attr != null) ? attr.InnerText : string.Empty;

									attr = property.SelectSingleNode("@dataaddress");
									string dataAddress = (attr != null) ? attr.InnerText : string.Empty;

									// An address whose first character is a digit counts as
									// already numeric and is left alone; one starting with a
									// letter is flagged.
									if (!string.IsNullOrEmpty(dataAddress) && !Char.IsDigit(dataAddress[0]))
									{
										// The action heading is created only on its first flagged
										// property, so actions with no issues add nothing to the
										// log.
										if (isFirstIssueForAction)
										{
											isFirstIssueForAction = false;
											actionsLog = new WVResultsLogItem( Strings.GetString("Action {0} - {1}", actionNumber, actionName) );
											overall.Children.Add(actionsLog);
										}
										// Counted in both modes, so the total reports flagged
										// properties rather than successful conversions.
										propFixCount++;

										WVResultsLogItem actionLog = new WVResultsLogItem( Strings.GetString("STR_WV_PROPITEMTOFIX_INFO", dataAddress, wvClass.Name, propName), WVLogIconType.Information);
										actionsLog.Children.Add(actionLog);

										if (performFix)
										{
											try
											{
												IDottedAddress dottAddr = _dottedAddressProvider.CreateDottedAddress(_session.DataSourceName, wvClass, dataAddress);
												// attr still refers to the dataaddress attribute
												// here, so the numeric address replaces the symbolic
												// one inside xmlDoc.
												attr.InnerText = dottAddr.NumericDottedAddress;

												actionLog.Children.Add(new WVResultsLogItem(dataAddress + " -> " + attr.InnerText));
												needsChangeSingleProp = true;
											}
											catch (Exception ex)
											{
												// A failed resolution logs the exception under the
												// property and leaves that address unchanged, while
												// the remaining properties are still processed.
												actionLog.Children.Add(new WVResultsLogItem(dataAddress + " -> " + ex.ToString()));
											}
										}
									}
									cancellation.ThrowIfCancellationRequested();
								}
							}

							// The action is rewritten only if at least one address converted; the
							// whole serialized document, including unchanged properties, is
							// written.
							if (performFix && needsChangeSingleProp)
							{
								if (isFirstChange)
								{
									isFirstChange = false;
									// Check that we have a backup table before we attempt to change
									checkAndCreateBackup(gda.DatabaseProvider, dop);
								}

								updateActionXML(dop, actionNumber, xmlDoc.OuterXml);
							}

							cancellation.ThrowIfCancellationRequested();
						}
					}
				}
			}

			// Both trailers use propFixCount, so in CheckOnly mode the count shows what would be
			// converted.
			if (propFixCount == 0)
				overall.Text = Strings.GetString("STR_WV_NOPROPITEMSTOFIX_TRAILER");
			else
				overall.Text = Strings.GetString("STR_WV_COUNTPROPITEMSTOFIX_TRAILER", propFixCount);

			return Task.CompletedTask;
		}

		void updateActionXML(Meldanix.Data.Legacy.DataOperation dop, long actionnum, string newXML)
		{
			List<Meldanix.Data.ParameterInfo> parms = new List<Meldanix.Data.ParameterInfo>();

			// The XML is bound as a string sized to its length, and the action number as an 8-byte
			// integer.
			parms.Add(new Meldanix.Data.ParameterInfo(Meldanix.Data.DataType.String, newXML.Length, newXML));
			parms.Add(new Meldanix.Data.ParameterInfo(Meldanix.Data.DataType.UIntegerEnum, 8, actionnum));

			Meldanix.Data.Legacy.CompiledOperation co = new Meldanix.Data.Legacy.CompiledOperation(this.updateSQL, parms);
			dop.ExecuteNonQuery(co);
		}

		/// <summary>
		/// Probes for the backup table, and any exception from the probe is taken to mean it is
		/// missing. The table is then created by copying all current rows, and access is granted to
		/// three groups. If creation fails, the exception leaves RunAsync before any XML is
		/// written.
		/// </summary>
		void checkAndCreateBackup(Meldanix.Data.DatabaseProvider databaseProvider, Meldanix.Data.Legacy.DataOperation dop)
		{
			Meldanix.Data.Legacy.CompiledOperation co = new Meldanix.Data.Legacy.CompiledOperation(this.backupTableExistsSQL, new List<Meldanix.Data.ParameterInfo>());

			try 
			{
				// If this statement is successful, we have a backup table and just return
				dop.ExecuteNonQuery(co);
			}
			catch
			{
				// Otherwise, for the first change, we need to get a copy of the table
				if (databaseProvider == Meldanix.Data.DatabaseProvider.Oracle)
				{
					dop.ExecuteNonQuery(this.oracleBackupEntriesSQL);
				}
				else
				{
					dop.ExecuteNonQuery(this.backupEntriesSQL);
				}
				// And set the permissions for the gps
				dop.ExecuteNonQuery("grant select, insert, update, delete on dranerel.wvwfactioncfgBackup to clientgp");
				dop.ExecuteNonQuery("grant select, insert, update, delete on dranerel.wvwfactioncfgBackup to configgp");
				dop.ExecuteNonQuery("grant select on dranerel.wvwfactioncfgBackup to viewgp");
			}
		}

	}
}
