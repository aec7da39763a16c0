/*
 * Gathers static helpers for sign-in, tax, staging product imports, client price upkeep, licence
 * strings tied to the machine, raw SQL scripts and a few lookups. Each database method builds its
 * own SelsanexDb from getConnection(), so nothing is shared between calls. Most failures are
 * written with writeLog and turned into a default result such as an empty object, an empty list,
 * false or "fail", so callers learn of errors only through those values. Import rows are written
 * by importLoadExcel with loaded set to "No", and importTotal and getImport later read back the
 * rows still marked that way. The one-argument Encrypt reads the machine's network address from
 * getPCKey.
 */
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;

namespace Selsanex.CloudPayroll
{
    public static partial class logic
    {
        /// <summary>
        /// Signs in by name and password. A fixed built-in pair gets a user in memory with the
        /// SysAd role and never touches the database. Any other pair is checked against the stored
        /// hash, and a user that isn't there or whose Deleted is "Yes" gives null. A database or
        /// other error gives an empty user instead of null, so callers must handle both results.
        /// </summary>
        public static user login(string username, string password)
        {
            string where = String.Empty;
            try
            {
                if (username == "selsanex" && password == "<admin-password>")
                {
                    user _user = new user();
                    _user.username = username;
                    _user.password = password;
                    _user.UserRoles.Add(new UserRole() { role = "SysAd" });
                    where = "user is selsanex";
                    return _user;
                }
                else
                {
                    SelsanexDb _db = new SelsanexDb(getConnection());
                    // Only the hash is compared, so stored passwords must have been saved with the
                    // same hashPassword.
                    string hashPass = logic.hashPassword(password);
                    return _db.users.Where(d => d.username == username && d.Deleted != "Yes" && d.password == hashPass).FirstOrDefault();
                }
            }
            catch (System.Data.Entity.Core.EntityException ex)
            {
                writeLog("Method: Login EntityException: " + ex.Message + " Inner: " + ex.InnerException);
                return new user();
            }
            catch (Exception ex)
            {
                writeLog("Method: Login Exception: " + ex.Message + " Inner:" + ex.InnerException + Environment.NewLine + " where:" + where);
                return new user();
            }
        }

        /// <summary>
        /// Signs in by password alone, matched against the swipeID column rather than password. The
        /// built-in password gives an in-memory user with no roles added, unlike the two-argument
        /// overload.
        /// </summary>
        public static user login(string password)
        {
            string where = String.Empty;
            try
            {
                if (password == "<admin-password>")
                {
                    user _user = new user();
                    _user.username = "selsanex";
                    _user.password = password;
                    where = "user is selsanex";
                    return _user;
                }

                SelsanexDb _db = new SelsanexDb(getConnection());
                string pwd = logic.hashPassword(password);
                // Loads every match and logs how many there were; if several users share a swipe
                // hash, the first one returned wins.
                List<user> obj = _db.users.Where(d => d.swipeID == pwd && d.Deleted != "Yes").ToList();
                logic.writeLog("login " + obj.Count, "", "");
                if (obj.Count > 0)
                {
                    user user = new user();
                    user = obj.FirstOrDefault();
                    where = "user = obj.first()";
                    return user;
                }
                logic.writeLog("login user failed with connection(no user found)");
                // No match gives an empty user, not null, so an empty user here can mean either a
                // failed match or an error.
                return new user();
            }
            catch (System.Data.Entity.Core.EntityException ex)
            {
                writeLog("Method: Login EntityException: " + ex.Message + " Inner:" + ex.InnerException + "where: " + where);
                return new user();
            }
            catch (Exception ex)
            {
                writeLog("Method: Login Exception: " + ex.Message + " Inner:" + ex.InnerException + "where: " + where);
                return new user();
            }
        }

        /// <summary>
        /// Treats prodTax as a percentage: amount 200 with prodTax 15 gives 200 * (15 / 100) = 30.
        /// If either input is null, the lifted decimal operators make the result null.
        /// </summary>
        public static decimal? calculateTax(decimal? amount, decimal? prodTax)
        {
            decimal? _tax = 0;
            _tax = amount * (prodTax / 100);
            return _tax;
        }

        public static bool importLoadExcel(ProductImport obj)
        {
            try
            {
                SelsanexDb _db = new SelsanexDb(getConnection());
                // The import time is stored as text with the day first and a 12-hour clock plus an
                // AM/PM marker, so it doesn't sort as a time.
                obj.dateImported = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt");
                obj.loaded = "no";
                _db.ProductImports.Add(obj);
                _db.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                writeLog("Method: importLoadExcel", ex);
                return false;
            }
        }

