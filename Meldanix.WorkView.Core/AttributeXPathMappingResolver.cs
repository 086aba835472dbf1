/*
 * Evaluates a mapping's XPath against the import context's current navigator and converts the
 * result into a mapping value. Booleans and strings pass through, and numbers stay doubles except
 * for LargeInt, which becomes a 64-bit integer. Node sets become a single string, a string array
 * or null.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;

namespace Meldanix.WorkView.Core
{
  /// <summary>
  /// This is an implementation of the attribute mapping resolver interface which returns the
  /// value of xpath.
  /// </summary>
  public class AttributeXPathMappingResolver : IAttributeMappingResolver
  {
    public object ResolveValue( ISession session, IAttributeMapping mapping, IImportContext context )
    {
      IAttributeXPathMapping m = mapping as IAttributeXPathMapping;

      object value = null;

      object navigated = context.CurrentNavigator.Evaluate( m.SourceXPath );
      if( navigated is Boolean )
      {
        value = (Boolean) navigated;
      }
      else if( navigated is Double )
      {
        if( mapping.DataType == AttributeType.LargeInt )
        {
          Int64 i = 0;
          // The double is parsed from its text form, so 7.0 prints as "7" and gives 7L, while 7.5
          // prints as "7.5" and gives null.
          if( Int64.TryParse( navigated.ToString(), out i ) )
            value = i;
          else
            value = null;
        }
        else
        {
          value = (Double) navigated;
        }
      }
      else if( navigated is String )
      {
        value = (String) navigated;
      }
      else if( navigated is XPathNodeIterator )
      {
        XPathNodeIterator i = navigated as XPathNodeIterator;

        // With more than one match, every node's string value goes into an array, so two matches
        // give a two-element String[]; one match gives its string and none gives null.
        if( i.Count > 1 )
        {
          var resultList = new List<String>();
          while( i.MoveNext() )
          {
            resultList.Add( i.Current.Value );
          }
          value = resultList.ToArray();
        }
        else if( i.MoveNext() )
        {
          value = i.Current.Value;
        }
        else
        {
          value = null;
        }
      }
      else
      {
        throw new NotImplementedException( "Unexpected result from evaluation: " + navigated.GetType().Name );
      }

      return value;
    }
  }
}
