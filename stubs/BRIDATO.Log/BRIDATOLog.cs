// Replacement for the vendor's log event (BRIDATO.Log): the components subscribe to callbackLog and keep the
// messages of their own business area and class.
using System;

namespace BRIDATO.Log
{
    public enum BRIDATOEnumLogMetier
    {
        EMetierMEG,
    }

    public enum BRIDATOEnumLogClasse
    {
        EClasseMeg,
    }

    public static partial class BRIDATOLog
    {
        public static event Action<BRIDATOEnumLogMetier, BRIDATOEnumLogClasse, string> callbackLog;
    }
}
