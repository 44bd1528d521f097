// Stand-in for the Daldevel.Analytics library: receives the client's errors.
namespace Daldevel.Analytics.ErrorHandling
{
    public interface IErrorHandler
    {
        void HandleError(AnalyticsException ex);
    }
}
