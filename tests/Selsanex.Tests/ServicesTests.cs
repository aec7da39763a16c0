using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.Reporting.WinForms;
using netDumbster.smtp;
using Newtonsoft.Json.Linq;
using RabbitMQ.Client;
using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using Selsanex.Logic.Payments;
using Selsanex.Shared;
using Selsanex.Shared.API;
using Selsanex.Shared.Payments;
using Selsanex.Shared.Services;
using Xunit;
using SharedHelpers = Selsanex.Shared.Helpers.Helpers;

namespace Selsanex.Tests
{
    [Collection("Database")]
    public class ServicesTests
    {
        private readonly DatabaseFixture fixture;

        public ServicesTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        private static void Until(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
                Thread.Sleep(100);
        }

        /// <summary>The program's company (the first row), with a licence key.</summary>
        private static async Task<Company> TheCompany()
        {
            Company company = logic.getCompanyInfo() ?? new Company { CompanyName = "Blue Mountain Traders" };
            company.LicenseKey = company.LicenseKey ?? Guid.NewGuid();
            await logic.createUpdateCompanyInfo(company);
            return logic.getCompanyInfo();
        }

        [Fact]
        public async Task LicenceServerRefusesAndTheGraceWindowAndExpiryHold()
        {
            using (var admin = new HttpStandIn())
            {
                admin.Answer("/generate_204", 204, "");
                Settings.Default.SelsanexAPIURL = admin.Url;
                Settings.Default.InternetCheckURL = admin.Url + "generate_204";
                Settings.Default.AlertEmail = new StringCollection();
                var company = new Company { CompanyName = "Blue Mountain Traders", LicenseKey = Guid.NewGuid(), RenewalDate = DateTime.Today.AddYears(1), GracePeriod = 10 };

                Settings.Default.MachineType = "Server";
                EULAResponse res = await EULA.validateLicense(company, true);
                Assert.False(res.Valid);
                Assert.Equal("Missing License info, please contact Selsanex", res.Message);
                Assert.Contains(admin.Requests, r => r.Path == "/api/key/" + company.LicenseKey);

                Settings.Default.MachineType = "Workstation";
                res = await EULA.validateLicense(company, true);
                Assert.True(res.Valid);
                Assert.Equal("", res.Message);
                company.RenewalDate = DateTime.Today.AddDays(-9);
                res = await EULA.validateLicense(company, true);
                Assert.True(res.Valid);
                Assert.StartsWith("Your License expires in 0Days", res.Message);
                company.RenewalDate = DateTime.Today.AddDays(-10);
                res = await EULA.validateLicense(company, true);
                Assert.False(res.Valid);
                Assert.StartsWith("Your License has expired", res.Message);
            }
        }

        [Fact]
        public async Task AdminServerGetsTheLicenceKeyAndTheAuthenticatorReply()
        {
            Company company = await TheCompany();
            using (var admin = new HttpStandIn())
            {
                Settings.Default.SelsanexAPIURL = admin.Url;
                Assert.Equal("0", await SelsanexAPI.getLastDataPush());
                Assert.Contains(admin.Requests, r => r.Path == "/api/SelsanexData/GetLast?LicenseKey=" + company.LicenseKey);

                SelsanexAPI.AddLicenseUse(company);
                Until(() => admin.Requests.Any(r => r.Path == "/api/UsedLicenses"));
                JObject use = JObject.Parse(admin.Requests.Single(r => r.Path == "/api/UsedLicenses").Body);
                Assert.Equal(company.LicenseKey.ToString(), (string)use["LicenseKey"]);
                Assert.Equal(Environment.MachineName, (string)use["PCName"]);

                admin.Answer("/api/CompanyAuth/Registered", 200, "true");
                Settings.Default.HasAuthenticator = false;
                SelsanexAPI.CheckAuthenticator(company);
                Until(() => Settings.Default.HasAuthenticator);
                Assert.True(Settings.Default.HasAuthenticator);
                Assert.Contains(admin.Requests, r => r.Path == "/api/CompanyAuth/Registered?CompanyKey=" + company.LicenseKey.ToString().Split('-')[0]);
            }
        }

