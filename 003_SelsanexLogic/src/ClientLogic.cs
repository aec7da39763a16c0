/*
 * Static data-access helpers for client records, client categories, and credit and order history.
 * Each call opens its own SelsanexDb context from a connection string built by SelsanexConnection.
 * Client and history queries use the client connection, while category queries pass
 * DatabaseConnectionType.Inventory to the string overload. Reads catch every exception, and most
 * of them log it through logging.writeLog. Each read then returns a fallback that differs by
 * method: an empty list, null, or a new empty entity. Writes report their outcome as a string
 * rather than throwing.
 */
using Selsanex.Core;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Logic.Connections;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;

namespace Selsanex.Logic
{
    public static class ClientLogic
    {
        /// <summary>
        /// Resolves the client database connection string, passing the false flag unchanged to
        /// SelsanexConnection.getConnection.
        /// </summary>
        public static string getConnection()
        {
            SelsanexConnection conn = new SelsanexConnection();
            return conn.getConnection(DatabaseConnectionType.Client, false);
        }
        /// <summary>
        /// Resolves a named connection instead; the category methods below call it with
        /// DatabaseConnectionType.Inventory.
        /// </summary>
        public static string getConnection(string connection)
        {
            SelsanexConnection conn = new SelsanexConnection();
            return conn.getConnection(connection, false);
        }
        public async static Task<List<string>> getSaleAddress()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Each entry joins address and account number with a pipe, e.g. "12 Main St|A100".
                // Distinct works on the joined text, so one address shared by two accounts yields
                // two entries.
                var shipGroup = await db.Clients.Where(s => s.addressLine1 != "").Select(s => s.addressLine1 + "|" + s.accountnum).Distinct().ToListAsync();
                return shipGroup;
            }
            catch (Exception ex)
            {
                logging.writeLog("getSaleAddress", ex);
                return new List<string>();
            }
        }
        public static List<Client> getClient()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Clients whose Deleted column holds the text "Yes" are left out. The
                // single-client lookups in this class do not apply that filter.
                var result = db.Clients.Where(c => c.Deleted != "Yes").ToList();
                return result;
            }
            catch (Exception ex)
            {
                logging.writeLog("getClient", ex);
                return new List<Client>();
            }
        }
        public async static Task<Client> getClientByAddress(string address)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Exact match on addressLine1. Returns the first matching client, or null when
                // none matches or the query fails.
                var list = await db.Clients.Where(c => c.addressLine1 == address).FirstOrDefaultAsync();
                return list;
            }
            catch (Exception ex)
            {
                logging.writeLog("getClientByAddress", ex);
                return null;
            }
        }
        public static Client getClient(string name)
        {
            try
            {
                var db= new SelsanexDb(getConnection());
                // Matches either first name, one space and last name, or the company name, all
                // compared in upper case. For example, "jane doe" finds a client with firstname
                // "Jane" and lastname "Doe".
                var client = db.Clients.FirstOrDefault(d => d.firstname.ToUpper() + " " + d.lastname.ToUpper() == name.ToUpper() || d.company.ToUpper() == name.ToUpper());
                return client;
            }
            catch (Exception ex)
            {
                logging.writeLog("getClient(name)", ex);
                return null;
            }
        }
        public static Client getClientByAccount(string clientId)
        {

            try
            {
                var db= new SelsanexDb(getConnection());
                // Yields null when no account matches but a new empty Client on error, and the
                // error is not logged.
                var client = db.Clients.FirstOrDefault(c => c.accountnum == clientId);
                return client;
            }
            catch (Exception)
            {
                return new Client();
            }
        }
        public static Client getClient(int? clientId)
        {
            try
            {
                var db= new SelsanexDb(getConnection());
                // Returns null when no client has this id and a new empty Client when the query
                // fails.
                IQueryable<Client> clients = db.Clients.Where(c => c.ClientId == clientId);
                return clients.FirstOrDefault();
            }
            catch (Exception ex)
            {
                logging.writeLog("getClient", ex);
                return new Client();
            }
        }
        public static Client getClientByCard(string accountId)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // All matching rows are loaded, then First throws on an empty result. The catch
                // turns a missing account into a new empty Client logged under "getClient",
                // whereas getClientByAccount yields null for the same case.
                var client = db.Clients.Where(c => c.accountnum == accountId).ToList();
                return client.First();
            }
            catch (Exception ex)
            {
                logging.writeLog("getClient", ex);
                return new Client();
            }
        }
        public static List<ClientCategory> getClientCategory()
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // Categories whose Deleted column is "Yes" are excluded.
                return db.ClientCategories.Where(d => d.Deleted != "Yes").ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getClientCategory", ex);
                return new List<ClientCategory>();
            }
        }
        public static ClientCategory getClientCategory(string category)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // Returns null when the category text is not found and a new empty ClientCategory
                // on error. Deleted categories are not excluded here.
                var list = db.ClientCategories.FirstOrDefault(s => s.category == category);
                return list;
            }
            catch (Exception ex)
            {
                logging.writeLog("getClientCategory", ex);
                return new ClientCategory();
            }
        }
        public static List<CreditHistory> getClientCreditHistory(int? clientId)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Newest entries come first by id. Failures return an empty list without logging.
                var list = db.CreditHistories.Where(d => d.clientId == clientId).OrderByDescending(s => s.creditHistoryId).ToList();
                return list;
            }
            catch (Exception)
            {
                return new List<CreditHistory>();
            }
        }
        public static List<ClientHistoryView> getClientHistory(int? clientId)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Reads the ClientHistoryViews view with the most recent orderDate first.
                var list = db.ClientHistoryViews.Where(d => d.clientId == clientId).OrderByDescending(s => s.orderDate).ToList();
                return list;
            }
            catch (Exception ex)
            {
                logging.writeLog("getClientHistory", ex);
                return new List<ClientHistoryView>();
            }
        }
        public static string createUpdateClient(Client obj)
        {
            try
            {
                var db= new SelsanexDb(getConnection());
                // A positive ClientId means update: Find loads the stored row, and SetValues
                // copies obj's scalar values onto it, so only changed columns are written. Any
                // other id inserts obj as a new client.
                if (obj.ClientId > 0)
                {
                    var existingEntity = db.Clients.Find(obj.ClientId);
                    // If no row has that id, Find returns null and Entry throws, so the method
                    // returns "fail".
                    db.Entry(existingEntity).CurrentValues.SetValues(obj);
                }
                else
                {
                    db.Clients.Add(obj);
                }
                db.SaveChanges();
                return "success";
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateClient", ex);
                return "fail";
            }
        }
        public static string createUpdateCreditHistory(CreditHistory obj)
        {
            try
            {
                var db= new SelsanexDb(getConnection());
                // Always inserts. Callers receive "success" or the exception's message rather than
                // a fixed failure string.
                db.CreditHistories.Add(obj);
                db.SaveChanges();
                return "success";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
