namespace Meldanix.Common.Core.WorkView {
    public enum FormWriterFactory {
        WriterMode = 0,
    }
}
