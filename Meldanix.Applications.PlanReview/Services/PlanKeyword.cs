/*
 * Holds one keyword value tagged with one of four kinds, and PlanKeywords is a plain list of them
 * with no added behavior.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Applications.PlanReview.Services
{
    public class PlanKeyword
    {
        public enum PlanDocKeywordType
        {
            Discipline,
            SheetType,
            SheetName,
            Description
        }
      
        public PlanDocKeywordType Type { get; set; }
        public string Value { get; set; }
    }

    public class PlanKeywords : List<PlanKeyword>
    {
    }
}
