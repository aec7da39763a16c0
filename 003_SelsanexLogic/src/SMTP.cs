/*
 * Supplies a fixed list of four server and port pairs: getSMTP builds it fresh on each call,
 * stores it in the instance's smtpList field and returns that same list.
 */
using System.Collections.Generic;
using System.Net.Mail;

namespace Selsanex.Logic
{
    public class SMTP
    {
        public List<SMTP> smtpList;
        public string server { get; set; }
        public int port { get; set; }

        public List<SMTP> getSMTP()
        {
            // Each call assigns a new list, so lists handed out by earlier calls are left
            // unchanged.
            smtpList = new List<SMTP>
            {
                new SMTP() { server = "smtp.gmail.com", port = 587 },
                new SMTP() { server = "smtp.live.com", port = 587 },
                new SMTP() { server = "smtp.mail.yahoo.com", port = 465 },
                new SMTP() { server = "plus.smtp.mail.yahoo.com", port = 465 },
            };
            return smtpList;
        }
    }
}
