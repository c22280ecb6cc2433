using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Xunit;

// Forms' DependencyService, MessagingCenter and the settings are one per process, as on a phone.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ALDEFEN.Tests
{
    /// <summary>
    /// Starts the server stand-in on a free loopback port with the account alice:secret.
    /// HostUri is the API base the app's host field leads to.
    /// </summary>
    public class ServerFixture : IAsyncLifetime
    {
        private WebApplication _app;

        public string Root { get; private set; }

        public string HostUri => Root + "/api/v3/";

        public async Task InitializeAsync()
        {
            _app = ServerApp.Build(new[] { "--urls", "http://127.0.0.1:0", "--user", "alice:secret" });
            await _app.StartAsync();
            Root = _app.Urls.First();
        }

        public Task DisposeAsync() => _app.DisposeAsync().AsTask();
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
