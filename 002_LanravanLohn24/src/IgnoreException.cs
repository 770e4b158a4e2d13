/*
 * Declares an exception type that carries no message or extra data.
 */
using System;

namespace Lanravan.Lohn24
{
    public class IgnoreException : Exception
    {
        public IgnoreException()
        {

        }
    }
}
