using System.ComponentModel.DataAnnotations.Schema;

namespace EvroRel_Otomasyon_Entity
{
    [Table("NotificationRapor")]
    public class NotificationRapor
    {
        public int Id { get; set; }
        public string SorguAdi { get; set; }
        public string Sorgu { get; set; }
        public string Sorgu2 { get; set; }
        public string Sorgu3 { get; set; }
        /// <summary>0: mail attachment (Snap), 1: print-layout preview.</summary>
        public int ReportTuru { get; set; }
        /// <summary>True binds the preview to the first table, false to the whole DataSet.</summary>
        public bool? DataMember { get; set; }
        public byte[] ReporDesingLayout { get; set; }
    }
}
