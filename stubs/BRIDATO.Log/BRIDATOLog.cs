// Replacement for the vendor's log event (BRIDATO.Log): the vendor's classes raise callbackLog; the
// components subscribe to it and keep the messages of their own business area and class.
using System;

namespace BRIDATO.Log
{
    public enum BRIDATOEnumLogMetier { OutilsSql, EMetierMEG }

    public enum BRIDATOEnumLogClasse { LOG_ERREUR, EClasseMeg }

    public static partial class BRIDATOLog
    {
        public static event Action<BRIDATOEnumLogMetier, BRIDATOEnumLogClasse, string> callbackLog;

        public static void Ecrire(BRIDATOEnumLogMetier metier, BRIDATOEnumLogClasse classe, string message) => callbackLog?.Invoke(metier, classe, message);
    }
}
