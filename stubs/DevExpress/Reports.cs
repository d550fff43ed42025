// Stand-in for DevExpress XtraReports and Snap. Both engines are renderers and are not served, so
// these keep the layout's text and show or export it with the rows of the bound DataSet as plain
// text, so that what the program computed can be read back.
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DevExpress.XtraReports.UI
{
    public class XtraReport
    {
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        internal string Layout = "";

        public void LoadLayout(string fileName)
        {
            Layout = File.ReadAllText(fileName);
        }

        public void LoadLayout(Stream stream)
        {
            Layout = new StreamReader(stream).ReadToEnd();
        }

        /// <summary>Opens a non-modal window with the layout and the rows, and returns at once.</summary>
        public void ShowRibbonPreview()
        {
            var preview = new Form { Text = "Önizleme", Width = 640, Height = 480 };
            preview.Controls.Add(new TextBox
            {
                Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill,
                Text = Render.Text(Layout, DataSource as DataSet, DataMember)
            });
            preview.Show();
        }
    }

    internal static class Render
    {
        /// <summary>The layout, then the rows of the DataMember table, or of every table when it is empty.</summary>
        public static string Text(string layout, DataSet data, string dataMember)
        {
            var text = new StringBuilder(layout).AppendLine().AppendLine("DataMember: " + dataMember);
            foreach (DataTable table in data.Tables)
            {
                if (!string.IsNullOrEmpty(dataMember) && table.TableName != dataMember)
                    continue;
                text.AppendLine("[" + table.TableName + "]");
                foreach (DataRow row in table.Rows)
                    text.AppendLine(string.Join(" | ", row.ItemArray));
            }
            return text.ToString();
        }
    }
}

namespace DevExpress.Snap
{
    public class SnapDocumentServer
    {
        public object DataSource { get; set; }
        private string layout = "";

        public void LoadDocument(Stream stream)
        {
            layout = new StreamReader(stream).ReadToEnd();
        }

        /// <summary>Writes the layout and the rows of every table of the DataSource to the file.</summary>
        public void ExportToPdf(string fileName)
        {
            File.WriteAllText(fileName, XtraReports.UI.Render.Text(layout, DataSource as DataSet, ""));
        }
    }
}
