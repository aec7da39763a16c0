/*
 * Reads and writes point-of-sale data through SelsanexDb contexts and runs raw SQL, exports sales
 * and company rows as JSON text, and builds an encrypted machine key. Each method opens its own
 * connection by passing a DatabaseConnectionType, or in some cases a name string, to
 * getConnection, so no state is shared between calls except what the database holds. Most methods
 * catch exceptions, log them through logging.writeLog and return a neutral value (an empty list, a
 * default object, "fail", false or an empty string) instead of throwing. The exceptions are the
 * machine-key and encryption methods, which let errors reach the caller. Encrypt(key) depends on
 * getPCKey to supply the plaintext that Encrypt(key, pcKey) then encrypts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selsanex.Database.Context;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Data.SqlClient;
using Selsanex.Database.Db;
using System.Data.Entity;
using System.Data.Entity.Core;
using Selsanex.Core;

namespace Selsanex.Logic
{
    public static partial class logic
    {
        /// <summary>
        /// this method returns the user sale sessions within the specified period
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>

        public static List<UserSaleSession> getUserSaleSession(DateTime? start, DateTime? end)
        {
            // Sessions come from the Sale database and user names from the Payroll database. These
            // are two separate contexts, so the cashier name is joined in memory rather than in
            // SQL.
            try
            {
                SelsanexDb s = new SelsanexDb(getConnection( DatabaseConnectionType.Sale));

                //returns data based on date period
                if (start.Value.Date == end.Value.Date) { end = end.Value.AddDays(1).Date; }

                // Before this query, an end on the same calendar day as start has been moved to
                // midnight of the next day. For example, start 10:00 and end 15:00 on one day give
                // end 00:00 of the next day, so the whole day is covered. A null start or end
                // throws at .Value, and the general catch below then returns an empty list.
                var q_m_sessions = s.UserSaleSessions.Where(p => p.SessionDay >= start && p.SessionDay <= end).ToList();

                SelsanexDb p1 = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll));
                // All users are loaded once, so each session can be matched without another
                // database round trip.
                var users = p1.users.ToList();

                q_m_sessions.ForEach(p =>
                {
                    
                    // Every session's userId must match a row in users. FirstOrDefault gives null
                    // when nothing matches, and reading username then throws, which sends the
                    // whole call to the general catch and an empty list.
                    p.Cashier = users.Where(u => u.userId == p.userId).FirstOrDefault().username;
                });

                return q_m_sessions;
            }
            catch (EntityException e)
            {
                // EntityException is caught before the general Exception handler because it is
                // more specific. Only its message is logged.
                logging.writeLog("getUserSaleSession EntityException: " + e.Message);
                return new List<UserSaleSession>();
            }
            catch (Exception e)
            {
                logging.writeLog("getUserSaleSession", e, null);
                return new List<UserSaleSession>();
            }
        }

        /// <summary>
        /// this method queries for all user unclosed sessions
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static List<UserSaleSession> getUnclosedSession(int? userId)
        {
            try
            {
                // The using block disposes the context when it exits, so ToList must run inside it
                // to fetch the rows before disposal.
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    // isClosed is stored as text, and only rows whose value equals exactly "No"
                    // are returned.
                    var r = db.UserSaleSessions
                            .Where(s => s.userId == userId && s.isClosed == "No")
                            .ToList();
                    
                    return r;
                }
            }
            catch (Exception e)
            {
                logging.writeLog("getUnclosedSession", e, null);
                return new List<UserSaleSession>();
            }
        }

        /// <summary>
        /// this method queries for the closed user sessions
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>

        public static List<UserSaleSession> getClosedSession(int? userId)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection( DatabaseConnectionType.Sale)))
                {
                    // Only rows equal to exactly "Yes" match. A session holding any other isClosed
                    // value appears in neither this list nor the unclosed one.
                    var r = db.UserSaleSessions
                            .Where(s => s.userId == userId && s.isClosed == "Yes")
                            .ToList();
                    return r;
                }
            }
            catch (Exception e)
            {
                logging.writeLog("getClosedSession", e, null);
                return new List<UserSaleSession>();
            }
        }

        /// <summary>
        /// this method updates the selling price the latest markup changes
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="newPrice"></param>
        public async static void UpdateProductPrice(int? productId, decimal newPrice)
        {
            // The method is async void, so callers cannot await it or see when the save has
            // finished. All exceptions are caught and logged here.
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));

                // FirstOrDefaultAsync returns null when no product has this id. The assignment
                // below then throws, the error is logged, and nothing is saved.
                Product prod = await db.Products.Where(p => p.productId == productId).FirstOrDefaultAsync();
                prod.sellingPrice = newPrice;
                // The price including tax is newPrice times (1 + GCT/100). For example, newPrice
                // 200 with GCT 15 gives 200 + 200 × 0.15 = 230.
                // The int 100 is promoted to decimal in the division, so GCT is treated as a
                // percentage without integer truncation. A GCT of 15 becomes 0.15.
                prod.PriceIncGCT = newPrice + (newPrice * (prod.GCT / 100));
                // sellingPrice and PriceIncGCT are written together in one SaveChangesAsync call,
                // so the two prices are stored as a pair.
                await db.SaveChangesAsync();
                
            }
            catch (Exception ex)
            {
                logging.writeLog("UpdateProductPrice", ex, null);
            }
        }

        /// <summary>
        /// this method stores document details
        /// </summary>
        /// <param name="doc"></param>
        public static void createUpdateTransactionDocument(TransactionDocument doc)
        {
            try
            {
                SelsanexDb s = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));
                // A positive Id marks a document that is already stored, so only documents with Id
                // 0 or less are added as new rows.
                if (doc.Id > 0)
                {
                    //doc already exist in db, no need to insert
                    
                }
                else
                {
                    s.TransactionDocuments.Add(doc);
                }

                s.SaveChanges();
                
            }
            catch (Exception e)
            {
                logging.writeLog("createUpdateTransactionDocument", e, null);
            }
        }

        /// <summary>
        /// this method deletes the specified document
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static bool deleteTransactionDocument(TransactionDocument doc)
        {
            try
            {
                SelsanexDb s = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));
                // A document with Id 0 or less was never stored. The method returns true in that
                // case without touching the database.
                if (doc.Id > 0)
                {
                    // The row is fetched again by Id within this context because Remove needs an
                    // entity tracked by the same context. If no row matches, Remove receives null
                    // and throws, and the method returns false.
                    TransactionDocument q = s.TransactionDocuments.Where(d => d.Id == doc.Id).FirstOrDefault();
                    s.TransactionDocuments.Remove(q);
                    s.SaveChanges();
                }
                
                return true;
            }
            catch (Exception e)
            {
                logging.writeLog("deleteTransactionDocument", e, null);
                return false;
            }
        }

        /// <summary>
        /// this method return a list of client prices for the specified category
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public static List<ClientPrice> getClientPrices(int? categoryId)
        {
            try
            {
                // Returns every client price for the category id, or an empty list when none match
                // or on error.
                SelsanexDb i = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                var q = i.ClientPrices.Where(c => c.categoryId == categoryId).ToList();
                return q;
            }
            catch (Exception e)
            {
                logging.writeLog("getClientPrices", e, null);
                return new List<ClientPrice>();
            }
        }

        /// <summary>
        /// Matches by category name through the ClientCategory navigation property, which Entity
        /// Framework turns into a join with the category table. An unknown name gives an empty
        /// list.
        /// </summary>
        public static List<ClientPrice> getClientPrices(string category)
        {
            try
            {
                SelsanexDb i = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                var q = i.ClientPrices.Where(c => c.ClientCategory.category == category).ToList();
                return q;
            }
            catch (Exception e)
            {
                logging.writeLog("getClientPrices", e, null);
                return new List<ClientPrice>();
            }
        }

        /// <summary>
        /// this method returns the specified client price
        /// </summary>
        /// <param name="clientPriceId"></param>
        /// <returns></returns>
        public static ClientPrice getClientPrice(int? clientPriceId)
        {
            try
            {
                SelsanexDb i = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // First throws when the list is empty. The catch then returns a new ClientPrice
                // with default values instead of null, so callers must check the id to tell a miss
                // from a hit.
                var l = i.ClientPrices.Where(c => c.clientPriceId == clientPriceId).ToList();
                ClientPrice q = l.First();
                return q;
            }
            catch (Exception e)
            {
                logging.writeLog("getClientPrice", e, null);
                return new ClientPrice();
            }
        }

        /// <summary>
        /// this method create or update client price
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string createUpdateClientPrice(ClientPrice obj)
        {
            try
            {
                SelsanexDb i = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // A positive clientPriceId means update. The stored row is loaded, and SetValues
                // copies the scalar properties of obj onto it, so only values that differ are
                // marked modified.
                if (obj.clientPriceId > 0)
                {
                    ClientPrice q = i.ClientPrices.Where(c => c.clientPriceId == obj.clientPriceId).FirstOrDefault();
                    i.Entry(q).CurrentValues.SetValues(obj);
                }
                else
                {
                    // An id of 0 or less inserts obj as a new row.
                    i.ClientPrices.Add(obj);
                }

                i.SaveChanges();
                // Outcome is reported as the string "success" or "fail" rather than a bool.
                return "success";
            }
            catch (Exception e)
            {
                logging.writeLog("createUpdateClientPrice", e, null);
                return "fail";
            }
        }

        /// <summary>
        /// this method deletes the specified client price
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string deleteClientPrice(ClientPrice obj)
        {
            try
            {
                SelsanexDb i = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // With an id of 0 or less nothing is removed, yet SaveChanges runs with no pending
                // change and the method still returns "success".
                if (obj.clientPriceId > 0)
                {
                    ClientPrice q = i.ClientPrices.Where(s => s.clientPriceId == obj.clientPriceId).FirstOrDefault();
                    i.ClientPrices.Remove(q);
                }

                i.SaveChanges();
                 return "success";
            }
            catch (Exception e)
            {
                logging.writeLog("deleteClientPrice", e, null);
                return "fail";
            }
        }

        /// <summary>
        /// this method generates the machine id
        /// </summary>
        /// <returns></returns>
        public static string getPCKey()
        {
            // The machine key is the hardware address of one network adapter, chosen from every
            // interface on the machine.
            List<NetworkInterface> networkCards = NetworkInterface.GetAllNetworkInterfaces().ToList();

            // Only Ethernet and Wi-Fi adapters are kept. Names containing VPN and descriptions
            // containing VIRTUAL or BLUETOOTH are dropped, and ToUpper makes these checks
            // case-insensitive.
            networkCards = networkCards.Where(i =>
                (i.NetworkInterfaceType == NetworkInterfaceType.Ethernet || i.NetworkInterfaceType == NetworkInterfaceType.Wireless80211) &&
                !i.Name.ToUpper().Contains("VPN") && !i.Description.ToUpper().Contains("VIRTUAL") && !i.Description.ToUpper().Contains("BLUETOOTH")
            ).ToList();

            // An Ethernet adapter named exactly "Ethernet" is preferred. Otherwise the first
            // remaining adapter in enumeration order is used. If the filter leaves no adapters,
            // First throws, and nothing here catches it. PhysicalAddress.ToString gives hex digits
            // with no separators, which is twelve characters for a six-byte address.
            return networkCards.Any(n => n.Name == "Ethernet" && n.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                ? networkCards.First(n => n.Name == "Ethernet" && n.NetworkInterfaceType == NetworkInterfaceType.Ethernet).GetPhysicalAddress().ToString()
                : networkCards.First().GetPhysicalAddress().ToString();
        }

        /// <summary>
        /// this method encrypts the key based on machineid
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string hashPassword(string password)
        {
            var encoding = new ASCIIEncoding();
            // ASCIIEncoding turns the password into one byte per character before hashing.
            byte[] bArray = encoding.GetBytes(password);

            // SHA-256 always yields 32 bytes, whatever the length of the password.
            var sha = new SHA256Managed();
            bArray = sha.ComputeHash(bArray);

            return encoding.GetString(bArray);


        }

        /// <summary>
        /// Encrypts this machine's key from getPCKey. Any failure, including having no suitable
        /// network adapter, is rethrown to the caller.
        /// </summary>
        public static string Encrypt(string key)
        {
            try
            {
                return Encrypt(key, logic.getPCKey());
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Encrypts pcKey with 128-bit Rijndael in CBC mode and returns the result as Base64. The
        /// output depends only on the first 16 characters of key and on pcKey, because the
        /// passphrase is fixed.
        /// </summary>
        public static string Encrypt(string key, string pcKey)
        {
            // Rijndael's default 128-bit block needs a 16-byte IV. key must therefore have at
            // least 16 characters, or Substring throws, and those characters must each be one byte
            // in UTF-8, or the IV length is wrong and CreateEncryptor throws.
            string IV = key.Substring(0, 16);
            int keySize = 128;
            logging.writeLog("Encrypt Address: " + pcKey);
            string passPhrase = "PASSPHRASE_PLACEHOLDER";

            byte[] initVectorBytes = Encoding.UTF8.GetBytes(IV);
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(pcKey);

            byte[] keyBytes;
            // PasswordDeriveBytes with a null salt derives keySize / 8 = 16 bytes from the
            // passphrase. The same passphrase always yields the same key bytes.
            using (PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, null))
            {
                keyBytes = password.GetBytes(keySize / 8);
            }

            // Rijndael's defaults are a 128-bit block and PKCS7 padding, so the plaintext is
            // padded up to a multiple of 16 bytes.
            RijndaelManaged symmetricKey = new RijndaelManaged();
            symmetricKey.Mode = CipherMode.CBC;

            byte[] cipherTextBytes;
            using (ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes))
            {
                using (var memStream = new MemoryStream())
                {
                    using (var cryptoStream = new CryptoStream(memStream, encryptor, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                        // FlushFinalBlock writes the padded last block. memStream is read only
                        // after it, or the final block would be missing. For example, a 12-byte
                        // pcKey pads to 16 bytes of ciphertext, which becomes 24 Base64
                        // characters.
                        cryptoStream.FlushFinalBlock();
                        cipherTextBytes = memStream.ToArray();
                        memStream.Close();
                        cryptoStream.Close();
                    }
                }
            }

            return Convert.ToBase64String(cipherTextBytes);
        }
                
        /// <summary>
        /// this method runs sql script
        /// </summary>
        /// <param name="script"></param>
        /// <param name="OldUser"></param>
        /// <returns></returns>

        public static bool runScript(string script, bool OldUser = false)
        {
            // OldUser selects the connection named "old" through the string overload of
            // getConnection. Otherwise the Database connection type is used.
            try
            {
                SqlConnection s = new SqlConnection();
                if (OldUser) s.ConnectionString = logic.getConnection("old");
                else s.ConnectionString = getConnection(DatabaseConnectionType.Database);
                using (SqlCommand c = new SqlCommand())
                {
                    s.Open();
                    c.Connection = s;
                    // A CommandTimeout of 0 lets the script run with no time limit.
                    c.CommandTimeout = 0;
                    c.CommandText = script;
                    // The inner catch covers execution errors and the outer one covers connection
                    // errors. Both log the error and return false.
                    try
                    {
                        c.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception e)
                    {
                        logging.writeLog("runScript", e, null);
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                logging.writeLog("runScript", e, null);
                return false;
            }
        }

        /// <summary>
        /// Exports every sold item line with a status of Charged, Paid or Refund as one JSON array.
        /// The transactions are those whose orderDate lies between start and end, inclusive at both
        /// ends.
        /// </summary>
        public static string getJSonSale(DateTime start, DateTime end)
        {
            try
            {
                SqlConnection s = new SqlConnection();
                s.ConnectionString = getConnection(DatabaseConnectionType.Database);
                using (SqlCommand c = new SqlCommand())
                {
                    s.Open();
                    c.Connection = s;
                    // The tables are joined in the WHERE clause on transactionId. Company has no
                    // join condition, so each item row is paired with every Company row, and each
                    // item becomes one JSON object whose properties carry the alias names.
                    c.CommandText = "select LicenseKey License, Companyname Name, " +
                                        "CompanyStreet1 AddressLine1, CompanyStreet2 AddressLine2, " +
                                        "CompanyParish Parish, t.transactionid TransactionId," +
                                        "pt.producttransactionid ItemSaleId, transactiondate TransactionDate," +
                                        "orderStart StartTime, orderEnd EndTime, transactionStatus Status, " +
                                        "t.FXCurrency Currency, t.FXRate CurrencyRate, PaymentType PaymentMethod, " +
                                        "totalTaxFX TaxFX, grandTotalfx TotalFX,  totalTax TotalTax, grandTotal BillTotal, " +
                                        "ct.accountNum AccountNumber, ct.clientName ClientName, ct.billingAddress ClientAddress, " +
                                        "ut.username SaleRepName, ut.cashierUnit SaleUnit," +
                                        "pt.barcode Barcode, pt.description ItemDescription, " +
                                        "pt.quantityTendered AmountSold, pt.productCostPrice UnitCost, " +
                                        "pt.unitPrice UnitPrice " +
                                        "from [TRANSACTION] T, Company c, ClientTransaction ct, UserTransaction ut, ProductSaleTransaction pt " +
                                        "where transactionStatus in ('Charged', 'Paid','Refund') and ct.transactionId = t.transactionId " +
                                        "and pt.transactionId = t.transactionId and ut.transactionId = t.transactionId and " +
                                        "t.orderDate between @start and @end for json path";
                    // Dates are sent as parameters rather than concatenated into the SQL text.
                    c.Parameters.AddWithValue("@start", start);
                    c.Parameters.AddWithValue("@end", end);

                    StringBuilder j = new StringBuilder();
                    try
                    {
                        SqlDataReader r = c.ExecuteReader();
                        // FOR JSON output can arrive split across several rows of one column, so
                        // every row's first value is appended in order to rebuild the text. When
                        // there are no rows the result is "[]", so success always yields a JSON
                        // array.
                        if (!r.HasRows) j.Append("[]");
                        else while (r.Read())
                                j.Append(r.GetValue(0));
                            

                        return j.ToString();
                    }
                    catch (Exception e)
                    {
                        logging.writeLog("getJSonSale", e);
                        // An empty string signals failure, which sets it apart from "[]", the
                        // result for no sales.
                        return string.Empty;
                    }
                }
            }
            catch (Exception e)
            {
                logging.writeLog("getJSonSale", e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Exports the same item-level JSON as the date overload but selects by transaction id.
        /// SingleTrans picks exactly lastTrans; otherwise every transaction after it is returned,
        /// which supports incremental exports.
        /// </summary>
        public static string getJSonSale(string lastTrans, bool SingleTrans = false)
        {
            try
            {
                SqlConnection s = new SqlConnection { ConnectionString = logic.getConnection(DatabaseConnectionType.Database) };
                using (SqlCommand c = new SqlCommand())
                {
                    s.Open();
                    c.Connection = s;
                    // string.Concat joins three parts: the shared query, the id filter and the FOR
                    // JSON clause. For example, SingleTrans false with lastTrans "120" returns
                    // transactions whose id is greater than 120.
                    c.CommandText = string.Concat("select LicenseKey License, Companyname Name, " +
                                        "CompanyStreet1 AddressLine1, CompanyStreet2 AddressLine2, " +
                                        "CompanyParish Parish, t.transactionid TransactionId," +
                                        "pt.producttransactionid ItemSaleId, transactiondate TransactionDate," +
                                        "orderStart StartTime, orderEnd EndTime, transactionStatus Status, " +
                                        "t.FXCurrency Currency, t.FXRate CurrencyRate, PaymentType PaymentMethod, " +
                                        "totalTaxFX TaxFX, grandTotalfx TotalFX,  totalTax TotalTax, grandTotal BillTotal, " +
                                        "ct.accountNum AccountNumber, ct.clientName ClientName, ct.billingAddress ClientAddress, " +
                                        "ut.username SaleRepName, ut.cashierUnit SaleUnit," +
                                        "pt.barcode Barcode, pt.description ItemDescription, " +
                                        "pt.quantityTendered AmountSold, pt.productCostPrice UnitCost, " +
                                        "pt.unitPrice UnitPrice " +
                                        "from [TRANSACTION] T, Company c, ClientTransaction ct, UserTransaction ut, ProductSaleTransaction pt " +
                                        "where transactionStatus in ('Charged', 'Paid','Refund') and ct.transactionId = t.transactionId " +
                                        "and pt.transactionId = t.transactionId and ut.transactionId = t.transactionId",

                      SingleTrans ? " and t.transactionId = @lastTrans" : " and t.transactionId > @lastTrans", " for json path");
                    // A null lastTrans is sent as DBNull. Comparing with NULL matches no row, so
                    // the result is "[]".
                    c.Parameters.AddWithValue("@lastTrans", (object)lastTrans ?? DBNull.Value);

                    var js = new StringBuilder();
                    try
                    {
                        SqlDataReader r = c.ExecuteReader();
                        if (!r.HasRows) js.Append("[]");
                        else while (r.Read()) js.Append(r.GetValue(0));
                        return js.ToString();
                    }
                    catch (Exception e)
                    {
                        logging.writeLog("getJSonSale", e);
                        return string.Empty;
                    }
                }
            }
            catch (Exception e)
            {
                logging.writeLog("getJSonSale", e);
                return string.Empty;
            }
        }

        public static string getJSonCompany()
        {
            try
            {
                SqlConnection s = new SqlConnection { ConnectionString = logic.getConnection(DatabaseConnectionType.Database) };
                using (SqlCommand c = new SqlCommand())
                {
                    s.Open();
                    c.Connection = s;
                    // Only company rows flagged isCurrent = 'Yes' are returned.
                    // INCLUDE_NULL_VALUES writes null columns as explicit null properties, so
                    // every object has the same set of keys.
                    c.CommandText = "SELECT * FROM company Company where isCurrent = 'Yes' for json path, INCLUDE_NULL_VALUES";

                    StringBuilder j = new StringBuilder();
                    try
                    {
                        SqlDataReader r = c.ExecuteReader();
                        if (!r.HasRows) j.Append("[]");
                        else while (r.Read())
                                j.Append(r.GetValue(0));
                        // Rows are concatenated as in the sales export, and "[]" means no current
                        // company.
                        return j.ToString();
                    }
                    catch (Exception e)
                    {
                        logging.writeLog("getJSonCompany", e);
                        return string.Empty;
                    }
                }
            }
            catch (Exception e)
            {
                // Failures to connect are logged under the tag runJSonScript, not under this
                // method's name.
                logging.writeLog("runJSonScript", e);
                return string.Empty;
            }
        }

       

        /// <summary>
        /// Runs sql on a connection looked up by the name string conn. It returns "success", or the
        /// exception message so the caller can show the database's own error text.
        /// </summary>
        public static string runCreateScript(string sql, string conn)
        {
            try
            {
                SqlConnection s = new SqlConnection();
                s.ConnectionString = getConnection(conn);
                using (SqlCommand c = new SqlCommand())
                {
                    s.Open();
                    c.Connection = s;
                    c.CommandTimeout = 0;
                    c.CommandText = sql;
                    try
                    {
                        c.ExecuteNonQuery();
                        return "success";
                    }
                    catch (Exception e)
                    {
                        // Execution errors are logged under the tag runScript, and connection
                        // errors under runCreateScript.
                        logging.writeLog("runScript", e, null);
                        return e.Message;
                    }
                }
            }
            catch (Exception e)
            {
                logging.writeLog("runCreateScript", e, null);
                return e.Message;
            }
        }

        /// <summary>
        /// this method upgrades to the latest version of the JLPOS
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static bool updateToLatest(string sql)
        {
            try
            {
                SqlConnection s = new SqlConnection {
                    ConnectionString = logic.getConnection(DatabaseConnectionType.Database)
                };

                

                // CommandTimeout is not set, so the ADO.NET default of 30 seconds applies here,
                // unlike the no-limit timeout in the runScript overloads.
                using (SqlCommand c = new SqlCommand())
                {
                    s.Open();
                    c.Connection = s;
                    c.CommandText = sql;
                    try
                    {
                        // Returns true only when the whole batch executes without an exception.
                        // Both failure paths return false.
                        c.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception e)
                    {
                        logging.writeLog("updateToLatest", e, null);
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                logging.writeLog("updateToLatest", e, null);
                return false;
            }
        }

        /// <summary>
        /// this method runs multiple sql queries
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static List<bool> runScript(List<string> sql)
        {
            try
            {
                SqlConnection s = new SqlConnection { 
                    ConnectionString = getConnection(DatabaseConnectionType.Database)
                };
                List<bool> l = new List<bool>();
                
                // One connection and one command are reused for every query. Each query's outcome
                // is stored at the same index as the query, and a failing query does not stop the
                // rest. For example, three queries with the second failing give [true, false,
                // true]. An empty input list gives an empty result.
                using (SqlCommand c = new SqlCommand())
                {

                    
                    s.Open();
                    c.Connection = s;
                    c.CommandTimeout = 0;

                    foreach (string q in sql)
                    {
                        c.CommandText = q;
                        try
                        {
                            c.ExecuteNonQuery();
                            l.Add(true);
                        }
                        catch (Exception e)
                        {
                            // The failing query text is logged with the exception, so the
                            // statement can be identified.
                            logging.writeLog("runScript", e, "Query: " + q);
                            l.Add(false);
                        }
                    }

                    
                    
                }

                return l;
            }
            catch (Exception e)
            {
                logging.writeLog("runScript", e, null);
                // When the connection itself fails, a single false is returned whatever the number
                // of queries. The result's length then differs from the input's.
                List<bool> l = new List<bool> { false };
                return l;
            }
        }
                

        /// <summary>
        /// this method returns the purchase order view data
        /// </summary>
        /// <param name="poId"></param>
        /// <returns></returns>
        public static List<PurchaseOrderView> getPOView(int? poId)
        {
            try
            {
                SelsanexDb i = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // Rows whose Deleted value equals "Yes" are left out, and only lines for the given
                // purchase order are returned.
                var q = i.PurchaseOrderViews.Where(p => p.Deleted != "Yes" && p.purchaseOrderId == poId).ToList();
                return q;
            }
            catch (Exception e)
            {
                logging.writeLog("getPOView", e, null);
                return new List<PurchaseOrderView>();
            }
        }

        /// <summary>
        /// this method returns a collection of product based on the specified list of Id
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<Product> getProducts(List<int?> ids)
        {
            // The list is replaced by the query result on success and by a new empty list on
            // failure.
            List<Product> l = new List<Product>();
            try
            {
                SelsanexDb i = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // ids.Contains is translated into an SQL IN list, so every matching product is
                // fetched in one query. Ids with no product are simply absent from the result.
                l = i.Products.Where(x => ids.Contains(x.productId)).ToList();
                return l;
            }
            catch (Exception)
            {
                // Unlike the other methods, failures here return an empty list without being
                // logged.
                return new List<Product>();
            }
        }
    }
}
