using Selsanex.Core.Extensions;
using Selsanex.Database.Db;
using Microsoft.PointOfService;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Entity.Core.Mapping;
using System.Linq;
using System.Windows;


namespace Selsanex.Shared
{
    public static partial class CSLogic
    {


        /// <summary>
        /// Returns the next sequence number for a new line item: 0 for an empty order, otherwise
        /// the highest saleIndex plus one. For example, indices 0, 1 and 4 give 5.
        /// </summary>
        public static int getSaleIndex(ObservableCollection<ProductSaleTransaction> gProductSale)
        {
            if (gProductSale.Count() == 0)
            {
                return 0;
            }

            // saleIndex is nullable, so Max skips nulls; if every index is null the sum is null
            // and 0 is returned.
            var maxProductIndex = gProductSale.Max(max => max.saleIndex) + 1;
            return maxProductIndex.GetValueOrDefault(0);
        }


        public static void addProductSaleTransaction(ObservableCollection<ProductSaleTransaction> gProductSale, ProductSaleTransaction p, Product pr)
        {
            p.saleIndex = getSaleIndex(gProductSale);


            // The whole tendered quantity counts as sent to the kitchen.
            p.amountSentToKitchen = p.quantityTendered;


            gProductSale.Add(p);
        }

        public static void addProductSaleTransactionMultiple(ObservableCollection<ProductSaleTransaction> gProductSale, ProductSaleTransaction p)
        {
            p.saleIndex = getSaleIndex(gProductSale);

            p.amountSentToKitchen = p.quantityTendered;

            gProductSale.Add(p);
        }


        public static void sortSubGroupProductSaleTransactions(ObservableCollection<ProductSaleTransaction> gProductSale, ProductSaleTransaction p, ProductSaleTransaction gSelectedItem)
        {
            var lastItem = gProductSale.Where(i => i.parentSaleIndex == gSelectedItem.saleIndex);
            // Places the add-on after the parent's last existing add-on, or else after the parent,
            // and numbers it one above the line it follows.
            var previous = lastItem.Count() > 0 ? lastItem.Last() : gSelectedItem;
            int indexToInsert = gProductSale.IndexOf(previous);

            indexToInsert++;
            p.saleIndex = previous.saleIndex + 1;

            p.amountSentToKitchen = p.quantityTendered;

            p.parentSaleIndex = gSelectedItem.saleIndex;
            gProductSale.Insert(indexToInsert, p);


            var newIndex = p.saleIndex;
            // Items numbered above the new one are renumbered consecutively in their existing
            // order.
            gProductSale.Where(s => s.saleIndex >= newIndex && s != p).OrderBy(i => i.saleIndex)
                .ForEachIn(a =>
                {
                    newIndex++;
                    a.saleIndex = newIndex;
                });
        }


      
    }


}