        /// <summary>
        /// Stages a batch in one SaveChanges, so either every row is saved or, on an error, none
        /// are and false comes back.
        /// </summary>
        public static bool importLoadExcel(List<ProductImport> objs)
        {
            try
            {
                SelsanexDb _db = new SelsanexDb(getConnection());

                foreach (var prod in objs)
                {
                    prod.loaded = "No";
                    // DateTime.Now is read once per row, so rows in one batch can differ by a few
                    // moments.
                    prod.dateImported = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt");
                    _db.ProductImports.Add(prod);
                }
                _db.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                writeLog("Method: importLoadExcel", ex);
                return false;
            }
        }

        /// <summary>
        /// Counts the staged rows still marked "No". ToList loads them all before counting, so the
        /// cost grows with the backlog.
        /// </summary>
        public static int importTotal()
        {
            SelsanexDb _db = new SelsanexDb(getConnection());
            return _db.ProductImports.Where(p => p.loaded == "No").ToList().Count;
        }

        public static List<ProductImport> getImport()
        {
            SelsanexDb _db = new SelsanexDb(getConnection());
            List<ProductImport> _products = _db.ProductImports.Where(p => p.loaded == "No").ToList();

            return _products;
        }

        /// <summary>
        /// Returns the transactions whose refundBillNumber equals the given id, that is, the
        /// refunds recorded against that bill. The using block disposes the context once the list
        /// is built.
        /// </summary>
        public static List<Transaction> getRefundTransaction(int transactionId)
        {
            try
            {
                using (SelsanexDb _db = new SelsanexDb(getConnection()))
                {
                    List<Transaction> obj = _db.Transactions.Where(s => s.refundBillNumber == transactionId).ToList();
                    return obj;
                }

            }
            catch (Exception ex)
            {
                writeLog("Method: getRefundTransaction", ex);
                return new List<Transaction>();
            }
        }

        public static ClientPrice getClientPrice(int? clientPriceId)
        {
            ClientPrice obj = new ClientPrice();
            try
            {
                SelsanexDb _db = new SelsanexDb(getConnection());

                List<ClientPrice> clientPrices = _db.ClientPrices.Where(c => c.clientPriceId == clientPriceId).ToList();
                // First throws when no row matches; the catch logs it and the empty ClientPrice
                // made above is returned.
                obj = clientPrices.First();
            }
            catch (Exception ex)
            {
                writeLog("Method: getClientPrice", ex);
            }

            return obj;
        }

        public static string createUpdateClientPrice(ClientPrice obj)
        {

            try
            {
                SelsanexDb _db = new SelsanexDb(getConnection());

                // An id above zero means update and anything else means insert. The update copies
                // only category, cost, selling price, markup, product and deleted onto the tracked
                // row, so other fields keep their stored values.
                if (obj.clientPriceId > 0)
                {
                    // ToList loads the whole ClientPrices table before filtering in memory, and
                    // First throws if the id is gone, which ends as "fail".
                    ClientPrice thisClientPrice = _db.ClientPrices.ToList().Where(c => c.clientPriceId == obj.clientPriceId).First();
                    thisClientPrice.categoryId = obj.categoryId;
                    thisClientPrice.costPrice = obj.costPrice;
                    thisClientPrice.sellingPrice = obj.sellingPrice;
                    thisClientPrice.markup = obj.markup;
                    thisClientPrice.productId = obj.productId;
                    thisClientPrice.deleted = obj.deleted;
                }
                else
                {
                    _db.ClientPrices.Add(obj);
                }
                _db.SaveChanges();

                return "success";
            }
            catch (Exception ex)
            {
                writeLog("Method: createUpdateClientPrice", ex);
                return "fail";
            }
        }

        public static string deleteClientPrice(ClientPrice obj)
        {

            try
            {
                SelsanexDb _db = new SelsanexDb(getConnection());

                // With an id of zero or less nothing is removed, yet SaveChanges still runs and
                // "success" comes back.
                if (obj.clientPriceId > 0)
                {
                    // If no row has this id, FirstOrDefault gives null, EF rejects the null in
                    // Remove by throwing, and the result is "fail".
                    ClientPrice thisClientPrice = _db.ClientPrices.Where(s => s.clientPriceId == obj.clientPriceId).FirstOrDefault();
                    _db.ClientPrices.Remove(thisClientPrice);
                }

                _db.SaveChanges();

                return "success";
            }
            catch (Exception ex)
            {
                writeLog("Method: deleteClientPrice", ex);
                return "fail";
            }
        }

        /// <summary>
        /// Picks the first Ethernet or Wi-Fi adapter that is up, skipping names containing VPN and
        /// descriptions containing VIRTUAL, and returns its MAC address as hex digits with no
        /// separators. First throws when no adapter qualifies.
        /// </summary>
        public static string getPCKey()
        {
            List<System.Net.NetworkInformation.NetworkInterface> networks = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().ToList();
            networks = networks.Where(i => (i.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Ethernet || i.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211) && (!i.Name.ToUpper().Contains("VPN") && !i.Description.ToUpper().Contains("VIRTUAL")) && i.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up).ToList();
            return networks.First().GetPhysicalAddress().ToString();
        }

