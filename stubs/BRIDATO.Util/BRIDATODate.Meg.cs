// Replacement for the vendor's date helpers (BRIDATO.Util.BRIDATODate): the formats the Meg component uses.
using System;
using System.Globalization;

namespace BRIDATO.Util
{
    public static partial class BRIDATODate
    {
        public enum Format
        {
            /// <summary>yyyyMMddHHmmss</summary>
            DATEHEURE_COMPACT,
        }

        private static string Masque(Format format)
        {
            switch (format)
            {
                case Format.DATEHEURE_COMPACT: return "yyyyMMddHHmmss";
                default: throw new ArgumentOutOfRangeException(nameof(format));
            }
        }

        /// <summary>True when <paramref name="date"/> is a date written exactly in <paramref name="format"/>.</summary>
        public static bool DateValide(string date, Format format) =>
            DateTime.TryParseExact(date, Masque(format), CultureInfo.InvariantCulture, DateTimeStyles.None, out _);

        public static DateTime DateChaineVersDateTime(string date, Format format) =>
            DateTime.ParseExact(date, Masque(format), CultureInfo.InvariantCulture);

        /// <summary>Without a format the date is written yyyyMMdd.</summary>
        public static string DateTimeVersDateChaine(DateTime date) => date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
    }
}
