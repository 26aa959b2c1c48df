/*
 * Builds one shared test host for the collection. The constructor drops and recreates the
 * PostgreSQL database, so CAP starts each run on an empty store. ConfigureWebHost points the
 * host's CAP connection at that database and routes two named HTTP clients in memory: one back
 * into this host and one into a second web application. Tests post device commands with PostAsync,
 * then poll the host's DeviceData with StoredAsync, because records are stored after the HTTP
 * answer has been sent.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using LorviTix.Host;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Npgsql;
using Xunit;

namespace LorviTix.Tests
{
    /// <summary>
    /// The host stand-in on a TestServer, with CAP on a fresh PostgreSQL database (started by
    /// stubs/postgres.sh), the "Image" client served by the host itself and the monitoring cloud's
    /// client served by the cloud replacement.
    /// </summary>
    public class HostFixture : WebApplicationFactory<Program>
    {
        /// <summary>
        /// Server-level connection string with no database name: the constructor appends
        /// Database=postgres to reach the maintenance database, and ConfigureWebHost appends the
        /// test database.
        /// </summary>
        private const string PostgreSql = "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres;";
        private const string Database = "lorvitix_test";
        /// <summary>
        /// The cloud application's host, owned by this fixture and disposed before the base host in
        /// Dispose.
        /// </summary>
        private readonly WebApplicationFactory<MonitorCloud.Program> _cloud = new WebApplicationFactory<MonitorCloud.Program>();

        public HostFixture()
        {
            // This runs before the host exists, since the server is only built on first use of
            // Server, Services or CreateClient. WITH (FORCE) ends sessions still open on the old
            // database, so the drop does not fail on leftover connections.
            using var connection = new NpgsqlConnection(PostgreSql + "Database=postgres");
            connection.Open();
            new NpgsqlCommand($"DROP DATABASE IF EXISTS {Database} WITH (FORCE)", connection).ExecuteNonQuery();
            new NpgsqlCommand($"CREATE DATABASE {Database}", connection).ExecuteNonQuery();
        }

        /// <summary>
        /// Resolved from the host's services on every access. The socket tests add towers and
        /// lifters through it and expect the host to see them, so it serves as state shared with
        /// the host.
        /// </summary>
        public DeviceData Data => Services.GetRequiredService<DeviceData>();

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            builder.UseSetting("ConnectionStrings:Cap", PostgreSql + "Database=" + Database);
            builder.ConfigureTestServices(services =>
            {
                // The handler lambdas run when a client is first built, after the servers exist,
                // so "Image" requests loop back into this TestServer without a network socket.
                services.AddHttpClient("Image").ConfigurePrimaryHttpMessageHandler(() => Server.CreateHandler());
                // Touching _cloud.Server starts the cloud application on first use.
                services.AddHttpClient("LorviTix.Monitor").ConfigurePrimaryHttpMessageHandler(() => _cloud.Server.CreateHandler());
            });
        }

        protected override void Dispose(bool disposing)
        {
            _cloud.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Posts the body as JSON to /zhgd/{command}. The ??= fills appid and appsecret only when
        /// the body lacks them, so a test can pass appsecret = "wrong". A non-success status
        /// throws, so a refusal is expected as a normal answer with status 1.
        /// </summary>
        public async Task<JObject> PostAsync(string command, object body)
        {
            var json = JObject.FromObject(body);
            json["appid"] ??= "YOUR_APP_ID";
            json["appsecret"] ??= "YOUR_APP_SECRET";
            var response = await CreateClient().PostAsync("/zhgd/" + command, new StringContent(json.ToString(), Encoding.UTF8, "application/json"));
            return JObject.Parse(await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync());
        }

        /// <summary>The first stored record of the type that fits, waiting for CAP to deliver it.</summary>
        public async Task<T> StoredAsync<T>(Func<T, bool> fits)
        {
            // At most 200 polls with 100 ms pauses, about 20 seconds, before throwing. The first
            // match is returned, so a predicate must single out the record the test itself caused.
            for (var wait = 0; wait < 200; wait++)
            {
                var record = Data.Records.OfType<T>().FirstOrDefault(fits);
                if (record != null) return record;
                await Task.Delay(100);
            }
            throw new TimeoutException($"no {typeof(T).Name} was stored");
        }
    }

    [CollectionDefinition(nameof(HostFixture))]
    public class HostCollection : ICollectionFixture<HostFixture> { }
}
