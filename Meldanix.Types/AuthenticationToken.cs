using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Xml;

namespace Meldanix.Types
{
   /// <summary>
   /// The AuthenticationToken class is used to contain client state information
   /// as a list of parameters that is serialized to XML.
   /// </summary>
   [Serializable]
   public class AuthenticationToken
      :
      ParameterizedObject,
      Public.IAuthenticationToken
   {
      /// <summary>
      /// Default Constructor.
      /// </summary>
      public AuthenticationToken()
      {
      }

      /// <summary>
      /// Copies the given object into this object.
      /// </summary>
      /// <param name="o">The object to copy.</param>
      public override void Copy(object o)
      {
         // Copy always throws for this type.
         throw new NotImplementedException();
      }

      /// <summary>
      /// The XML name for this object.
      /// </summary>
      protected override string XmlName
      {
         get { return AuthenticationTokenName; }
      }

      #region Overrides of ParameterizedObject

      protected override void encryptableReadXmlInitial(XmlReader reader, SerializationContext context)
      {
         // Do nothing
      }

      protected override void encryptableReadXmlLoop(XmlReader reader, SerializationContext context)
      {
         // For each element, if it's a parameter list, read and add it
         if (reader.IsStartElement(ParameterListName))
         {
            // A later parameter list replaces an earlier one, so only the last list read is kept.
            _parameters = new ParameterList();
            _parameters.ReadXml(reader, context);
         }
      }

      protected override void encryptableWriteXml(XmlWriter writer, SerializationContext context)
      {
         // Start
         writer.WriteStartElement(AuthenticationTokenName);

         // Parameters
         _parameters.WriteXml(writer, context);

         // End
         writer.WriteEndElement();
      }

      #endregion

   }
}
