using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Kutuphanem
{
    /// <summary>The program's own message box, shown modally.</summary>
    public class FormMesaj : XtraForm
    {
        public enum MesajTuru
        {
            Hata,
            Soru
        }

        /// <summary>One Tamam button. Returns "1" when it is pressed.</summary>
        public static string ShowBox(string mesaj, string baslik, int enFazlaKarakter, MesajTuru tur)
        {
            return ShowBox(mesaj, baslik, enFazlaKarakter, SystemColors.ControlText, "Tamam", null, tur);
        }

        /// <summary>
        /// Shows at most enFazlaKarakter characters of the message in the given color. Returns "1"
        /// for the first button and "2" for the second, or when the box is closed otherwise.
        /// </summary>
        public static string ShowBox(string mesaj, string baslik, int enFazlaKarakter, Color renk, string buton1, string buton2, MesajTuru tur)
        {
            using (var kutu = new FormMesaj())
            {
                kutu.Text = baslik;
                kutu.Icon = tur == MesajTuru.Hata ? SystemIcons.Error : SystemIcons.Question;
                kutu.ClientSize = new Size(420, 220);
                kutu.StartPosition = FormStartPosition.CenterScreen;
                var butonlar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
                if (buton2 != null)
                    butonlar.Controls.Add(new SimpleButton { Text = buton2, DialogResult = DialogResult.Cancel });
                butonlar.Controls.Add(new SimpleButton { Text = buton1, DialogResult = DialogResult.OK });
                kutu.Controls.Add(new TextBox
                {
                    Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, ForeColor = renk,
                    Text = mesaj.Length > enFazlaKarakter ? mesaj.Substring(0, enFazlaKarakter) : mesaj
                });
                kutu.Controls.Add(butonlar);
                return kutu.ShowDialog() == DialogResult.OK ? "1" : "2";
            }
        }
    }
}