        private const string CardDeclined = "{\"MessageHeader\":{\"MessageClass\":\"SERVICE\",\"MessageCategory\":\"PAYMENT\",\"MessageType\":\"RESPONSE\"},\"PaymentResponse\":{\"Response\":{\"Result\":\"FAILURE\",\"ErrorCondition\":\"Refusal\"}}}";

        [Fact]
        public async Task CardPaymentIsDeclinedUnlessTheTerminalApproves()
        {
            using (var verifone = new HttpStandIn(200, CardDeclined))
            {
                Settings.Default.VerifoneCloudURL = verifone.Url.TrimEnd('/');
                Settings.Default.VerifonePayments = true;
                Settings.Default.VerifoneLineItemSupport = true;
                Settings.Default.VerifoneOrganizationId = "org-7";
                Settings.Default.VerifoneAuthorization = "pos:secret";
                Settings.Default.VerifoneDevice = "P400-1";
                var sale = new Transaction { transactionId = 42, transactionType = TransactionType.Quote, transactionStatus = TransactionStatus.Pending, FXCurrency = "USD", subTotalFX = 22.17m, totalTaxFX = 3.33m, grandTotalFX = 25.50m, creditDebitTenderred = 4000 };
                var lines = new ObservableCollection<ProductSaleTransaction> { new ProductSaleTransaction { productTransactionId = 7, description = "Blue Mountain Coffee", barcode = "501", referenceNum = "BMC", quantityTendered = 1, unitPriceFX = 25.50m, sellingPriceFX = 25.50m } };
                var client = new VerifoneClient();

                Assert.True(await CSLogic.SendCardLineItem(client, null, lines, new List<ProductSaleTransaction>(), sale));
                CSLogic.CardResponse answer = await CSLogic.SendCardPayment(client, sale, lines, new List<ProductSaleTransaction>(), null, null);
                Assert.False(answer.Valid);
                Assert.Equal(TransactionStatus.Pending, sale.transactionStatus);

                var requests = verifone.Requests.ToArray();
                Assert.Equal(new[] { "/oidc/poscloud/nexo/lineitem", "/oidc/poscloud/nexo/lineitem", "/oidc/poscloud/nexo/payment" }, requests.Select(r => r.Path));
                Assert.Equal("REMOVEALL", (string)JObject.Parse(requests[0].Body).SelectToken("LineItemRequest.Operation"));
                JObject items = JObject.Parse(requests[1].Body);
                Assert.Equal("42", (string)items.SelectToken("MessageHeader.SaleID"));
                Assert.Equal("Blue Mountain Coffee", (string)items.SelectToken("LineItemRequest.SaleItem[0].Description"));
                JObject payment = JObject.Parse(requests[2].Body);
                Assert.Equal(25.50m, (decimal)payment.SelectToken("PaymentRequest.PaymentTransaction.AmountsReq.RequestedAmount"));
                Assert.Equal("USD", (string)payment.SelectToken("PaymentRequest.PaymentTransaction.AmountsReq.Currency"));
                Assert.Equal("P400-1", (string)payment.SelectToken("MessageHeader.POIID"));
                Assert.Equal(JTokenType.Null, payment.SelectToken("MessageHeader.DeviceID").Type);
                Assert.Equal("org-7", requests[2].Headers["x-site-entity-id"]);
                Assert.Equal("Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("pos:secret")), requests[2].Headers["Authorization"]);

                verifone.Answer("/oidc/poscloud/nexo/payment", 200, CardDeclined.Replace("FAILURE", "SUCCESS"));
                answer = await CSLogic.SendCardPayment(client, sale, lines, new List<ProductSaleTransaction>(), null, null);
                Assert.True(answer.Valid);
                Assert.Equal(TransactionStatus.Paid, sale.transactionStatus);
                Assert.Equal(TransactionType.Bill, sale.transactionType);
            }
        }

        [Fact]
        public void CardReceiptIsTheMerchantCopyLessFiveLinesEachEnd()
        {
            string text = "Customer Copy\nC1\nMerchant Copy\n" + string.Join("\n", Enumerable.Range(1, 12).Select(i => "L" + i));
            var receipt = new PaymentReceipt { OutputContent = new OutputContent { OutputText = new List<Shared.Payments.Models.OutputText> { new Shared.Payments.Models.OutputText { Text = text } } } };
            Assert.Equal(new[] { "L5", "L6", "L7" }, RequestBuilder.CreateReceipt(receipt).Select(r => r.Data));
        }

        [Fact]
        public async Task LynkOrderIsRecordedOnTheAdminServerBeforeLynkAndDeclinedUnlessPaid()
        {
            Company company = await TheCompany();
            using (var admin = new HttpStandIn())
            using (var lynk = new HttpStandIn())
            {
                Settings.Default.SelsanexAPIURL = admin.Url;
                Settings.Default.LynkURL = lynk.Url + "online_payments/v1/payment-orders";
                Settings.Default.LynkToken = "tok-1";
                Settings.Default.LynkMerchantId = "M-77";
                var sale = new Transaction { transactionId = 42, FXCurrency = "JMD", orderDate = new DateTime(2024, 5, 1, 10, 30, 0) };

                LynkResponse res = await LynkPaymentService.sendLynkPaymentOrder(sale, "@jbrown", 1250.75m);
                Assert.Equal("Connect Failed", res.message);
                Assert.Empty(lynk.Requests);

                admin.Answer("/api/LynkPaymentOrder/AddOrder", 200, "");
                res = await LynkPaymentService.sendLynkPaymentOrder(sale, "@jbrown", 1250.75m, 1);
                Assert.False(res.status);
                Assert.Equal("User not Found", res.message);
                HttpStandIn.Request sent = Assert.Single(lynk.Requests);
                Assert.Equal("/online_payments/v1/payment-orders", sent.Path);
                Assert.Equal("Bearer tok-1", sent.Headers["Authorization"]);
                JObject order = JObject.Parse(sent.Body);
                Assert.Equal(company.LicenseKey + "|42|1", (string)order["external_order_id"]);
                Assert.Equal(1250.75m, (decimal)order["amount_to_pay"]);
                Assert.Equal("JMD", (string)order["currency"]);
                Assert.Equal("M-77", (string)order["account_id"]);
                Assert.Equal("@jbrown", (string)order["lynk_id"]);
                Assert.Equal(admin.Url + "api/LynkPaymentOrder/AddPayment", (string)order["notification_url"]);

                lynk.Answer("/online_payments", 201, "{}");
                Assert.True((await LynkPaymentService.sendLynkPaymentOrder(sale, "@jbrown", 1250.75m, 2)).status);
            }
        }

        [Fact]
        public async Task GiftCardRedeemTakesTheWholeBalanceAndIsDeclinedUnlessSet()
        {
            using (var cards = new HttpStandIn(404, "{\"success\":false,\"error\":\"Not found\"}"))
            {
                Settings.Default.GiftCardLoyaltyURL = cards.Url;
                Settings.Default.GiftCardLoyaltyCredential = "gc-key";
                Settings.Default.GiftCardLoyaltyCashierId = "0420";
                var service = new GiftCardLoyaltyService();

                Assert.Null(await service.FindGiftCard("GC-1"));
                cards.Answer("/api/merchant/v1/giftcards/lookup/GC-1", 200, "{\"data\":{\"item\":\"Gift card\",\"active\":true,\"expires\":\"2030-01-01\",\"value\":5000,\"balance\":2500}}");
                GiftCardData card = await service.FindGiftCard("GC-1");
                Assert.Equal(2500, card.balance);

                GiftCardRedeemResponse redeem = await service.RedeemGiftCard("GC-1", card);
                Assert.False(redeem.success);
                HttpStandIn.Request post = cards.Requests.Last();
                Assert.Equal("/api/merchant/v1/giftcards/redeem/GC-1", post.Path);
                Assert.Equal("Bearer gc-key", post.Headers["Authorization"]);
                JObject body = JObject.Parse(post.Body);
                Assert.Equal(2500m, (decimal)body["amount"]);
                Assert.Equal("full", (string)body["type"]);
                Assert.Equal("SelsanexPOS", (string)body["reference_number"]);
                Assert.Equal("0420", (string)body["cashier_pin"]);
            }
        }

        // Mono's RSS 2.0 reader puts an item's <description> into Content, not Summary as .NET Framework
        // does, so the feed's item text is served as an Atom summary, which both read into Summary.
        private const string FxFeed = "<?xml version=\"1.0\"?><feed xmlns=\"http://www.w3.org/2005/Atom\"><title>FX</title><id>urn:fx</id><updated>2024-05-01T14:05:09Z</updated>" +
            "<entry><title>Rates</title><id>urn:fx:1</id><updated>2024-05-01T14:05:09Z</updated><published>2024-05-01T14:05:09Z</published><summary>USD Rate Buy 156.5500 Sell 158.9200; CAD Rate Buy 114.2300 Sell 116.1000; GBP Rate Buy 195.6700 Sell 199.4000; EUR Rate Buy 167.4400 Sell 170.2100</summary></entry></feed>";

        [Fact]
        public void BojFeedRatesAreParsedWhenNoRatesAreStored()
        {
            using (var boj = new HttpStandIn(200, FxFeed))
            {
                Settings.Default.BOJFXRatesURL = boj.Url + "feed/?feed=fxrates";
                List<ExchangeRate> rates = SelsanexSharedServices.GetBOJFXRates();
                Assert.Equal(new[] { "JMD", "USD", "CAD", "GBP", "EUR" }, rates.Select(r => r.currency));
                Assert.Equal(1m, rates[0].rate);
                Assert.Equal(136m, rates[1].rate);
                Assert.Equal(145m, rates[4].rate);
                Assert.Equal("/feed/?feed=fxrates", boj.Requests.Single().Path);
            }

            using (var db = fixture.Open())
            {
                db.ExchangeRates.Add(new ExchangeRate { currency = "USD", rate = 155m, dateChanged = DateTime.Now });
                db.SaveChanges();
            }
            using (var boj = new HttpStandIn(200, FxFeed))
            {
                Settings.Default.BOJFXRatesURL = boj.Url;
                Assert.Contains(SelsanexSharedServices.GetExchangeRates(), r => r.currency == "USD" && r.rate == 155m);
                Assert.Empty(boj.Requests);
            }
        }

        [Fact]
        public async Task TimeClockLogsAreReadForTheLicenceAndDay()
        {
            Company company = await TheCompany();
            using (var clock = new HttpStandIn())
            {
                Settings.Default.TimeClockAPIURL = clock.Url;
                var day = new DateTime(2024, 5, 1);
                Assert.Empty(await PayrollAPI.GetTimeLog(day));
                clock.Answer("/api/timelogs/", 200, "[{\"Employee_ID\":\"jbrown\",\"ClockedIn\":\"2024-05-01T08:00:00\",\"ClockedOut\":\"2024-05-01T16:30:00\",\"Hoursworked\":8.5}]");
                TimeLogView log = Assert.Single(await PayrollAPI.GetTimeLog(day));
                Assert.Equal(8.5m, log.Hoursworked);
                Assert.All(clock.Requests, r => Assert.Equal("/api/timelogs/" + company.LicenseKey + "/" + day.ToString("dd-MMM-yyyy"), r.Path));
            }
        }

        [Fact]
        public void KitchenTicketsAndCancelsArePublishedToTheBroker()
        {
            Settings.Default.AMQPMessaging = true;
            Settings.Default.AMQPIPAddress = "127.0.0.1";
            var factory = new ConnectionFactory { HostName = "127.0.0.1" };
            using (IConnection connection = factory.CreateConnection())
            using (IModel channel = connection.CreateModel())
            {
                foreach (string queue in new[] { "local.kitchen", "local.kitchen.cancel" })
                {
                    channel.QueueDeclare(queue, true, false, false);
                    channel.QueuePurge(queue);
                }
                var order = new KitchenOrder { Kitchen = "Grill", OrderNumber = "42/0-42", transactionId = 42, status = TransactionStatus.Pending };
                order.KitchenOrderItems.Add(new KitchenOrderItem { description = "Jerk Chicken", department = "Food", quantityTendered = 2 });
                SelsanexSharedServices.SendToKitchen(order);
                SelsanexSharedServices.CancelToKitchen(new List<ProductSaleTransaction> { new ProductSaleTransaction { transactionId = 42, description = "Jerk Chicken", department = "Food", quantityTendered = 2, amountSentToKitchen = 0 } }, 43);

                BasicGetResult ticket = null, cancel = null;
                Until(() => (ticket = ticket ?? channel.BasicGet("local.kitchen", true)) != null && (cancel = cancel ?? channel.BasicGet("local.kitchen.cancel", true)) != null);
                JObject sent = JObject.Parse(Encoding.UTF8.GetString(ticket.Body.ToArray()));
                Assert.Equal("Grill", (string)sent["Kitchen"]);
                Assert.Equal("Jerk Chicken", (string)sent["KitchenOrderItems"][0]["description"]);
                JToken cancelled = JArray.Parse(Encoding.UTF8.GetString(cancel.Body.ToArray())).Single();
                Assert.Equal("Jerk Chicken", (string)cancelled["description"]);
                Assert.Equal(2m, (decimal)cancelled["amountSentToKitchen"]);
                Assert.Equal(43, (int)cancelled["transactionId"]);
            }
        }

        [Fact]
        public async Task LicenceMailGoesOverSmtpFromTheCompanyAccount()
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (SimpleSmtpServer smtp = SimpleSmtpServer.Start(port))
            {
                Company company = await TheCompany();
                company.CompanyEmail = "alerts@bmt.example";
                company.CompanySmpt = "127.0.0.1";
                company.CompanyServerPort = port.ToString();
                company.CompanyPassword2 = "No";
                company.RenewalDate = DateTime.Today.AddDays(-2);
                company.GracePeriod = 10;
                await logic.createUpdateCompanyInfo(company);
                Settings.Default.AlertEmailCustom = true;
                Settings.Default.MachineType = "Workstation";
                EmailService.InitEmailService(company);

                Assert.True((await EULA.validateLicense(company, true)).Valid);
                SmtpMessage mail = Assert.Single(smtp.ReceivedEmail);
                Assert.Equal("Client License Expiration", mail.Subject);
                Assert.Equal("licensing@posvendor.example", mail.ToAddresses.Single().Address);
                Assert.Equal("alerts@bmt.example", mail.FromAddress.Address);
                Assert.Contains(company.CompanyName + " with license key " + company.LicenseKey + " is now in grace period", mail.MessageParts[0].BodyData);
            }
        }

