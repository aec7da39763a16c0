/*
 * Maps one supplier purchase order row to the SupplierPurchaseOrder table through Entity Framework
 * data annotations, with its supplier copy, dates, money totals, payment details and status text.
 * Its line items are held in the PurchaseOrderProducts collection and its supplier in the Supplier
 * navigation property; both are virtual, so the framework can load them on demand.
 */
namespace Selsanex.Database.Db
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System;

    [Table("SupplierPurchaseOrder")]
    public class SupplierPurchaseOrder : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts the line-item collection empty, so code can add products to a new order before it
        /// is saved without checking for null.
        /// </summary>
        public SupplierPurchaseOrder()
        {
            this.PurchaseOrderProducts = new HashSet<PurchaseOrderProduct>();
        }

        /// <summary>
        /// Primary key of the table; unlike the other value columns, it is not nullable.
        /// </summary>
        [Key]
        public int purchaseOrderId { get; set; }
        public Nullable<int> supplierId { get; set; }

        [StringLength(250)]
        public string supplierName { get; set; }
        [StringLength(250)]
        public string supplierAddress { get; set; }
        public Nullable<int> supplierTerms { get; set; }

        [StringLength(250)]
        public string poNumber { get; set; }
        public Nullable<System.DateTime> poDateNow { get; set; }

        [StringLength(250)]
        public string updatedLocation { get; set; }

        [StringLength(250)]
        public string status { get; set; }
        public Nullable<System.DateTime> orderDate { get; set; }
        public Nullable<System.DateTime> expectedDeliverDate { get; set; }
        public Nullable<int> destinationLocationId { get; set; }

        [StringLength(250)]
        public string searchReference { get; set; }
        public Nullable<decimal> otherCharges { get; set; }
        public Nullable<decimal> gct { get; set; }
        public Nullable<decimal> subtotal { get; set; }
        public Nullable<decimal> total { get; set; }

        [StringLength(250)]
        public string invoiceNumber { get; set; }
        public Nullable<System.DateTime> lastAccessedDate { get; set; }

        [StringLength(250)]
        public string lastAccessedUser { get; set; }

        /// <summary>
        /// Stored as text of at most three characters rather than as a boolean column, so any check
        /// on it compares strings.
        /// </summary>
        [StringLength(3)]
        public string Deleted { get; set; }

        [StringLength(250)]
        public string creditNote { get; set; }

        [StringLength(250)]
        public string debitNote { get; set; }
        public Nullable<System.DateTime> actualDeliveryDate { get; set; }

        [StringLength(250)]
        public string purchaseOrderDescription { get; set; }
        public Nullable<System.DateTime> paymentDue { get; set; }
        public Nullable<System.DateTime> paymentDate { get; set; }
        public Nullable<decimal> amountPaid { get; set; }

        /// <summary>
        /// Without a StringLength attribute, this column takes the provider's default unbounded
        /// string length.
        /// </summary>
        public string paymentMethod { get; set; }

        [StringLength(50)]
        public string paymentStatus { get; set; }
        public Nullable<decimal> balance { get; set; }

        /// <summary>
        /// Like Deleted, this is a text flag capped at three characters.
        /// </summary>
        [StringLength(3)]
        public string InventoryCommit { get; set; }

        public virtual ICollection<PurchaseOrderProduct> PurchaseOrderProducts { get; set; }
        public virtual Supplier Supplier { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
