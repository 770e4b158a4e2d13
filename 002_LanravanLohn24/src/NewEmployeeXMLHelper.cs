/*
 * Mutable key/value pair whose Value is an untyped object, so readers must cast it.
 */
using System;

namespace Lanravan.Lohn24
{
    public class NewEmployeeXMLHelper
    {
        public NewEmployeeXMLHelper()
        {
            
        }

        public String Key;
        public Object Value;
    }
}
