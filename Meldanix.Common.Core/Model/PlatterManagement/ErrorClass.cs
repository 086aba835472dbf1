using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    /// <summary>
    /// The kind of failure recorded for a document the conversion framework could not convert
    /// (docerrors.lasterrorclass holds its number).
    /// </summary>
    public enum ErrorClass {
        ConversionPluginError = 1,
        FrameworkError = 2,
        OtherException = 3,
        GenericException = 4,
    }
}
