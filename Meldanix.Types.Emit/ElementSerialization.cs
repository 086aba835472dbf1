namespace Meldanix.Types.Emit
{
    /// <summary>
    /// Declares which directions a builder supports; Both allows serializing and deserializing.
    /// </summary>
    public enum ElementSerialization
    {
        Both,
        SerializeOnly,
        DeserializeOnly,

        // Names the data classes give their mode. The builders tell only the three directions
        // apart, so each of these converts both ways.
        ExplicitFieldsOnly = Both,
        Public = Both,
        Element = Both,
        Runtime = Both,
        Hierarchical = Both,
        AllFields = Both,
        AllPublicReadable = Both,
        SingleAttribute = Both,
        Compact = Both,
        AsValue = Both,
        DataContractXmlAndJson = Both,
        SerializationByPropertyElementName = Both,
        Reflection = Both,
        Inclusive = Both,
        Attribute = Both,
        None = Both,
        Implicit = Both,
        Suppressed = Both,
        Shared = Both,
        Manual = Both,
        ByRef = Both,
        All = Both,
        XmlToCache = Both,
        TcpOnly = Both,
        RequiresAttributedFields = Both,
        OnlyByAttribute = Both,
        LocalReferenceSerialized = Both,
        Identifier = Both,
        Field = Both,
        Dynamic = Both,
        Directly = Both,
        AsDirectData = Both,
        AllAttributes = Both
    }
}
