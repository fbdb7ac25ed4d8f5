/*
 * An ApplicationException subtype whose three constructors pass an optional message and inner
 * exception to the base.
 */
namespace Utilities.Precondition;

public class PreconditionException : ApplicationException
{
    public PreconditionException() { }
    public PreconditionException(string message) : base(message) { }
    public PreconditionException(string message, Exception innerException) : base(message, innerException) { }
}
