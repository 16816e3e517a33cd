/*
 * Exception carrying a sequence of error strings. Either a params array or any sequence can be
 * passed, and it is stored in Errors as given.
 */
using System;
using System.Collections.Generic;

namespace ElsaRel.Objects.Exceptions
{
    public class AppError : Exception
    {
        /// <summary>
        /// The cast makes this call the IEnumerable overload instead of calling itself again.
        /// </summary>
        public AppError(params string[] errors) : this((IEnumerable<string>)errors)
        {
        }

        public AppError(IEnumerable<string> errors)
        {
            Errors = errors;
        }

        public IEnumerable<string> Errors { get; }
    }
}
