/*
 * Computes the start and end of the week, month, quarter and year that contain a date or month,
 * and of the month before it. Most ends are built from a start: Sunday is Monday plus six days, a
 * quarter ends the day before the next one begins, and the previous month ends the day before this
 * month's first.
 */
using System;

namespace Kutuphanem
{
    /// <summary>
    /// The dates behind the report period codes. Every result is a date at 00:00. Weeks run Monday
    /// to Sunday.
    /// </summary>
    public static class tarihsaatisle
    {
        public static DateTime belirli_tarihin_haftabasi_ptesi_tarihi(DateTime tarih)
        {
            // DayOfWeek counts from Sunday (0), so Sunday is moved to the end of the week (7).
            int gun = tarih.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)tarih.DayOfWeek;
            // A Sunday gives gun 7, so AddDays(-6) goes back to that week's Monday. A Monday gives
            // 1 and AddDays(0), so it stays where it is.
            return tarih.Date.AddDays(1 - gun);
        }

        public static DateTime belirli_tarihin_haftasonu_pazar_tarihi(DateTime tarih)
        {
            return belirli_tarihin_haftabasi_ptesi_tarihi(tarih).AddDays(6);
        }

        public static DateTime belirli_tarihin_aybas_tarihi(DateTime tarih)
        {
            return new DateTime(tarih.Year, tarih.Month, 1);
        }

        public static DateTime belirli_tarihin_aybas_tarihi(int ay, int yil)
        {
            return new DateTime(yil, ay, 1);
        }

        public static DateTime belirli_tarihin_aybitis_tarihi(DateTime tarih)
        {
            return belirli_tarihin_aybitis_tarihi(tarih.Month, tarih.Year);
        }

        public static DateTime belirli_tarihin_aybitis_tarihi(int ay, int yil)
        {
            return new DateTime(yil, ay, DateTime.DaysInMonth(yil, ay));
        }

        public static DateTime belirli_tarihin_quarter_bas_tarihi(DateTime tarih)
        {
            // Rounds down to month 1, 4, 7 or 10. For example, month 8 gives (7 / 3) * 3 + 1 = 7.
            return new DateTime(tarih.Year, (tarih.Month - 1) / 3 * 3 + 1, 1);
        }

        public static DateTime belirli_tarihin_quarter_bitis_tarihi(DateTime tarih)
        {
            return belirli_tarihin_quarter_bas_tarihi(tarih).AddMonths(3).AddDays(-1);
        }

        public static DateTime belirli_YilinYilBasi_tarihi(int yil)
        {
            return new DateTime(yil, 1, 1);
        }

        public static DateTime belirli_YilinYilSonu_tarihi(int yil)
        {
            return new DateTime(yil, 12, 31);
        }

        public static DateTime belirli_tarihin_gecenaybas_tarihi(int ay, int yil)
        {
            // In month 1, AddMonths(-1) here and AddDays(-1) below both go back into December of
            // the year before.
            return belirli_tarihin_aybas_tarihi(ay, yil).AddMonths(-1);
        }

        public static DateTime belirli_tarihin_gecenaybitis_tarihi(int ay, int yil)
        {
            return belirli_tarihin_aybas_tarihi(ay, yil).AddDays(-1);
        }
    }
}
