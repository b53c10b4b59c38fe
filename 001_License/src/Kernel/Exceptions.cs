/*
 * Exception types with no members of their own, plus event arguments that keep an exception in a
 * private field.
 */
using System;

namespace Library
{
    public class InvaildInputException : Exception { }
    public class Exception_Args : EventArgs
    {
        Exception es;
        public Exception_Args(Exception es)
        {
            this.es = es;
        }
    }
    public class NothingSelectedException : Exception { }
}
