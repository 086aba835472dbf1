/*
 * Holds the search fields of a release-of-information search and moves them to and from the
 * element form used by the client. Two static builders assemble the field sets for patient search
 * and for request search from system settings and chart metadata. Each set is serialized with a
 * validator dictionary keyed by field type, so every field that has an entry carries its
 * client-side validation rules. Values posted back come in through Deserialize and are read by
 * type through GetSubsetHasValue, which the patient search data access uses to build its query.
 */
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.ROI.Search
{
  using Meldanix.Common.Canvas;
  using Meldanix.Common.Core.Healthcare;
  using Meldanix.Common.MedicalRecords;
  using Meldanix.Common.MedicalRecords.ROI;
  using Meldanix.Core.Healthcare;
  using ChartMetaData = Meldanix.Core.MedicalRecords.ChartMetaData;
  using Meldanix.Core.MedicalRecords.Serialization;
  using static Meldanix.EnumerableUtils;
  using Meldanix.Localization;
  using Meldanix.Types;
  using Meldanix.Types.Serialization;
  using System;
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// As a List, the fields keep the order they were added in, and Serialize writes them in that
  /// order. Duplicate metadata types are allowed, and each one is handled separately.
  /// </summary>
  public class ROISearchFieldList : List<ROISearchField>
  {
    /// <summary>
    /// Only MetaDataType, Type, Value, FromDate and ToDate are read from each element. Label, Mask,
    /// Static and IsRequired stay at their defaults on the rebuilt fields.
    /// </summary>
    public static ROISearchFieldList Deserialize(ElementList fields)
    {
      var searchFieldList = new ROISearchFieldList();
      _searchFieldDeserializer
        .CreateFromElementList(fields)
        .Action(f => searchFieldList.Add(f));

      return searchFieldList;
    }

    /// <summary>
    /// Writes MetaDataType, Type, Value, Label, Mask, Static and IsRequired but not FromDate or
    /// ToDate, so dates do not survive a Serialize followed by Deserialize. A field type with no
    /// validator entry, or with a null entry, is written without validation rules.
    /// </summary>
    public ElementList Serialize(Dictionary<long, Meldanix.Common.Canvas.DataValidator> validationSearchFields)
    {
      var list = new ElementList("SearchField");
      foreach (var item in this)
      {
        var element = _searchFieldSerializer.CreateElement(item);
        //inject system search settings client validation
        if (validationSearchFields.TryGetValue(item.MetaDataType, out var validator) && validator != null)
          validator.Inject(element);
        list.Add(element);
      }
      return list;
    }

    /// <summary>
    /// Lazily filters to fields of the given type whose HasValue is true. Two filled fields of one
    /// type therefore produce two conditions in the search.
    /// </summary>
    public IEnumerable<ROISearchField> GetSubsetHasValue(long metaDataType) => this.Where(c => c.MetaDataType == metaDataType && c.HasValue());

    /// <summary>
    /// Assigns the value to every field of that type, and does nothing if there is none.
    /// </summary>
    public void SetSingleValue(long metaDataType, string value) => this.Where(c => c.MetaDataType == metaDataType).Action(c => c.Value = value);

    // Validation value for search fields.
    private static Dictionary<long, Meldanix.Common.Canvas.DataValidator> patientValidationSearchFields = new Dictionary<long, Meldanix.Common.Canvas.DataValidator>()
    {
      {
        (int) PatientMetaDataType.CompanyIdValue,
        new Meldanix.Common.Canvas.DataValidator("Value", @"^$|[^\s*?]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase, 30, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE"))
      },
      {
        (int) PatientMetaDataType.SiteCode,
        new Meldanix.Common.Canvas.DataValidator("Value", @"^$|[^\s*?]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase, 30, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE"))
      },
      {
        (int) PatientMetaDataType.FirstName,
        new Meldanix.Common.Canvas.DataValidator("Value", @"^$|[^\s*?]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase, 60, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE"))
      },
      {
        (int) PatientMetaDataType.LastName,
        new Meldanix.Common.Canvas.DataValidator("Value", @"^$|[^\s*?]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase, 60, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE"))
      },
      // mask and regex for SSN field
      {
        (int) PatientMetaDataType.SocialSecurityNumber,
          new Meldanix.Common.Canvas.DataValidator("Value", Meldanix.Common.Canvas.ValidationConsts.Regex.SSN, System.Text.RegularExpressions.RegexOptions.IgnoreCase, 30, Strings.GetString("STR_RC_INVALID_SEARCH_SSN")){Mask=Meldanix.Common.Canvas.ValidationConsts.Mask.SSN}
      }
    };

    /// <summary>
    /// Request validators are keyed by RequestMetaDataType, cast to int and widened to long to
    /// match MetaDataType. Like the patient table, the validators and their message strings are
    /// built once when the type is initialized and are shared by every call. DateOfBirth, Facility,
    /// Status and SubmittedDate have no entry.
    /// </summary>
    private static Dictionary<long, Meldanix.Common.Canvas.DataValidator> requestValidationSearchFields = new Dictionary<long, Meldanix.Common.Canvas.DataValidator>()
    {
      {
        (int) RequestMetaDataType.RequestId,
        new Meldanix.Common.Canvas.DataValidator("Value", Meldanix.Common.Canvas.ValidationConsts.Regex.PositiveInteger, System.Text.RegularExpressions.RegexOptions.IgnoreCase, 17, Strings.GetString("STR_RC_DISPLAYINTERVALMUSTNOTBEZERO"))
      },
      {
        (int) RequestMetaDataType.MasterPatientIdValue,
        new Meldanix.Common.Canvas.DataValidator("Value", @"^$|[^\s*?]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase, 30, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE"))
      },
      {
        (int) RequestMetaDataType.PatientName,
        new Meldanix.Common.Canvas.DataValidator("Value", @"^$|[^\s*?]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase, 60, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE"))
      },
      {
        (int) RequestMetaDataType.PatientFirstName,
        new Meldanix.Common.Canvas.DataValidator("Value", @"^$|[^\s*?]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase, 40, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE"))
      },
      {
        (int) RequestMetaDataType.PatientLastName,
        new Meldanix.Common.Canvas.DataValidator("Value", @"^$|[^\s*?]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase, 100, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE"))
      },
      {
        (int) RequestMetaDataType.RequestorName,
        new Meldanix.Common.Canvas.DataValidator("Value", @"^$|[^\s*?]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase, 60, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE"))
      },
      {
        (int) RequestMetaDataType.RequestorPhone,
        new Meldanix.Common.Canvas.DataValidator("Value", @"^$|[^\s*?]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase, 32, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE"))
      },
      {
        (int) RequestMetaDataType.ExternalRequestNumber,
        new Meldanix.Common.Canvas.DataValidator("Value", @"^$|[^\s*?]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase, 50, Strings.GetString("STR_RC_INVALID_SEARCH_VALUE"))
      }
    };

    /// <summary>
    /// Built once and shared. The three plain properties use SetProperty, while FromDate and then
    /// ToDate are read through SetFromNullableValue.
    /// </summary>
    private static readonly ElementDeserializer<ROISearchField> _searchFieldDeserializer =
      DeserializerExtensions
        .SetFromNullableValue(
          ElementSerializerFactory
            .BuildDeserializer<ROISearchField>()
            .SetProperty(nameof(ROISearchField.MetaDataType))
            .SetProperty(nameof(ROISearchField.Type))
            .SetProperty(nameof(ROISearchField.Value))
        , nameof(ROISearchField.FromDate))
        .SetFromNullableValue(nameof(ROISearchField.ToDate))
        .CreateDeserializer();

    /// <summary>
    /// This property list fixes exactly what the client receives for each field.
    /// </summary>
    private static readonly ElementSerializer<ROISearchField> _searchFieldSerializer
      = ElementSerializerFactory
          .BuildSerializer<ROISearchField>()
          .AddProperty(nameof(ROISearchField.MetaDataType))
          .AddProperty(nameof(ROISearchField.Type))
          .AddProperty(nameof(ROISearchField.Value))
          .AddProperty(nameof(ROISearchField.Label))
          .AddProperty(nameof(ROISearchField.Mask))
          .AddProperty(nameof(ROISearchField.Static))
          .AddProperty(nameof(ROISearchField.IsRequired))
          .CreateSerializer();

    /// <summary>
    /// Fields are added in a fixed order: company ID (only under the CompanyID identification
    /// method), site code, first name, last name, date of birth, SSN. These are the metadata types
    /// that MedicalRecordSearchProviderDataAccess.GetWhereClause turns into query conditions, so a
    /// field added here has no effect on the query unless that method maps it.
    /// </summary>
    public static ElementList GetPatientSearchFields(Meldanix.Core.Session session)
    {
      var fieldlist = new ROISearchFieldList();
      // The identification method and chart labels are read for the session's data source on every
      // call.
      var idMethod = ROISystemSettings.GetROISystemSettings(session.DataSourceName).PatientIDMethod;
      var metadata = ChartMetaData.GetChartMetaData(session.DataSourceName);

      // Show MPI and MRN search field if chart per patient is enabled
      if (idMethod == PatientIDMethod.CompanyID)
      {
        fieldlist.Add(new ROISearchField()
        {
          IsRequired = true,
          MetaDataType = (int)PatientMetaDataType.CompanyIdValue,
          Label = metadata[ChartMetaDataType.CompanyIdValue].DisplayName
        });
      }

      // Site code is added under every identification method, unlike the company ID field above.
      fieldlist.Add(new ROISearchField()
      {
        IsRequired = true,
        MetaDataType = (int)PatientMetaDataType.SiteCode,
        Label = metadata[ChartMetaDataType.SiteCode].DisplayName
      });

      // Other Patient Search Fields

      fieldlist.Add(new ROISearchField()
      {
        IsRequired = true,
        MetaDataType = (int)PatientMetaDataType.FirstName,
        Label = metadata[ChartMetaDataType.PatientFirstName].DisplayName
      });

      fieldlist.Add(new ROISearchField()
      {
        IsRequired = true,
        MetaDataType = (int)PatientMetaDataType.LastName,
        Label = metadata[ChartMetaDataType.PatientLastName].DisplayName
      });

      // Date of birth is the only patient field typed Date, which the data access matches as a day
      // range.
      fieldlist.Add(new ROISearchField()
      {
        IsRequired = true,
        MetaDataType = (int)PatientMetaDataType.DateOfBirth,
        Label = metadata[ChartMetaDataType.DateOfBirth].DisplayName,
        Type = SearchFieldType.Date
      });

      fieldlist.Add(new ROISearchField()
      {
        IsRequired = true,
        MetaDataType = (int)PatientMetaDataType.SocialSecurityNumber,
        Label = metadata[ChartMetaDataType.SocialSecurityNumber].DisplayName,
        Type = SearchFieldType.Phone
      });

      // Uses the patient validator table. Company ID, site code, first name, last name and SSN get
      // rules, and SSN also gets a mask. Date of birth has no entry. The text fields share a
      // pattern whose first alternative accepts an empty value.
      return fieldlist.Serialize(patientValidationSearchFields);
    }

    /// <summary>
    /// Fields come out in this order: request ID; master patient ID (unless the method is None);
    /// patient name, split or combined; date of birth; requestor name and phone (skipped in ROI
    /// Lite); external request number; facility; status; submitted date.
    /// </summary>
    public static ElementList GetRequestSearchFields(Meldanix.Core.Session session)
    {
      var fieldlist = new ROISearchFieldList();
      var idMethod = ROISystemSettings.GetROISystemSettings(session.DataSourceName).PatientIDMethod;
      var metateData = ChartMetaData.GetChartMetaData(session.DataSourceName);
      var setting = ROISystemSettings.GetROISystemSettings(session.DataSourceName);

      fieldlist.Add(new ROISearchField()
      {
        IsRequired = true,
        MetaDataType = (int)RequestMetaDataType.RequestId,
        Label = Strings.GetString("STR_RC_ROI_REQUEST_ID")
      });

      // Show MPI and MRN search field if chart per patient is enabled either setting
      if (idMethod != PatientIDMethod.None)
      {
        // The label follows the method: the company ID display name under CompanyID, otherwise the
        // site code display name. The field type is MasterPatientIdValue either way.
        fieldlist.Add(new ROISearchField()
        {
          IsRequired = true,
          MetaDataType = (int)RequestMetaDataType.MasterPatientIdValue,
          Label = idMethod == PatientIDMethod.CompanyID ? metateData[ChartMetaDataType.CompanyIdValue].DisplayName
              : metateData[ChartMetaDataType.SiteCode].DisplayName
        });
      }
      
      // if EMPI are available, default ots plit patient name indexes (first and last)
      if(setting.SystemInfo.HasPatients)
      {
        // When the system has patients, the name is offered as separate last and first fields, in
        // that order; otherwise as one PatientName field. Each of the three name types has its own
        // validator entry.
        fieldlist.Add(new ROISearchField()
        {
          IsRequired = true,
          MetaDataType = (int)RequestMetaDataType.PatientLastName,
          Label = metateData[ChartMetaDataType.PatientLastName].DisplayName
        });

        fieldlist.Add(new ROISearchField()
        {
          IsRequired = true,
          MetaDataType = (int)RequestMetaDataType.PatientFirstName,
          Label = metateData[ChartMetaDataType.PatientFirstName].DisplayName
        });
      }
      else
      {
        fieldlist.Add(new ROISearchField()
        {
          IsRequired = true,
          MetaDataType = (int)RequestMetaDataType.PatientName,
          Label = Strings.GetString("STR_RC_ROI_REQUEST_PATIENTNAME")
        });
      }

      fieldlist.Add(new ROISearchField()
      {
        IsRequired = true,
        MetaDataType = (int)RequestMetaDataType.DateOfBirth,
        Label = metateData[ChartMetaDataType.DateOfBirth].DisplayName,
        Type = SearchFieldType.Date
      });

      if (!setting.IsROILite)  //Hide the RequestorName and RequestorPhone for the ROI Lite request screen 
      {
        fieldlist.Add(new ROISearchField()
        {
          IsRequired = true,
          MetaDataType = (int)RequestMetaDataType.RequestorName,
          Label = Strings.GetString("STR_RC_ROI_REQUEST_REQUESTORNAME")
        });

        // The phone field takes its mask and static setting from the ROI settings, because the
        // RequestorPhone validator sets no mask.
        fieldlist.Add(new ROISearchField()
        {
          IsRequired = true,
          MetaDataType = (int)RequestMetaDataType.RequestorPhone,
          Label = Strings.GetString("STR_RC_ROI_REQUEST_REQUESTERPHONE"),
          Type = SearchFieldType.Phone,
          Mask = setting.PhoneMask,
          Static = setting.PhoneStatic
        });
      }

      fieldlist.Add(new ROISearchField()
      {
        IsRequired = true,
        MetaDataType = (int)RequestMetaDataType.ExternalRequestNumber,
        Label = Strings.GetString("STR_RC_ROI_EXTERNAL_NUM")
      });

      // Facility and Status are List fields; only their type and label are set here.
      fieldlist.Add(new ROISearchField()
      {
        IsRequired = true,
        MetaDataType = (int)RequestMetaDataType.Facility,
        Label = metateData[ChartMetaDataType.Facility].DisplayName,
        Type = SearchFieldType.List
      });

      fieldlist.Add(new ROISearchField()
      {
        IsRequired = true,
        MetaDataType = (int)RequestMetaDataType.Status,
        Label = Strings.GetString("STR_RC_ROI_REQUEST_STATUS"),
        Type = SearchFieldType.List
      });

      fieldlist.Add(new ROISearchField()
      {
        IsRequired = true,
        MetaDataType = (int)RequestMetaDataType.SubmittedDate,
        Label = Strings.GetString("STR_UC_ROI_REQUEST_SUBMITTED_DATE"),
        Type = SearchFieldType.Submitted
      });

      // Serializes with the request validator table, so RequestId is checked against the
      // positive-integer pattern while date of birth, facility, status and submitted date go
      // without rules.
      return fieldlist.Serialize(requestValidationSearchFields);
    }
  }
}
