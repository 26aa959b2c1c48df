/*
 * Adapts the high-formwork hardware service for this producer. Pulling data is not done inline but
 * handed off as a message on the CAP bus, and the model binder factory is resolved from the
 * container. A private helper can fetch an image through the retrying "Image" HTTP client and
 * return it as Base64.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using DotNetCore.CAP;
using VelraTro.Security;
using VelraTro.Security.Hardware.LorviTix.Abstractions;
using VelraTro.Security.Hardware.LorviTix.Request;
using VelraTro.Security.Hardware.LorviTix.Response;
using VelraTro.Security.Model;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace VelraTro.Security.Hardware.LorviTix
{
    [HardwareProducer("LorviTix")]
    [HardwareVersion("1.3.0")]
    public class HighFormworkService : HighFormworkServiceBase
    {
        private readonly IServiceProvider _provider;
        private readonly ILogger _logger;

        public HighFormworkService(IHighFormworkHandle handle, ILoggerFactory loggerFactory, IServiceProvider provider) : base(handle, loggerFactory)
        {
            _logger = loggerFactory.CreateLogger<HighFormworkService>();
            _provider = provider;
        }

        /// <summary>
        /// Only enqueues the work: the project id and latest time are published to the
        /// "PullHighFormworkRealtimeByLorviTix" topic, and true is returned once publishing
        /// finishes, without waiting for any subscriber of that topic.
        /// </summary>
        public override async Task<bool> PullDataAsync(PullDataRequest request, CancellationToken cancellationToken = default)
        {
            var capPublisher = _provider.GetService<ICapPublisher>();
            await capPublisher.PublishAsync("PullHighFormworkRealtimeByLorviTix", new HighFormworkPullRequest
            {
                ProjectId = request.ProjectId,
                LatestTime = request.LatestTime
            });

            return true;
        }

        protected override IModelBinderFactory GetModelBinderFactory() => _provider.GetService<Abstractions.IModelBinderFactory>();

        private async Task<string> ImageBase64StringAsync(string filePath)
        {
            var result = string.Empty;
            var httpFactory = _provider.GetService<IHttpClientFactory>();
            using (var httpClient = httpFactory.CreateClient("Image"))
            {
                // Throws if the download fails after the client's retries; an empty body leaves
                // the result as an empty string.
                var fileBytes = await httpClient.GetByteArrayAsync(filePath);
                if (fileBytes != null && fileBytes.Length > 0)
                {
                    result = System.Convert.ToBase64String(fileBytes);
                }
            }
            return result;
        }
    }
}
