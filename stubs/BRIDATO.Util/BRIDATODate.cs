// Replacement for the vendor's date helpers (BRIDATO.Util.BRIDATODate): dates to and from the text forms
// that the components and the base use, read with ParseExact in the invariant culture.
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
            /// <summary>"yyyyMMdd".</summary>
            aFormat_AAAAMMJJ,
            /// <summary>"ddMMyyyy".</summary>
            JJMMAAAA,
            /// <summary>"ddMMyyyyHHmm".</summary>
            JJMMAAAAHHMM,
            /// <summary>"yyyyMMddHHmmss".</summary>
            DATEHEURE_COMPACT,
        }

        private static string Motif(Format format)
        {
            switch (format)
            {
                case Format.IS020: return "yyyy-MM-dd'T'HH:mm:ss";
                case Format.AAAAMMJJ:
                case Format.aFormat_AAAAMMJJ: return "yyyyMMdd";
                case Format.JJMMAAAA: return "ddMMyyyy";
                case Format.JJMMAAAAHHMM: return "ddMMyyyyHHmm";
                case Format.DATEHEURE_COMPACT: return "yyyyMMddHHmmss";
                default: throw new ArgumentOutOfRangeException(nameof(format));
            }
        }

        /// <summary>True when <paramref name="date"/> is a date written exactly in <paramref name="format"/>.</summary>
        public static bool DateValide(string date, Format format) =>
            DateTime.TryParseExact(date ?? "", Motif(format), CultureInfo.InvariantCulture, DateTimeStyles.None, out _);

        /// <summary>The date written in <paramref name="format"/>; throws FormatException otherwise.</summary>
        public static DateTime DateChaineVersDateTime(string date, Format format) =>
            DateTime.ParseExact(date ?? "", Motif(format), CultureInfo.InvariantCulture);

        /// <summary>A date written "yyyyMMdd", "ddMMyyyy" or "dd/MM/yyyy"; throws FormatException otherwise.</summary>
        public static DateTime DateChaineVersDateTime(this string date) =>
            DateTime.ParseExact(date ?? "", new[] { "yyyyMMdd", "ddMMyyyy", "dd/MM/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None);

        public static string DateTimeVersDateChaine(DateTime date, Format format) => date.ToString(Motif(format), CultureInfo.InvariantCulture);

        /// <summary>Without a format the date is written "yyyyMMdd".</summary>
        public static string DateTimeVersDateChaine(DateTime date) => DateTimeVersDateChaine(date, Format.AAAAMMJJ);
    }
}
