/*
 * Wires this plug-in into dependency injection. AutoMapper maps turn tower and lifter request
 * types into model types, and driver records into the shared person response. AddLorviTix scans
 * this assembly's exported concrete types and registers their dependency interfaces as singletons
 * and each IHardwareService class as transient. It then adds the socket context, serializer,
 * binder factory and two named HTTP clients that share one retry policy.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Reflection;
using System.Net;
using System.Net.Http;
using Polly;
using Polly.Extensions.Http;
using VelraTro.Model;
using VelraTro.Security;
using VelraTro.Security.Hardware.LorviTix.Request;
using VelraTro.Security.Hardware.LorviTix.Abstractions;
using VelraTro.Hardware.LorviTix;
using VelraTro.Security.Model;
using VelraTro.Security.Hardware.LorviTix;
using Newtonsoft.Json;
using VelraTro.Security.Hardware.LorviTix.ModelBinding;
using VelraTro.Security.Hardware.LorviTix.Response;

namespace Microsoft.Extensions.DependencyInjection
{
    /// <summary>
    /// Members are mapped by matching names, as AutoMapper does by default, except in the
    /// driver-to-person maps below.
    /// </summary>
    internal class AutoMapperConfigure : VelraTro.AutoMapper.AutoMapperConfiguration
    {
        public override void Configure()
        {
            #region Tower
            CreateMap<BaseDataCraneRequest, TowerAlarmThreshold>();
            CreateMap<RealtimeDataCraneRequest, TowerItem>();
            CreateMap<WorkDataCraneRequest, TowerWorkLog>();
            CreateMap<AlarmDataCraneRequest, TowerAlarmLog>();
            CreateMap<AlarmChangeDataCraneRequest, TowerAlarmStatusChangeLog>();
            CreateMap<OperatorRecordRequest, TowerDriverCheckInLog>();
            #endregion

            #region Lifter
            CreateMap<RealtimeDataElevatorRequest, LifterItem>();
            CreateMap<WorkDataElevatorRequest, LifterWorkLog>();
            CreateMap<AlarmDataElevatorRequest, LifterAlarmLog>();
            CreateMap<UpImageRequest, LifterImageLog>();
            CreateMap<OperatorRecordRequest, LifterDriverCheckInLog>();
            #endregion

            #region Shared
            // Id is turned into a string, and Gender 2 becomes 0 while any other value, such as 1
            // or 0, becomes 1; the tower-driver map repeats the same rule.
            CreateMap<LifterDriver, VelraTro.Security.Hardware.LorviTix.Response.Person>()
                .ForMember(d => d.PersonID, opt => opt.MapFrom(s => s.Id.ToString()))
                .ForMember(d => d.PersonName, opt => opt.MapFrom(s => s.Name))
                .ForMember(d => d.PersonPicture, opt => opt.MapFrom(s => s.Avatar))
                .ForMember(d => d.IDCardNo, opt => opt.MapFrom(s => s.IDCardNum))
                .ForMember(d => d.Gender, opt => opt.MapFrom(s => (int)s.Gender == 2 ? 0 : 1));

            CreateMap<TowerDriver, VelraTro.Security.Hardware.LorviTix.Response.Person>()
                .ForMember(d => d.PersonID, opt => opt.MapFrom(s => s.Id.ToString()))
                .ForMember(d => d.PersonName, opt => opt.MapFrom(s => s.Name))
                .ForMember(d => d.PersonPicture, opt => opt.MapFrom(s => s.Avatar))
                .ForMember(d => d.IDCardNo, opt => opt.MapFrom(s => s.IDCardNum))
                .ForMember(d => d.Gender, opt => opt.MapFrom(s => (int)s.Gender == 2 ? 0 : 1));
            #endregion
        }
    }

    public static class ServiceCollectionExtensions
    {
        private static Assembly _thisAssembly;
        /// <summary>
        /// Lazily caches the assembly of the empty marker type, which is the assembly scanned
        /// below.
        /// </summary>
        private static Assembly ThisAssembly => _thisAssembly ?? (_thisAssembly = typeof(ThisAssembly).Assembly);

        /// <summary>
        /// Concrete exported classes for which Implemented&lt;IDependency&gt; holds are the
        /// candidates for singleton registration.
        /// </summary>
        private static IEnumerable<Type> ThisTypes() => ThisAssembly.ExportedTypes.Where(t => t.IsClass && !t.IsAbstract && t.Implemented<IDependency>());

        private static readonly Type HardwareServiceType = typeof(IHardwareService);

        /// <summary>
        /// Extra status codes to retry on top of Polly's transient errors. HandleTransientHttpError
        /// already covers 5xx, 408 and HttpRequestException, so NotFound is the one real addition.
        /// </summary>
        private static readonly HttpStatusCode[] httpStatusCodesWorthRetrying = new[]
        {
            HttpStatusCode.NotFound,
            HttpStatusCode.RequestTimeout,
            HttpStatusCode.InternalServerError,
            HttpStatusCode.BadGateway,
            HttpStatusCode.ServiceUnavailable,
            HttpStatusCode.GatewayTimeout
        };

        /// <summary>
        /// Registers the plug-in's subscribers, hardware services, socket context, serializer, binder
        /// factory and named HTTP clients. The subscribers are singletons, so the type and tablet
        /// lists of the pull subscriber are kept between pulls.
        /// </summary>
        public static IServiceCollection AddLorviTix(this IServiceCollection services)
        {
            foreach (var type in ThisTypes())
            {
                // Each interface of the type that itself passes Implemented<IDependency>, other
                // than IDependency itself, gets its own registration. A class with two such
                // interfaces therefore yields two separate singleton instances, one per interface.
                foreach (var dependency in type.GetInterfaces().Where(i => i != typeof(IDependency) && i.Implemented<IDependency>()))
                {
                    services.AddSingleton(dependency, type);
                }
            }

            // All are registered under the single IHardwareService type, so resolving
            // IEnumerable<IHardwareService> returns every one, each as a fresh instance.
            foreach (var type in ThisAssembly.ExportedTypes.Where(t => t.IsClass && !t.IsAbstract && HardwareServiceType.IsAssignableFrom(t)))
            {
                services.AddTransient(HardwareServiceType, type);
            }

            // One socket context per DI scope, so services resolved within the same scope share
            // it.
            services.AddScoped<IWebSocketContext, WebSocketContext>();
            services.AddSingleton<VelraTro.Security.Hardware.LorviTix.Abstractions.IContentSerializer, ContentSerializer>();
            services.AddSingleton<VelraTro.Security.Hardware.LorviTix.Abstractions.IModelBinderFactory, VelraTro.Security.Hardware.LorviTix.ModelBinderFactory>();

            // Up to three retries after the first attempt, waiting 1, 2 and then 3 seconds, so a
            // request that keeps failing makes four attempts with about six seconds of waiting.
            var retryPolicy = HttpPolicyExtensions.HandleTransientHttpError()
                .OrResult(response => httpStatusCodesWorthRetrying.Contains(response.StatusCode))
                .WaitAndRetryAsync(3, retryAttempt => TimeSpan.FromSeconds(retryAttempt));
            services.AddHttpClient("Image").AddPolicyHandler(retryPolicy);
            // Both named clients share the one policy instance; the services'
            // ImageBase64StringAsync helpers use the "Image" client.
            services.AddHttpClient(Constant.CONFIG_HTTP_NAME).AddPolicyHandler(retryPolicy);

            return services;
        }
    }
}
