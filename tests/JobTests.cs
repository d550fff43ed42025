/*
 * Drives the notification forms end to end against a local SqlServer process, which the one-time
 * setup starts on port 14330 with a new database file and fills with a Satis table. Each test
 * inserts its own report rows through Rapor, under ids no other test uses, because all tests share
 * that one database. Run shows a form and pumps messages for three seconds while a timer answers
 * any modal box, then returns the windows still open. Tests check those windows, files written
 * under the startup path, or the texts of FormMesaj boxes.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Kutuphanem;
using NUnit.Framework;
using Quantum_Otomasyon_Notification;

namespace Tests
{
    /// <summary>Every job run through FormNotificationGoruntuleyici, on the SQL Server stand-in.</summary>
    [Apartment(ApartmentState.STA)]
    public class JobTests
    {
        /// <summary>
        /// Handle of the server process, kept so the teardown can kill it.
        /// </summary>
        Process standIn;
        /// <summary>
        /// Folder where mail-mode reports drop their attachment, named by report id, for example
        /// 21.pdf.
        /// </summary>
        readonly string attachments = Path.Combine(Application.StartupPath, "MailEngine", "MailReport");

        [OneTimeSetUp]
        public void StartStandIn()
        {
            // A Guid in the file name gives each run an empty database, so CREATE TABLE Satis
            // cannot collide with an earlier run.
            string db = Path.Combine(Path.GetTempPath(), "jobtests-" + Guid.NewGuid() + ".db");
            // Relative path climbs four levels from the test output folder to the built server
            // assembly.
            string dll = Path.Combine(TestContext.CurrentContext.TestDirectory, "../../../../stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll");
            // Arguments are the assembly, the database file and the port; Listening and the
            // configured connection must use the same port.
            standIn = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" \"{db}\" 14330") { UseShellExecute = false });
            // Waits up to about ten seconds (100 tries of 100 ms); if the port never opens, the
            // loop ends anyway and the first Sql call fails.
            for (int i = 0; i < 100 && !Listening(); i++)
                Thread.Sleep(100);
            // Dates are stored in the form the stand-in gives DateTime parameters, so that they compare as text.
            string today = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss");
            // Forty days before the first of this month, so it is always before the month starts;
            // for example, from 2026-03-15 the month start 2026-03-01 gives 2026-01-20.
            string old = tarihsaatisle.belirli_tarihin_aybas_tarihi(DateTime.Today).AddDays(-40).ToString("yyyy-MM-dd HH:mm:ss");
            // Row 1 passes every parameter of Rapor; rows 2 to 7 each fail one of them.
            Sql($@"CREATE TABLE Satis (Id INT, Tarih DATETIME, Tutar DECIMAL(18,2), Adet INT, Oran FLOAT, Sehir NVARCHAR(50));
                INSERT INTO Satis VALUES (1, '{today}', 50.25, 5, 0.5, 'Ankara'), (2, '{old}', 50.25, 5, 0.5, 'Ankara'),
                (3, '{today}', 50.25, 2, 0.5, 'Ankara'), (4, '{today}', 150, 5, 0.5, 'Ankara'),
                (5, '{today}', 50.25, 5, 2.5, 'Ankara'), (6, '{today}', 50.25, 5, 0.5, 'Izmir'), (7, '2100-02-01 00:00:00', 50.25, 5, 0.5, 'Ankara')");
        }

        [OneTimeTearDown]
        public void StopStandIn()
        {
            // Kill is needed because the server process never exits by itself.
            standIn.Kill();
        }

        static bool Listening()
        {
            // A refused connection raises SocketException, which counts as not yet listening.
            try { new TcpClient("127.0.0.1", 14330).Close(); return true; }
            catch (SocketException) { return false; }
        }

        static void Sql(string batch)
        {
            // Opens a new connection for each batch, so every statement commits on its own.
            using (var connection = new SqlConnection(ConfigurationManager.ConnectionStrings["OtomasyonSistemleriEntities"].ConnectionString))
            {
                connection.Open();
                new SqlCommand(batch, connection).ExecuteNonQuery();
            }
        }

        /// <summary>A report on Satis with one parameter of each kind, and Sorgu2 filling data2.</summary>
        static void Rapor(int id, int turu, int dataMember, string sorgu = "SELECT Id, Sehir FROM Satis WHERE Tarih >= @bas AND Tarih < @son AND Adet >= @adet AND Tutar < @tutar AND Oran <= @oran AND Sehir = @sehir ORDER BY Id", string bas = "A1")
        {
            // Quotes in sorgu are doubled to fit inside the SQL literal. Parameter ids append 01
            // to 07 to the report id, so report 11 gets 1101 to 1107. The second query counts
            // Satis (7 rows), and the third query is NULL. With the defaults only row 1 matches:
            // row 3 has Adet 2 < 3, row 4 has Tutar 150 ≥ 100, row 5 has Oran 2.5 > 1, row 6 is
            // Izmir, and row 7 is not before 2100-01-01.
            Sql($@"INSERT INTO NotificationRapor VALUES ({id}, 'Rapor {id}', '{sorgu.Replace("'", "''")}', 'SELECT COUNT(*) AS Say FROM Satis', NULL, {turu}, {dataMember}, CAST('Layout {id}' AS BLOB));
                INSERT INTO NotificationRaporParametre VALUES ({id}01, {id}, 'bas', 'Baslangic', 'System.DateTime', '{bas}'),
                ({id}02, {id}, 'son', 'Bitis', 'System.DateTime', '2100-01-01'), ({id}03, {id}, 'adet', 'Adet', 'System.Int32', '3'),
                ({id}04, {id}, 'tutar', 'Tutar', 'System.Decimal', '100'), ({id}05, {id}, 'oran', 'Oran', 'System.Double', '1'),
                ({id}06, {id}, 'sehir', 'Sehir', 'System.String', 'Ankara'), ({id}07, {id}, '', 'Bos', 'System.String', 'yok')");
        }

        /// <summary>Runs the form, answering modal boxes with answer (else closing them); returns the windows it opened.</summary>
        static Form[] Run(Func<Form> start, Action<Form> answer = null)
        {
            // Forms open before the call are remembered so only windows this run opens are
            // returned.
            var before = Application.OpenForms.Cast<Form>().ToArray();
            using (var timer = new System.Windows.Forms.Timer { Interval = 300 })
            {
                // Runs on the UI thread, so it still fires while a modal box runs its own loop;
                // without an answer, modal boxes are closed.
                timer.Tick += (s, e) => { foreach (var modal in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray()) (answer ?? (f => f.Close()))(modal); };
                timer.Start();
                var form = start();
                // Three seconds of message pumping lets the form load, query and open any further
                // windows before the result is taken.
                for (var end = DateTime.Now.AddSeconds(3); DateTime.Now < end; Thread.Sleep(20))
                    Application.DoEvents();
                // The started form itself and windows already disposed are left out.
                var opened = Application.OpenForms.Cast<Form>().Except(before).Where(f => f != form && !f.IsDisposed).ToArray();
                form.Dispose();
                return opened;
            }
        }

        /// <summary>The viewer on the report id, as Program starts it.</summary>
        static Form[] Run(int id, Action<Form> answer = null)
        {
            return Run(() =>
            {
                var viewer = new FormNotificationGoruntuleyici { GelenMobilRaporId = id };
                viewer.Show();
                return viewer;
            }, answer);
        }

        /// <summary>A FormMesaj's title and message.</summary>
        static string Shown(Form box)
        {
            // Single throws unless the box has exactly one TextBox.
            return box.Text + ": " + box.Controls.OfType<TextBox>().Single().Text;
        }

        static string Preview(Form[] opened)
        {
            // Fails when no preview window or more than one opened.
            Assert.AreEqual(1, opened.Length, "one preview window");
            string text = opened[0].Controls[0].Text;
            opened[0].Close();
            // Line ends are normalized so the expected strings can use \n only.
            return text.Replace("\r\n", "\n");
        }

        [Test]
        public void PreviewHoldsTheRowsTheParametersSelect()
        {
            Rapor(11, 1, 1);
            Rapor(12, 1, 0);
            // dataMember 1 shows only Table1, named as the data member; with 0, data2 holds the
            // count 7 and data3 stays empty.
            Assert.AreEqual("Layout 11\nDataMember: Table1\n[Table1]\n1 | Ankara\n", Preview(Run(11)));
            Assert.AreEqual("Layout 12\nDataMember: \n[Table1]\n1 | Ankara\n[data2]\n7\n[data3]\n", Preview(Run(12)));
        }

        [Test]
        public void PreviewWithALayoutChosenFromAFile()
        {
            string layout = Path.Combine(Path.GetTempPath(), "dizayn.repx");
            File.WriteAllText(layout, "Dosyadan dizayn");
            Func<Form> matbu = () =>
            {
                var form = new FormNotificationDesingMatbu { GelenKomut = new SqlCommand("SELECT Id FROM Satis WHERE Id = 1"), DizaynYukle = true, Onizleme = true };
                form.Show();
                return form;
            };
            // The dialog gets the layout's path; a FormMesaj is noted and closed.
            string shown = null;
            Action<Form> choose = dialog =>
            {
                if (dialog is FormMesaj)
                {
                    shown = Shown(dialog);
                    dialog.Close();
                    return;
                }
                // The editable combo box is the one with DropDown style; the path typed there is
                // taken as the chosen file.
                dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = layout;
                dialog.AcceptButton.PerformClick();
            };
            Assert.AreEqual("Dosyadan dizayn\nDataMember: \n[Table1]\n1\n[data2]\n[data3]\n", Preview(Run(matbu, choose)));
            // Cancelling keeps an empty layout, and the assertion after it shows that neither run
            // raised a box.
            Assert.AreEqual("\nDataMember: \n[Table1]\n1\n[data2]\n[data3]\n", Preview(Run(matbu, dialog => dialog.CancelButton.PerformClick())));
            Assert.IsNull(shown);
            // A file that can't be read is shown, and the preview keeps the blank layout.
            using (new FileStream(layout, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                Assert.AreEqual("\nDataMember: \n[Table1]\n1\n[data2]\n[data3]\n", Preview(Run(matbu, choose)));
            // FileShare.None keeps the file locked while the form tries to read it, which produces
            // this IOException.
            StringAssert.StartsWith("Hata Oluştu: System.IO.IOException", shown);
        }

        [Test]
        public void MailAttachmentHoldsTheSelectedRows()
        {
            Rapor(21, 0, 1);
            // Deleting first proves the file read below was written by this run.
            File.Delete(Path.Combine(attachments, "21.pdf"));
            // Mail mode opens no window; its only output is the attachment file.
            Assert.IsEmpty(Run(21));
            Assert.AreEqual("Layout 21\nDataMember: \n[Table1]\n1 | Ankara\n[data2]\n7\n[data3]\n", File.ReadAllText(Path.Combine(attachments, "21.pdf")).Replace("\r\n", "\n"));
        }

        [Test]
        public void FailingQueryInMailModeShowsTheErrorAndLogsIt()
        {
            Rapor(31, 0, 1, "SELECT * FROM YokTablo");
            // The date parts are not zero-padded, so 5 March 2026 gives ..._2026_3_5.txt.
            string log = Path.Combine(Application.StartupPath, "MobilRapor", "LogRaporHazirla",
                "MobilRaporEngine_Log_Error_" + DateTime.Today.Year + "_" + DateTime.Today.Month + "_" + DateTime.Today.Day + ".txt");
            File.Delete(log);
            string shown = null;
            Run(31, box =>
            {
                shown = Shown(box);
                // Closes the box through the first button of its button panel.
                box.Controls.OfType<FlowLayoutPanel>().Single().Controls[0].Select();
                ((Button)box.Controls.OfType<FlowLayoutPanel>().Single().Controls[0]).PerformClick();
            });
            StringAssert.StartsWith("Hata Oluştu: System.Data.SqlClient.SqlException", shown);
            StringAssert.Contains("no such table: YokTablo", shown);
            StringAssert.Contains("no such table: YokTablo", File.ReadAllText(log));
        }

        [Test]
        public void NoReportFormOpensForAWrongDateAMissingRowOrAnotherType()
        {
            Rapor(41, 1, 1, bas: "tarih değil");
            Rapor(42, 2, 1);
            var shown = new System.Collections.Generic.List<string>();
            Action<Form> answer = box => { shown.Add(Shown(box)); box.Close(); };
            // Ids 99 and 0 have no row, and 42 has turu 2; none of them may open a window.
            Assert.IsEmpty(Run(41, answer));
            Assert.IsEmpty(Run(99, answer));
            Assert.IsEmpty(Run(42, answer));
            Assert.IsEmpty(Run(0, answer));
            // A failing report lookup is shown too.
            Sql("ALTER TABLE NotificationRapor RENAME TO NotificationRaporYok");
            // Renaming the table makes the report lookup fail; finally restores it so later tests
            // can still insert reports.
            try { Assert.IsEmpty(Run(42, answer)); }
            finally { Sql("ALTER TABLE NotificationRaporYok RENAME TO NotificationRapor"); }
            // Exactly two boxes: the bad date from report 41 and the failed lookup, so the other
            // runs raised none.
            Assert.AreEqual(2, shown.Count, string.Join("\n", shown));
            StringAssert.StartsWith("Hata Oluştu: System.FormatException", shown[0]);
            StringAssert.Contains("no such table: NotificationRapor", shown[1]);
        }

        [Test]
        public void KapatClosesTheViewer()
        {
            var viewer = new FormNotificationGoruntuleyici();
            viewer.Show();
            // The viewer is shown modeless, so closing it also disposes it.
            viewer.Controls.OfType<Button>().Single(b => b.Text == "Kapat").PerformClick();
            Assert.IsTrue(viewer.IsDisposed);
        }
    }
}
