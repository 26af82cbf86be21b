// Replacement for the vendor's date helpers (BRIDATO.Util.BRIDATODate) used by the payroll and the GED
// data classes: compact date strings parsed with ParseExact.
using System;
using System.Globalization;

namespace BRIDATO.Util
{
    public static partial class BRIDATODate
    {
        public enum Format { JJMMAAAAHHMM }

        private static string Motif(Format format) => format == Format.JJMMAAAAHHMM ? "ddMMyyyyHHmm" : null;

        public static bool DateValide(string date, Format format) =>
            DateTime.TryParseExact(date ?? "", Motif(format), CultureInfo.InvariantCulture, DateTimeStyles.None, out _);

        /// <summary>A date written yyyyMMdd; throws FormatException otherwise.</summary>
        public static DateTime DateChaineVersDateTime(this string date) => DateTime.ParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture);
    }
}
