using System;
using System.Runtime.InteropServices;

namespace NordaVex.Ged
{
    /// <summary>
    /// Interface de critere GED
    /// </summary>
    [Guid("E4CF4BCC-860A-4026-85F0-7381E0C92EB6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDFiltreCritere
    {
        /// <summary>
        /// Permet d'ajouter un critère sous la forme d'un code (référencé sur le compte BRIDATO OPenGed) et sa valeur.
        /// </summary>
        bool AjouterCritere(string codeCritere, string valeur);

        /// <summary>
        /// Permet de vider tout ce qui a été entré avec AjouterCritere
        /// </summary>
        void ViderFiltreCriteres();
    }
}
