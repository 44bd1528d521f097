// Stand-in for the Daldevel.Analytics library.
namespace Daldevel.Analytics.ErrorHandling
{
    public interface IErrorHandler
    {
        void HandleError(AnalyticsException ex);
    }
}
