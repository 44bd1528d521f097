// Stand-in for the Daldevel.Analytics library: posts the events to an OpenSearch server;
// OPENSEARCH_API_URL replaces the configured one.
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Daldevel.Analytics.ErrorHandling;
using Daldevel.Analytics.EventInfos;
using Daldevel.Analytics.EventInfos.Connection;
using Daldevel.Analytics.EventInfos.DataSource;
using Newtonsoft.Json;

namespace Daldevel.Analytics
{
    public class OpenSearchAnalyticsClient : IAnalyticsClient
    {
        private static readonly HttpClient httpClient = new HttpClient();

        private readonly OpenSearchAnalyticsConfiguration configuration;

        public OpenSearchAnalyticsClient(OpenSearchAnalyticsConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public Task<bool> AddGeneralEvent(GeneralEventInfo eventInfo) => Send("general", new object[] { eventInfo });

        public Task<bool> AddDataSourceEvents(DataSourceEventInfo[] eventInfos) => Send("datasource", eventInfos);

        public Task<bool> AddOpenedConnectionEvents(OpenedConnectionEventInfo[] eventInfos) => Send("openedconnection", eventInfos);

        public Task<bool> AddCredentialConnectionEvents(CredentialConnectionEventInfo[] eventInfos) => Send("credentialconnection", eventInfos);

        public Task<bool> AddFeatureEvents(FeatureEventInfo[] eventInfos) => Send("feature", eventInfos);

        private async Task<bool> Send(string category, object[] eventInfos)
        {
            try
            {
                var url = Environment.GetEnvironmentVariable("OPENSEARCH_API_URL");
                url = (string.IsNullOrEmpty(url) ? configuration.Url : url).TrimEnd('/');
                var index = "analytics-" + category + (configuration.IsDevelopment ? "-dev" : string.Empty);
                var action = JsonConvert.SerializeObject(new { index = new { _index = index } });
                var body = string.Concat(eventInfos.Select(e => action + "\n" + JsonConvert.SerializeObject(new
                {
                    timestamp = DateTime.UtcNow,
                    device = EventInfosGlobalSettings.DeviceEventInfo,
                    @event = e
                }) + "\n"));

                var request = new HttpRequestMessage(HttpMethod.Post, url + "/_bulk")
                {
                    Content = new StringContent(body, Encoding.UTF8, "application/x-ndjson")
                };
                var credentials = Encoding.UTF8.GetBytes(configuration.Username + ":" + configuration.Password);
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(credentials));

                using (var response = await httpClient.SendAsync(request).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new AnalyticsException($"The analytics server answered {(int)response.StatusCode} for {index}.");
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                configuration.ErrorHandler?.HandleError(ex as AnalyticsException ?? new AnalyticsException(ex.Message, ex));
                return false;
            }
        }
    }
}
