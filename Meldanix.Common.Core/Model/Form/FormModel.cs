namespace Meldanix.Common.Core.Model.Form
{
    public class FormModel : ModelBase
    {
        /// <summary>The form's ID: an E-Form's document type form, or a Unity Form template.</summary>
        public long Id
        {
            get { return GetValue<long>("Id"); }
            set { SetValue("Id", value); }
        }
        /// <summary>The kind of form, "eform" or "unity".</summary>
        public string Type
        {
            get { return GetValue<string>("Type"); }
            set { SetValue("Type", value); }
        }
        /// <summary>A Unity Form template's revision.</summary>
        public long RevisionId
        {
            get { return GetValue<long>("RevisionId"); }
            set { SetValue("RevisionId", value); }
        }
        public string DocTypeGroupName
        {
            get { return GetValue<string>("DocTypeGroupName"); }
            set { SetValue("DocTypeGroupName", value); }
        }
        public long IconId
        {
            get { return GetValue<long>("IconId"); }
            set { SetValue("IconId", value); }
        }
        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }
    }
}
