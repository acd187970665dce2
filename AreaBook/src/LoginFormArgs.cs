/*
 * Holds the LoginContext passed to its constructor in a settable property.
 */
namespace AreaBook
{
    public class LoginFormArgs
    {
        public LoginFormArgs(LoginContext context)
        {
            Context = context;
        }

        public LoginContext Context { get; set; }
    }
}
