/*
 * Tests plug-in code directly, with no host or database: the upload binder from a bare service
 * collection, the JSON of a sensor query, and the turning of crane reports into records. The crane
 * tests pin down the slot scheme. A field's suffix digits give a slot index; with two digits, the
 * first is the slot and the second the point. For example, ForbidSuspend2Angle11 becomes slot 1's
 * EndAngle.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using VelraTro.Security.Hardware.LorviTix;
using VelraTro.Security.Hardware.LorviTix.Request;
using VelraTro.Security.Model;
using Xunit;

namespace LorviTix.Tests
{
    /// <summary>Rules of the plug-in that need no host: upload binding and the crane record builders.</summary>
    public class RulesTests
    {
        /// <summary>
        /// Registers only logging and AddLorviTix, then asks the binder factory for the
        /// complex-type binder of SetAsync's first parameter. The tests use it only for
        /// ConvertStream.
        /// </summary>
        private static VelraTro.Security.ModelBinding.ComplexTypeModelBinder Binder()
        {
            var provider = new ServiceCollection().AddLogging().AddLorviTix().BuildServiceProvider();
            var factory = provider.GetRequiredService<VelraTro.Security.Hardware.LorviTix.Abstractions.IModelBinderFactory>();
            return factory.GetComplexTypeModelBinder(typeof(TowerService).GetMethod(nameof(TowerService.SetAsync)).GetParameters()[0]);
        }

        [Fact]
        public void Upload_splits_text_and_decodes_base64_at_the_first_zero()
        {
            // The split is on the first zero byte of the raw buffer. The decoded bytes may hold
            // zeros of their own, as 1, 0, 2 does here.
            var buffer = Encoding.UTF8.GetBytes("photo.jpg\0" + Convert.ToBase64String(new byte[] { 1, 0, 2 }));

            var (text, data) = Binder().ConvertStream(buffer, Encoding.UTF8);

            Assert.Equal("photo.jpg", text);
            Assert.Equal(new byte[] { 1, 0, 2 }, data);
        }

        [Fact]
        public void Upload_keeps_the_raw_bytes_when_the_rest_is_not_base64()
        {
            // After the first zero comes "%%\0x", which is not base64, so every byte after the
            // split, the second zero included, is expected back unchanged.
            var (text, data) = Binder().ConvertStream(Encoding.UTF8.GetBytes("a\0%%\0x"), Encoding.UTF8);

            Assert.Equal("a", text);
            Assert.Equal(Encoding.UTF8.GetBytes("%%\0x"), data);
        }

        [Fact]
        public void Upload_without_a_zero_is_all_text()
        {
            // With no zero byte the whole buffer is text, and data is an empty array; Assert.Empty
            // would throw on null.
            var (text, data) = Binder().ConvertStream(Encoding.UTF8.GetBytes("photo.jpg"), Encoding.UTF8);

            Assert.Equal("photo.jpg", text);
            Assert.Empty(data);
        }

        [Fact]
        public void Sensor_query_writes_its_time_window_under_the_supplier_keys()
        {
            // The exact string fixes both the lowercase keys, with StartTime as stime and EndTime
            // as etime, and their order: code, stime, etime, projectid.
            var json = new ContentSerializer().Serialize(new HighFormworkSingleSensorRequest { ProjectId = "P001", Code = "S001", StartTime = "2026-12-01 00:00:00", EndTime = "2026-12-02 00:00:00" });

            Assert.Equal(@"{""code"":""S001"",""stime"":""2026-12-01 00:00:00"",""etime"":""2026-12-02 00:00:00"",""projectid"":""P001""}", json);
        }

        [Fact]
        public void Realtime_item_carries_every_slot_with_its_index_and_values()
        {
            // Only slot 3 is set. ToItem is expected to take HxzId as Channel, parse RTime into
            // Time and fill all 16 slots, leaving unset ones at defaults such as Online false.
            var request = new RealtimeDataCraneRequest { HxzId = "T001", RTime = "2026-12-01 08:30:05", MultiOnline3 = true, MultiRange3 = 12.5m, MultiAngle3 = 90m, MultiAlarm3 = AlarmLevel.Alarm };

            var item = request.ToItem();

            Assert.Equal("T001", item.Channel);
            Assert.Equal(new DateTime(2026, 12, 1, 8, 30, 5), item.Time);
            Assert.Equal(Enumerable.Range(0, 16), item.Multis.Select(m => m.Index));
            var slot = item.Multis[3];
            Assert.True(slot.Online);
            Assert.Equal(12.5m, slot.Range);
            Assert.Equal(90m, slot.Angle);
            Assert.Equal(AlarmLevel.Alarm, slot.Alarm);
            Assert.False(item.Multis[4].Online);
        }

        [Fact]
        public void Threshold_keeps_set_slots_by_index_and_leaves_unset_ones_out()
        {
            // A slot is kept only when its Exist flag is true. ForbidSuspend2Angle20 has no
            // ForbidSuspend2Exist2 and is dropped. ForbidEntryAngle0 and ForbidEntryAngle1 become
            // the single entry's start and end angles.
            var request = new BaseDataCraneRequest
            {
                HxzId = "T001",
                ForbidEntryExist = true, ForbidEntryAngle0 = 10m, ForbidEntryAngle1 = 20m,
                ForbidSuspend2Exist1 = true, ForbidSuspend2Angle10 = 30m, ForbidSuspend2Angle11 = 40m, ForbidSuspend2Angle20 = 99m,
                ForbidSuspend4Exist4 = true, ForbidSuspend4Angle43 = 5m, ForbidSuspend4Range43 = 6m,
                MultiExist2 = true, MultiHxzId2 = "T002", MultiX2 = 1.5m, MultiBackArmLength2 = 7m,
            };

            var threshold = request.ToThreshold();

            Assert.Equal("T001", threshold.Channel);
            var entry = Assert.Single(threshold.ForbidEntrys);
            Assert.Equal((10m, 20m), (entry.StartAngle, entry.EndAngle));
            var a = Assert.Single(threshold.ForbidSuspendAs);
            Assert.Equal((1, 30m, 40m), (a.Index, a.StartAngle, a.EndAngle));
            var b = Assert.Single(threshold.ForbidSuspendBs);
            // Slot 4, point 3 lands in Angle3 and Range3, while unset points such as Angle0 stay
            // 0.
            Assert.Equal((4, 5m, 6m, 0m), (b.Index, b.Angle3, b.Range3, b.Angle0));
            var multi = Assert.Single(threshold.Multis);
            // The unset MultiHxzFactory2 comes back as an empty string, not null.
            Assert.Equal((2, "T002", "", 1.5m, 7m), (multi.Index, multi.HxzId, multi.HxzFactory, multi.X, multi.BackArmLength));
        }

        [Fact]
        public void Threshold_without_set_slots_gives_null_lists()
        {
            // A value without its Exist flag counts as unset, so each list stays null rather than
            // empty.
            var threshold = new BaseDataCraneRequest { HxzId = "T001", ForbidSuspend2Angle00 = 1m }.ToThreshold();

            Assert.Null(threshold.ForbidEntrys);
            Assert.Null(threshold.ForbidSuspendAs);
            Assert.Null(threshold.ForbidSuspendBs);
            Assert.Null(threshold.Multis);
        }
    }
}
