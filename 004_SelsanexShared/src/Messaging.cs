using Newtonsoft.Json;
using RabbitMQ.Client;
using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selsanex.Shared
{
    /// <summary>
    /// Publishes the program's messages (kitchen and expeditor tickets, cashier and pick calls,
    /// deliveries, online-order events, alerts) as JSON to a durable topic exchange on the AMQP
    /// broker stored in Settings (AMQPIPAddress, AMQPPort, AMQPUsername, AMQPPassword, AMQPUri:
    /// an absolute amqp:// URI replaces the others, anything else is the virtual host).
    /// The exchange is named by the constructor argument, or by the MessagingConfiguration setting
    /// ("selsanex" when blank); each kind of message also lands in its own durable queue
    /// "exchange.kind". Nothing is sent while AMQPMessaging is off; a failed send is logged.
    /// </summary>
    public class Messaging : IDisposable
    {
        private readonly string exchange;
        private IConnection connection;
        private IModel channel;

        public Messaging() : this(Settings.Default.MessagingConfiguration)
        {
        }

        public Messaging(string name)
        {
            exchange = string.IsNullOrWhiteSpace(name) ? "selsanex" : name;
        }

        public void SendToKitchen(KitchenOrder order) => Publish("kitchen", order);

        public void CancelToKitchen(IEnumerable<KitchenOrderItem> items) => Publish("kitchen.cancel", items.ToList());

        public void SendToCashier(int transactionId) => Publish("cashier", new { transactionId });

        public void SendToPick(int transactionId) => Publish("pick", new { transactionId });

        public void SendForDelivery(Transaction transaction) => Publish("delivery", transaction);

        public void OnlineOrderConfirmed(Order order) => Publish("online.confirmed", order);

        public void OnlineOrderUpdate(Transaction transaction, string eventType) => Publish("online.update", new { eventType, transaction });

        public void SendSelsanexAlert(string message) => Publish("alert", new { message, machine = Environment.MachineName, date = DateTime.Now });

        private void Publish(string kind, object message)
        {
            if (!Settings.Default.AMQPMessaging)
                return;
            try
            {
                if (channel == null)
                {
                    connection = getFactory().CreateConnection();
                    channel = connection.CreateModel();
                    channel.ExchangeDeclare(exchange, ExchangeType.Topic, true);
                }
                string queue = exchange + "." + kind;
                channel.QueueDeclare(queue, true, false, false);
                channel.QueueBind(queue, exchange, kind);

                IBasicProperties properties = channel.CreateBasicProperties();
                properties.ContentType = "application/json";
                properties.Persistent = true;
                properties.Type = kind;
                string json = JsonConvert.SerializeObject(message, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                channel.BasicPublish(exchange, kind, properties, Encoding.UTF8.GetBytes(json));
            }
            catch (Exception ex)
            {
                logging.writeLog("Messaging(" + exchange + ")." + kind, ex);
            }
        }

        private static ConnectionFactory getFactory()
        {
            var factory = new ConnectionFactory { HostName = string.IsNullOrWhiteSpace(Settings.Default.AMQPIPAddress) ? "localhost" : Settings.Default.AMQPIPAddress };
            if (Settings.Default.AMQPPort > 0)
                factory.Port = Settings.Default.AMQPPort;
            if (!string.IsNullOrWhiteSpace(Settings.Default.AMQPUsername))
                factory.UserName = Settings.Default.AMQPUsername;
            if (!string.IsNullOrWhiteSpace(Settings.Default.AMQPPassword))
                factory.Password = Settings.Default.AMQPPassword;
            if (Uri.TryCreate(Settings.Default.AMQPUri, UriKind.Absolute, out Uri uri))
                factory.Uri = uri;
            else if (!string.IsNullOrWhiteSpace(Settings.Default.AMQPUri))
                factory.VirtualHost = Settings.Default.AMQPUri;
            return factory;
        }

        public void Dispose()
        {
            channel?.Close();
            connection?.Close();
        }
    }
}