        /// <summary>
        /// One mail read raw over SMTP. netDumbster can't take mails with attachments under Mono: it turns each
        /// received mail into a System.Net.Mail message and reads every attachment's ContentId, which Mono leaves
        /// null (.NET Framework makes one up); the NullReferenceException drops the connection unanswered, and
        /// Mono's SmtpClient reports "Connection closed".
        /// </summary>
        internal static async Task<MimeKit.MimeMessage> ReceiveMail(System.Net.Sockets.TcpListener listener)
        {
            using (System.Net.Sockets.TcpClient client = await listener.AcceptTcpClientAsync())
            using (var reader = new StreamReader(client.GetStream()))
            using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
            {
                var data = new StringBuilder();
                writer.WriteLine("220 ready");
                for (string line; (line = await reader.ReadLineAsync()) != "QUIT";)
                {
                    if (line == "DATA")
                    {
                        writer.WriteLine("354 go on");
                        while ((line = await reader.ReadLineAsync()) != ".")
                            data.Append(line).Append("\r\n");
                    }
                    writer.WriteLine("250 OK");
                }
                writer.WriteLine("221 bye");
                return MimeKit.MimeMessage.Load(new MemoryStream(Encoding.ASCII.GetBytes(data.ToString())));
            }
        }

        [Fact]
        public async Task AuditMailCarriesTheReportToTheFirstNotifyAddress()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                Task<MimeKit.MimeMessage> received = ReceiveMail(listener);
                Settings.Default.AlertEmail = new StringCollection();
                Settings.Default.AlertEmail.AddRange(new[] { "alerts@bmt.example", "pw", "127.0.0.1", ((System.Net.IPEndPoint)listener.LocalEndpoint).Port.ToString(), "false" });
                Settings.Default.NotifyEmail = "owner@bmt.example,stock@bmt.example";
                Settings.Default.DefaultString = AppDomain.CurrentDomain.BaseDirectory;
                Settings.Default.CustomReceiptPath = "";

