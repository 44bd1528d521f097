// Stand-in for the Daldevel.Analytics library.
using System;

namespace Daldevel.Analytics.ErrorHandling
{
    public class AnalyticsException : Exception
    {
        public AnalyticsException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
