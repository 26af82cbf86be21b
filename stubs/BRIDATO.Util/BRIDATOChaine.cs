// Replacement for the vendor's string helpers (BRIDATO.Util).
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace BRIDATO.Util
{
    public static partial class BRIDATOChaine
    {
        /// <summary>The [Description] texts of the flags of <paramref name="type"/> set in <paramref name="valeur"/>, joined by ", ".</summary>
        public static string getEnumDescriptions(Type type, int valeur) =>
            string.Join(", ", type.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => Convert.ToInt32(f.GetValue(null)) != 0 && (valeur & Convert.ToInt32(f.GetValue(null))) == Convert.ToInt32(f.GetValue(null)))
                .Select(f => f.GetCustomAttribute<DescriptionAttribute>()?.Description ?? f.Name));
    }
}
