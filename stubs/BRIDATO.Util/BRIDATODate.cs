// Replacement for the vendor's date helpers (BRIDATO.Util): dates held as strings in fixed formats.
using System;
using System.Globalization;

namespace BRIDATO.Util
{
    public static partial class BRIDATODate
    {
        public enum Format { JJMMAAAA, JJMMAAAAHHMM, aFormat_AAAAMMJJ }

        private static string Motif(Format f) => f == Format.JJMMAAAA ? "ddMMyyyy" : f == Format.JJMMAAAAHHMM ? "ddMMyyyyHHmm" : "yyyyMMdd";

        public static bool DateValide(string date, Format format) =>
            DateTime.TryParseExact(date, Motif(format), CultureInfo.InvariantCulture, DateTimeStyles.None, out _);

        public static DateTime DateChaineVersDateTime(string date, Format format) => DateTime.ParseExact(date, Motif(format), CultureInfo.InvariantCulture);
    }
}
