/*
 * Fills up to three data tables from SQL commands that the caller sets on the public fields. It
 * loads an XtraReport layout either from a file the user picks or from the stored bytes of a
 * NotificationRapor row, binds the tables to the report and can open a ribbon preview. All of this
 * runs in the Load handler wired in InitializeComponent, so the commands and flags must be set
 * before the form is shown. Load errors are shown to the user, and also logged through Logyaz when
 * MailHazirla is set. RaporKaydet writes a layout stream back to the same row once the user
 * confirms.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Snap;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using EvroRel_Otomasyon_Entity;
using Kutuphanem;

namespace Quantum_Otomasyon_Notification
{
    public class FormNotificationDesingMatbu : XtraForm
    {
        /// <summary>
        /// The first command fills the report's main table. The second and third fill tables named
        /// data2 and data3 only when they are non-null and their text is not empty.
        /// </summary>
        public SqlCommand GelenKomut;
        public SqlCommand GelenKomut2;
        public SqlCommand GelenKomut3;
        public int GelenRaporId;
        /// <summary>
        /// Id of the NotificationRapor row whose layout is loaded here and overwritten by
        /// RaporKaydet.
        /// </summary>
        public int GelenSorguId;
        /// <summary>
        /// When true, the layout comes from a file dialog instead of the database, and no row is
        /// read.
        /// </summary>
        public bool DizaynYukle;
        /// <summary>
        /// Only decides whether a load error is also written to the daily error log.
        /// </summary>
        public bool MailHazirla;
        public bool Onizleme;
        public bool TetiklemeliGorev;
        public int MailRaporCiktiTuru;

        /// <summary>
        /// Month and day are not zero-padded, so the ninth day of a month ends the name in _9.
        /// Error and status entries go to separate files for the same day.
        /// </summary>
        internal static void Logyaz(string NormalLog, bool hata, Exception ex)
        {
            string hataLogDosyasi = Application.StartupPath + "\\MobilRapor\\LogRaporHazirla\\MobilRaporEngine_Log_Error_" + DateTime.Today.Year + "_" + DateTime.Today.Month + "_" + DateTime.Today.Day + ".txt";
            string durumLogDosyasi = Application.StartupPath + "\\MobilRapor\\LogRaporHazirla\\MobilRaporEngine_Log_Status_" + DateTime.Today.Year + "_" + DateTime.Today.Month + "_" + DateTime.Today.Day + ".txt";
            if (hata)
                txt_file.text_yaz(hataLogDosyasi, DateTime.Now + " Hata Logu  ,  Hata Detayı :" + ex);
            else
                txt_file.text_yaz(durumLogDosyasi, DateTime.Now + " Durum Logu  ,  Durum Detayı :" + NormalLog);
        }

        private void FormNotificationDesingMatbu_Load(object sender, EventArgs e)
        {
            try
            {
                var dataSet = new DataSet();
                var data = new DataTable();
                Datatable_islem.data_tablo_doldur_sql_d_source_met_Command_Nesne(data, GelenKomut, false);
                if (data != null)
                {
                    using (OtomasyonSistemleriEntities otomasyonEntities = new OtomasyonSistemleriEntities())
                    {
                        var report = new XtraReport();
                        NotificationRapor raporEntity = null;

                        if (DizaynYukle)
                        {
                            OpenFileDialog ac = new OpenFileDialog();
                            ac.ShowDialog();
                            if (ac.FileName != null && ac.FileName != "")
                            {
                                try
                                {
                                    report.LoadLayout(ac.FileName);
                                }
                                catch (Exception ex)
                                {
                                    // An unreadable file is shown, and the report goes on with its
                                    // blank layout as after a cancel.
                                    FormMesaj.ShowBox(ex.ToString(), "Hata Oluştu", 1000, FormMesaj.MesajTuru.Hata);
                                }
                            }
                        }
                        else
                        {
                            // If no row matches, or its layout bytes are null, the MemoryStream or
                            // LoadLayout call throws. Both exceptions are swallowed, and the
                            // report keeps its blank layout.
                            raporEntity = otomasyonEntities.NotificationRapor.Where(reports => reports.Id == GelenSorguId).FirstOrDefault();
                            MemoryStream mStrim = null;
                            try
                            {
                                mStrim = new MemoryStream(raporEntity.ReporDesingLayout);
                            }
                            catch
                            {
                            }
                            try
                            {
                                report.LoadLayout(mStrim);
                            }
                            catch
                            {
                            }
                        }

                        // An unnamed table gets a default name when it is added to the DataSet,
                        // and the DataMember assignment below reads that name back.
                        dataSet.Tables.Add(data);

                        var data2 = new DataTable("data2");
                        if (GelenKomut2 != null)
                            if (GelenKomut2.CommandText != null)
                                if (GelenKomut2.CommandText != "")
                                    Datatable_islem.data_tablo_doldur_sql_d_source_met_Command_Nesne(data2, GelenKomut2, false);
                        // data2 and data3 are added even when their commands are skipped, so the
                        // report always sees three tables under fixed names.
                        dataSet.Tables.Add(data2);

                        var data3 = new DataTable("data3");
                        if (GelenKomut3 != null)
                            if (GelenKomut3.CommandText != null)
                                if (GelenKomut3.CommandText != "")
                                    Datatable_islem.data_tablo_doldur_sql_d_source_met_Command_Nesne(data3, GelenKomut3, false);
                        dataSet.Tables.Add(data3);

                        report.DataSource = dataSet;
                        // On the file-dialog path raporEntity is null, and a null DataMember flag
                        // throws on Value. Either exception is swallowed, which leaves the
                        // DataMember from the loaded layout in place.
                        try
                        {
                            if (raporEntity.DataMember.Value)
                            {
                                report.DataMember = data.TableName;
                            }
                            else
                            {
                                report.DataMember = "";
                            }
                        }
                        catch
                        {
                        }

                        if (Onizleme)
                            report.ShowRibbonPreview();
                    }

                    Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure during preparation ends here. The message box is shown in every
                // case, and the form is then disposed and closed with any further error ignored.
                if (MailHazirla)
                    Logyaz("", true, ex);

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

        /// <summary>
        /// Reads the row again in its own context. The stream's bytes are stored only when the
        /// dialog returns "1" for the Kaydet button, and cancelling returns before SaveChanges.
        /// </summary>
        private void RaporKaydet(MemoryStream report)
        {
            using (OtomasyonSistemleriEntities otomasyonEntities = new OtomasyonSistemleriEntities())
            {
                var raporEntity = otomasyonEntities.NotificationRapor.Where(reports => reports.Id == GelenSorguId).FirstOrDefault();
                string acc = FormMesaj.ShowBox(raporEntity.SorguAdi + "  İsimli Dizayn Değişiklikler Kayıt Edilsinmi ?", "Dikkat ?", 100, Color.Red, "Kaydet", "İptal", FormMesaj.MesajTuru.Soru);
                if (acc == "1")
                {
                    raporEntity.ReporDesingLayout = report.ToArray();
                }
                else
                {
                    return;
                }

                otomasyonEntities.SaveChanges();
            }
        }

        public FormNotificationDesingMatbu()
        {
            InitializeComponent();
        }

        private string mailekpath = Application.StartupPath + "\\\\MailEngine\\MailReport\\\\";

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only sets size and title and hooks the Load handler, so the form does its work as soon
        /// as it is first shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.formAssistant1 = new DevExpress.XtraBars.FormAssistant();
            this.SuspendLayout();
            // FormReportTestDesing
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(229, 91);
            this.Name = "FormReportTestDesing";
            this.Text = "Report Test 2";
            this.Load += new System.EventHandler(this.FormNotificationDesingMatbu_Load);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraBars.FormAssistant formAssistant1;
    }
}
