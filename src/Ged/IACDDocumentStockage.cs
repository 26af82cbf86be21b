using NordaVex.Connexion;
using System;
using System.Runtime.InteropServices;

namespace NordaVex.Ged
{
    /// <summary>
    /// Interface IACDDocumentStockage
    /// </summary>
    [Guid("E4CF4BCC-860A-4026-85F0-7381E0C92EB5")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDDocumentStockage
    {
        #region Icom
        /// <summary>
        /// Identifiant unique du document a mettre à jour pour l'arborescence GED
        /// </summary>
        string ArbogedId
        { get; set; }
        /// <summary>
        /// Nom du Document affecté.
        /// </summary>
        string DocNom
        { get; set; }
        /// <summary>
        /// Origine du document à affecter
        /// </summary>
        string Origine
        { get; set; }
        /// <summary>
        /// Code de l'exercice associé au document. Peut être vide si le document n'est pas associé à un exercice précis ou s'il n'est pas comptable
        /// </summary>
        string ExoCode
        { get; set; }
        /// <summary>
        /// Sujet du document 
        /// </summary>
        string Sujet
        { get; set; }
        /// <summary>
        /// Commentaire associé au document
        /// </summary>
        string Commentaire
        { get; set; }
        /// <summary>
        /// Mot clef associé au document sous forme d'une chaine de caractère avec les différents mots clefs séparés par des points virgules 
        /// Exemple MotsClefs = "21_compta;Juridique;TDVR"
        /// </summary>
        string MotsClefs
        { get; set; }
        /// <summary>
        /// Niveau d'archivage du document. 
        /// 1 pour l'exercice en cours, 2 pour les immédiats, 3 pour les archives longues
        /// </summary>
        string NiveauArchive
        { get; set; }
        /// <summary>
        /// Une valeur numérique éventuelle associée au document (chiffre d'affaire, montant de CA, Solde De TVA...)
        /// </summary>
        string Chiffre
        { get; set; }
        /// <summary>
        ///  Permet de savoir si le document est diffusable à un client. Valable que pour DiA SOLO
        /// </summary>
        bool Diffusable
        { get; set; }
        /// <summary>
        /// Type de signature
        /// 0- pas signé
        /// 1 - Signature dessinée
        /// 2 - Signature image par importation
        /// 3 - Signature electronique
        /// </summary>
        int iTypeSignature
        { get; set; }
        /// <summary>
        /// Chemin d'accès du fichier à enregistrer avec le document.
        /// </summary>
        string Fichier
        { get; set; }
        /// <summary>
        /// ajoute un criteres de recherche avec l'arbo du dossier
        /// </summary>
        void ajouteCritere(string Code, string Value);
        /// <summary>
        /// Date du document à Stocker au format Iso (YYYYMMDD) si la date ne doit pas etre affecté à la date courante.
        /// </summary>
        bool ajouteDateHeureCreation(string datecreate);

        #endregion
    }
}
