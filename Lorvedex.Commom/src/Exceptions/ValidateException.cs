/*
 * An exception type with only the parameterless and message constructors, each passing straight to
 * System.Exception.
 */
namespace Lorvedex.Commom.Exceptions
{
    public class ValidateException : System.Exception
    {
        public ValidateException()
            : base()
        {
        }

        public ValidateException(string message)
            : base(message)
        {
        }
    }
}
