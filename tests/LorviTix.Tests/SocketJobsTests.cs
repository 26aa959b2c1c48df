/*
 * Talks to the host's /lorvitix WebSocket through the TestServer client, sending JSON text
 * messages with method, req_id and params. A device first sends registerDevice. The host answers
 * with a pushChangePersons message listing the removed drivers of that DeviceId's channel. Before
 * registration, calls such as GetDrivers get no answer, while heartBeat does. Replies echo method
 * and req_id, and ReceiveAsync skips other methods because pushes can arrive in between.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VelraTro.Security.Model;
using Xunit;

namespace LorviTix.Tests
{
    /// <summary>The device WebSocket (/lorvitix) through the host stand-in.</summary>
    [Collection(nameof(HostFixture))]
    public class SocketJobsTests
    {
        private readonly HostFixture _host;

        public SocketJobsTests(HostFixture host) => _host = host;

        private Task<WebSocket> ConnectAsync()
            => _host.Server.CreateWebSocketClient().ConnectAsync(new Uri("ws://localhost/lorvitix"), CancellationToken.None);

        /// <summary>
        /// Each message goes out as one text frame with endOfMessage true.
        /// </summary>
        private static Task SendAsync(WebSocket socket, object message)
            => socket.SendAsync(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message)), WebSocketMessageType.Text, true, CancellationToken.None);

        /// <summary>The next message with the method, skipping others.</summary>
        private static async Task<JObject> ReceiveAsync(WebSocket socket, string method)
        {
            // One 20-second budget covers the whole wait, skipped messages included. When it runs
            // out, ReceiveAsync throws and the test fails.
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(20));
            while (true)
            {
                // Parses whatever a single receive returned, so each reply is taken to arrive
                // whole within 64 KiB.
                var buffer = new byte[65536];
                var result = await socket.ReceiveAsync(buffer, timeout.Token);
                var message = JObject.Parse(Encoding.UTF8.GetString(buffer, 0, result.Count));
                if ((string)message["method"] == method) return message;
            }
        }

        private static async Task<JObject> RegisterAsync(WebSocket socket, string deviceId)
        {
            // SyncTime is 0. The reply awaited is the pushChangePersons message, not one named
            // registerDevice.
            await SendAsync(socket, new { method = "registerDevice", req_id = 1, @params = new { ProdType = "T", ProdName = "N", DeviceId = deviceId, SyncTime = 0 } });
            return await ReceiveAsync(socket, "pushChangePersons");
        }

        private static string[] RemovedIds(JObject push) => push["params"]["RemovePersons"].Select(p => (string)p["PersonID"]).ToArray();

        [Fact]
        public async Task RegisterDevice_pushes_the_removed_drivers_of_its_channel()
        {
            using var socket = await ConnectAsync();

            var push = await RegisterAsync(socket, "T001");

            // T001 is expected to have exactly one removed driver, id 100, with PersonType 1.
            Assert.Equal(new[] { "100" }, RemovedIds(push));
            Assert.Equal(1, (int)push["params"]["RemovePersons"][0]["PersonType"]);
        }

        [Theory]
        [InlineData("T777")]
        [InlineData("L777")]
        public async Task RegisterDevice_on_a_channel_without_removed_drivers_pushes_an_empty_list(string channel)
        {
            // Adds the channel, chosen by its first letter, to the host's towers or lifters under
            // a lock on DeviceData, so the host knows the device but has no removed drivers for
            // it.
            lock (_host.Data)
            {
                if (channel.StartsWith('T')) _host.Data.Towers.Add(new Tower { Channel = channel });
                else _host.Data.Lifters.Add(new Lifter { Channel = channel });
            }
            using var socket = await ConnectAsync();

            var push = await RegisterAsync(socket, channel);

            Assert.Empty(RemovedIds(push));
        }

        [Fact]
        public async Task GetTimestamp_answers_the_unix_seconds_now()
        {
            using var socket = await ConnectAsync();

            await SendAsync(socket, new { method = "getTimestamp", req_id = 7 });
            var answer = await ReceiveAsync(socket, "getTimestamp");

            Assert.Equal(7, (int)answer["req_id"]);
            // Five seconds either side of the test's own clock covers the time between the send
            // and the check.
            Assert.InRange((long)answer["params"]["Timestamp"], DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 5, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 5);
        }

        [Fact]
        public async Task A_message_in_several_frames_is_read_to_its_end()
        {
            using var socket = await ConnectAsync();
            // The 9000-character pad puts most of the message in a second frame, so the host must
            // join frames up to endOfMessage before parsing.
            var message = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { method = "getTimestamp", req_id = 14, pad = new string('x', 9000) }));

            await socket.SendAsync(message.AsMemory(0, 100), WebSocketMessageType.Text, false, CancellationToken.None);
            await socket.SendAsync(message.AsMemory(100), WebSocketMessageType.Text, true, CancellationToken.None);
            var answer = await ReceiveAsync(socket, "getTimestamp");

            Assert.Equal(14, (int)answer["req_id"]);
        }

        [Fact]
        public async Task A_device_that_registers_again_on_a_new_socket_keeps_it_when_the_old_one_closes()
        {
            // T555 is used by no other test, so only this test's removal can be pushed on it.
            lock (_host.Data) _host.Data.Towers.Add(new Tower { Channel = "T555" });
            using var old = await ConnectAsync();
            await RegisterAsync(old, "T555");
            using var socket = await ConnectAsync();
            await RegisterAsync(socket, "T555");

            // Closing the first socket must not drop the registration now held by the second. The
            // half-second pause lets the host handle the close before the removal is posted.
            await old.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
            await Task.Delay(500);
            (await _host.CreateClient().PostAsync("/platform/drivers/remove?channel=T555&id=501", null)).EnsureSuccessStatusCode();
            var push = await ReceiveAsync(socket, "pushChangePersons");

            Assert.Equal(new[] { "501" }, RemovedIds(push));
        }

        [Fact]
        public async Task HeartBeat_answers_success()
        {
            using var socket = await ConnectAsync();

            await SendAsync(socket, new { method = "heartBeat", req_id = 8 });
            var answer = await ReceiveAsync(socket, "heartBeat");

            // Compared as one string, so the key order (method, result, req_id, errMsg) and the
            // absence of params are part of the check.
            Assert.Equal(@"{""method"":""heartBeat"",""result"":0,""req_id"":8,""errMsg"":""Success""}", answer.ToString(Formatting.None));
        }

        [Fact]
        public async Task GetDrivers_runs_on_the_tower_service_with_base64_avatars()
        {
            using var socket = await ConnectAsync();
            await RegisterAsync(socket, "T001");

            // The channel is named in params. For T001 the answer is expected to list two persons:
            // the first with Gender 1, the second with 0.
            await SendAsync(socket, new { method = "GetDrivers", req_id = 9, @params = new { channel = "T001" } });
            var answer = await ReceiveAsync(socket, "GetDrivers");

            Assert.Equal(9, (int)answer["req_id"]);
            Assert.Equal(2, (int)answer["params"]["PersonCount"]);
            var persons = answer["params"]["Persons"];
            Assert.Equal(("101", "Zhang Wei", 1), ((string)persons[0]["PersonID"], (string)persons[0]["PersonName"], (int)persons[0]["Gender"]));
            Assert.Equal(0, (int)persons[1]["Gender"]);
            // avatar.png from the test output folder is expected back, base64-encoded, as the
            // first person's PersonPicture.
            var avatar = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "avatar.png"));
            Assert.Equal(Convert.ToBase64String(avatar), (string)persons[0]["PersonPicture"]);
        }

        [Fact]
        public async Task A_method_with_a_record_binds_it_through_the_serializer_and_answers_its_bool()
        {
            using var socket = await ConnectAsync();
            await RegisterAsync(socket, "T001");

            // params is bound into Set's parameter as a crane threshold report. Result 0 with
            // Success reflects the method's true result, and the stored threshold shows the
            // binding worked.
            await SendAsync(socket, new { method = "Set", req_id = 13, @params = new { HxzId = "T-socket", MultiExist1 = true, MultiHxzId1 = "T002" } });
            var answer = await ReceiveAsync(socket, "Set");

            Assert.Equal((0, "Success", 13), ((int)answer["result"], (string)answer["errMsg"], (int)answer["req_id"]));
            var threshold = await _host.StoredAsync<TowerAlarmThreshold>(t => t.Channel == "T-socket");
            Assert.Equal("T002", threshold.Multis.Single().HxzId);
        }

        [Fact]
        public async Task A_method_the_service_lacks_answers_error()
        {
            using var socket = await ConnectAsync();
            await RegisterAsync(socket, "T001");

            // A method the service lacks still gets an answer echoing method and req_id, with
            // result -1 and errMsg Error.
            await SendAsync(socket, new { method = "NoSuchMethod", req_id = 10, @params = new { } });
            var answer = await ReceiveAsync(socket, "NoSuchMethod");

            Assert.Equal((-1, "Error", 10), ((int)answer["result"], (string)answer["errMsg"], (int)answer["req_id"]));
        }

        [Fact]
        public async Task An_unregistered_device_gets_no_answer()
        {
            using var socket = await ConnectAsync();

            // No registerDevice is sent: GetDrivers must go unanswered, so the first message
            // received has to be the heartBeat reply.
            await SendAsync(socket, new { method = "GetDrivers", req_id = 11, @params = new { channel = "T001" } });
            await SendAsync(socket, new { method = "heartBeat", req_id = 12 });
            var buffer = new byte[65536];
            var result = await socket.ReceiveAsync(buffer, new CancellationTokenSource(TimeSpan.FromSeconds(20)).Token);

            Assert.Equal("heartBeat", (string)JObject.Parse(Encoding.UTF8.GetString(buffer, 0, result.Count))["method"]);
        }

        [Fact]
        public async Task Removing_a_driver_pushes_its_id_to_the_registered_device()
        {
            using var socket = await ConnectAsync();
            await RegisterAsync(socket, "L001");

            // Removing driver 201 of L001 is expected to push the channel's whole removed list,
            // the earlier 200 and the new 201, not only the new id.
            var response = await _host.CreateClient().PostAsync("/platform/drivers/remove?channel=L001&id=201", null);
            response.EnsureSuccessStatusCode();
            var push = await ReceiveAsync(socket, "pushChangePersons");

            Assert.Equal(new[] { "200", "201" }, RemovedIds(push));
        }
    }
}
