using System;
using System.Runtime.InteropServices;

namespace NordaVex.Connexion
{
    /// <summary>
    /// Interface de l'exercice comptable
    /// </summary>
    [Guid("E4CF4BCC-860A-4026-85F0-7381E0C92EB0")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDExercice
    {
        /// <summary>
        /// Retourne le code de l'exercice
        /// </summary>
        string code
        { get; }

        /// <summary>
        /// Retourne la date de début d'exercice
        /// </summary>
        string dateDebut
        { get; }

        /// <summary>
        /// Retourne la date de fin de l'exercice
        /// </summary>
        string dateFin
        { get; }

        /// <summary>
        /// Retourne true si la période associée à l'exercice est cloturée
        /// </summary>
        bool cloture
        { get; }

        /// <summary>
        /// Retourne true si l'exercice et l'exercice courant
        /// </summary>
        bool courant
        { get; }

        /// <summary>
        /// retourne le code de l'exercice précedent
        /// </summary>
        string codePrecedent
        { get; }

        /// <summary>
        /// retourne la date de cloture exercice
        /// </summary>
        string dateCloture
        { get; }
    }

}