                SharedHelpers.sendAudit();
                Assert.Same(received, await Task.WhenAny(received, Task.Delay(10000)));
                MimeKit.MimeMessage mail = received.Result;
                Assert.Equal("Audit Report", mail.Subject);
                Assert.Equal("owner@bmt.example", mail.To.Mailboxes.Single().Address);
                Assert.Equal("alerts@bmt.example", mail.From.Mailboxes.Single().Address);
                Assert.Equal("See attached Audit information for " + DateTime.Now.ToString("dd MMM yyyy"), mail.TextBody.Trim());
                Assert.Equal("Report", Assert.IsType<MimeKit.MimePart>(Assert.Single(mail.Attachments)).FileName);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void ReceiptLayoutFollowsTheSettingsAndItsReportBindsTheRows()
        {
            // The program's SetDataDirectory would name xunit's shadow copy, which holds no Reports folder.
            Settings.Default.DefaultString = AppDomain.CurrentDomain.BaseDirectory;
            Settings.Default.CustomReceiptPath = "";
            var company = new Company { CompanyName = "Blue Mountain Traders" };
            var sale = new Transaction { transactionId = 42, transactionType = TransactionType.Bill, transactionStatus = TransactionStatus.Paid, grandTotal = 1150m };
            var lines = new ObservableCollection<ProductSaleTransaction>
            {
                new ProductSaleTransaction { description = "Jerk Chicken", quantityTendered = 2, sellingPriceTax = 1150m },
                new ProductSaleTransaction { description = "Pimento", category = "Ingredient", quantityTendered = 1 }
            };
            Func<string, string> receipt = type =>
            {
                var viewer = new ReportViewer();
                Assert.True(SharedHelpers.getReceipt(type, "", new ReportDataSource(), viewer, company, sale, lines, new UserTransaction { clerkName = "Jane" }, new ClientTransaction()));
                string path = viewer.LocalReport.ReportPath.Replace('\\', Path.DirectorySeparatorChar);
                XNamespace rd = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition";
                foreach (XElement set in XDocument.Load(path).Descendants(rd + "DataSet"))
                {
                    var rows = (System.Collections.IEnumerable)viewer.LocalReport.DataSources.Single(d => d.Name == (string)set.Attribute("Name")).Value;
                    object row = rows.Cast<object>().First();
                    Assert.All(set.Descendants(rd + "DataField"), f => Assert.NotNull(row.GetType().GetProperty(f.Value)));
                }
                return Path.GetFileName(path);
            };

            Settings.Default.ShowRate = "No";
            Settings.Default.DefaultSize = "S";
            Assert.Equal("TransactionRepSmall.rdlc", receipt(""));
            Assert.Equal("TransactionRepSmallREPRINT.rdlc", receipt("re"));
            Settings.Default.DefaultSize = "8";
            Assert.Equal("TransactionRep8.rdlc", receipt(""));
            Settings.Default.ShowRate = "Yes";
            Assert.Equal("TransRepRateSmallREPRINT.rdlc", receipt("re"));
            sale.transactionType = TransactionType.Quote;
            Assert.Equal("TransRepRateSmallQUOTE.rdlc", receipt("re"));

            var viewer2 = new ReportViewer();
            SharedHelpers.getReceipt("", "", new ReportDataSource(), viewer2, company, sale, lines, new UserTransaction(), new ClientTransaction());
            TransactionView only = Assert.Single((List<TransactionView>)viewer2.LocalReport.DataSources.Single().Value);
            Assert.Equal("Jerk Chicken", only.description);
        }

