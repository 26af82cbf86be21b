using System;
using System.Runtime.InteropServices;

namespace NordaVex.Connexion
{
    /// <summary>
    /// Interface de la CONNEXION SYSTEME récupéré apres la méthode getcompteacdsys() de la Connexion. Il permet la connexion au dossier système à l'aide du login et du password.
    /// </summary>
    [Guid("E4CF4BCC-860A-4026-85F0-7381E0C92EAC")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDConnexionSysteme
    {
        /// <summary>
        /// Retourne le code BRIDATO SYS à supprimer
        /// </summary>
        string login
        {
            // Read-only. The value comes from getCompteBRIDATOSys.
            get;
        }


        /// <summary>
        /// Retourne le mot de passe crypté de BRIDATO SYS à supprimer
        /// </summary>
        string password
        {
            // Holds the password in encrypted form, as the summary says. It is not plain text.
            get;
        }

    }
}
