// Stand-in for the Daldevel.Analytics library.
using Daldevel.Analytics.ErrorHandling;

namespace Daldevel.Analytics
{
    public class OpenSearchAnalyticsConfiguration
    {
        public OpenSearchAnalyticsConfiguration(string url, string username, string password, bool isDevelopment, IErrorHandler errorHandler)
        {
            Url = url;
            Username = username;
            Password = password;
            IsDevelopment = isDevelopment;
            ErrorHandler = errorHandler;
        }

        public string Url { get; }

        public string Username { get; }

        public string Password { get; }

        public bool IsDevelopment { get; }

        public IErrorHandler ErrorHandler { get; }
    }
}
