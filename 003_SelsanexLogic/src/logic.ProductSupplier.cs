/*
 * Saves one product-supplier link to the inventory database. A positive productSupplierId copies
 * the incoming fields onto the stored row; zero or a negative id inserts the given object as a new
 * row. The method returns "success" after SaveChanges, or the exception message on failure, so
 * callers check the returned string instead of catching.
 */
using System;
using System.Data.Entity;
using System.Linq;
using Selsanex.Core;
using Selsanex.Database.Context;
using Selsanex.Database.Db;

namespace Selsanex.Logic
{
    public static partial class logic
    {

        public static string createUpdateProductSupplier(ProductSupplier obj)
        {

            SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
            try
            {

                // The id decides between update and insert, so a new link must arrive with
                // productSupplierId 0 for the database to assign one.
                if (obj.productSupplierId > 0)
                {
                    ProductSupplier productSupplier = db.ProductSuppliers.Where(s => s.productSupplierId == obj.productSupplierId).FirstOrDefault();
                    productSupplier.supplierId = obj.supplierId;
                    productSupplier.productId = obj.productId;
                    productSupplier.cost = obj.cost;
                    productSupplier.markupType = obj.markupType;
                    productSupplier.markup = obj.markup;
                    productSupplier.supplierGCT = obj.supplierGCT;
                    productSupplier.price = obj.price;
                    productSupplier.totalCost = obj.totalCost;
                    productSupplier.Deleted = obj.Deleted;
                    productSupplier.mainSupplier = obj.mainSupplier;
                }
                else
                {
                    db.ProductSuppliers.Add(obj);
                }
                // One SaveChanges call commits either the field edits on the tracked row or the
                // pending insert.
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
