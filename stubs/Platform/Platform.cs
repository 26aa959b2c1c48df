// Stands in for the VelraTro platform: markers, helpers and extensions that the LorviTix plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VelraTro.Model
{
    public interface IRequest { }

    public interface IResponse { }

    /// <summary>Marks a service interface that a plug-in registers with the container.</summary>
    public interface IDependency { }

    public class KeyValue<TKey, TValue>
    {
        public TKey Key { get; set; }

        public TValue Value { get; set; }
    }
}

namespace VelraTro.Services
{
    public interface IBaseSubscriberService { }

    public abstract class BaseSubscriberService : IBaseSubscriberService
    {
        protected BaseSubscriberService(IServiceProvider provider) { }
    }
}

namespace VelraTro.Common
{
    public static class RandomUtil
    {
        /// <summary>A string of <paramref name="length"/> random digits.</summary>
        public static string GetRandomNum(int length)
            => new string(Enumerable.Range(0, length).Select(_ => (char)('0' + Random.Shared.Next(10))).ToArray());
    }
}

namespace VelraTro.Swagger
{
    /// <summary>Keeps a controller out of the API documentation.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class HiddenAttribute : Attribute { }
}

namespace VelraTro.AutoMapper
{
    /// <summary>A plug-in's object maps; ConvertHelper loads every one of them.</summary>
    public abstract class AutoMapperConfiguration : global::AutoMapper.Profile
    {
        protected AutoMapperConfiguration() => Configure();

        public abstract void Configure();
    }
}

namespace VelraTro
{
    /// <summary>A handler's failure that the message bus records and retries.</summary>
    public class FailException : Exception
    {
        public FailException(string message) : base(message) { }
    }

    public static class ConvertHelper
    {
        private static readonly Lazy<global::AutoMapper.IMapper> Mapper = new Lazy<global::AutoMapper.IMapper>(() =>
        {
            var platform = typeof(AutoMapper.AutoMapperConfiguration).Assembly;
            var profiles = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == platform || a.GetReferencedAssemblies().Any(r => r.Name == platform.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .Where(t => t.IsSubclassOf(typeof(AutoMapper.AutoMapperConfiguration)) && !t.IsAbstract);
            return new global::AutoMapper.MapperConfiguration(cfg =>
            {
                foreach (var profile in profiles) cfg.AddProfile(profile);
            }).CreateMapper();
        });

        /// <summary>Maps the value onto a new <typeparamref name="T"/> through the plug-ins' maps.</summary>
        public static T Convert<T>(this object value) => value is null ? default : Mapper.Value.Map<T>(value);
    }
}

namespace System
{
    public static class ObjectExtentions
    {
        /// <summary>False for null, blank text, an empty collection and the default DateTime.</summary>
        public static bool HasVal(this object value) => value switch
        {
            null => false,
            string text => !string.IsNullOrWhiteSpace(text),
            DateTime time => time != default,
            Collections.IEnumerable items => items.GetEnumerator().MoveNext(),
            _ => true,
        };

        public static bool IsEmpty(this string value) => string.IsNullOrWhiteSpace(value);

        public static decimal ToDecimal(this object value) => value.ChangeType<decimal>();

        public static bool ToBoolean(this object value) => value.ChangeType<bool>();

        public static int ToInt(this object value) => value.ChangeType<int>();

        /// <summary>The value converted to <typeparamref name="T"/>; null gives the default.</summary>
        public static T ChangeType<T>(this object value)
            => value is null ? default : (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));

        /// <summary>Unix time in milliseconds.</summary>
        public static long ToTicks(this DateTime value) => new DateTimeOffset(value).ToUnixTimeMilliseconds();

        public static bool Implemented<T>(this Type type) => typeof(T).IsAssignableFrom(type);
    }
}
