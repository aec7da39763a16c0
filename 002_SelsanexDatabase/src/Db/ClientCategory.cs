/*
 * Entity for a client price category. Its optional discount and a three-character Deleted marker
 * sit alongside the category's set of client prices.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("ClientCategory")]
    public partial class ClientCategory
    {
        public ClientCategory()
        {
            // Starts with an empty set so prices can be added before anything is loaded.
            ClientPrices = new HashSet<ClientPrice>();
        }

        [Key]
        public int categoryId { get; set; }

        [StringLength(500)]
        public string category { get; set; }

        [StringLength(3)]
        public string Deleted { get; set; }

        public decimal? discount { get; set; }

        public virtual ICollection<ClientPrice> ClientPrices { get; set; }
    }
}
