/*
 * Triggers the host's high-formwork pull over HTTP for one project and a fixed since time, then
 * checks what the cloud's answers became in DeviceData. The fixture's LorviTix.Monitor client
 * carries the pull to the cloud application in memory. Sensor snapshots and readings are both
 * stored as HighFormworkSensor; the test tells them apart by ChannelNo, set on snapshots and null
 * on readings.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VelraTro.Security.Model;
using Xunit;

namespace LorviTix.Tests
{
    /// <summary>The high-formwork pull from the monitoring cloud replacement, through the host stand-in.</summary>
    [Collection(nameof(HostFixture))]
    public class PullJobTests
    {
        private readonly HostFixture _host;

        public PullJobTests(HostFixture host) => _host = host;

        private async Task<JObject> PullAsync(string projectId)
        {
            // No body is sent: the project and the lower time bound travel in the query string,
            // and the answer is expected to carry a boolean pulled.
            var response = await _host.CreateClient().PostAsync($"/platform/formwork/pull?projectId={projectId}&since=2026-12-01", null);
            return JObject.Parse(await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task Pull_stores_the_types_the_sensor_snapshots_and_the_readings_since_the_time()
        {
            Assert.True((bool)(await PullAsync("P001"))["pulled"]);

            var snapshot = await _host.StoredAsync<HighFormworkSensor>(s => s.Channel == "S001" && s.ChannelNo != null);
            Assert.Equal(("Pole A1", 1, "通道B", "P001", 42.5m), (snapshot.Name, snapshot.TypeId, snapshot.ChannelNo, snapshot.ProjectId, snapshot.Value));
            // S002 is expected to be stored all the same, with TypeId 0.
            var unmatched = await _host.StoredAsync<HighFormworkSensor>(s => s.Channel == "S002" && s.ChannelNo != null);
            Assert.Equal((0, "通道C"), (unmatched.TypeId, unmatched.ChannelNo));
            var reading = await _host.StoredAsync<HighFormworkSensor>(s => s.Channel == "S001" && s.ChannelNo == null);
            // A reading keeps its own value and time: here 41.0, distinct from the snapshot value
            // 42.5 for the same sensor.
            Assert.Equal((41.0m, new DateTime(2026, 12, 5, 8, 0, 0)), (reading.Value, reading.DateTime));
            await _host.StoredAsync<HighFormworkSensor>(s => s.Channel == "S002" && s.ChannelNo == null);
            // No stored sensor record may hold the value 30.0.
            Assert.DoesNotContain(_host.Data.Records.OfType<HighFormworkSensor>(), s => s.Value == 30.0m);
            // Distinct folds the repeats, because every pull in the shared host, including the
            // other test's, stores the two types again.
            var types = _host.Data.Records.OfType<HighFormworkType>().Select(t => (t.Id, t.Name, t.Unit)).Distinct();
            Assert.Equal(new[] { (1, "Axial force", "kN"), (2, "Displacement", "mm") }, types);
        }

        [Fact]
        public async Task A_project_the_cloud_does_not_know_stores_no_sensor_and_fails_nothing()
        {
            // Counts first because pulls from other tests have already added types of their own.
            var typesBefore = _host.Data.Records.OfType<HighFormworkType>().Count();

            Assert.True((bool)(await PullAsync("P009"))["pulled"]);

            // Waits up to about 20 seconds for the two types this pull stores. The extra second
            // gives late sensor records time to appear before the checks.
            for (var wait = 0; wait < 200 && _host.Data.Records.OfType<HighFormworkType>().Count() < typesBefore + 2; wait++) await Task.Delay(100);
            await Task.Delay(1000);
            // Exactly two more types: the type list is stored even for an unknown project, and the
            // answer still reports pulled.
            Assert.Equal(typesBefore + 2, _host.Data.Records.OfType<HighFormworkType>().Count());
            Assert.DoesNotContain(_host.Data.Records.OfType<HighFormworkSensor>(), s => s.ProjectId == "P009");
        }
    }
}
