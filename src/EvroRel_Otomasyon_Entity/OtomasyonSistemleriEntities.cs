using System.Data.Entity;

namespace EvroRel_Otomasyon_Entity
{
    /// <summary>
    /// The automation database, on the connection string of the same name in App.config. The schema
    /// ships as Schema.sql beside this file, so no initializer creates or checks it.
    /// </summary>
    public class OtomasyonSistemleriEntities : DbContext
    {
        static OtomasyonSistemleriEntities()
        {
            Database.SetInitializer<OtomasyonSistemleriEntities>(null);
        }

        public OtomasyonSistemleriEntities()
            : base("name=OtomasyonSistemleriEntities")
        {
        }

        public virtual DbSet<NotificationRapor> NotificationRapor { get; set; }
        public virtual DbSet<NotificationRaporParametre> NotificationRaporParametre { get; set; }
    }
}
