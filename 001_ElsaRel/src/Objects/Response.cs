/*
 * Result wrapper for operations that holds a success flag, a cancel flag and an error list, built
 * through static factories. Response<T> adds a data payload for successful calls. Callers turn
 * failures into one user-facing line with GetFormattedErrors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElsaRel.Objects
{
    public class Response
    {
        public bool Succeed { get; set; }
        public bool Canceled { get; set; }
        public List<string> Errors { get; set; }

        /// <summary>
        /// Builds a successful response
        /// </summary>
        public static Response Success()
        {
            return new Response { Succeed = true };
        }

        /// <summary>
        /// Builds a failed response
        /// </summary>
        public static T Failure<T>(params string[] errors) where T : Response, new()
        {
            // The cast is needed because passing the array as it is would bind back to this params
            // overload and recurse forever.
            return Failure<T>((IEnumerable<string>)errors);
        }

        /// <summary>
        /// Builds a failed response
        /// </summary>
        public static T Failure<T>(IEnumerable<string> errors) where T : Response, new()
        {
            if (errors == null)
            {
                throw new ArgumentNullException(nameof(errors));
            }

            var response = new T();
            // ToList takes a copy, so later changes to the caller's sequence don't reach the
            // response.
            response.Errors = errors.ToList();
            response.Succeed = false;

            return response;
        }

        /// <summary>
        /// Builds a cancelled response
        /// </summary>
        public static T Cancellation<T>() where T : Response, new()
        {
            var response = new T();
            // Succeed stays false and Errors stays null, so GetFormattedErrors on a cancellation
            // returns the generic message.
            response.Canceled = true;
            return response;
        }

        /// <summary>
        /// Return a formatted string of error messages
        /// </summary>
        public string GetFormattedErrors(string separator = " ")
        {
            if (Errors == null)
            {
                return "An error occurred. Please try again.";
            }

            var formattedErrors = new List<string>();
            // Blank entries are dropped and the others are trimmed and ended with a period. [" Bad
            // input", "", "Try later."] gives "Bad input. Try later.", and an empty list gives an
            // empty string.
            foreach (var error in Errors)
            {
                if (string.IsNullOrWhiteSpace(error)) continue;
                var formattedError = error.Trim();
                if (!formattedError.EndsWith(".")) formattedError += ".";
                formattedErrors.Add(formattedError);
            }

            return string.Join(separator, formattedErrors);
        }
    }

    public class Response<T> : Response
    {
        public T Data { get; set; }

        /// <summary>
        /// Builds a successful response with data
        /// </summary>
        public static Response<T> Success(T data)
        {
            // Calling Success() with no argument on Response<T> reaches the base method and
            // returns a plain Response with no data.
            return new Response<T> { Data = data, Succeed = true };
        }
    }
}
