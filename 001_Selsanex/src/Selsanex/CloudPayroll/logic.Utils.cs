/*
 * Defines small data carriers for payroll year-to-date amounts, user and client transactions,
 * attachments, items and image links, plus an SMTP type that supplies a fixed list of mail server
 * and port pairs.
 */
using Selsanex.Database.Db;
using Selsanex.Database.Context;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Security.Principal;
using Selsanex.Logic;
using System.Data.Entity;
using Selsanex.Core;
using NLog;
#pragma warning disable CS0162
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning restore CS0219 // Variable is assigned but its value is never used


namespace Selsanex.CloudPayroll
{
    public class liYTD
    {
        /// <summary>
        /// Nullable, so a row can carry a description without a year or an amount.
        /// </summary>
        public int ? payrollYear { get; set; }
        public string description { get; set; }
        public decimal ? amountYTD { get; set; }
    }


    public class UserClientTrans
    {
        public int? transactionId { get; set; }
        public string username { get; set; }
        public string clerkName { get; set; }
        public string clientName { get; set; }
    }

    public class SMTP
    {
        /// <summary>
        /// Stays null until getSMTP runs, and each call replaces it with a new list.
        /// </summary>
        public List<SMTP> smtpList; 
        public string server { get; set; }
        public int port { get; set; }

        /// <summary>
        /// Builds four fixed entries, two on port 587 and two on 465, stores them in this
        /// instance's smtpList and returns that same list.
        /// </summary>
        public List<SMTP> getSMTP()
        {
            smtpList = new List<SMTP>()
            {
                new SMTP() { server = "smtp.gmail.com", port = 587 },
                new SMTP() { server = "smtp.live.com", port = 587 },
                new SMTP() { server = "smtp.mail.yahoo.com", port = 465 },
                new SMTP() { server = "plus.smtp.mail.yahoo.com", port = 465 },
            };
            return smtpList;
        }
    }

    public class attachment
    {
        public byte[] attach { get; set; }
        public string name { get; set; }
    }


    public class items
    {
        public string item { get; set; }
    }

    public class appImage
    {
        public string imageUrl { get; set; }
    }
 }
