/*
 * AppError subclass with an empty, non-null Errors sequence, so callers can recognise a bad token
 * by the exception type.
 */
namespace ElsaRel.Objects.Exceptions
{
    public class InvalidTokenError : AppError
    {
        public InvalidTokenError() : base(new string[] { })
        {
        }
    }
}
