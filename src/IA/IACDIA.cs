using System;
using System.Runtime.InteropServices;

namespace NordaVex.IA
{
    /// <summary>
    /// Interface pour l'IA
    /// </summary>
    [Guid("0B53AFA8-B806-4E97-AAFE-5E6EEAC8B613")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDIA
    {
        #region Membres de IACDIA

        /// <summary>
        /// Retourne le dernier message d'erreur court 
        /// </summary>
        string errmsg
        {
            // Set when EstIADisponible fails.
            get;
        }

        /// <summary>
        /// Retourne le dernier message d'erreur complet
        /// </summary>
        string errmsgcomplet
        {
            // Full error text.
            get;
        }

        /// <summary>
        /// Connect before testing the service.
        /// </summary>
        bool Connect(string psUser, string psPass, string psServeur, string psBase);

        /// <summary>
        /// Etablir un test avec le webservice IolIA pour vérifier na disponibilité
        /// </summary>
        BRIDATORetourIA EstIADisponible();

        #endregion
    }
}
