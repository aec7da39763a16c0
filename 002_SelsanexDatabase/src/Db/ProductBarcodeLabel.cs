/*
 * Holds one product's label data: description, prices, expiry date, ingredients, barcode bytes,
 * and the column and row where the label sits when printed.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace Selsanex.Database.Db
{
    public class ProductBarcodeLabel
    {
        /// <summary>
        /// Contains items needed to print the barcodes on a continous feed printer
        /// </summary>
        public int productId { get; set; }

        public string description { get; set; }

        /// <summary>
        /// Both prices are nullable, so a label may carry neither price, only one, or both.
        /// </summary>
        public decimal? sellingPrice { get; set; }

        public byte[] barcode { get; set; }

        public int column { get; set; }
        public int row { get; set; }

        public string taxable { get; set; }

        public string Ingredients { get; set; }

        public DateTime? ExpirationDate { get; set; }


        public decimal? PriceIncGCT { get; set; }

    }
}
