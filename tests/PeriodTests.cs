/*
 * Checks tarihsaatisle date helpers against fixed dates: week bounds from Monday to Sunday, month
 * and quarter ends including leap Februaries, and the previous month across a year change.
 */
using System;
using Kutuphanem;
using NUnit.Framework;

namespace Tests
{
    public class PeriodTests
    {
        [Test]
        public void WeekRunsMondayToSunday()
        {
            // This date is a Sunday; the time of day is dropped from each result.
            var sunday = new DateTime(2026, 12, 13, 14, 30, 0);
            Assert.AreEqual(new DateTime(2026, 12, 7), tarihsaatisle.belirli_tarihin_haftabasi_ptesi_tarihi(sunday));
            Assert.AreEqual(new DateTime(2026, 12, 13), tarihsaatisle.belirli_tarihin_haftasonu_pazar_tarihi(sunday));
            // The next day, a Monday, starts the week of 14 to 20 December.
            Assert.AreEqual(new DateTime(2026, 12, 14), tarihsaatisle.belirli_tarihin_haftabasi_ptesi_tarihi(sunday.AddDays(1)));
            Assert.AreEqual(new DateTime(2026, 12, 20), tarihsaatisle.belirli_tarihin_haftasonu_pazar_tarihi(sunday.AddDays(1)));
        }

        [Test]
        public void MonthEnds()
        {
            Assert.AreEqual(new DateTime(2024, 2, 1), tarihsaatisle.belirli_tarihin_aybas_tarihi(new DateTime(2024, 2, 17, 9, 0, 0)));
            // 2024 is a leap year, so February ends on the 29th.
            Assert.AreEqual(new DateTime(2024, 2, 29), tarihsaatisle.belirli_tarihin_aybitis_tarihi(new DateTime(2024, 2, 17, 9, 0, 0)));
            // This overload takes the month and the year instead of a date.
            Assert.AreEqual(new DateTime(2026, 2, 28), tarihsaatisle.belirli_tarihin_aybitis_tarihi(2, 2026));
            Assert.AreEqual(new DateTime(2026, 4, 30), tarihsaatisle.belirli_tarihin_aybitis_tarihi(4, 2026));
        }

        [Test]
        public void QuarterEnds()
        {
            // 30 June is in the second quarter, which starts on 1 April.
            Assert.AreEqual(new DateTime(2026, 4, 1), tarihsaatisle.belirli_tarihin_quarter_bas_tarihi(new DateTime(2026, 6, 30)));
            Assert.AreEqual(new DateTime(2026, 6, 30), tarihsaatisle.belirli_tarihin_quarter_bitis_tarihi(new DateTime(2026, 4, 1)));
            Assert.AreEqual(new DateTime(2026, 12, 31), tarihsaatisle.belirli_tarihin_quarter_bitis_tarihi(new DateTime(2026, 10, 1)));
        }

        [Test]
        public void MonthBeforeJanuaryIsDecemberOfTheYearBefore()
        {
            Assert.AreEqual(new DateTime(2025, 12, 1), tarihsaatisle.belirli_tarihin_gecenaybas_tarihi(1, 2026));
            Assert.AreEqual(new DateTime(2025, 12, 31), tarihsaatisle.belirli_tarihin_gecenaybitis_tarihi(1, 2026));
            // Month 3 of 2024 goes back to a leap February.
            Assert.AreEqual(new DateTime(2024, 2, 29), tarihsaatisle.belirli_tarihin_gecenaybitis_tarihi(3, 2024));
        }
    }
}
