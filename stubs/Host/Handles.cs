// Stands in for the VelraTro platform's device storage: in-memory handles seeded from data.json,
// logging each record they store.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VelraTro.Security;
using VelraTro.Security.Model;

namespace LorviTix.Host
{
    /// <summary>The platform's devices, drivers and stored records.</summary>
    public class DeviceData
    {
        public List<Tower> Towers { get; set; } = new List<Tower>();

        public List<Lifter> Lifters { get; set; } = new List<Lifter>();

        public Dictionary<string, List<TowerDriver>> TowerDrivers { get; set; } = new Dictionary<string, List<TowerDriver>>();

        public Dictionary<string, List<LifterDriver>> LifterDrivers { get; set; } = new Dictionary<string, List<LifterDriver>>();

        public Dictionary<string, List<long>> RemovedDriverIds { get; set; } = new Dictionary<string, List<long>>();

        public List<string> FormworkProjects { get; set; } = new List<string>();

        public ConcurrentQueue<IHardwareEntity> Records { get; } = new ConcurrentQueue<IHardwareEntity>();

        public static DeviceData Load(string path) => JsonSerializer.Deserialize<DeviceData>(File.ReadAllText(path));

        /// <summary>Takes the driver off the channel; the device is told of it as a removed id.</summary>
        public void RemoveDriver(string channel, long id)
        {
            lock (this)
            {
                TowerDrivers.GetValueOrDefault(channel)?.RemoveAll(d => d.Id == id);
                LifterDrivers.GetValueOrDefault(channel)?.RemoveAll(d => d.Id == id);
                if (!RemovedDriverIds.TryGetValue(channel, out var ids)) RemovedDriverIds[channel] = ids = new List<long>();
                if (!ids.Contains(id)) ids.Add(id);
            }
        }
    }

    internal class RecordHandle : IHardwareHandle
    {
        private readonly ILogger _logger;

        public RecordHandle(DeviceData data, ILoggerFactory loggerFactory)
        {
            Data = data;
            _logger = loggerFactory.CreateLogger(GetType());
        }

        protected DeviceData Data { get; }

        public Task<bool> WriteAsync(IHardwareEntity record, CancellationToken cancellationToken = default)
        {
            Data.Records.Enqueue(record);
            _logger.LogInformation("Stored {Record} {Json}", record.GetType().Name, JsonSerializer.Serialize(record, record.GetType()));
            return Task.FromResult(true);
        }
    }

    internal class DriverHandle<TDevice, TDriver> : RecordHandle where TDevice : BaseDevice
    {
        private readonly Func<DeviceData, IEnumerable<TDevice>> _devices;
        private readonly Func<DeviceData, Dictionary<string, List<TDriver>>> _drivers;

        public DriverHandle(DeviceData data, ILoggerFactory loggerFactory, Func<DeviceData, IEnumerable<TDevice>> devices, Func<DeviceData, Dictionary<string, List<TDriver>>> drivers) : base(data, loggerFactory)
        {
            _devices = devices;
            _drivers = drivers;
        }

        public Task<TDevice> GetAsync(string channel, CancellationToken cancellationToken = default)
            => Task.FromResult(_devices(Data).FirstOrDefault(d => d.Channel == channel));

        /// <summary>Copies, so that the caller's changes stay out of the stored drivers.</summary>
        public Task<IEnumerable<TDriver>> GetDriversAsync(string channel, CancellationToken cancellationToken = default)
        {
            lock (Data)
            {
                var drivers = _drivers(Data).GetValueOrDefault(channel) ?? new List<TDriver>();
                return Task.FromResult(JsonSerializer.Deserialize<IEnumerable<TDriver>>(JsonSerializer.Serialize(drivers)));
            }
        }

        public Task<IEnumerable<long>> RemoveDriverIdsAsync(string channel, CancellationToken cancellationToken = default)
        {
            lock (Data)
            {
                return Task.FromResult<IEnumerable<long>>(Data.RemovedDriverIds.GetValueOrDefault(channel)?.ToList() ?? new List<long>());
            }
        }
    }

    internal class TowerHandle : DriverHandle<Tower, TowerDriver>, ITowerHandle
    {
        public TowerHandle(DeviceData data, ILoggerFactory loggerFactory) : base(data, loggerFactory, d => d.Towers, d => d.TowerDrivers) { }

        public Task<bool> SetThresholdAsync(TowerAlarmThreshold threshold, CancellationToken cancellationToken = default) => WriteAsync(threshold, cancellationToken);
    }

    internal class LifterHandle : DriverHandle<Lifter, LifterDriver>, ILifterHandle
    {
        public LifterHandle(DeviceData data, ILoggerFactory loggerFactory) : base(data, loggerFactory, d => d.Lifters, d => d.LifterDrivers) { }

        public Task<bool> SetThresholdAsync(LifterAlarmThreshold threshold, CancellationToken cancellationToken = default) => WriteAsync(threshold, cancellationToken);
    }

    internal class HighFormworkHandle : RecordHandle, IHighFormworkHandle
    {
        public HighFormworkHandle(DeviceData data, ILoggerFactory loggerFactory) : base(data, loggerFactory) { }
    }

    internal class DeviceHandle : IDeviceHandle
    {
        private readonly DeviceData _data;

        public DeviceHandle(DeviceData data) => _data = data;

        [Obsolete("Look the device up through its own handle.")]
        public Task<DeviceModel> GetDeviceModelAsync(string deviceId, CancellationToken cancellationToken = default)
        {
            DeviceType? type = _data.Towers.Any(t => t.Channel == deviceId) ? DeviceType.Tower
                : _data.Lifters.Any(l => l.Channel == deviceId) ? DeviceType.Lifter
                : _data.FormworkProjects.Contains(deviceId) ? DeviceType.HighFormwork
                : null;
            return Task.FromResult(type is null ? null : new DeviceModel { DeviceType = type.Value, ProducerCode = "LorviTix" });
        }
    }
}
