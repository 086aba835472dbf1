/*
 * Attribute that lets a class override the anti-forgery check for the given IgnoreVerb;
 * AntiForgeryAttributeCache reads OverrideType from the first one found by reflection.
 */
using System;

namespace Meldanix.Applications.Web.Security.AntiForgery
{
    public class AntiForgery : Attribute
    {
        public AntiForgery(IgnoreVerb overrideType, string reason)
        {
            this.OverrideType = overrideType;
            // A null or empty reason throws, so every use of the attribute has to carry a
            // justification.
            if (StringUtils.IsNullOrEmpty(reason))
            {
                throw new Exception("Reason for overriding security must be given.");
            }
            this.Reason = reason;
        }

        private IgnoreVerb _overrideType;
        public IgnoreVerb OverrideType
        {
            get
            {
                return _overrideType;
            }
            private set
            {
                _overrideType = value;
            }
        }

        public string Reason { get; set; }

    }
}
