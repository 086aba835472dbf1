using System;
using Meldanix.Configuration.ChangeRecorder;

namespace Meldanix.ChangeControl.Shared {
    public class TypeInstance {
        public TypeInstance(object arg1, object arg2) { }
        public object Select(Delegate arg1, object arg2) { throw new NotImplementedException(); }
        public object BusinessObjectDefinitionType { get; set; }
        public object GetNameInstance() { throw new NotImplementedException(); }
        public object BaseObjectGuid { get; set; }
        public ConditionalLinkDefinition TypeDefinition { get; set; }
        public object GetAllPackageObjects() { throw new NotImplementedException(); }
        public object BaseObject { get; set; }
        public string TypeDecision { get; set; }
        public string Name { get; set; }
        public bool IsScopeRequired { get; set; }
        public object Parents { get; set; }
        public object GetFullInstance() { throw new NotImplementedException(); }
        public bool GetNameRestrictions() { throw new NotImplementedException(); }
        public object GetValues(object arg1, object arg2) { throw new NotImplementedException(); }
        public Maybe<IChangeEventItem> GetChangeEventItemFromTypeInstance() { throw new NotImplementedException(); }
        public object InstanceGuid { get; set; }
        public object WithTypeDecision(object arg1) { throw new NotImplementedException(); }
        public bool TryGetRowDecision(object arg1, out object arg2) { throw new NotImplementedException(); }
        public object BaseImportableRow { get; set; }
    }
}
