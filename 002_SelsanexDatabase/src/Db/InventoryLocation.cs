/*
 * Maps an InventoryLocation table row for Entity Framework, with property change notification
 * woven in, linking a location to its ProductLocation rows.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.Spatial;

    [Serializable]
    [PropertyChanged.AddINotifyPropertyChangedInterface]
    [Table("InventoryLocation")]
    public partial class InventoryLocation
    { 
        public InventoryLocation()
        {
            // Empty set so the navigation is not null right after construction.
            ProductLocations = new HashSet<ProductLocation>();
        }

        public int Id { get; set; }

        [StringLength(50)]
        public string InvLocation { get; set; }

        public virtual ICollection<ProductLocation> ProductLocations { get; set; }
    }
}
