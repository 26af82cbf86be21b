using System;
using System.Runtime.InteropServices;

namespace NordaVex.ERP
{
    /// <summary>
    /// Interface principale de tout ERP
    /// </summary>
    [Guid("50A402AA-60AA-43AC-9E4D-E46E62080710")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDERP
    {
        #region Membres de IACDERP

        /// <summary>
        /// Retourne le dernier message d'erreur court 
        /// </summary>
        string errmsg
        {
            // Set when a decrypt or encrypt call fails.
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
        /// Méthode permettant de logger  l'erreur
        /// </summary>
        bool setLog(string sfile, bool reinitLog = false);


        /// <summary>
        /// schéma de cryptage : 
        /// 1- la chaîne "login,motdepasse,serveur,database,coddemandé" doit être cryptée avec la clé &lt;CLE_CRYPTAGE&gt; (en AES-256)
        /// 3- le résultat retourné à la méthode peut ensuite être directement stocké dans un web service sans envoi spécifique recodage spécifique.
        /// </summary>
        BRIDATOChaineCnxAES128 DecrypterChaineConnexion(string chaineCryptee, string cleCryptage);

        /// <summary>
        /// schéma de cryptage pour BRIDATO SYS : 
        /// 1- la chaîne "login,motdepasse,serveur,database,coddemandé" doit être cryptée avec la clé systèmes &lt;CLE_CRYPTAGE&gt; (en AES-256)
        /// 3- le résultat retourné à la méthode peut ensuite être directement stocké dans un web service sans envoi spécifique recodage spécifique.
        /// </summary>
        BRIDATOChaineCnxAES128 DecrypterChaineConnexionSansCle(string chaineCryptee);


        /// <summary>
        /// Crypte la chaîne "login,motdepasse,serveur,database,coddemandé" (en AES-256)
        /// Le résultat retourné peut ensuite être directement stocké dans un web service sans recodage spécifique.
        /// </summary>
        string CrypterChaineConnexion(string login, string motDePasse, string serveur, string bDD, string codeDossier);

        #endregion

        /// <summary>
        ///  Crypter chaine json 
        /// </summary>
        string CrypterJSON(string ChaineJSON);
    }
}
