using System;

namespace AreaBook
{
    /// <summary>
    /// A failure the business layer reports to the pages; its message is shown to the user.
    /// </summary>
    public class BLException : Exception
    {
        public BLException(string message) : base(message)
        {
        }

        public BLException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// A failed service call: no connection, or a status that is not success.
    /// </summary>
    public class SALException : Exception
    {
        public SALException(string message) : base(message)
        {
        }

        public SALException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
