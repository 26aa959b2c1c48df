/*
 * Drives the device HTTP commands through PostAsync and checks two things. The first is the JSON
 * answer: status 0 when accepted, 1 when refused, plus the echoed cmd. The second, for reports, is
 * the record that later appears in DeviceData, found with StoredAsync. Each test uses its own
 * HxzId values, so records left by other tests in the shared host cannot match its predicates.
 * Login answers are compared with the lease data the host already holds for T001 and L001.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VelraTro.Security.Model;
using Xunit;

namespace LorviTix.Tests
{
    /// <summary>The device HTTP API (/zhgd) through the host stand-in, down to what the handles store.</summary>
    [Collection(nameof(HostFixture))]
    public class HttpJobsTests
    {
        private readonly HostFixture _host;

        public HttpJobsTests(HostFixture host) => _host = host;

        [Fact]
        public async Task LoginDataCrane_answers_from_the_tower_record()
        {
            // Type 1 goes with the crane login. The expected lease fields come from the host's
            // tower record for T001, with dates written as yyyy-MM-dd and LeaseFlag as the string
            // "1".
            var answer = await _host.PostAsync("LoginDataCrane", new { HxzId = "T001", HxzFactory = "F1", Type = 1 });

            Assert.Equal(0, (int)answer["status"]);
            Assert.Equal("LoginDataCrane", (string)answer["cmd"]);
            Assert.Equal(("F1", "T001", "2026-01-01", "2027-06-30", "1", "13800000001"),
                ((string)answer["data"]["HxzFactory"], (string)answer["data"]["HxzId"], (string)answer["data"]["LeaseStartDate"],
                 (string)answer["data"]["LeaseEndDate"], (string)answer["data"]["LeaseFlag"], (string)answer["data"]["LeasePhone"]));
        }

        [Fact]
        public async Task LoginDataElevator_answers_from_the_lifter_record()
        {
            // The elevator login answers with StationPhone where the crane login gives LeasePhone.
            var answer = await _host.PostAsync("LoginDataElevator", new { HxzId = "L001", Type = 2 });

            Assert.Equal(0, (int)answer["status"]);
            Assert.Equal(("L001", "2026-03-01", "1", "02100000002"),
                ((string)answer["data"]["HxzId"], (string)answer["data"]["LeaseStartDate"], (string)answer["data"]["LeaseFlag"], (string)answer["data"]["StationPhone"]));
            // Only presence is checked: a key holding JSON null still gives a non-null JToken, so
            // this passes whenever the key exists.
            Assert.NotNull(answer["data"]["FloorSetError"]);
        }

        [Fact]
        public async Task Login_is_refused_for_an_unknown_device_a_wrong_secret_or_a_wrong_type()
        {
            // Three refusals: an HxzId with no device, a known device with a wrong appsecret, and
            // a known crane logging in with Type 2.
            var unknown = await _host.PostAsync("LoginDataCrane", new { HxzId = "T999", Type = 1 });
            var secret = await _host.PostAsync("LoginDataElevator", new { HxzId = "L001", Type = 2, appsecret = "wrong" });
            var type = await _host.PostAsync("LoginDataCrane", new { HxzId = "T001", Type = 2 });

            Assert.Equal(1, (int)unknown["status"]);
            // An unknown device still gets a data key holding JSON null. The exact strings below
            // show that the other two refusals leave data out altogether.
            Assert.Null(unknown["data"].ToObject<object>());
            Assert.Equal(@"{""status"":1,""cmd"":""LoginDataElevator""}", secret.ToString(Newtonsoft.Json.Formatting.None));
            Assert.Equal(@"{""status"":1,""cmd"":""LoginDataCrane""}", type.ToString(Newtonsoft.Json.Formatting.None));
        }

        [Fact]
        public async Task A_report_with_a_wrong_secret_is_refused_and_not_stored()
        {
            var refused = await _host.PostAsync("WorkDataCrane", new { HxzId = "T-refused", appsecret = "wrong" });
            await _host.PostAsync("WorkDataCrane", new { HxzId = "T-accepted" });

            Assert.Equal(1, (int)refused["status"]);
            // Waiting for the accepted record before checking for the refused one gives CAP time
            // to deliver anything the refused post might have queued.
            await _host.StoredAsync<TowerWorkLog>(log => log.Channel == "T-accepted");
            Assert.DoesNotContain(_host.Data.Records.OfType<TowerWorkLog>(), log => log.Channel == "T-refused");
        }

        [Theory]
        [InlineData("WorkDataCrane", typeof(TowerWorkLog))]
        [InlineData("AlarmDataCrane", typeof(TowerAlarmLog))]
        [InlineData("AlarmChangeDataCrane", typeof(TowerAlarmStatusChangeLog))]
        [InlineData("BaseDataElevator", typeof(LifterAlarmThreshold))]
        [InlineData("WorkDataElevator", typeof(LifterWorkLog))]
        [InlineData("AlarmDataElevator", typeof(LifterAlarmLog))]
        public async Task A_report_is_stored_with_its_channel(string command, Type record)
        {
            // The command name doubles as the HxzId, so each case looks only for its own channel.
            var answer = await _host.PostAsync(command, new { HxzId = command });

            Assert.Equal(0, (int)answer["status"]);
            Assert.Equal(command, (string)answer["cmd"]);
            // Matches on record type with IsInstanceOfType and reads Channel by reflection,
            // because IHardwareEntity declares no members. All six listed record types have a
            // Channel property.
            await _host.StoredAsync<IHardwareEntity>(r => record.IsInstanceOfType(r) && (string)r.GetType().GetProperty("Channel").GetValue(r) == command);
        }

        [Fact]
        public async Task BaseDataCrane_stores_the_threshold_lists()
        {
            // Two-digit suffixes read as slot then point. ForbidSuspend4Range12 is expected as one
            // ForbidSuspendBs entry with Index 1 and Range2 8.5, and MultiExist3 as one Multis
            // entry with Index 3.
            await _host.PostAsync("BaseDataCrane", new { HxzId = "T-base", ForbidSuspend4Exist1 = true, ForbidSuspend4Range12 = 8.5m, MultiExist3 = true, MultiHxzId3 = "T002" });

            var threshold = await _host.StoredAsync<TowerAlarmThreshold>(t => t.Channel == "T-base");
            Assert.Equal((1, 8.5m), (threshold.ForbidSuspendBs.Single().Index, threshold.ForbidSuspendBs.Single().Range2));
            Assert.Equal((3, "T002"), (threshold.Multis.Single().Index, threshold.Multis.Single().HxzId));
            // No ForbidSuspend2 field was sent, so that list stays null rather than empty.
            Assert.Null(threshold.ForbidSuspendAs);
        }

        [Fact]
        public async Task RealtimeDataCrane_stores_the_item_with_its_time_and_16_slots()
        {
            // RTime uses the yyyy-MM-dd HH:mm:ss form. Only slot 15 is set, yet all 16 slots, 0 to
            // 15, must be stored, so Multis[15] is that slot.
            await _host.PostAsync("RealtimeDataCrane", new { HxzId = "T-rt", RTime = "2026-12-01 08:30:05", MultiOnline15 = true, MultiAngle15 = 45m });

            var item = await _host.StoredAsync<TowerItem>(i => i.Channel == "T-rt");
            Assert.Equal(new DateTime(2026, 12, 1, 8, 30, 5), item.Time);
            Assert.Equal(16, item.Multis.Count);
            Assert.Equal((true, 45m), (item.Multis[15].Online, item.Multis[15].Angle));
        }

        [Fact]
        public async Task RealtimeDataElevator_stores_the_item_with_its_time()
        {
            await _host.PostAsync("RealtimeDataElevator", new { HxzId = "L-rt", RTime = "2026-12-02 09:00:00" });

            var item = await _host.StoredAsync<LifterItem>(i => i.Channel == "L-rt");
            Assert.Equal(new DateTime(2026, 12, 2, 9, 0, 0), item.Time);
        }

        [Fact]
        public async Task UpImage_stores_the_image_log_with_the_time_of_DateTime()
        {
            // The image report carries its time in a field named DateTime, which is expected to
            // land in LifterImageLog.Time.
            await _host.PostAsync("UpImage", new { HxzId = "L-image", DateTime = "2026-12-03 10:15:00" });

            var log = await _host.StoredAsync<LifterImageLog>(l => l.Channel == "L-image");
            Assert.Equal(new DateTime(2026, 12, 3, 10, 15, 0), log.Time);
        }

        [Fact]
        public async Task OperatorRecord_stores_a_check_in_by_type_and_refuses_other_types()
        {
            // Type 3 is refused. Type 1 stores a TowerDriverCheckInLog and Type 2 a
            // LifterDriverCheckInLog, with HxzId as Channel, IdNo as IDCardNum and Name as
            // OperName.
            var refused = await _host.PostAsync("OperatorRecord", new { HxzId = "L001", Type = 3, IdNo = "ID-3", Name = "Nobody" });
            await _host.PostAsync("OperatorRecord", new { HxzId = "T001", Type = 1, IdNo = "ID-1", Name = "Zhang Wei" });
            await _host.PostAsync("OperatorRecord", new { HxzId = "L001", Type = 2, IdNo = "ID-2", Name = "Wang Fang" });

            Assert.Equal(1, (int)refused["status"]);
            var tower = await _host.StoredAsync<TowerDriverCheckInLog>(l => l.IDCardNum == "ID-1");
            Assert.Equal(("T001", "Zhang Wei"), (tower.Channel, tower.OperName));
            var lifter = await _host.StoredAsync<LifterDriverCheckInLog>(l => l.IDCardNum == "ID-2");
            Assert.Equal(("L001", "Wang Fang"), (lifter.Channel, lifter.OperName));
            // Checked only after both accepted records are stored, which leaves time for an ID-3
            // record to show up if one had been queued.
            Assert.DoesNotContain(_host.Data.Records.OfType<LifterDriverCheckInLog>(), l => l.IDCardNum == "ID-3");
        }
    }
}
