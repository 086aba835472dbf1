namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// A person or company found by a name search, with its address and contact details.
    /// </summary>
    public class PlanPersonDetail
    {
        public long PersonID { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public PlanAddress Address { get; set; }

        public string CellPhone { get; set; }

        public string BusinessPhone { get; set; }

        public string Email { get; set; }

        public long OrgID { get; set; }

        public string OrgName { get; set; }

        public PlanAddress CompanyAddress { get; set; }

        public string CompanyPhone { get; set; }
    }
}