        /// <summary>
        /// Encrypts this machine's MAC address with a 128-bit key derived from a fixed passphrase,
        /// using the first 16 characters of key as the CBC initialisation vector. Keys shorter than
        /// 16 characters make Substring throw. Because the key, the vector and the address are all
        /// fixed, the same licence key on the same machine always gives the same Base64 text, so
        /// results can be compared directly.
        /// </summary>
        public static string Encrypt(string key)
        {
            try
            {
                var initVectorBytes = Encoding.UTF8.GetBytes(key.Substring(0, 16));
                int keysize = 128;
                string pc = getPCKey();
                writeLog("Encrypt", "Address: " + pc);
                var password = "<license-passphrase>";
                byte[] plainTextBytes = Encoding.UTF8.GetBytes(pc);

                var keyA = new PasswordDeriveBytes(password, null);
                // keysize / 8 gives 16 bytes, the AES-128 key length RijndaelManaged expects here.
                var keyBytes = keyA.GetBytes(keysize / 8);

                var symmetricKey = new RijndaelManaged { Mode = CipherMode.CBC };

                var encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);

                var memoryStream = new System.IO.MemoryStream();
                var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                // FlushFinalBlock writes the padded last block; reading the stream before it would
                // drop that block.
                cryptoStream.FlushFinalBlock();

                byte[] cipherTextBytes = memoryStream.ToArray(); // Get the complete stream contents

                memoryStream.Close();
                cryptoStream.Close();
                return Convert.ToBase64String(cipherTextBytes);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Does the same as the overload above but takes the machine key as a parameter, so a
        /// licence for another machine can be produced. It has no catch, so errors go straight to
        /// the caller.
        /// </summary>
        public static string Encrypt(string licenseKey, string pcKey)
        {

            var initVectorBytes = Encoding.UTF8.GetBytes(licenseKey.Substring(0, 16));
            int keysize = 128;

            writeLog("Encrypt", "Address: " + pcKey);
            var password = "<license-passphrase>";
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(pcKey);

            var keyA = new PasswordDeriveBytes(password, null);
            var keyBytes = keyA.GetBytes(keysize / 8);

            var symmetricKey = new RijndaelManaged { Mode = CipherMode.CBC };

            var encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);

            var memoryStream = new System.IO.MemoryStream();
            var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
            cryptoStream.FlushFinalBlock();

            byte[] cipherTextBytes = memoryStream.ToArray(); // Get the complete stream contents

            memoryStream.Close();
            cryptoStream.Close();
            return Convert.ToBase64String(cipherTextBytes);
        }

        public static bool runScript(string script, bool OldUser = false)
        {
            try
            {
                SelsanexDb _db = new SelsanexDb(getConnection());
                using (var cmd = _db.Database.Connection.CreateCommand())
                {
                    // The connection is opened by hand because a command made from
                    // Database.Connection does not open it.
                    _db.Database.Connection.Open();
                    cmd.CommandText = script;
                    try
                    {
                        // The inner catch covers errors thrown by the script itself and the outer
                        // catch covers failures to connect; both log and return false.
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        writeLog("Method: runScript", ex);
                        return false;
                    }
                }


            }
            catch (Exception ex)
            {
                writeLog("Method: runScript", ex);
                return false;
            }
        }

        public static List<PurchaseOrderView> getPOView(int? poId)
        {
            try
            {
                SelsanexDb _db = new SelsanexDb(getConnection());
                // Rows with Deleted set to "Yes" are left out, so a purchase order made only of
                // deleted rows looks the same as one that does not exist.
                List<PurchaseOrderView> polist = _db.PurchaseOrderViews.Where(p => p.Deleted != "Yes" && p.purchaseOrderId == poId).ToList();
                return polist;
            }
            catch (Exception ex)
            {
                writeLog("Method: getPOView", ex);
                return new List<PurchaseOrderView>();
            }
        }

        public static List<Product> getProducts(List<int?> ids)
        {
            List<Product> resp = new List<Product>();
            try
            {
                SelsanexDb _db = new SelsanexDb(getConnection());
                // ids.Contains becomes an IN list in the query. Any error gives an empty list and
                // is not logged.
                resp = _db.Products.Where(x => ids.Contains(x.productId)).ToList();
                return resp;
            }
            catch (Exception)
            {
                return new List<Product>();
            }
        }

        public static List<ProductSaleUnit> getAllSaleUnits(List<int?> ids)
        {
            List<ProductSaleUnit> resp = new List<ProductSaleUnit>();
            try
            {
                SelsanexDb _db = new SelsanexDb(getConnection());
                // An error is swallowed without logging and the empty list made above is returned.
                resp = _db.ProductSaleUnits.Where(x => ids.Contains(x.productId)).ToList();
            }
            catch (Exception)
            {
            }

            return resp;
        }

    }
}
