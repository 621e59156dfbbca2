using System;
using System.Threading.Tasks;
using CoreService;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using Xunit;

namespace ebank.Tests
{
    public class FoundationTests : IDisposable
    {
        private readonly CoreServiceHost _service = CoreServiceHost.Start();

        public void Dispose()
        {
            _service.Dispose();
        }

        [Fact]
        public async Task LoginChecksThePassword()
        {
            var api = new ApiDataService(new Uri(_service.BaseUrl));

            var ok = await api.DoLogin(new LoginAppRequest { UserName = "ana", Password = "Ana.2026" });
            Assert.True(ok.SessionTag.IsSuccessFull);
            Assert.False(string.IsNullOrEmpty(ok.AccessToken));
            Assert.NotEqual(0, ok.CustomerId);

            var wrong = await api.DoLogin(new LoginAppRequest { UserName = "ana", Password = "nope" });
            Assert.False(wrong.SessionTag.IsSuccessFull);
            Assert.False(string.IsNullOrEmpty(wrong.SessionTag.Message));
            Assert.DoesNotContain("Problema de Comunicación", wrong.SessionTag.Message);
        }

        [Fact]
        public async Task APathTheServiceDoesNotServeGivesTheClientsMessage()
        {
            var response = await new RequestsService().PostAsync<LoginAppRequest, LoginAppResponse>(
                _service.BaseUrl + "api/Nowhere/Nothing", new LoginAppRequest());

            Assert.False(response.SessionTag.IsSuccessFull);
            Assert.StartsWith("Problema de Comunicación", response.SessionTag.Message);
        }
    }
}
