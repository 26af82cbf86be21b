/*
 * Declares the COM dispatch interfaces for a document store: connecting, choosing a folder,
 * storing, fetching, reserving and splitting documents, and reading their state. IACDiDepot is the
 * entry point. It returns IACDInfoDociDepot-shaped records and accepts an
 * IACDFiltreDociDepot-shaped filter for listing. Document types are read-only id and label pairs.
 * Store calls can take an optional type that defaults to null.
 */
using System;
using System.Runtime.InteropServices;

namespace NordaVex.iDepot
{
    #region Interface COM+

    /// <summary>
    /// All properties are write-only: a caller fills the filter in and passes it to
    /// getInfoDocuments, but cannot read the filter back through this interface.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDFiltreDociDepot
    {
        BRIDATOTypeiDepot type { set; }

        bool reserve { set; }

        bool prisEnCompte { set; }
    }

    /// <summary>
    /// Most members are read-only. nomFichier, decoupe, pdociAvac and the PIC and status fields are
    /// settable, so sauvegardeDocument can persist those changes.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDInfoDociDepot
    {
        string id { get; }

        BRIDATOTypeiDepot type { get; }

        string nomFichier { get; set; }

        bool reserve { get; }

        bool prisEnCompte { get; }

        string commentaire { get; }

        int decoupe { get; set; }

        bool facturX { get; }

        int pdociAvac { get; set; }

        /// <summary>
        /// Write-only. Callers can set the code but cannot read it through this interface.
        /// </summary>
        int codeErreurAvac { set; }

        int OcrEtat { get; }

        int codeErreur { get; }

        string libelleErreur { get; }

        string PicId { get; set; }

        int StatutErreurBridato { get; set; }

        int StatutErreurPic { get; set; }

        DateTime DateMiseADispo { get; set; }

        /// <summary>
        /// Read-only reference to a collaborator object.
        /// </summary>
        NordaVex.Connexion.Collaborateur collaborateurPriseEnCompte { get; }
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDTypeiDepot
    {
        string id { get; }

        string Libelle { get; }
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDiDepot
    {
        string errmsg
        {
            get;
        }

        string errmsgcomplet
        {
            get;
        }

        bool Connect(string psUser, string psPass, string psServeur, string psBase);

        /// <summary>
        /// Same server and database arguments as Connect, but with a separate service credential
        /// pair.
        /// </summary>
        bool ConnectService(string psUserBridatoSys, string psPassBridatoSys, string psServeur, string psBase);

        void Deconnect();

        bool setLog(string sfile, bool reinitLog = false);

        bool SetCodeDossier(string sadrcode);

        /// <summary>
        /// An alternative to SetCodeDossier that selects the folder by SIRET.
        /// </summary>
        bool SetCodeDossierFromSiret(string ssiret);

        BRIDATOTypeiDepot[] getTypes();

        BRIDATOTypeiDepot[] getTypesFacturesAchats();

        BRIDATOTypeiDepot[] getTypesFacturesVentes();

        BRIDATOTypeiDepot[] getTypesDivers();

        BRIDATOTypeiDepot[] getTypesDonnées();

        BRIDATOTypeiDepot getType(string idType);

        /// <summary>
        /// Returns a bool. stockDocumentIDepot takes the same arguments but returns a long.
        /// </summary>
        bool stockDocument(string cheminfichier, BRIDATOTypeiDepot typeiDepot = null);

        long stockDocumentIDepot(string cheminfichier, BRIDATOTypeiDepot typeiDepot = null);

        /// <summary>
        /// Takes several file paths and returns one info record per stored document. directory is
        /// optional and defaults to null.
        /// </summary>
        BRIDATOInfoDociDepot[] StockDocumentDecoupe(string[] files, BRIDATOTypeiDepot typeiDepot = null, string directory = null);

        /// <summary>
        /// The content arrives as a raw address plus a byte count, not as a managed array, so the
        /// bytes at ptrBuffer must stay valid for tailleBuffer bytes during the call.
        /// </summary>
        long AjouterDocument(string nomFichier, nint ptrBuffer, long tailleBuffer, BRIDATOTypeiDepot typeiDepot = null);

        /// <summary>
        /// Same pointer and length convention as AjouterDocument. It identifies the document by id
        /// instead of a file name.
        /// </summary>
        bool ModifierDocument(string idPaniereDoc, nint ptrBuffer, long tailleBuffer);

        bool supprimeDocument(string idPaniereDoc);

        string getDocument(string idPaniereDoc);

        string transfertDocumentEnGed(string idPaniereDoc, string idarboged, string sdate, string snom);

        BRIDATOInfoDociDepot[] getInfoDocuments(BRIDATOFiltreDociDepot filtre);

        BRIDATOInfoDociDepot getInfoDocument(string idPanieredoc);

        bool sauvegardeDocument(BRIDATOInfoDociDepot doc);

        /// <summary>
        /// Paired with libereDocument. Both take the document id and return a bool.
        /// </summary>
        bool reserveDocument(string idPanieredoc);

        bool libereDocument(string idPanieredoc);

        string getOCRDocument(string idPaniereDoc);

        /// <summary>
        /// mirfDirectory defaults to an empty string.
        /// </summary>
        bool AnnulerTransfert(BRIDATOInfoDociDepot doc, string fichier, string daaId, string mirfDirectory = "");

        /// <summary>
        /// Takes a page number for the split and an optional password, and returns a string.
        /// </summary>
        string DecouperPdfEn2(BRIDATOInfoDociDepot doc, int numeroPage, string fichier, string password = "");

        string DecouperEtRemplacerDocumentAvecMIRF(BRIDATOInfoDociDepot doc);

        /// <summary>
        /// repMirf defaults to an empty string.
        /// </summary>
        bool SupprimerPageDocument(BRIDATOInfoDociDepot doc, int numeroPage, string fichier, string repMirf = "");

        bool SupprimerDocumentPanierePDP(string DocPDPId, int idDoc);

        bool MiseAJourStatutCodeBRIDATO(string DocPDPId, int CodeErreur, int docId);

        /// <summary>
        /// Returns an int rather than a bool.
        /// </summary>
        int DecouperPdfAvecIA(BRIDATOInfoDociDepot doc);
    }
    #endregion
}