        [Fact]
        public void CashDrawerIsClaimedOpenedAndReleased()
        {
            Settings.Default.CashDrawerName = "CashDrawer1";
            Microsoft.PointOfService.CashDrawer drawer = SharedHelpers.InstantiateCashDrawer();
            SharedHelpers.ejectDraw(drawer);
            Assert.True(drawer.DrawerOpened);
            Assert.False(drawer.Claimed);
            Assert.Equal(Microsoft.PointOfService.ControlState.Closed, drawer.State);

            // A drawer another program holds: the failed claim is logged, the drawer closed, and the sale goes on
            var held = new HeldDrawer();
            SharedHelpers.ejectDraw(held);
            Assert.Equal(Microsoft.PointOfService.ControlState.Closed, held.State);
        }

        /// <summary>A cash drawer claimed by another program: it opens, but claiming it fails, as does releasing what was never claimed.</summary>
        private sealed class HeldDrawer : Microsoft.PointOfService.CashDrawer
        {
            private bool open;
            public override Microsoft.PointOfService.ControlState State => open ? Microsoft.PointOfService.ControlState.Idle : Microsoft.PointOfService.ControlState.Closed;
            public override bool DeviceEnabled { get => false; set => throw new Microsoft.PointOfService.PosControlException("The device is not claimed."); }
            public override bool Claimed => false;
            public override bool DrawerOpened => false;
            public override void Open() => open = true;
            public override void Close() => open = false;
            public override void Claim(int timeout) => throw new Microsoft.PointOfService.PosControlException("The device is claimed by another application.");
            public override void Release() => throw new Microsoft.PointOfService.PosControlException("The device is not claimed.");
            public override void OpenDrawer() => throw new Microsoft.PointOfService.PosControlException("The device is not enabled.");
            public override void WaitForDrawerClose(int beepTimeout, int beepFrequency, int beepDuration, int beepDelay) { }
        }

