/*
 * Maps an ingredient line that ties a product to another product used as its ingredient, with a
 * quantity, two cost values and sale-unit details.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Serializable]
    [Table("ProductIngredient")]
    public class ProductIngredient
    {
        public int Id { get; set; }

        /// <summary>
        /// Bound explicitly to IngredientItem because two navigations target Product, and the
        /// pairing cannot be settled by names alone.
        /// </summary>
        [ForeignKey("IngredientItem")]
        public int? ingredientId { get; set; }
       
        public int? productId { get; set; }
        
        public decimal? quantity { get; set; }

        [StringLength(250)]
        public string ingredientDescription { get; set; }

        [StringLength(120)]
        public string barcode { get; set; }

        public int? saleUnitId { get; set; }

        public decimal? InventoryCost { get; set; }

        public decimal? IngredientCost { get; set; }

        public string SaleUnit { get; set; }

        public virtual Product Product { get; set; }

        public virtual Product IngredientItem { get; set; }
    }
}
