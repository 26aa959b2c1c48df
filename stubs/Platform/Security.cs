// Stands in for the VelraTro platform: hardware services, their handles and the plug-in contracts
// that the LorviTix plug-in implements or calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using VelraTro.Security.Model;

namespace VelraTro.Security
{
    public interface IContentSerializer
    {
        T Deserialize<T>(string value);

        object Deserialize(string value, Type type);

        string Serialize<T>(T value);
    }

    public interface IModelBinderFactory
    {
        ModelBinding.ComplexTypeModelBinder GetComplexTypeModelBinder(ParameterInfo parameterInfo);
    }

    public abstract class ModelBinderFactory : IModelBinderFactory
    {
        public abstract ModelBinding.ComplexTypeModelBinder GetComplexTypeModelBinder(ParameterInfo parameterInfo);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class HardwareProducerAttribute : Attribute
    {
        public HardwareProducerAttribute(string code) => Code = code;

        public string Code { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class HardwareVersionAttribute : Attribute
    {
        public HardwareVersionAttribute(string version) => Version = version;

        public string Version { get; }
    }

    public interface IHardwareService
    {
        /// <summary>Runs the method named <paramref name="dataType"/> (or with "Async") that takes the model.</summary>
        Task<object> ExecuteAsync(string dataType, IHardwareEntity model, CancellationToken cancellationToken = default);

        /// <summary>Runs the method named <paramref name="dataType"/> (or with "Async") with its arguments bound from the value.</summary>
        Task<object> ExecuteAsync(string dataType, string serializeValue, CancellationToken cancellationToken = default);
    }

    public static class HardwareServiceExtensions
    {
        /// <summary>The registered hardware service of the model's producer and kind.</summary>
        public static IHardwareService GetHardwareService(this IServiceProvider provider, DeviceModel model)
            => provider.GetServices<IHardwareService>().FirstOrDefault(service =>
                service.GetType().GetCustomAttribute<HardwareProducerAttribute>()?.Code == model.ProducerCode
                && service switch
                {
                    TowerServiceBase => model.DeviceType == DeviceType.Tower,
                    LifterServiceBase => model.DeviceType == DeviceType.Lifter,
                    HighFormworkServiceBase => model.DeviceType == DeviceType.HighFormwork,
                    _ => false,
                });
    }

    public abstract class HardwareServiceBase : IHardwareService
    {
        protected HardwareServiceBase(ILoggerFactory loggerFactory) { }

        protected abstract IModelBinderFactory GetModelBinderFactory();

        public Task<object> ExecuteAsync(string dataType, IHardwareEntity model, CancellationToken cancellationToken = default)
        {
            var method = Methods(dataType).FirstOrDefault(m => m.GetParameters()
                .Count(p => p.ParameterType != typeof(CancellationToken) && p.ParameterType.IsInstanceOfType(model)) == 1);
            return InvokeAsync(method, p => p.ParameterType == typeof(CancellationToken) ? cancellationToken : model);
        }

        public Task<object> ExecuteAsync(string dataType, string serializeValue, CancellationToken cancellationToken = default)
        {
            object Bind(ParameterInfo parameter)
            {
                var type = parameter.ParameterType;
                if (type == typeof(CancellationToken)) return cancellationToken;
                var plainType = Nullable.GetUnderlyingType(type) ?? type;
                if (!IsSimple(plainType))
                    return GetModelBinderFactory().GetComplexTypeModelBinder(parameter).Bind(serializeValue);
                if (serializeValue?.TrimStart().StartsWith('{') != true)
                    return serializeValue is null ? null : Convert.ChangeType(serializeValue, plainType, CultureInfo.InvariantCulture);
                using var document = JsonDocument.Parse(serializeValue);
                var property = document.RootElement.EnumerateObject().FirstOrDefault(p => p.Name.Equals(parameter.Name, StringComparison.OrdinalIgnoreCase));
                return property.Value.ValueKind == JsonValueKind.Undefined
                    ? (parameter.HasDefaultValue ? parameter.DefaultValue : null)
                    : property.Value.Deserialize(type);
            }

            return InvokeAsync(Methods(dataType).FirstOrDefault(), Bind);
        }

        private static bool IsSimple(Type type)
            => type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(Guid);

        private IEnumerable<MethodInfo> Methods(string dataType)
            => GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m =>
                m.Name.Equals(dataType, StringComparison.OrdinalIgnoreCase) || m.Name.Equals(dataType + "Async", StringComparison.OrdinalIgnoreCase));

        private async Task<object> InvokeAsync(MethodInfo method, Func<ParameterInfo, object> bind)
        {
            if (method is null) return null;
            var result = method.Invoke(this, method.GetParameters().Select(bind).ToArray());
            if (result is not Task task) return result;
            await task;
            return method.ReturnType.IsGenericType ? method.ReturnType.GetProperty(nameof(Task<object>.Result)).GetValue(task) : null;
        }
    }

    public abstract class TowerServiceBase : HardwareServiceBase
    {
        private readonly ITowerHandle _handle;

        protected TowerServiceBase(ITowerHandle handle, ILoggerFactory loggerFactory) : base(loggerFactory) => _handle = handle;

        /// <summary>Tells the device on the channel that its drivers changed.</summary>
        public abstract Task<bool> NotificationUpdateAsync(string channel, CancellationToken cancellationToken = default);

        public Task<bool> RealtimeAsync(TowerItem item, CancellationToken cancellationToken = default) => _handle.WriteAsync(item, cancellationToken);

        public Task<bool> AlarmLogAsync(TowerAlarmLog log, CancellationToken cancellationToken = default) => _handle.WriteAsync(log, cancellationToken);

        public Task<bool> WorkLogAsync(TowerWorkLog log, CancellationToken cancellationToken = default) => _handle.WriteAsync(log, cancellationToken);

        public Task<bool> AlarmStatusChangeLogAsync(TowerAlarmStatusChangeLog log, CancellationToken cancellationToken = default) => _handle.WriteAsync(log, cancellationToken);

        public Task<bool> DriverCheckInLogAsync(TowerDriverCheckInLog log, CancellationToken cancellationToken = default) => _handle.WriteAsync(log, cancellationToken);
    }

    public abstract class LifterServiceBase : HardwareServiceBase
    {
        private readonly ILifterHandle _handle;

        protected LifterServiceBase(ILifterHandle handle, ILoggerFactory loggerFactory) : base(loggerFactory) => _handle = handle;

        /// <summary>Tells the device on the channel that its drivers changed.</summary>
        public abstract Task<bool> NotificationUpdateAsync(string channel, CancellationToken cancellationToken = default);

        public Task<bool> RealtimeAsync(LifterItem item, CancellationToken cancellationToken = default) => _handle.WriteAsync(item, cancellationToken);

        public Task<bool> AlarmLogAsync(LifterAlarmLog log, CancellationToken cancellationToken = default) => _handle.WriteAsync(log, cancellationToken);

        public Task<bool> WorkLogAsync(LifterWorkLog log, CancellationToken cancellationToken = default) => _handle.WriteAsync(log, cancellationToken);

        public Task<bool> ImageAsync(LifterImageLog log, CancellationToken cancellationToken = default) => _handle.WriteAsync(log, cancellationToken);

        public Task<bool> DriverCheckInLogAsync(LifterDriverCheckInLog log, CancellationToken cancellationToken = default) => _handle.WriteAsync(log, cancellationToken);
    }

    public abstract class HighFormworkServiceBase : HardwareServiceBase
    {
        private readonly IHighFormworkHandle _handle;

        protected HighFormworkServiceBase(IHighFormworkHandle handle, ILoggerFactory loggerFactory) : base(loggerFactory) => _handle = handle;

        /// <summary>Fetches the project's data newer than the request's time.</summary>
        public abstract Task<bool> PullDataAsync(PullDataRequest request, CancellationToken cancellationToken = default);

        public Task<bool> WriteTypeAsync(HighFormworkType type, CancellationToken cancellationToken = default) => _handle.WriteAsync(type, cancellationToken);

        public Task<bool> WriteRealtimeAsync(HighFormworkSensor sensor, CancellationToken cancellationToken = default) => _handle.WriteAsync(sensor, cancellationToken);
    }

    /// <summary>The platform's storage of one kind of device.</summary>
    public interface IHardwareHandle
    {
        Task<bool> WriteAsync(IHardwareEntity record, CancellationToken cancellationToken = default);
    }

    public interface ITowerHandle : IHardwareHandle
    {
        Task<Tower> GetAsync(string channel, CancellationToken cancellationToken = default);

        Task<bool> SetThresholdAsync(TowerAlarmThreshold threshold, CancellationToken cancellationToken = default);

        Task<IEnumerable<TowerDriver>> GetDriversAsync(string channel, CancellationToken cancellationToken = default);

        Task<IEnumerable<long>> RemoveDriverIdsAsync(string channel, CancellationToken cancellationToken = default);
    }

    public interface ILifterHandle : IHardwareHandle
    {
        Task<Lifter> GetAsync(string channel, CancellationToken cancellationToken = default);

        Task<bool> SetThresholdAsync(LifterAlarmThreshold threshold, CancellationToken cancellationToken = default);

        Task<IEnumerable<LifterDriver>> GetDriversAsync(string channel, CancellationToken cancellationToken = default);

        Task<IEnumerable<long>> RemoveDriverIdsAsync(string channel, CancellationToken cancellationToken = default);
    }

    public interface IHighFormworkHandle : IHardwareHandle { }

    public interface IDeviceHandle
    {
        [Obsolete("Look the device up through its own handle.")]
        Task<DeviceModel> GetDeviceModelAsync(string deviceId, CancellationToken cancellationToken = default);
    }
}

namespace VelraTro.Security.ModelBinding
{
    /// <summary>Binds a complex parameter of a hardware service method.</summary>
    public class ComplexTypeModelBinder
    {
        private readonly ParameterInfo _parameterInfo;
        private readonly IContentSerializer _contentSerializer;

        public ComplexTypeModelBinder(ParameterInfo parameterInfo, IContentSerializer contentSerializer)
        {
            _parameterInfo = parameterInfo;
            _contentSerializer = contentSerializer;
        }

        /// <summary>Splits an upload into its text and binary parts; by default all of it is text.</summary>
        public virtual (string, byte[]) ConvertStream(byte[] buffer, Encoding encoding) => (encoding.GetString(buffer), Array.Empty<byte>());

        public virtual object Bind(string value) => _contentSerializer.Deserialize(value, _parameterInfo.ParameterType);
    }
}