        #region Sale and company JSON (FOR JSON PATH)

        [Fact]
        public async Task SaleSummaryAndCompanyArePostedAsJson()
        {
            using (fixture.OwnStore("Json"))
            using (var admin = new HttpStandIn(200, "{}"))
            {
                Settings.Default.SelsanexAPIURL = admin.Url;
                var company = new Company { CompanyName = "Blue Mountain Traders", CompanyStreet1 = "1 Hope Rd", LicenseKey = Guid.NewGuid(), isCurrent = "Yes" };
                await logic.createUpdateCompanyInfo(company);
                Settings.Default.Role = new StringCollection { "Cashier" };
                Settings.Default.username = "cashier1";
                Settings.Default.DefaultSaleCust = "Walk In,Cash";
                var sale = new Transaction { transactionType = TransactionType.Bill, transactionStatus = TransactionStatus.Paid, FXCurrency = "JMD", FXRate = 1 };
                var cart = new ObservableCollection<ProductSaleTransaction>();
                CSLogic.populateSaleProduct(SalesTests.newProduct("Coffee/Tea", 500), cart, sale, null, new List<ProductSaleTransaction>());
                CSLogic.calculateSubTotal(sale, cart);
                Assert.True(CSLogic.commitSaleTransaction(sale));
                Assert.True(CSLogic.commitProductTransaction(cart, sale));
                CSLogic.commitUserTransaction(null, sale);
                Assert.True(CSLogic.commitClientTransaction(null, sale));

                Assert.True(await SelsanexAPI.PushSaleSummary(sale.transactionId));
                string body = admin.Requests.Single(r => r.Path == "/api/SelsanexData/Dump").Body;
                Assert.Contains("\"ItemDescription\":\"Coffee\\/Tea\"", body);
                Assert.Contains("\"TransactionDate\":\"" + DateTime.Today.ToString("yyyy-MM-dd") + "T00:00:00\"", body);
                var line = (JObject)Assert.Single(JArray.Parse(body));
                Assert.Equal(sale.transactionId, (int)line["TransactionId"]);
                Assert.Equal(company.LicenseKey.ToString().ToUpper(), (string)line["License"]);
                Assert.Equal("cashier1", (string)line["SaleRepName"]);
                Assert.Equal(575m, (decimal)line["BillTotal"]);
                Assert.Null(line["AddressLine2"]);
                Assert.False(await SelsanexAPI.PushSaleSummary(0));

                Assert.True(await SelsanexAPI.PushCompany());
                var sent = (JObject)Assert.Single(JArray.Parse(admin.Requests.Single(r => r.Path == "/api/Companies").Body));
                Assert.Equal("Blue Mountain Traders", (string)sent["CompanyName"]);
                Assert.Equal(JTokenType.Null, sent["CompanyStreet2"].Type);
            }
        }

        #endregion
    }
}
