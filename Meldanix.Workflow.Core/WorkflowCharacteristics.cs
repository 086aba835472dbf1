/*
 * Declares three mutable structs that carry settings for date checks: where the date comes from,
 * what it is compared against (current date, a constant, a keyword or a property), the period and
 * unit, the comparison and operator types, and a business calendar. They have no constructors or
 * logic, so a default value leaves every bool false, every number and enum at 0, and every string
 * and calendar null.
 */
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Expressions;
using Meldanix.Impersonation;
using Meldanix.Keywords;
using Meldanix.Logging.Audit;
using Meldanix.Types;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Core.Scheduler;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Results;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Logging;

namespace Meldanix.Workflow.Core
{
	/// <summary>
	/// Copied by value, so a method that changes its copy leaves the caller's copy unchanged; this
	/// one has a single keywordTypeID plus keySetID, secondaryKeyTypeID and checkedKeyTypeID.
	/// </summary>
	public struct CheckDateAFValueConfiguration
    {
        public bool oldVersion;
        public long keySetID;
        public long secondaryKeyTypeID;
        public long checkedKeyTypeID;
        public bool compareAsDateTime;
        public bool compareToCurrentDate;
        public bool compareToConstantValue;
        public bool compareToKeyword;
        public string constDateValue;
        public long keywordTypeID;
        public long periods;
        public DateComparisonType comparisonType;
        public PeriodUnit periodUnit;
        public Meldanix.Core.BusinessCalendars.BusinessCalendar calendar;
        public OperatorType operatorType;
    }

    /// <summary>
    /// Carries separate fromKeywordTypeID and toKeywordTypeID fields, with toKeyValueChar for a
    /// constant target and an extra days count.
    /// </summary>
    public struct CheckDateKeyConfiguration
    {
        public bool oldVersion;
        public bool compareFromQueueDate;
        public bool compareFromKeyword;
        public long fromKeywordTypeID;
        public bool compareToCurrentDate;
        public bool compareToConstantValue;
        public bool compareToKeyword;
        public long toKeywordTypeID;
        public string toKeyValueChar;
        public bool compareAsDateTime;
        public long period;
        public DateComparisonType comparisonType;
        public PeriodUnit periodUnit;
        public Meldanix.Core.BusinessCalendars.BusinessCalendar calendar;
        public long days;
        public OperatorType operatorType;
    }

    /// <summary>
    /// Adds a property on each side, PropertyName and AgainstPropertyName, alongside the queue
    /// date, keyword, constant and current-date options.
    /// </summary>
    public struct CheckDatePropertyConfiguration
    {
        public bool oldVersion;
        public bool compareFromProperty;
        public string PropertyName;
        public bool compareFromQueueDate;
        public bool compareToProperty;
        public string AgainstPropertyName;
        public bool compareToKeyword;
        public bool compareToConstantValue;
        public bool compareToCurrentDate;
        public long keywordTypeID;
        public string SpecificDateValue;
        public bool compareAsDateTime;
        public long period;
        public DateComparisonType comparisonType;
        public PeriodUnit periodUnit;
        public Meldanix.Core.BusinessCalendars.BusinessCalendar calendar;
        public long days;
        public OperatorType operatorType;
    }
}
