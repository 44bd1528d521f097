// Stand-in for the Daldevel.Analytics library: a failed send.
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
