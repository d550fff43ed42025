using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Snap;
using DevExpress.XtraEditors;
using EvroRel_Otomasyon_Entity;
using Kutuphanem;

namespace Quantum_Otomasyon_Notification
{
    /// <summary>
    /// The ReportTuru 0 form: fills the three commands, loads the stored layout into a Snap document
    /// and, with MailHazirla, writes the mail attachment into mailekpath. Like its sibling
    /// FormNotificationDesingMatbu it has no visible content and closes itself.
    /// </summary>
    public class FormNotificationDesingerSnap : XtraForm
    {
        public SqlCommand GelenKomut;
        public SqlCommand GelenKomut2;
        public SqlCommand GelenKomut3;
        public int GelenRaporId;
        public int GelenSorguId;
        public bool MailHazirla;
        public int MailRaporCiktiTuru;

        private string mailekpath = Application.StartupPath + "\\MailEngine\\MailReport\\";

        public FormNotificationDesingerSnap()
        {
            Load += FormNotificationDesingerSnap_Load;
        }

        private void FormNotificationDesingerSnap_Load(object sender, EventArgs e)
        {
            try
            {
                var dataSet = new DataSet();
                var data = new DataTable();
                Datatable_islem.data_tablo_doldur_sql_d_source_met_Command_Nesne(data, GelenKomut, false);
                dataSet.Tables.Add(data);
                dataSet.Tables.Add(Doldur("data2", GelenKomut2));
                dataSet.Tables.Add(Doldur("data3", GelenKomut3));

                using (OtomasyonSistemleriEntities otomasyonEntities = new OtomasyonSistemleriEntities())
                {
                    var raporEntity = otomasyonEntities.NotificationRapor.Where(reports => reports.Id == GelenSorguId).FirstOrDefault();
                    var document = new SnapDocumentServer();
                    document.LoadDocument(new MemoryStream(raporEntity.ReporDesingLayout));
                    document.DataSource = dataSet;
                    if (MailHazirla)
                    {
                        // One file per report, so a later run replaces the attachment of the last one.
                        Directory.CreateDirectory(mailekpath);
                        document.ExportToPdf(mailekpath + GelenRaporId + ".pdf");
                    }
                }
                Close();
            }
            catch (Exception ex)
            {
                if (MailHazirla)
                    FormNotificationDesingMatbu.Logyaz("", true, ex);

                FormMesaj.ShowBox(ex.ToString(), "Hata Oluştu", 1000, FormMesaj.MesajTuru.Hata);
                try
                {
                    Dispose();
                    Close();
                }
                catch
                {
                }
            }
        }

        /// <summary>An empty table of that name when the command is null or empty, so a layout always finds it.</summary>
        private static DataTable Doldur(string ad, SqlCommand komut)
        {
            var tablo = new DataTable(ad);
            if (!string.IsNullOrEmpty(komut?.CommandText))
                Datatable_islem.data_tablo_doldur_sql_d_source_met_Command_Nesne(tablo, komut, false);
            return tablo;
        }
    }
}
