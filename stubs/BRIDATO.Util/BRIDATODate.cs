// Replacement for the date helpers: date strings read with DateTime.ParseExact (invariant culture).
using System;
using System.Globalization;

namespace BRIDATO.Util
{
    public static partial class BRIDATODate
    {
        public enum Format
        {
            JJMMAAAA
        }

        /// <summary>Reads "JJMMAAAA" (e.g. "31121999") or "JJ/MM/AAAA".</summary>
        public static DateTime DateChaineVersDateTime(string date)
        {
            return DateTime.ParseExact(date, new[] { "ddMMyyyy", "dd/MM/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        public static DateTime DateChaineVersDateTime(string date, Format format)
        {
            return DateTime.ParseExact(date, "ddMMyyyy", CultureInfo.InvariantCulture);
        }
    }
}
