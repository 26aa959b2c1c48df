// Stands in for the message broker of the VelraTro host: an in-memory CAP transport. Every consumer
// group that subscribed to a message's topic gets its own copy, marked with the group and queued in
// a Channel.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using DotNetCore.CAP;
using DotNetCore.CAP.Messages;
using DotNetCore.CAP.Transport;
using Microsoft.Extensions.DependencyInjection;

namespace LorviTix.Host
{
    public static class InMemoryQueueExtensions
    {
        public static CapOptions UseInMemoryQueue(this CapOptions options)
        {
            options.RegisterExtension(new InMemoryQueueOptionsExtension());
            return options;
        }
    }

    internal class InMemoryQueueOptionsExtension : ICapOptionsExtension
    {
        public void AddServices(IServiceCollection services)
        {
            services.AddSingleton(new CapMessageQueueMakerService("InMemory"));
            services.AddSingleton<InMemoryQueue>();
            services.AddSingleton<ITransport>(provider => provider.GetRequiredService<InMemoryQueue>());
            services.AddSingleton<IConsumerClientFactory>(provider => provider.GetRequiredService<InMemoryQueue>());
        }
    }

    internal class InMemoryQueue : ITransport, IConsumerClientFactory
    {
        private readonly ConcurrentDictionary<string, Group> _groups = new ConcurrentDictionary<string, Group>();

        public BrokerAddress BrokerAddress => new BrokerAddress("InMemory", "memory");

        public Task<OperateResult> SendAsync(TransportMessage message)
        {
            foreach (var (name, group) in _groups.Where(g => g.Value.Topics.ContainsKey(message.GetName())))
            {
                var headers = new Dictionary<string, string>(message.Headers) { [Headers.Group] = name };
                group.Queue.Writer.TryWrite(new TransportMessage(headers, message.Body));
            }
            return Task.FromResult(OperateResult.Success);
        }

        public Task<IConsumerClient> CreateAsync(string groupName, byte groupConcurrent)
            => Task.FromResult<IConsumerClient>(new Client(this, _groups.GetOrAdd(groupName, _ => new Group())));

        private class Group
        {
            public ConcurrentDictionary<string, bool> Topics { get; } = new ConcurrentDictionary<string, bool>();

            public Channel<TransportMessage> Queue { get; } = Channel.CreateUnbounded<TransportMessage>();
        }

        private class Client : IConsumerClient
        {
            private readonly InMemoryQueue _queue;
            private readonly Group _group;

            public Client(InMemoryQueue queue, Group group)
            {
                _queue = queue;
                _group = group;
            }

            public BrokerAddress BrokerAddress => _queue.BrokerAddress;

            public Func<TransportMessage, object, Task> OnMessageCallback { get; set; }

            public Action<LogMessageEventArgs> OnLogCallback { get; set; }

            public Task<ICollection<string>> FetchTopicsAsync(IEnumerable<string> topicNames)
                => Task.FromResult<ICollection<string>>(topicNames.ToList());

            public Task SubscribeAsync(IEnumerable<string> topics)
            {
                foreach (var topic in topics) _group.Topics[topic] = true;
                return Task.CompletedTask;
            }

            public async Task ListeningAsync(TimeSpan timeout, CancellationToken cancellationToken)
            {
                await foreach (var message in _group.Queue.Reader.ReadAllAsync(cancellationToken))
                {
                    await OnMessageCallback(message, null);
                }
            }

            /// <summary>
            /// Committing and rejecting do nothing in this stub, so a message the consumer rejects
            /// is not queued again. CAP's RabbitMQ transport differs: it acknowledges the message
            /// on commit and puts it back on the queue on reject.
            /// </summary>
            public Task CommitAsync(object sender) => Task.CompletedTask;

            public Task RejectAsync(object sender) => Task.CompletedTask;

            public ValueTask DisposeAsync() => ValueTask.CompletedTask;
        }
    }
}
