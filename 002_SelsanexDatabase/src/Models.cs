using Selsanex.Database.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Runtime.CompilerServices;

namespace Selsanex.Database
{
    public class AccountsCashFlow
    {
        public string YearMonth { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        public decimal InFlow { get; set; }
        public decimal OutFlow { get; set; }
        public decimal NetChange { get; set; }
    }
}
namespace Selsanex.Database
{
    public class ReportingPeriod
    {
        public int Report_Year { get; set; }
        public int Report_MonthNumber { get; set; }
        public string Report_Month { get; set; }
        public int Report_Quarter { get; set; }
        public string Report_MonthName { get; set; }
        public string Report_QuarterName { get; set; }
        public DateTime Month_Start { get; set; }
        public DateTime Month_End { get; set; }
        public DateTime Quarter_Start { get; set; }
        public DateTime Quarter_End { get; set; }
        public DateTime Year_Start { get; set; }
        public DateTime Year_End { get; set; }
    }
}
namespace Selsanex.Database
{
    public class gctSetting
    {
        [Key]
        public int gctSettingId { get; set; }
        public int? settingId { get; set; }
        public float? GCT { get; set; }
        public string Deleted { get; set; }
        public string dateChanged { get; set; }
    }
}
namespace Selsanex.Database
{
    public class LiteDb : DbContext
    {
        static LiteDb() { System.Data.Entity.Database.SetInitializer(new Context.LiteDbInitializer()); }

        public LiteDb()
            : base("Name=LiteDb")
        {
        }

        public virtual DbSet<gctSetting> gctSetting { get; set; }
        public virtual DbSet<SystemSerial> SystemSerial { get; set; }
        public virtual DbSet<SystemSettings> SystemSettings { get; set; }
        public virtual DbSet<SystemVersion> SystemVersion { get; set; }
        public virtual DbSet<WholesaleSetting> WholesaleSetting { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            modelBuilder.Entity<gctSetting>()
                .Property(e => e.Deleted)
                .IsUnicode(false);
            modelBuilder.Entity<gctSetting>()
                .Property(e => e.dateChanged)
                .IsUnicode(false);
            modelBuilder.Entity<SystemSerial>()
                .Property(e => e.Serial)
                .IsUnicode(false);
            modelBuilder.Entity<SystemSettings>()
                .Property(e => e.settingsName)
                .IsUnicode(false);
            modelBuilder.Entity<SystemSettings>()
                .Property(e => e.settingsDescription)
                .IsUnicode(false);
            modelBuilder.Entity<SystemSettings>()
                .Property(e => e.activated)
                .IsUnicode(false);
            modelBuilder.Entity<SystemSettings>()
                .Property(e => e.dateActivated)
                .IsUnicode(false);
            modelBuilder.Entity<SystemSettings>()
                .Property(e => e.Deleted)
                .IsUnicode(false);
            modelBuilder.Entity<SystemSettings>();
            modelBuilder.Entity<SystemSettings>();
            modelBuilder.Entity<WholesaleSetting>()
                .Property(e => e.discountType)
                .IsUnicode(false);
            modelBuilder.Entity<WholesaleSetting>()
                .Property(e => e.Deleted)
                .IsUnicode(false);
        }
    }
}
namespace Selsanex.Database
{
    public class SystemSerial
    {
        [Key]
        public string Serial { get; set; }
    }
}
namespace Selsanex.Database
{
    public class SystemSettings
    {
        [Key]
        public int settingsId { get; set; }
        public string settingsName { get; set; }
        public string settingsDescription { get; set; }
        public string activated { get; set; }
        public string dateActivated { get; set; }
        public string Deleted { get; set; }
    }
}
namespace Selsanex.Database
{
    public class SystemVersion
    {
        [Key]
        public int versionId { get; set; }
        public float? Version { get; set; }
    }
}
namespace Selsanex.Database
{
    public class WholesaleSetting
    {
        [Key]
        public int wholesaleSettingId { get; set; }
        public int? settingId { get; set; }
        public float? quantity { get; set; }
        public string discountType { get; set; }
        public float? discount { get; set; }
        public int? level { get; set; }
        public string Deleted { get; set; }
    }
}
namespace Selsanex.Database.Properties
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Selsanex.Database.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}
