using System.ComponentModel.DataAnnotations.Schema;

namespace EvroRel_Otomasyon_Entity
{
    [Table("NotificationRaporParametre")]
    public class NotificationRaporParametre
    {
        public int Id { get; set; }
        public int SorguRaporId { get; set; }
        /// <summary>The parameter's name in the queries, without the @.</summary>
        public string Name { get; set; }
        public string Caption { get; set; }
        /// <summary>System.DateTime, System.Int32, System.Decimal, System.Double, or anything else for text.</summary>
        public string Type { get; set; }
        /// <summary>A period code or a literal date for System.DateTime, else the value as text.</summary>
        public string Deger { get; set; }
    }
}
