using System;
using System.Runtime.InteropServices;

namespace NordaVex.IA
{
    /// <summary>
    /// Result of EstIADisponible.
    /// </summary>
    [Guid("07121FAD-410F-48C4-A311-76043E44450F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDRetourIA
    {
        /// <summary>
        /// Retourner le message d'erreur
        /// </summary>
        string message
        { get; }

        /// <summary>
        /// Retourner le type de l'IA
        /// </summary>
        ACDIA.BRIDATOEnumMoteurIA moteurIA
        { get; }

        /// <summary>
        /// Retourner le code retour
        /// </summary>
        ACDIA.BRIDATOEnumCodeRetourIA codeRetour
        { get; }
    }
}
