// Replacement for the host's custom_exception library: an exception whose Source carries the
// error code as "code|source", so every layer can tell whether a code was already given.
using System;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;

namespace custom_exception
{
    public class CCustomException : Exception
    {
        private readonly string trace;

        public CCustomException()
        {
        }

        public CCustomException(uint errorID, string source, string location, string trace)
            : base(location)
        {
            Source = errorID + "|" + source;
            this.trace = trace;
        }

        /// <summary>The stack trace handed in where the error was raised.</summary>
        public override string StackTrace
        {
            get { return trace ?? base.StackTrace; }
        }

        public static bool CheckErrorIDExsists(Exception exc)
        {
            return exc.Source != null && Regex.IsMatch(exc.Source, @"^\d+\|");
        }

        /// <summary>Throws the exception again, keeping its original stack trace.</summary>
        public static void Rethrow(Exception exc)
        {
            ExceptionDispatchInfo.Capture(exc).Throw();
        }
    }
}
