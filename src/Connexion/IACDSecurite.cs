using System;
using System.Runtime.InteropServices;

namespace NordaVex.Connexion
{
    /// <summary>
    /// Item de Sécurité d'un dossier
    /// </summary>
    [Guid("E4CF4BCC-860A-4026-85F0-7381E0C92EAA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDSecurite
    {
        /// <summary>
        /// retourne le code de la securite
        /// </summary>
        string Code
        { get; }

        /// <summary>
        /// retourne le libelle de la securite
        /// </summary>
        string Libelle
        { get; }

    }
}
