// Replacement for the vendor's date helpers (BRIDATO.Util): dates to and from the text forms stored in the base.
using System;
using System.Globalization;

namespace BRIDATO.Util
{
    public static partial class BRIDATODate
    {
        public enum Format
        {
            /// <summary>ISO 8601 date and time, "yyyy-MM-ddTHH:mm:ss".</summary>
            IS020,
            /// <summary>"yyyyMMdd".</summary>
            AAAAMMJJ,
        }

        private static string Motif(Format format) => format == Format.IS020 ? "yyyy-MM-dd'T'HH:mm:ss" : "yyyyMMdd";

        public static string DateTimeVersDateChaine(DateTime date, Format format) => date.ToString(Motif(format), CultureInfo.InvariantCulture);

        /// <summary>The date written in <paramref name="format"/>, or null when the text is empty or not such a date.</summary>
        public static DateTime? DateChaineVersDateTime(string date, Format format) =>
            DateTime.TryParseExact(date, Motif(format), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d) ? d : (DateTime?)null;
    }
}
