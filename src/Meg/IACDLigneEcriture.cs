using System;
using System.Runtime.InteropServices;

namespace NordaVex.Meg
{
    /// <summary>
    /// Interface de la ligne d'écriture comptable
    /// </summary>
    [Guid("9149de47-8ae7-4bb7-b7dd-5087d0470cfc")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDLigneEcriture
    {
        /// <summary>
        /// récupérer le libellé du compte comptable général
        /// </summary>
        string libelleCompteComptable
        { get; }
        /// <summary>
        /// récupérer le compte comptable général
        /// </summary>
        string compteComptable
        { get; }
        /// <summary>
        /// récupérer le compte comptable auxiliaire
        /// </summary>
        string compteComptableAuxiliaire
        { get; }
        /// <summary>
        /// récupérer le montant sous la forme 120.12 pour une dépense et -120.12 pour une recette
        /// </summary>
        double montant
        { get; }
        /// <summary>
        /// retourne un booléen si le montant est en débit (dépense) ou non (recette)
        /// </summary>
        bool isDebit
        { get; }
        /// <summary>
        /// Retourne le libellé de l'écriture
        /// </summary>
        string libelleEcriture
        { get; }
        /// <summary>
        /// Retourne la date de l'échéance
        /// </summary>
        string date
        { get; }
    }
}
