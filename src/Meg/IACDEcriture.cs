using System;
using System.Runtime.InteropServices;

namespace NordaVex.Meg
{
    /// <summary>
    /// Interface pour les infos des écritures comptables
    /// </summary>
    [Guid("73eb0f1b-6f85-4192-9420-c74d62e3b058")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDEcriture
    {
        /// <summary>
        /// récupérer l'id de l'écriture
        /// </summary>
        string id
        { get; }
        /// <summary>
        /// récupérer la date de l'export pour l'inscription comptable de l'écriture
        /// </summary>
        string date
        { get; }
        /// <summary>
        /// récupérer la date dans le format datetime de l'export pour l'inscription comptable de l'écriture
        /// </summary>
        DateTime datetime
        { get; }
        /// <summary>
        /// récupérer le numéro de pièce de l'écriture
        /// </summary>
        string numPiece
        { get; }
        /// <summary>
        /// récuperer les ligne d'écritures avec compte, libellé, sens, montant et date d'échéance.
        /// </summary>
        BRIDATOLigneEcriture[] lignes
        { get; }
        /// <summary>
        /// la piéce jointe est récupéré uniquement si la demande est faite pour
        /// </summary>
        bool piecesJointes
        {get; }
        /// <summary>
        /// erreur renvoyé par le serveur
        /// </summary>
        string errPieces
        { get; }
    }
}
