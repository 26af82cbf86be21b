using BRIDATO.PaieExpert.Metier;
using System.Runtime.InteropServices;

namespace NordaVex.APINetEntrprise
{
    /// <summary>
    /// Interface COM pour l'API Net-entreprise DSN
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBridatoApiNetEntreprise
    {
        /// <summary>
        /// Retourne le dernier message d'erreur produit par la classe.
        /// </summary>
        /// <returns>Le dernier message d'erreur produit par la classe</returns>
        /// <remarks>Avant l'utilisation de cette méthode il est préférable de vérifier qu'une erreur a été renvoyée en utilisant les méthodes qui retournent une valeur booléenne. Une fois la méthode GetErrMsg() appelée, l'erreur est réinitialisée.</remarks>
        string GetErrMsg();

        /// <summary>
        /// Retourne le dernier message d'erreur complété avec les messages du detail/rejet/innner exception produit par la classe.
        /// </summary>
        /// <returns>Le dernier message d'erreur complété avec les messages du detail/rejet/innner exception produit par la classe</returns>
        /// <remarks>Avant l'utilisation de cette méthode il est préférable de vérifier qu'une erreur a été renvoyée en utilisant les méthodes qui retournent une valeur booléenne. Une fois la méthode GetErrMsg() appelée, l'erreur est réinitialisée.</remarks>
        string GetErrMsgComplet();

        /// <summary>
        /// déposer une dsn
        /// </summary>
        /// <param name="siret"></param>
        /// <param name="nom"></param>
        /// <param name="prenom"></param>
        /// <param name="pwd"></param>
        /// <param name="fichier"></param>
        /// <param name="Repdest"></param>
        /// <param name="NomficXml"></param>
        /// <returns></returns>
        bool DeposeDSN(string siret, string nom, string prenom, string pwd, string fichier, string Repdest, out string NomficXml);

        /// <summary>
        /// Déposer une plage de dsn
        /// </summary>
        /// <param name="siret"></param>
        /// <param name="nom"></param>
        /// <param name="prenom"></param>
        /// <param name="pwd"></param>
        /// <param name="RepDest"></param>
        /// <param name="dtDebut"></param>
        /// <param name="dtFin"></param>
        /// <param name="NomficXml"></param>
        /// <returns></returns>
        bool DepotParPlage(string siret, string nom, string prenom, string pwd, string RepDest, string dtDebut, string dtFin, out string NomficXml);

        /// <summary>
        /// rechercher une dsn par id
        /// </summary>
        /// <param name="siret"></param>
        /// <param name="nom"></param>
        /// <param name="prenom"></param>
        /// <param name="pwd"></param>
        /// <param name="repDest"></param>
        /// <param name="ID"></param>
        /// <param name="NomficXml"></param>
        /// <returns></returns>
        bool RechercherParID(string siret, string nom, string prenom, string pwd, string repDest, string ID, out string NomficXml);

        /// <summary>
        /// rechercher une dsn par plage de date
        /// </summary>
        /// <param name="siret"></param>
        /// <param name="nom"></param>
        /// <param name="prenom"></param>
        /// <param name="pwd"></param>
        /// <param name="repDest"></param>
        /// <param name="dtDebut"></param>
        /// <param name="dtFin"></param>
        /// <param name="NomficXml"></param>
        /// <returns></returns>
        bool RechercherParPlage(string siret, string nom, string prenom, string pwd, string repDest, string dtDebut, string dtFin, out string NomficXml);


        /// <summary>
        /// Télécharger un fichier dans l'url
        /// </summary>
        /// <param name="siret"></param>
        /// <param name="nom"></param>
        /// <param name="prenom"></param>
        /// <param name="pwd"></param>
        /// <param name="repDest"></param>
        /// <param name="url"></param>
        /// <param name="NomficXml"></param>
        /// <returns></returns>
        bool TelechargerUrl(string siret, string nom, string prenom, string pwd, string repDest, string url, out string NomficXml);

        /// <summary>
        /// Récupérer la fiche paramétrage
        /// </summary>
        /// <param name="siret"></param>
        /// <param name="nom"></param>
        /// <param name="prenom"></param>
        /// <param name="pwd"></param>
        /// <param name="sirenRecup"></param>
        /// <param name="Repertoire"></param>
        /// <param name="NomficXml"></param>
        /// <returns></returns>
        bool RecupFicheParam(string siret, string nom, string prenom, string pwd, string sirenRecup, string Repertoire, out string NomficXml);

        /// <summary>
        /// si true dans la dsn envoyée production si false dans la dsn envoyée test
        /// </summary>
        /// <returns></returns>
        bool GetServeurProd();

        /// <summary>
        /// paramétrer la production
        /// </summary>
        /// <param name="b"></param>
        void SetServeurProd(bool b);

        /// <summary>
        /// recupère le parametrage du régime général
        /// </summary>
        /// <returns></returns>
        bool GetRegimeGeneral();

        /// <summary>
        /// pramétrer le régime générale
        /// </summary>
        /// <param name="b"></param>
        void SetRegimeGeneral(bool b);
    }
}
