using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace Kutuphanem
{
    public static class Datatable_islem
    {
        /// <summary>
        /// Runs the command on the program's database (the connection string OtomasyonSistemleriEntities
        /// in App.config) and fills the table with its rows. With hataGoster a failure is shown in a
        /// FormMesaj here; without it the failure goes on to the caller.
        /// </summary>
        public static void data_tablo_doldur_sql_d_source_met_Command_Nesne(DataTable tablo, SqlCommand komut, bool hataGoster)
        {
            try
            {
                using (var baglanti = new SqlConnection(ConfigurationManager.ConnectionStrings["OtomasyonSistemleriEntities"].ConnectionString))
                {
                    komut.Connection = baglanti;
                    new SqlDataAdapter(komut).Fill(tablo);
                }
            }
            catch (Exception ex)
            {
                if (!hataGoster)
                    throw;
                FormMesaj.ShowBox(ex.ToString(), "Hata Oluştu", 1000, FormMesaj.MesajTuru.Hata);
            }
        }
    }
}
