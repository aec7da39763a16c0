using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;

namespace Selsanex.Shared
{
    /// <summary>
    /// Sends the program's mails over SMTP from the sender account that CentralConfig.getCustomEmail
    /// keeps in Settings.AlertEmail: address, password, SMTP host, port, SSL flag ("true").
    /// A failed send is logged and gives false.
    /// </summary>
    public static class EmailService
    {
        private static string senderName;

        /// <summary>
        /// Call before sending: a null company leaves no display name, and the sender address is
        /// shown instead.
        /// </summary>
        public static void InitEmailService(Company company)
        {
            senderName = company?.CompanyName;
            CentralConfig.getCustomEmail();
        }

        public static Task<bool> sendMail(string to, string attachmentPath, string subject, string body)
        {
            return sendMail(to, attachmentPath, null, null, subject, body);
        }

        public static Task<bool> sendMail(string to, byte[] attachment, string subject, string attachmentName, string body)
        {
            return sendMail(to, null, attachment, attachmentName, subject, body);
        }

        private static async Task<bool> sendMail(string to, string attachmentPath, byte[] attachment, string attachmentName, string subject, string body)
        {
            try
            {
                // Fewer than five entries or a non-numeric port throws here and ends as a logged
                // false.
                StringCollection sender = Settings.Default.AlertEmail;
                using (MailMessage message = new MailMessage())
                using (SmtpClient client = new SmtpClient(sender[2], Convert.ToInt32(sender[3])))
                {
                    message.From = new MailAddress(sender[0], string.IsNullOrWhiteSpace(senderName) ? sender[0] : senderName);
                    // A comma-separated list sends to every address in it.
                    message.To.Add(to);
                    message.Subject = subject;
                    message.Body = body;
                    // Bytes take precedence over a path; the public overloads pass only one of
                    // them.
                    if (attachment != null)
                        message.Attachments.Add(new Attachment(new MemoryStream(attachment), attachmentName));
                    else if (!string.IsNullOrWhiteSpace(attachmentPath))
                        message.Attachments.Add(new Attachment(attachmentPath));

                    // Only the exact lower-case text "true" turns SSL on; "True" leaves it off.
                    client.EnableSsl = sender[4] == "true";
                    client.Credentials = new NetworkCredential(sender[0], sender[1]);
                    // Awaited inside the using blocks, so the message and client are not disposed
                    // while the send is still running.
                    await client.SendMailAsync(message);
                    return true;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("sendMail(" + subject + ")", ex);
                return false;
            }
        }

        /// <summary>
        /// One line per product: barcode, description, quantity on hand and minimum quantity.
        /// </summary>
        public static string getBody(List<Product> products)
        {
            // An empty list gives just the heading; a null list throws.
            return "The following items are at or below their minimum quantity:" + Environment.NewLine + Environment.NewLine +
                string.Join(Environment.NewLine, products.Select(p => p.barcode + "  " + p.description + "  Qty: " + p.quantity + "  Min: " + p.MinQuantity));
        }
    }
}
