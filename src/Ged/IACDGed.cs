using System;
using System.Runtime.InteropServices;
using NordaVex.Connexion;
using System.Linq.Expressions;

namespace NordaVex.Ged
{
    /// <summary>
    /// Interface communiquant les informations du Domaine de la GED
    /// </summary>
    [Guid("E05C985D-6B61-46CB-926B-C36FE73AB361")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDGed
    {
        #region Membres de IACDGed

        /// <summary>
        /// Retourne le dernier message d'erreur court 
        /// </summary>
        string errmsg
        {
            // Explains an empty string returned by the ajouteDocument methods.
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
        /// Recupère le code du dossier
        /// </summary>
        bool SetCodeDossier(string sadrcode);

        /// <summary>
        /// Ajoute un document dans l'arborescence GED.
        /// Retourne DAAID du document correspondant .
        /// Retourne Chaine vide s'il y a une erreur 
        /// </summary>
        string ajouteDocumentAuto(BRIDATODocumentStockage document);

        /// <summary>
        /// Ajoute un document dans l'arborescence GED.
        /// Retourne DAAID du document correspondant .
        /// Retourne Chaine vide s'il y a une erreur 
        /// </summary>
        string ajouteDocumentCrypteAuto(BRIDATODocumentStockage document);

        /// <summary>
        /// Fonction activant la fenêtre de création de document semi-automatique. 
        /// L'utilisateur choisi le plan de classement pour y renseigner les critères et le document qu'il souhaite stocker.
        /// Retourne DAAID du document correspondant .
        /// Retourne Chaine vide s'il y a une erreur 
        /// </summary>
        string ajouteDocumentSemiAuto(BRIDATODocumentStockage document, bool multidossier = false);


        /// <summary>
        /// Fonction activant la fenêtre de création de document manuelle. 
        /// L'utilisateur rentre les informations manuellement.
        /// Retourne DAAID du document correspondant .
        /// Retourne Chaine vide s'il y a une erreur 
        /// </summary>
        string ajouteDocumentManuel(BRIDATODocumentStockage document, bool multidossier = false);



        /// <summary>
        /// Retourne le document en fonction du DaaId passé en paramètre.
        /// </summary>
        string getDocument(string sdaaid);


        /// <summary>
        /// Retourne le document en fonction du DaaId passé en paramètre.
        /// </summary>
        string getDocumentCrypte(string sdaaid);

        /// <summary>
        /// Crérer l'exercice avec la date fin et relance le plan de classement
        /// </summary>
        string creerExercice(string datefin, string datedebut = "");

        /// <summary>
        /// Retourne le code d'un exercice en fonction d'une date passé en paramètre.
        /// </summary>
        string getCodeExerciceFromDate(string date);

        /// <summary>
        /// Retourne le libellé de l'arbo en fonction de son code id  
        /// </summary>
        string getLibelleFromArbogedid(string arbogedid);

        /// <summary>
        /// Retourne la structure du document en fonction du Daaid passé en paramètre
        /// </summary>
        BRIDATODocument getEnrDocument(string daaid);

        /// <summary>
        /// revoit la fenêtre parent pour y poser toutes les autres fenêtres pour le modal ect...
        /// </summary>
        void SetHandleFenetreParent(string hwnd);

        /// <summary>
        /// Open a connection with one of the Connect methods, then call SetCodeDossier, before
        /// storing documents.
        /// </summary>
        bool Connect(string psUser, string psPass, string psServeur, string psBase);

        /// <summary>
        /// Reuses an existing BRIDATOConnexion instead of taking credentials.
        /// </summary>
        bool ConnectCnx(BRIDATOConnexion cnx);

        /// <summary>
        /// Connect with the BridatoSys service credentials.
        /// </summary>
        bool ConnectService(string psUserBridatoSys, string psPassBridatoSys, string psServeur, string psBase);

        /// <summary>
        /// Closes the connection.
        /// </summary>
        void Deconnect();

        /// <summary>
        /// reinitLog is false when omitted.
        /// </summary>
        bool setLog(string sfile, bool reinitLog = false);
        
        /// <summary>
        /// arbogedid defaults to null, which a COM caller can leave out.
        /// </summary>
        string[] GetDocumentsAvecFiltreCritere(BRIDATOFiltreCritere filtreCritere, string arbogedid = null);

        /// <summary>
        /// Returns an int, given an array of daaIds.
        /// </summary>
        int SupprimerDocuments(string[] daaIds);

        /// <summary>
        /// Retourne les infos d'un document
        /// </summary>
        BRIDATODocument RecupererInfoDocument(string daaId);

        /// <summary>
        /// Met à jour les infos d'un document
        /// </summary>
        bool ModifierDocument(BRIDATODocument document);

        /// <summary>
        /// Affecter un critère à un document
        /// </summary>
        bool AffecterCritere(string daaId, string code, string valeur);

        /// <summary>
        /// Supprimer tous les critères d'un document donné
        /// </summary>
        bool SupprimerCritere(string daaId, string code);

        /// <summary>
        /// Récupérer le plan de classement du dossier (id) s'il a été renseigné une fois l'appel de la fonction GetDocument...
        /// </summary>
        long[] RecupererPlanDeClassementDossier();

        /// <summary>
        /// Retourner le nombre de Document dans la liste InfoDoc
        /// </summary>
        int RecupererNbListInfoDoc();

        /// <summary>
        /// Récupérer la liste InfoDoc
        /// </summary>
        BRIDATODocument[] RecupererListinfoDoc();

        /// <summary>
        /// Récupérer les informations d'un document de la liste InfoDoc
        /// </summary>
        BRIDATODocument RecupererInfoDocDansListe(int Position);

        /// <summary>
        /// Ajouter une arborescence dans le filtre arbo
        /// </summary>
        bool AjouterArbo(int IdArbo);

        /// <summary>
        /// Vider le tableau de l'arbo
        /// </summary>
        bool ViderListeArbo();

        /// <summary>
        /// Méthode qui récupère une liste d'identifiant GED grâce au nom du document ou à sa pièce en paramètre, à l'exercice et à l'arborescence.
        /// </summary>
        /// <returns>Une liste d'identifiant GED</returns>
        long[] RecupererDaaIdGedNomOuPiece(string arboGedId, string nomDocument, string piece, string exoCode);
        #endregion
    }
}
