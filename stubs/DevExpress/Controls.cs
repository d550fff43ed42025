// Stand-in for DevExpress WinForms controls: thin subclasses of the WinForms controls, with only
// the members the program calls.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form { }

    public class LabelControl : Label { }

    public class ProgressBarControl : ProgressBar, ISupportInitialize
    {
        /// <summary>
        /// Here Properties is the control itself. In DevExpress it is a separate repository item
        /// that holds the editor's settings.
        /// </summary>
        public ProgressBarControl Properties => this;
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class SimpleButton : Button
    {
        public Utils.ImageOptions ImageOptions { get; }

        public SimpleButton()
        {
            ImageOptions = new Utils.ImageOptions(this);
        }
    }
}

namespace DevExpress.Utils
{
    public class ImageOptions
    {
        private readonly ButtonBase button;

        public ImageOptions(ButtonBase button)
        {
            this.button = button;
        }

        public Image Image
        {
            get => button.Image;
            set => button.Image = value;
        }
    }
}

namespace DevExpress.XtraBars
{
    public class FormAssistant : Component { }
}
