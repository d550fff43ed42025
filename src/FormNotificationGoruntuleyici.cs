/*
 * Loads one notification report record chosen by the Id a caller puts in GelenMobilRaporId, turns
 * its stored parameter rows into typed SQL parameters, and opens a report form with three prepared
 * commands while this form stays hidden. Load fetches the record into aktifrapor and calls
 * MailGonderimineBasla only when it exists. That method reads aktifrapor for the query texts, the
 * Id and ReportTuru, so the field must be set before the call. Three identical loops apply the
 * same parameter rows to each of the three query texts. Errors in either step are caught and shown
 * through FormMesaj, and a designer timer hides the form on every tick.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Data.Entity;
using System.Data.Sql;
using System.Data.SqlClient;
using Kutuphanem;

using EvroRel_Otomasyon_Entity;
using DevExpress.XtraBars;

namespace Quantum_Otomasyon_Notification
{
    public partial class FormNotificationGoruntuleyici : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Id of the NotificationRapor row to run. The caller must assign it before the form is
        /// shown, because Load reads it once. Zero, the default, or a negative value makes Load do
        /// nothing beyond clearing the list and hiding.
        /// </summary>
        public int GelenMobilRaporId;
        /// <summary>
        /// Set to the local clock time at the start of each Load.
        /// </summary>
        public DateTime StartZamani;
        /// <summary>
        /// The report row found by Load and shared with MailGonderimineBasla, which reads its Id,
        /// Sorgu, Sorgu2, Sorgu3 and ReportTuru. It stays null when no row matches, and in that
        /// case MailGonderimineBasla is not called.
        /// </summary>
        NotificationRapor aktifrapor;
        public FormNotificationGoruntuleyici()
        {
            // Builds the controls and, through the designer code, enables timer1 and wires Load,
            // the Kapat button and the timer tick. Values that Load depends on must therefore be
            // set after construction but before the form is shown.
            InitializeComponent();
        }

        /// <summary>
        /// Wired to Load in the designer. It starts the hide timer, records the start time and runs
        /// the report once per showing of the form.
        /// </summary>
        private void FormNotificationGoruntuleyici_Load(object sender, EventArgs e)
        {
            // The designer has already enabled timer1, so Start keeps it running. Each tick calls
            // Hide, and because the designer sets no Interval, the Windows Forms default of 100 ms
            // applies.
            timer1.Start();
            // Hiding inside Load alone may not keep the form out of view, since the form becomes
            // visible as part of being shown. The timer's repeated Hide covers that case.
            this.Hide();
            StartZamani = DateTime.Now;         
            // Starts each run with an empty list box.
            listBoxControl1.Items.Clear();
            try
            {
                // Guard: a zero or negative Id skips the lookup entirely and shows no message.
                if (GelenMobilRaporId > 0)
                {
                    // This context serves only the lookup. MailGonderimineBasla opens its own
                    // context to read the parameter rows and uses only scalar values from
                    // aktifrapor.
                    using (OtomasyonSistemleriEntities context = new OtomasyonSistemleriEntities())
                    {
                        // Takes the first row whose Id equals GelenMobilRaporId. FirstOrDefault
                        // gives null when there is none; for example, an Id of 42 with no such row
                        // leaves aktifrapor null.
                        aktifrapor = context.NotificationRapor.Where(rapor => rapor.Id == GelenMobilRaporId).FirstOrDefault();
                        if (aktifrapor != null)
                        {
                            // Called inside the using block, so the lookup context is still open
                            // while the report is prepared. MailGonderimineBasla catches its own
                            // exceptions, so the catch below is reached by failures in the lookup
                            // or in the context itself.
                            MailGonderimineBasla();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // ex.ToString includes the exception type, message and stack trace. The error is
                // shown as a message instead of escaping Load.
                FormMesaj.ShowBox(ex.ToString(), "Hata Oluştu", 1000, FormMesaj.MesajTuru.Hata);
            }
        }
      

        private void Kapanmazamanlayicisi_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Loads the report's parameter rows, builds one SqlCommand for each of the report's three
        /// query texts, and hands all three to the report form chosen by ReportTuru. Any exception
        /// here is shown in a FormMesaj and ends the run before any form is opened.
        /// </summary>
        void MailGonderimineBasla()
        {
            try
            {
                #region SQL Hazırlıkları
                // A second context, separate from the one in Load, used only to read the parameter
                // rows of this report.
                using (OtomasyonSistemleriEntities context = new OtomasyonSistemleriEntities())
                {
                    // A deferred query: nothing is read until ToList below. Each of the three
                    // ToList calls runs it again, so the three commands are filled from three
                    // separate reads of the rows whose SorguRaporId equals the report's Id.
                    var parametreler = context.NotificationRaporParametre.Where(parametre => parametre.SorguRaporId == aktifrapor.Id);
                    #region RaporSorgusu
                    // The command carries only its text, timeout and parameters; no connection is
                    // assigned to it here.
                    SqlCommand tcmd = new SqlCommand();
                    // Sorgu is the first of the three stored query texts. Its parameter markers
                    // must match the @Name values added below.
                    tcmd.CommandText = aktifrapor.Sorgu;
                    // In ADO.NET a CommandTimeout of 0 means no limit, so a long report query
                    // waits instead of failing after the default 30 seconds.
                    tcmd.CommandTimeout = 0;
                    // Every parameter row of the report is added to this command, whether or not
                    // Sorgu refers to it.
                    foreach (var c in parametreler.ToList())
                    {
                        #region Tüm Parametreleri Buldur Dön
                        // The parameter name is Name with an @ prefix; for example, a row named
                        // Baslangic yields @Baslangic.
                        string FieldName = c.Name;
                        // Type holds a .NET type name as text. It is compared exactly, case
                        // included, with System.DateTime, System.Int32, System.Decimal and
                        // System.Double, and any other text is sent as VarChar.
                        string controltype = c.Type;
                        // Deger holds either a period code, for dates, or the literal value as
                        // text.
                        string PeriodInfo = c.Deger;
                        // Rows whose name is empty are skipped and add no parameter.
                        if (FieldName != "")
                        {
                            #region tüm haller
                            // For dates, Deger is matched against the fixed codes in order and the
                            // first match wins. The comparison is exact and case-sensitive, so a
                            // lower-case code such as b falls through to the literal-date parse at
                            // the end of the chain.
                            if (controltype == "System.DateTime")
                            {
                                #region Tarih Şablonları
                                if (PeriodInfo == "B")
                                {
                                    #region Bugun
                                    // DateTime.Today is midnight at the start of the current local
                                    // day, so the parameter carries no time-of-day part.
                                    tcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = DateTime.Today;
                                    #endregion Bugun
                                }
                                else if (PeriodInfo == "Y")
                                {
                                    #region Yarın
                                    // Today plus one day, still at midnight.
                                    tcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = DateTime.Today.AddDays(1);
                                    #endregion Yarın
                                }
                                else if (PeriodInfo == "D")
                                {
                                    #region Dun
                                    // Today minus one day, at midnight.
                                    tcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = DateTime.Today.AddDays(-1);
                                    #endregion Dun
                                }
                                else if (PeriodInfo == "H1")
                                {
                                    #region Haftabaşı
                                    // From here the codes delegate to tarihsaatisle helpers. Each
                                    // receives today's date, and its result is stored as a
                                    // DateTime parameter unchanged.
                                    tcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_haftabasi_ptesi_tarihi(DateTime.Today);
                                    #endregion Haftabaşı
                                }
                                else if (PeriodInfo == "H2")
                                {
                                    #region HaftaSonu
                                    tcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_haftasonu_pazar_tarihi(DateTime.Today);
                                    #endregion HaftaSonu
                                }
                                else if (PeriodInfo == "A1")
                                {
                                    #region Aybaşı
                                    tcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_aybas_tarihi(DateTime.Today);
                                    #endregion Aybaşı
                                }
                                else if (PeriodInfo == "A2")
                                {
                                    #region Aysonu
                                    tcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_aybitis_tarihi(DateTime.Today);
                                    #endregion Aysonu
                                }
                                else if (PeriodInfo == "Q1")
                                {
                                    #region Çeyrekbaşı
                                    // Q1 and Q2 follow the same pattern: a helper given today's
                                    // date supplies the value.
                                    tcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_quarter_bas_tarihi(DateTime.Today);
                                    #endregion  Çeyrekbaşı
                                }
                                else if (PeriodInfo == "Q2")
                                {
                                    #region Çeyreksonu
                                    tcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_quarter_bitis_tarihi(DateTime.Today);
                                    #endregion  Çeyreksonu
                                }
                                else if (PeriodInfo == "Y1")
                                {
                                    #region Yılbaşı
                                    // The Y1 and Y2 helpers take only the year number, not a full
                                    // date.
                                    tcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_YilinYilBasi_tarihi(DateTime.Today.Year);
                                    #endregion Yılbaşı
                                }
                                else if (PeriodInfo == "Y2")
                                {
                                    #region Yılsonu
                                    tcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value =  tarihsaatisle.belirli_YilinYilSonu_tarihi(DateTime.Today.Year);
                                    #endregion Yılsonu
                                }
                                else if (PeriodInfo == "BA1")
                                {
                                    #region GeçenAyBaş
                                    // The BA and MT codes pass month and year as separate numbers.
                                    // The month comes from DateTime.Today and the year from
                                    // DateTime.Now.
                                    tcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_gecenaybas_tarihi(DateTime.Today.Month, DateTime.Now.Year);
                                    #endregion GeçenAyBaş
                                }
                                else if (PeriodInfo == "BA2")
                                {
                                    #region GeçenAySonu
                                    tcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_gecenaybitis_tarihi(DateTime.Today.Month, DateTime.Now.Year);
                                    #endregion GeçenAySonu
                                }                                                               
                                else if (PeriodInfo == "MT1")
                                {
                                    #region MevcutAyBaşı 
                                    // MT1 calls the same helper name as A1, but through the
                                    // overload that takes month and year instead of a date.
                                    tcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_aybas_tarihi(DateTime.Today.Month, DateTime.Now.Year);
                                    #endregion MevcutAyBaşı
                                }
                                else if (PeriodInfo == "MT2")
                                {
                                    #region MevcutAySonu
                                    tcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_aybitis_tarihi(DateTime.Today.Month, DateTime.Now.Year);
                                    #endregion MevcutAySonu
                                }
                                else
                                {
                                    // Any other value is parsed as a literal date using the
                                    // current culture's rules. Text that is not a date, or a
                                    // misspelled code, throws FormatException; the method's catch
                                    // then shows the error, and no report form is opened.
                                    tcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = Convert.ToDateTime(PeriodInfo);
                                }

                                #endregion Tarih Şablonları
                            }
                            else if (controltype == "System.Int32")
                            {
                                // Convert.ToInt32 returns 0 for a null string and throws for text
                                // that is not a number or is out of range; for example, 3000000000
                                // overflows Int32.
                                tcmd.Parameters.Add("@" + FieldName, SqlDbType.Int).Value = Convert.ToInt32(PeriodInfo);
                            }
                            else if (controltype == "System.Decimal")
                            {
                                // Decimal parsing follows the current culture, so the decimal
                                // separator expected in Deger depends on the machine's regional
                                // settings.
                                tcmd.Parameters.Add("@" + FieldName, SqlDbType.Decimal).Value = Convert.ToDecimal(PeriodInfo);
                            }
                            else if (controltype == "System.Double")
                            {
                                // System.Double maps to SqlDbType.Float, SQL Server's 8-byte
                                // floating-point type. Parsing depends on the culture, as for
                                // decimals.
                                tcmd.Parameters.Add("@" + FieldName, SqlDbType.Float).Value = Convert.ToDouble(PeriodInfo);
                            }
                            else
                            {
                                // Fallback for any other type name: the text is sent unchanged as
                                // VarChar.
                                tcmd.Parameters.Add("@" + FieldName, SqlDbType.VarChar).Value = PeriodInfo;
                            }
                            #endregion tüm haller
                        }
                        #endregion
                    }
                    #endregion  Rapor
                    #region İkinciSorgu
                    // The second command is built for Sorgu2 from the same parameter rows with the
                    // same rules as the first. Any change to the parameter mapping has to be made
                    // in all three loops to keep the commands consistent.
                    SqlCommand acmd = new SqlCommand();
                    acmd.CommandText = aktifrapor.Sorgu2;
                    acmd.CommandTimeout = 0;
                    // ToList runs the parameter query again, reading the rows afresh for this
                    // command.
                    foreach (var c in parametreler.ToList())
                    {
                        #region Tüm Parametreleri Buldur Dön
                        string FieldName = c.Name;
                        string controltype = c.Type;
                        string PeriodInfo = c.Deger;
                        // Same empty-name skip as in the first loop.
                        if (FieldName != "")
                        {
                            #region tüm haller
                            // Same code table as the first command. Every branch here adds to
                            // acmd, and each date is computed again from the clock.
                            if (controltype == "System.DateTime")
                            {
                                #region Tarih Şablonları
                                if (PeriodInfo == "B")
                                {
                                    #region Bugun
                                    acmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = DateTime.Today;
                                    #endregion Bugun
                                }
                                else if (PeriodInfo == "Y")
                                {
                                    #region Yarın
                                    acmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = DateTime.Today.AddDays(1);
                                    #endregion Yarın
                                }
                                else if (PeriodInfo == "D")
                                {
                                    #region Dun
                                    acmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = DateTime.Today.AddDays(-1);
                                    #endregion Dun
                                }
                                else if (PeriodInfo == "H1")
                                {
                                    #region Haftabaşı
                                    // As in the first loop, the helper receives today's date and
                                    // its result is used as given.
                                    acmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_haftabasi_ptesi_tarihi(DateTime.Today);
                                    #endregion Haftabaşı
                                }
                                else if (PeriodInfo == "H2")
                                {
                                    #region HaftaSonu
                                    acmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_haftasonu_pazar_tarihi(DateTime.Today);
                                    #endregion HaftaSonu
                                }
                                else if (PeriodInfo == "A1")
                                {
                                    #region Aybaşı
                                    acmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_aybas_tarihi(DateTime.Today);
                                    #endregion Aybaşı
                                }
                                else if (PeriodInfo == "A2")
                                {
                                    #region Aysonu
                                    acmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_aybitis_tarihi(DateTime.Today);
                                    #endregion Aysonu
                                }
                                else if (PeriodInfo == "Q1")
                                {
                                    #region Çeyrekbaşı
                                    acmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value =  tarihsaatisle.belirli_tarihin_quarter_bas_tarihi(DateTime.Today);
                                    #endregion  Çeyrekbaşı
                                }
                                else if (PeriodInfo == "Q2")
                                {
                                    #region Çeyreksonu
                                    acmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value =  tarihsaatisle.belirli_tarihin_quarter_bitis_tarihi(DateTime.Today);
                                    #endregion  Çeyreksonu
                                }
                                else if (PeriodInfo == "Y1")
                                {
                                    #region Yılbaşı
                                    acmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_YilinYilBasi_tarihi(DateTime.Today.Year);
                                    #endregion Yılbaşı
                                }
                                else if (PeriodInfo == "Y2")
                                {
                                    #region Yılsonu
                                    acmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value =  tarihsaatisle.belirli_YilinYilSonu_tarihi(DateTime.Today.Year);
                                    #endregion Yılsonu
                                }
                                else if (PeriodInfo == "BA1")
                                {
                                    #region GeçenAyBaş
                                    acmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_gecenaybas_tarihi(DateTime.Today.Month, DateTime.Now.Year);
                                    #endregion GeçenAyBaş
                                }
                                else if (PeriodInfo == "BA2")
                                {
                                    #region GeçenAySonu
                                    acmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_gecenaybitis_tarihi(DateTime.Today.Month, DateTime.Now.Year);
                                    #endregion GeçenAySonu
                                }                                                               
                                else if (PeriodInfo == "MT1")
                                {
                                    #region MevcutAyBaşı 
                                    acmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_aybas_tarihi(DateTime.Today.Month, DateTime.Now.Year);
                                    #endregion MevcutAyBaşı
                                }
                                else if (PeriodInfo == "MT2")
                                {
                                    #region MevcutAySonu
                                    acmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_aybitis_tarihi(DateTime.Today.Month, DateTime.Now.Year);
                                    #endregion MevcutAySonu
                                }
                                else
                                {
                                    // A value that cannot be parsed throws here and ends the whole
                                    // run, discarding the first command already built.
                                    acmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = Convert.ToDateTime(PeriodInfo);
                                }

                                #endregion Tarih Şablonları
                            }
                            else if (controltype == "System.Int32")
                            {
                                // The rows normally match those read for tcmd, so a value that
                                // passed conversion there converts the same way here.
                                acmd.Parameters.Add("@" + FieldName, SqlDbType.Int).Value = Convert.ToInt32(PeriodInfo);
                            }
                            else if (controltype == "System.Decimal")
                            {
                                acmd.Parameters.Add("@" + FieldName, SqlDbType.Decimal).Value = Convert.ToDecimal(PeriodInfo);
                            }
                            else if (controltype == "System.Double")
                            {
                                acmd.Parameters.Add("@" + FieldName, SqlDbType.Float).Value = Convert.ToDouble(PeriodInfo);
                            }
                            else
                            {
                                // Any other type name is sent as raw text, as in the first loop.
                                acmd.Parameters.Add("@" + FieldName, SqlDbType.VarChar).Value = PeriodInfo;
                            }
                            #endregion tüm haller
                        }
                        #endregion
                    }
                    #endregion Rapor2
                    #region ÜçüncüSorgu
                    // Third command, for Sorgu3, with identical parameter handling. Each branch
                    // reads the clock again, so a run that crosses midnight could give the three
                    // commands different dates.
                    SqlCommand dcmd = new SqlCommand();
                    dcmd.CommandText = aktifrapor.Sorgu3;
                    dcmd.CommandTimeout = 0;
                    // The third read of the parameter rows.
                    foreach (var c in parametreler.ToList())
                    {
                        #region Tüm Parametreleri Buldur Dön
                        string FieldName = c.Name;
                        string controltype = c.Type;
                        string PeriodInfo = c.Deger;
                        if (FieldName != "")
                        {
                            #region tüm haller
                            // Date handling is identical to the other two loops; only the target
                            // command differs.
                            if (controltype == "System.DateTime")
                            {
                                #region Tarih Şablonları
                                if (PeriodInfo == "B")
                                {
                                    #region Bugun
                                    dcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = DateTime.Today;
                                    #endregion Bugun
                                }
                                else if (PeriodInfo == "Y")
                                {
                                    #region Yarın
                                    dcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = DateTime.Today.AddDays(1);
                                    #endregion Yarın
                                }
                                else if (PeriodInfo == "D")
                                {
                                    #region Dun
                                    dcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = DateTime.Today.AddDays(-1);
                                    #endregion Dun
                                }
                                else if (PeriodInfo == "H1")
                                {
                                    #region Haftabaşı
                                    dcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_haftabasi_ptesi_tarihi(DateTime.Today);
                                    #endregion Haftabaşı
                                }
                                else if (PeriodInfo == "H2")
                                {
                                    #region HaftaSonu
                                    dcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_haftasonu_pazar_tarihi(DateTime.Today);
                                    #endregion HaftaSonu
                                }
                                else if (PeriodInfo == "A1")
                                {
                                    #region Aybaşı
                                    dcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_aybas_tarihi(DateTime.Today);
                                    #endregion Aybaşı
                                }
                                else if (PeriodInfo == "A2")
                                {
                                    #region Aysonu
                                    dcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_aybitis_tarihi(DateTime.Today);
                                    #endregion Aysonu
                                }
                                else if (PeriodInfo == "Q1")
                                {
                                    #region Çeyrekbaşı
                                    dcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value =  tarihsaatisle.belirli_tarihin_quarter_bas_tarihi(DateTime.Today);
                                    #endregion  Çeyrekbaşı
                                }
                                else if (PeriodInfo == "Q2")
                                {
                                    #region Çeyreksonu
                                    dcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value =  tarihsaatisle.belirli_tarihin_quarter_bitis_tarihi(DateTime.Today);
                                    #endregion  Çeyreksonu
                                }
                                else if (PeriodInfo == "Y1")
                                {
                                    #region Yılbaşı
                                    dcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_YilinYilBasi_tarihi(DateTime.Today.Year);
                                    #endregion Yılbaşı
                                }
                                else if (PeriodInfo == "Y2")
                                {
                                    #region Yılsonu
                                    dcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value =  tarihsaatisle.belirli_YilinYilSonu_tarihi(DateTime.Today.Year);
                                    #endregion Yılsonu
                                }
                                else if (PeriodInfo == "BA1")
                                {
                                    #region GeçenAyBaş
                                    dcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_gecenaybas_tarihi(DateTime.Today.Month, DateTime.Now.Year);
                                    #endregion GeçenAyBaş
                                }
                                else if (PeriodInfo == "BA2")
                                {
                                    #region GeçenAySonu
                                    dcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_gecenaybitis_tarihi(DateTime.Today.Month, DateTime.Now.Year);
                                    #endregion GeçenAySonu
                                }
                                else if (PeriodInfo == "MT1")
                                {
                                    #region MevcutAyBaşı 
                                    dcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_aybas_tarihi(DateTime.Today.Month, DateTime.Now.Year);
                                    #endregion MevcutAyBaşı
                                }
                                else if (PeriodInfo == "MT2")
                                {
                                    #region MevcutAySonu
                                    dcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = tarihsaatisle.belirli_tarihin_aybitis_tarihi(DateTime.Today.Month, DateTime.Now.Year);
                                    #endregion MevcutAySonu
                                }
                                else
                                {
                                    // Literal date text is parsed with the current culture here as
                                    // well, and a failure stops the run before any form is
                                    // created.
                                    dcmd.Parameters.Add("@" + FieldName, SqlDbType.DateTime).Value = Convert.ToDateTime(PeriodInfo);
                                }

                                #endregion Tarih Şablonları
                            }
                            else if (controltype == "System.Int32")
                            {
                                dcmd.Parameters.Add("@" + FieldName, SqlDbType.Int).Value = Convert.ToInt32(PeriodInfo);
                            }
                            else if (controltype == "System.Decimal")
                            {
                                dcmd.Parameters.Add("@" + FieldName, SqlDbType.Decimal).Value = Convert.ToDecimal(PeriodInfo);
                            }
                            else if (controltype == "System.Double")
                            {
                                dcmd.Parameters.Add("@" + FieldName, SqlDbType.Float).Value = Convert.ToDouble(PeriodInfo);
                            }
                            else
                            {
                                // The VarChar fallback, the same as in the first two loops.
                                dcmd.Parameters.Add("@" + FieldName, SqlDbType.VarChar).Value = PeriodInfo;
                            }
                            #endregion tüm haller
                        }
                        #endregion
                    }
                    #endregion Rapor3
                    #region Gönderim+Rapor+Yazıcı
                    // ReportTuru selects the report form. Only 0 and 1 are handled; any other
                    // value opens no form, but the hide step below still runs.
                    if (aktifrapor.ReportTuru == 0)
                        {
                            // Snap form, set up with mail preparation switched on.
                            var raporForm = new FormNotificationDesingerSnap();
                            // The three commands are handed over as built, and nothing in this
                            // form keeps a reference to them afterwards.
                            raporForm.GelenKomut = tcmd;
                            raporForm.GelenKomut2 = acmd;
                            raporForm.GelenKomut3 = dcmd;                            
                            raporForm.MailHazirla = true;
                            raporForm.MailRaporCiktiTuru = 2;
                            // Both the query Id and the report Id receive the same value,
                            // aktifrapor.Id.
                            raporForm.GelenSorguId = aktifrapor.Id;
                            raporForm.GelenRaporId = aktifrapor.Id;
                            // Show is non-modal, so this method continues at once and the report
                            // form runs on its own.
                            raporForm.Show();
                        }
                        else if (aktifrapor.ReportTuru == 1)
                        {
                            // Matbu form, set up with mail preparation off and preview on.
                            var raporForm = new FormNotificationDesingMatbu();
                            raporForm.GelenKomut = tcmd;
                            raporForm.GelenKomut2 = acmd;
                            raporForm.GelenKomut3 = dcmd;                            
                            raporForm.MailHazirla = false;
                            raporForm.Onizleme = true;
                            raporForm.MailRaporCiktiTuru = 2;
                            raporForm.GelenSorguId = aktifrapor.Id;
                            raporForm.GelenRaporId = aktifrapor.Id;
                            raporForm.Show();
                        }
                    // Runs after either branch, and also when ReportTuru matched neither value.
                    this.Hide();
                    }
                #endregion Gönderim+Rapor+Yazıcı
                #endregion SQL Hazırlıkları



            }
            catch (Exception ex)
            {
                // Shows the exception text with its stack trace, and the commands built so far are
                // dropped.
                FormMesaj.ShowBox(ex.ToString(), "Hata Oluştu", 1000, FormMesaj.MesajTuru.Hata);
            }
        }


        private void simpleButtonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Runs on every tick of timer1 and hides the form again, which keeps it out of view
            // after Load.
            this.Hide();
        }
    }
}
