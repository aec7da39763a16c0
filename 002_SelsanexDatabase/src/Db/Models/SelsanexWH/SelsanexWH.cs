/*
 * An Entity Framework 6 context that exposes the Data_Dump table. It connects either through the
 * named config entry or through a connection string the caller supplies, and it fixes decimal
 * precision for the money columns when the model is built.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;

namespace Selsanex.Database.Db.Models.SelsanexWH
{
    public class SelsanexWH : DbContext
    {
        /// <summary>
        /// Reads the connection string named SelsanexWH from the application config.
        /// </summary>
        public SelsanexWH()
            : base("name=SelsanexWH")
        {
        }
        /// <summary>
        /// Passes the string straight to DbContext, which accepts either a full connection string
        /// or a "name=..." config lookup.
        /// </summary>
        public SelsanexWH(String connection) : base(connection)
        {
        }

        public virtual DbSet<Data_Dump> Data_Dump { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Data_Dump>()
                .Property(e => e.CurrencyRate)
                .HasPrecision(18, 4);

            modelBuilder.Entity<Data_Dump>()
                .Property(e => e.TaxFX)
                .HasPrecision(18, 4);

            modelBuilder.Entity<Data_Dump>()
                .Property(e => e.TotalFx)
                .HasPrecision(18, 4);

            modelBuilder.Entity<Data_Dump>()
                .Property(e => e.TotalTax)
                .HasPrecision(18, 4);

            modelBuilder.Entity<Data_Dump>()
                .Property(e => e.BillTotal)
                .HasPrecision(18, 4);

            // AmountSold uses scale 0, so the column keeps no fractional part, unlike the scale-4
            // money fields above.
            modelBuilder.Entity<Data_Dump>()
                .Property(e => e.AmountSold)
                .HasPrecision(18, 0);
        }
    }
}
