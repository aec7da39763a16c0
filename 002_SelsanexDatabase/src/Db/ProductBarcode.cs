using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("ProductBarcode")]
    public class ProductBarcode
    {
        public int Id { get; set; }
        public string Barcode { get; set; }
        public string BarcodeDescription { get; set; }
        public int? ProductId { get; set; }
        public virtual Product Product { get; set; }
    }
}
