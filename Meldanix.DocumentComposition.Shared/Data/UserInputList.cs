/*
 * Turns each user input into an element and gathers them, in list order, under the name
 * "UserInput".
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.DocumentComposition.Shared.Data
{
    public class UserInputList : List<UserInput>
    {
        public ElementList ToElementList()
        {
            var retVal = new ElementList("UserInput");

            foreach (var userInput in this)
            {
                retVal.Add(userInput.ToElement());
            }

            return retVal;
        }
    }
}
