using System;
using System.Runtime.InteropServices;

namespace NordaVex.Meg
{
    /// <summary>
    /// Interface IACDJournal
    /// </summary>
    [Guid("5514e4dd-74f4-4702-812d-5a8524a5a3b4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDJournal
    {
        /// <summary>
        /// Récupérer tableau ECritures avec les informations des écritures comptables
        /// </summary>
        BRIDATOEcriture[] ecrituresComptables
        { get; }

        /// <summary>
        /// Récupérer le code du journal
        /// </summary>
        string codeJournal
        { get; }

        /// <summary>
        /// Récupérer le nom du programme qui exporte
        /// </summary>
        string libelleApplication
        { get; }
    }
}
