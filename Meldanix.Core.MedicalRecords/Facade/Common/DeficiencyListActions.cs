/*
 * Applies stat and confirmation changes to deficiencies identified by ID and type. Batch methods
 * read "ID" and "Type" from each element of an ElementList.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using Meldanix.Localization;
using Meldanix.Types;
using System;

namespace Meldanix.Core.MedicalRecords.Facade.Common
{
	internal class DeficiencyListActions : MRMModuleBase
	{
		internal DeficiencyListActions(Session session)
			: base(session)
		{
		}

		internal void MarkDeficienciesStat(ElementList deficiencyListElements, bool resubmitRejectedDeficiencies)
		{
			markDeficienciesAsStat(deficiencyListElements, resubmitRejectedDeficiencies);
		}

		
		internal void ClearStatForDeficiency(long deficiencyID, DeficiencyType deficiencyType)
		{
			Deficiency.ClearDeficiencyStat(Session, deficiencyID, deficiencyType);
		}

		
		internal void ClearStatForDeficiencies(ElementList elements)
		{
			foreach (Element element in elements)
			{
				long id = Convert.ToInt64(element["ID"]);
				// The type number is cast without validation here, unlike markDeficienciesAsStat,
				// so an undefined number passes through as an unnamed enum value.
				DeficiencyType deficiencyType = (DeficiencyType) Convert.ToInt64(element["Type"]);
				Deficiency.ClearDeficiencyStat(Session, id, deficiencyType);
			}
		}


		internal void ConfirmDeficiency(long deficiencyID, DeficiencyType deficiencyType)
		{
			// The Deficiency context privilege is checked before the lookup, so an unprivileged
			// caller fails even for a missing ID.
			CheckPrivilegeForContext(MedicalRecordsContextType.Deficiency);

			IDeficiency deficiency = Deficiency.GetDeficiency(Session, deficiencyID, deficiencyType);

			if (deficiency == null)
			{
				throw new Exception(Strings.GetString("STR_RC_ERROR_CONFIRMING_DEFICIENCY"));
			}

			deficiency.Confirm();
		}
		#region Private Methods

		/// <summary>
		/// A missing "ID" is passed on as -1. A "Type" number that is not defined in DeficiencyType
		/// becomes DeficiencyType.Unknown, so every element is still sent to MarkDeficiencyStat.
		/// </summary>
		private void markDeficienciesAsStat(ElementList deficiencyListElements, bool resubmitRejectedDeficiencies)
		{
			deficiencyListElements.Action(
				element =>
					{    
                        object deficiencyID = element["ID"];
						long delinqentId = -1;
						if (deficiencyID != null)
						{
							delinqentId =  Convert.ToInt64(element["ID"]);
						}
						int deficiencyTypeNumber = Convert.ToInt32(element["Type"]);

						DeficiencyType deficiencyType = !Enum.IsDefined(typeof (DeficiencyType), deficiencyTypeNumber)
						                                	? DeficiencyType.Unknown
						                                	: (DeficiencyType) deficiencyTypeNumber;

						Deficiency.MarkDeficiencyStat(Session, delinqentId, deficiencyType, resubmitRejectedDeficiencies);
					});
		}

		#endregion
	}
}
