/*
 * Declares the COM dispatch interfaces for invoice recognition: reading recognition files,
 * returning an extracted invoice, recording per-supplier positions and keywords, and splitting
 * documents that hold several invoices. IACDMIRF is the entry point: its Ajoute, Defini and Raz
 * members take configuration, and its Analyse and get members take paths and return result
 * objects. The other interfaces describe the objects those calls hand back: amounts per VAT rate,
 * stored positions, analysed pages and processed documents. Every interface here is IDispatch-only
 * with a fixed Guid, so clients bind by member name.
 */
using System;
using System.Runtime.InteropServices;
using NordaVex.OCR;

namespace NordaVex.Mirf
{
    #region Interface COM+

    #region Mirf
    /// <summary>
    /// The Guid is the interface identifier that COM clients register against. Changing it, or
    /// switching away from IDispatch, breaks clients built against the current one.
    /// </summary>
    [ComVisible(true),
    Guid("8A950345-0583-4068-B3C9-FB1F3112FA6F"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDMIRF
    {
        /// <summary>
        /// Read-only for COM callers. Most IACDMIRF methods report only a bool, so this text is the
        /// only detail a caller gets back through the interface.
        /// </summary>
        string errmsg
        {
            get;
        }

        string errmsgcomplet
        {
            get;
        }

        /// <summary>
        /// reinitLog is optional and exported with its default of false, so late-bound callers may
        /// pass only the file path.
        /// </summary>
        bool setLog(string sfile, bool reinitLog = false);

        bool AnalyseMIR(string path);

        bool AnalyseMIRXML(string path);

        /// <summary>
        /// Unlike AnalyseMIR, this takes a PDF path and a directory path rather than a single file.
        /// </summary>
        bool AnalyseMIRMultiPage(string cheminPDF, string cheminDossierMir);

        /// <summary>
        /// natureFacture is a plain int, and this interface places no range on it.
        /// </summary>
        bool AnalyseFacturX(string cheminXMLFacturX, int natureFacture);

        BRIDATOFacture getInfoFacture();

        BRIDATOFacture getInfoFacturX();

        /// <summary>
        /// Both flags are optional. A call with only the two paths runs with aggressif true and
        /// tresAggressif false.
        /// </summary>
        string[] decouperDocument(string pathDocument, string pathOCRDocument, bool aggressif = true, bool tresAggressif = false);

        BRIDATOApprentissageTiers getApprentissageTiers();

        BRIDATOIntelligenceTiers getIntelligenceTiers();

        bool AjouteTier(Tiers tiers);

        /// <summary>
        /// Validity dates arrive as strings and the rate as an int, so parsing and format rules
        /// belong to the implementing class.
        /// </summary>
        bool AjouteTauxTVA(string dateDebValide, string dateFinValide, int taux);

        bool AjouteRecoTTC(string mot);

        bool AjouteRecoHT(string mot);

        bool AjouteRecoTVA(string mot);

        bool AjoutRecoDate(string mot);

        bool AjoutRecoPiece(string mot);

        bool AjoutRecoAvoir(string mot);

        bool AjouteSeparateurFact(string mot);

        bool DefiniTiers(string numCompte);

        /// <summary>
        /// In C#, a four-argument call such as DefiniTTC_XY(10, 20, 110, 40) binds to this
        /// overload, because the five-parameter one would need its default filled in. The idPage
        /// form runs only when idPage is passed explicitly. The other _XY pairs below follow the
        /// same rule.
        /// </summary>
        bool DefiniTTC_XY(Int32 left, Int32 top, Int32 right, Int32 bottom);

        /// <summary>
        /// Type library export gives overloaded names a numeric suffix, so COM clients see this
        /// overload under a different name from the four-argument one.
        /// </summary>
        bool DefiniTTC_XY(Int32 left, Int32 top, Int32 right, Int32 bottom, int idPage = 1);

        bool DefiniTTC(Int32 montant);

        /// <summary>
        /// taux comes first and selects which VAT rate the HT box belongs to. Several rates can
        /// each get their own box.
        /// </summary>
        bool DefiniHT_XY(Int32 taux, Int32 left, Int32 top, Int32 right, Int32 bottom);

        bool DefiniHT_XY(Int32 taux, Int32 left, Int32 top, Int32 right, Int32 bottom, int idPage = 1);

        bool DefiniHT(Int32 taux, Int32 montant);

        bool DefiniTVA_XY(Int32 taux, Int32 left, Int32 top, Int32 right, Int32 bottom);

        bool DefiniTVA_XY(Int32 taux, Int32 left, Int32 top, Int32 right, Int32 bottom, int idPage = 1);

        bool DefiniTVA(Int32 taux, Int32 montant);

        bool DefiniPiece_XY(Int32 left, Int32 top, Int32 right, Int32 bottom);

        bool DefiniPiece_XY(Int32 left, Int32 top, Int32 right, Int32 bottom, int idPage = 1);

        bool DefiniPiece(string numeroPiece);

        bool DefiniDate_XY(Int32 left, Int32 top, Int32 right, Int32 bottom);

        bool DefiniDate_XY(Int32 left, Int32 top, Int32 right, Int32 bottom, int idPage = 1);

        /// <summary>
        /// Takes the date as text, whereas the _XY form gives its position as a box.
        /// </summary>
        bool DefiniDate(string date);

        bool RazTiers();

        bool RazConfigReconnaisance();

    }
    #endregion

    #region MirfUtil

    [ComVisible(true),
    Guid("997E2E7D-1E54-4816-B758-4F516E73D090"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDMIRFUtil
    {
        /// <summary>
        /// Turns one analysis into an array of analyses. It uses the same two optional flags, with
        /// the same defaults, as decouperDocument.
        /// </summary>
        BRIDATODocumentAnalyse[] DecoupeDocumentAnalyse(BRIDATODocumentAnalyse documentAnalyse, bool aggressif = true, bool tresAggressif = false);

        BRIDATODocumentAnalyse getDocumentAnalye(BRIDATOMirf mirf, NordaVex.OCR.ACDOCRDocument ocrDocument);

        /// <summary>
        /// Returns a count rather than the split result. It accepts the same flags, so a caller can
        /// compare counts between the aggressif settings.
        /// </summary>
        int nombreFactureDocument(BRIDATOMirf mirf, NordaVex.OCR.ACDOCRDocument ocrDocument, bool aggressif = true, bool tresAggressif = false);
    }
    #endregion

    #region ApprentissageTiers

    [ComVisible(true),
    Guid("4AD93E5E-D701-43E6-9B3C-62F24E630A55"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDApprentissageTiers
    {

        /// <summary>
        /// The stored positions are exposed read-only here; through this interface they are only
        /// set by the Defini calls.
        /// </summary>
        BRIDATOPositionApprentissage Date
        {
            get;
        }

        BRIDATOPositionApprentissage Piece
        {
            get;
        }

        BRIDATOPositionApprentissage TTC
        {
            get;
        }

        /// <summary>
        /// An array because each element carries its own taux: one entry per VAT rate, for example
        /// two entries for an invoice with two rates.
        /// </summary>
        BRIDATOPositionApprentissageHTTVA[] HT
        {
            get;
        }

        BRIDATOPositionApprentissageHTTVA[] TVA
        {
            get;
        }

    }

    #endregion

    #region IntelligenceTiers

    [ComVisible(true),
    Guid("FC30D000-419E-47FA-987F-FD4D988F4E8B"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDIntelligenceTiers
    {

        /// <summary>
        /// All properties here are read-write, unlike the read-only IACDApprentissageTiers.
        /// </summary>
        string ModeleNumeroPiece
        {
            get;
            set;
        }

        /// <summary>
        /// Each direction is a bare int, and the interface gives no fixed set of values.
        /// </summary>
        int directionPiece
        {
            get;
            set;
        }

        string motClefPiece
        {
            get;
            set;
        }


        int directionTTC
        {
            get;
            set;
        }

        string motClefTTC
        {
            get;
            set;
        }


        int directionHT
        {
            get;
            set;
        }

        string motClefHT
        {
            get;
            set;
        }


        int directionTVA
        {
            get;
            set;
        }

        string motClefTVA
        {
            get;
            set;
        }

    }

    #endregion

    #region Montant

    [ComVisible(true),
    Guid("BFCB4E4A-E661-40FF-90CE-00DDE44A1B67"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDMontant
    {
        BRIDATOPosition TTC
        {
            get;
        }

        /// <summary>
        /// One element per rate. Each one pairs a taux with its HT and TVA positions, as
        /// IACDMontantHT shows.
        /// </summary>
        BRIDATOMontantHT[] HT
        {
            get;
        }

        bool bdiagnostic
        {
            get;
        }

    }

    #endregion

    #region MontantHT

    [ComVisible(true),
    Guid("6D298A2D-B393-434F-9DF8-1A596F016BF6"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDMontantHT
    {
        int taux
        {
            get;
        }

        BRIDATOPosition HT
        {
            get;
        }

        BRIDATOPosition TVA
        {
            get;
        }

    }
    #endregion

    #region PositionApprentissage

    [ComVisible(true),
    Guid("BA73B17C-E7D2-4D12-911B-E94E13558E10"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDPositionApprentissage
    {

        /// <summary>
        /// Coordinates are doubles here, while the Defini*_XY methods take Int32, so values read
        /// back may need rounding before they are passed to those methods.
        /// </summary>
        double left
        {
            get;
        }

        double right
        {
            get;
        }

        double top
        {
            get;
        }

        double bottom
        {
            get;
        }

        /// <summary>
        /// Matches the idPage argument of the Defini*_XY overloads.
        /// </summary>
        int idPage
        {
            get;
        }
    }
    #endregion

    #region PositionApprentissageHTTVA

    [ComVisible(true),
    Guid("462B4EA7-E7B2-4691-A809-3AF2DB9BAC5F"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDPositionApprentissageHTTVA
    {
        int taux
        {
            get;
        }

        double left
        {
            get;
        }

        double right
        {
            get;
        }

        double top
        {
            get;
        }

        double bottom
        {
            get;
        }

        int idPage
        {
            get;
        }
    }
    #endregion

    #region DocumentAnalyse

    [ComVisible(true),
    Guid("3D32FD1F-AE37-4D3B-88B6-915BC3E54BC9"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDDocumentAnalyse
    {
        /// <summary>
        /// Read-only array. Callers change an analysis only by loading it from XML.
        /// </summary>
        BRIDATOPageAnalysee[] pagesAnalysees
        {
            get;
        }

        /// <summary>
        /// Takes a directory, while loadDocumentAnalyseFromXML takes the path of one XML file.
        /// </summary>
        void SauvegardeDocumentAnalyse(string dirPath);

        void loadDocumentAnalyseFromXML(string xmlPath);

        bool isRegroupe
        {
            get;
        }
    }
    #endregion

    #region PageAnalysee

    [ComVisible(true),
    Guid("7253DB2C-214B-4B9A-AB44-EB9D039B0E85"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDPageAnalysee
    {
        NordaVex.OCR.ACDOCRPage page
        {
            get;
        }

        BRIDATOFacture facture
        {
            get;
        }

        BRIDATOPosition informationNumeroPage
        {
            get;
        }

        int idPage
        {
            get;
        }

    }
    #endregion

    #region DocumentTraite

    [ComVisible(true),
    Guid("F6ABD146-EF68-42FC-9684-A2CE39D9FE25"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDDocumentTraite
    {

        /// <summary>
        /// The OCR document can be replaced, but facture is get-only and is filled through
        /// ChargeDocumentTraite.
        /// </summary>
        NordaVex.OCR.ACDOCRDocument ocrDocument
        {
            get;
            set;
        }

        BRIDATOFacture facture
        {
            get;
        }

        void ChargeDocumentTraite(BRIDATOMirf unMirf, BRIDATODocumentAnalyse documentAnalyse);
    }
    #endregion

    #region FactureTraitee

    [ComVisible(true),
    Guid("2944EDC4-2E4B-4DC3-8299-A6C9FF343434"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDFactureTraitee
    {
        NordaVex.OCR.ACDOCRDocument ocrDocument { get; set; }

        BRIDATOFacture facture { get; }

        bool isFactureX{ get; set; }
        
        bool isComplete { get; set; }    

        /// <summary>
        /// Returns bool, unlike SauvegardeDocumentAnalyse, which returns void.
        /// </summary>
        bool SauvegardeFactureTraitee(string dirPath);

        void ChargeFactureTraitee(string filesXml);

    }

    #endregion
    #endregion

}
