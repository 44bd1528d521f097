// Stand-in for the Daldevel.Analytics library.
using System.Threading.Tasks;
using Daldevel.Analytics.EventInfos;
using Daldevel.Analytics.EventInfos.Connection;
using Daldevel.Analytics.EventInfos.DataSource;

namespace Daldevel.Analytics
{
    public interface IAnalyticsClient
    {
        Task<bool> AddGeneralEvent(GeneralEventInfo eventInfo);

        Task<bool> AddDataSourceEvents(DataSourceEventInfo[] eventInfos);

        Task<bool> AddOpenedConnectionEvents(OpenedConnectionEventInfo[] eventInfos);

        Task<bool> AddCredentialConnectionEvents(CredentialConnectionEventInfo[] eventInfos);

        Task<bool> AddFeatureEvents(FeatureEventInfo[] eventInfos);
    }
}
