using System;
using System.Runtime.InteropServices;
using NordaVex.Connexion;
using System.Windows;
using System.Windows.Forms;

namespace NordaVex.Meg
{
    /// <summary>
    /// Interface référence de Mail et Export comptable
    /// </summary>
     [Guid("315fec27-31f0-4290-8bc1-a7dcf731236e")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDMeg
    {
         /// <summary>
         /// Sélection du code dossier
         /// </summary>
         bool SetCodeDossier(string sadrcode);
         /// <summary>
         /// ajoute un compte comptable dans le plan de comptes du dossier
         /// </summary>
         /// <returns>nb Compte compable ajoutés au dossier</returns>
         int AjouteCompteComptable(MegCompteComptable valeur);
         /// <summary>
         /// applique le paramétrage si ajouté : de message, d'impression, de webservice Exchange Outlook, d'envoi de Mail, etc... (à ajouter)
         /// </summary>
         /// <returns>true ou false</returns>
         bool Applique();
         /// <summary>
         /// retourne si le dossier comptable est configuré avec les journaux, etc...
         /// </summary>
         bool isMegConfigure();
        /// <summary>
        /// Retourne si le dossier comptable existe dans MEG SERVEUR
        /// </summary>
        bool isMegDossierExiste();

        /// <summary>
        /// Méthode permettant de demander et télécharger les exports comptable d'une date à une autre
        /// </summary>
        int EcrituresComptablesExport(string repDestination, string dateHeureDebut, string dateHeureFin, bool avecpiecejointe = false);

        /// <summary>
        /// Méthode permettant de demander un export des écritures comptables du to date.
        /// </summary>
        int demandeExportsComptable(string dateHeureDebut, string dateHeureFin, bool avecpiecejointe = false);


        /// <summary>
        /// Méthode permettant de récupérer le résultat de l'export précédemment demandé.
        /// </summary>
        int recupereEcrituresComptable();
        
        /// <summary>
        /// Renvoyer les exports au client
        /// </summary>
        BRIDATOExports exports
        { get; set; }
        /// <summary>
        /// Délai de démarrage de l'export GROUPE ou SIMPLE
        /// </summary>
        string dateHeureLastExport
        { get; set; }

        /// <summary>
        /// Read counterpart of setExportDate.
        /// </summary>
        string getExportDate();

        /// <summary>
        /// Returns an int, given the date as a string.
        /// </summary>
        int setExportDate(string dateExport);
        #region Membres de IACDMeg

        /// <summary>
        /// Retourne le dernier message d'erreur court 
        /// </summary>
        string errmsg
        {
            // Set when a call fails.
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
        /// Connect, then call SetCodeDossier, before any export.
        /// </summary>
        bool Connect(string psUser, string psPass, string psServeur, string psBase);

        /// <summary>
        /// Closes the connection.
        /// </summary>
        void Deconnect();

        /// <summary>
        /// reinitLog is false when omitted.
        /// </summary>
        bool setLog(string sfile, bool reinitLog = false);

        #endregion

    }
}
