using System;
using System.Windows.Forms;

namespace Quantum_Otomasyon_Notification
{
    static class Program
    {
        /// <summary>Runs the report whose id is the first argument.</summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new FormNotificationGoruntuleyici { GelenMobilRaporId = Convert.ToInt32(args[0]) });
        }
    }
}
