/*
 * Turns database products into the nested department, category and product tree sent to the mobile
 * client, and copies a user into its mobile form. getMobileInventory filters the products, derives
 * the categories and departments they reference, and copies each product field by field into a
 * MobileProduct. It then links the three levels by id and sorts each level by name. GetMobileUser
 * copies four identity fields only.
 */
using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Database.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selsanex.Shared.Helpers
{
    public static class MobileHelper
    {
        /// <summary>
        /// Builds the department tree from the given products. On any exception it logs the error
        /// and returns an empty list, so an empty result can mean either no usable products or a
        /// failure.
        /// </summary>
        public static List<MobileDepartment> getMobileInventory(List<Database.Db.Product> products)
        {
            List<MobileDepartment> Mdepartments;
            try
            {
                // Products with a blank description or no category are dropped first, so the later
                // Category accesses never meet a null category.
                products = products.Where(s => !String.IsNullOrWhiteSpace(s.description)).ToList();
                products = products.Where(s => s.Category != null).ToList();
                // Categories come only from the remaining products, so a category with no usable
                // product does not appear; Distinct uses the category type's default equality.
                var categories = products.Select(s => s.Category).Distinct().Select(s => new MobileCategory()
                {
                    category1 = s?.category1,
                    categoryId = s.categoryId,
                    departmentId = s?.departmentId,
                }).ToList();

                // Departments whose Deleted flag is not "No" are left out; their categories are
                // still built but never attached below, so those products drop out of the result.
                // A category with a null Department throws here, which yields the empty list.
                Mdepartments = products.Select(s => s.Category.Department).Distinct().Where(d => d.Deleted == "No").Select(d => new MobileDepartment()
                {
                    department1 = d?.department1,
                    departmentId = d.departmentId,
                    onSale = d?.onSale,
                }).ToList();

                // Each product is copied field by field, and its own active and Deleted flags are
                // copied rather than used as filters. isKitchen takes the department's Printer
                // value when it is set and falls back to the product's own flag only when it is
                // null.
                var items = products.Select(s => new MobileProduct()
                {
                    active = s.active,
                    authorizationQuantity = s.authorizationQuantity,
                    barcode = s.barcode,
                    barcodeDeterminePrice = s.barcodeDeterminePrice,
                    buyDownDisc = s.buyDownDisc,
                    buyDownDiscType = s.buyDownDiscType,
                    buyDownLeft = s.buyDownLeft,
                    buyDownPric = s.buyDownPric,
                    buyDownQty = s.buyDownQty,
                    caseQuantity = s.caseQuantity,
                    categoryId = s.categoryId,
                    committedQuantity = s.committedQuantity,
                    costPrice = s.costPrice,
                    damageQuantity = s.damageQuantity,
                    dateCreated = s.dateCreated,
                    dateUpdated = s.dateUpdated,
                    Deleted = s.Deleted,
                    DeliveryItem = s.DeliveryItem,
                    description = s.description,
                    discount = s.discount,
                    discountTypeId = s.discountTypeId,
                    discountUnit = s.discountUnit,
                    expiryDate = s.expiryDate,
                    GCT = s.GCT,
                    hasIngredients = s.hasIngredients,
                    hasModifier = s.hasModifier,
                    imageId = s.imageId,
                    isBreakable = s.isBreakable,
                    isKitchen = s.Category.Department.Printer ?? s.isKitchen,
                    isPackage = s.isPackage,
                    lastOrdered = s.lastOrdered,
                    lastRecieved = s.lastRecieved,
                    lastSold = s.lastSold,
                    layawayQuantity = s.layawayQuantity,
                    LoyaltyAmount = s.LoyaltyAmount,
                    LoyaltyThreshold = s.LoyaltyThreshold,
                    lvl1Disc = s.lvl1Disc,
                    lvl2Disc = s.lvl2Disc,
                    lvl3Disc = s.lvl3Disc,
                    lvl4Disc = s.lvl4Disc,
                    lvl5Disc = s.lvl5Disc,
                    lvl6Disc = s.lvl6Disc,
                    lvl1DiscType = s.lvl1DiscType,
                    lvl2DiscType = s.lvl2DiscType,
                    lvl3DiscType = s.lvl3DiscType,
                    lvl4DiscType = s.lvl4DiscType,
                    lvl5DiscType = s.lvl5DiscType,
                    lvl6DiscType = s.lvl6DiscType,
                    lvl1Price = s.lvl1Price,
                    lvl2Price = s.lvl2Price,
                    lvl3Price = s.lvl3Price,
                    lvl4Price = s.lvl4Price,
                    lvl5Price = s.lvl5Price,
                    lvl6Price = s.lvl6Price,
                    lvl1Quantity = s.lvl1Quantity,
                    lvl2Quantity = s.lvl2Quantity,
                    lvl3Quantity = s.lvl3Quantity,
                    lvl4Quantity = s.lvl4Quantity,
                    lvl5Quantity = s.lvl5Quantity,
                    lvl6Quantity = s.lvl6Quantity,
                    mainUnit = s.mainUnit,
                    markup = s.markup,
                    markupType = s.markupType,
                    maxDiscount = s.maxDiscount,
                    MaxQuantity = s.MaxQuantity,
                    minDiscount = s.minDiscount,
                    MinQuantity = s.MinQuantity,
                    model = s.model,
                    modifierId = s.modifierId,
                    mods = s.mods,
                    orderQuantity = s.orderQuantity,
                    packageId = s.packageId,
                    prevSellingPrice = s.prevSellingPrice,
                    priceExcludeGCT = s.priceExcludeGCT,
                    PriceIncGCT = s.PriceIncGCT,
                    productId = s.productId,
                    productImage = s.productImage,
                    qtyTendDefault = s.qtyTendDefault,
                    quantity = s.quantity,
                    referenceCode = s.referenceCode,
                    reorderFrequency = s.reorderFrequency,
                    saleOutDiscount = s.saleOutDiscount,
                    saleOutDiscType = s.saleOutDiscType,
                    saleOutfrom = s.saleOutfrom,
                    saleOutPrice = s.saleOutPrice,
                    saleOutTo = s.saleOutTo,
                    sellingPrice = s.sellingPrice,
                    SerialNo = s.SerialNo,
                    ServiceCharge = s.ServiceCharge,
                    Shelf1Quantity = s.Shelf1Quantity,
                    Shelf2Quantity = s.Shelf2Quantity,
                    Shelf3Quantity = s.Shelf3Quantity,
                    ShelfNumber1 = s.ShelfNumber1,
                    ShelfNumber2 = s.ShelfNumber2,
                    ShelfNumber3 = s.ShelfNumber3,
                    size = s.size,
                    supplierId = s.supplierId,
                    synced = s.synced,
                    taxable = s.taxable,
                    totalBackroom = s.totalBackroom,
                    totalWarehouseQuantity = s.totalWarehouseQuantity,
                    trackItem = s.trackItem,
                    WholesalePrice = s.WholesalePrice,
                    WholesalePriceMarkup = s.WholesalePriceMarkup,
                    WholesalePriceMarkupType = s.WholesalePriceMarkupType,
                }).ToList();
                // Products are attached by categoryId and sorted by description; each category
                // gets a new list, which is empty when no product matches.
                categories.ForEach(c => c.Products = items.Where(p => p.categoryId == c.categoryId).OrderBy(s => s.description).ToList());
                // Categories are attached by departmentId and sorted by name; a category whose
                // department was filtered out is attached nowhere.
                Mdepartments.ForEach(d => d.Categories = categories.Where(c => c.departmentId == d.departmentId).OrderBy(s => s.category1).ToList());
                // The departments themselves are sorted by name last, after their contents are
                // filled.
                Mdepartments = Mdepartments.OrderBy(s => s.department1).ToList();
            }
            catch (Exception e)
            {

                logging.writeLog("getMobileInventory", e);
                Mdepartments = new List<MobileDepartment>();
            }
            return Mdepartments;
        }
        /// <summary>
        /// Copies only the id, username and first and last name into the mobile user; a null user
        /// throws NullReferenceException, which is not caught here.
        /// </summary>
        public static MobileUser GetMobileUser(user user)
        {
            var myuser = new MobileUser()
            {
                userId = user.userId,
                username = user.username,
                firstname = user.firstname,
                lastname = user.lastname
            };
            return myuser;
        }
    }
}
