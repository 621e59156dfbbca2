/*
 * Checks that a request to a path the core service does not serve comes back as a failed session
 * result; xUnit builds a new instance per test, so each test gets its own host, stopped in
 * Dispose.
 */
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
        public async Task APathTheServiceDoesNotServeGivesTheClientsMessage()
        {
            var response = await new RequestsService().PostAsync<LoginAppRequest, LoginAppResponse>(
                _service.BaseUrl + "api/Nowhere/Nothing", new LoginAppRequest());

            Assert.False(response.SessionTag.IsSuccessFull);
            // Only the start of the message is compared, so any detail after it may vary.
            Assert.StartsWith("Problema de Comunicación", response.SessionTag.Message);
        }
    }
}
