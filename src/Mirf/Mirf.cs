/*
 * Bridges the COM-facing OCR and invoice types to the MIRF analysis library. BRIDATOFactureTraitee
 * holds one processed invoice and rebuilds OCR documents field by field in each direction, through
 * classification, pages and characters. ACDMIRFUtil analyses an OCR document page by page into a
 * DocumentAnalyse and splits that into separate documents. nombreFactureDocument chains the two
 * steps to count the pieces. Failures return false, null or -1, with the text in errmsg and
 * errmsgcomplet.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using BRIDATO.SQL;
using NordaVex.OCR;
using MIRF;
using System.IO;

#pragma warning disable CS0108 // Masque l'héritage du membre.
#pragma warning disable CS0114 // Masque l'héritage du membre.

namespace NordaVex.Mirf
{
    /// <summary>
    /// Wraps a MIRF processed invoice; the invoice, its OCR document and the two flags live in
    /// factureTraitee, and the properties read or write through it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOFactureTraitee : BRIDATOCommon, IACDFactureTraitee
    {
        internal MIRF.BRIDATOMirf.FactureTraitee factureTraitee;

        public BRIDATOFactureTraitee(MIRF.BRIDATOMirf.Facture fact, ACDOCRDocument doc, bool isFactX, bool isCplt)
        {
            factureTraitee = new MIRF.BRIDATOMirf.FactureTraitee();
            factureTraitee.facture = fact;
            // Each page's classification, size, number and characters are copied into the
            // library's OCR types; with a null doc no OCR document is attached.
            if (doc != null)
                factureTraitee.ocrDocument = new BRIDATO.Util.ACDOCR.OCRDocument(
                    doc.pages.Select(T => new BRIDATO.Util.ACDOCR.OCRPage(
                        new BRIDATO.Util.ACDOCR.Classfication(T.informationsFacture.siren, T.informationsFacture.page, T.informationsFacture.confidenceSiren),
                        T.height, T.width, T.numeroPage, T.caracteres.Select(
                            X => new BRIDATO.Util.ACDOCR.OCRCaractere(X.nbocr, X.left, X.right, X.top, X.bottom, X.text, X.isSuspicious)).ToArray()))
                        .ToArray(), doc.file, doc.documentModifie);
            factureTraitee.isFactureX = isFactX;
            factureTraitee.isComplete = isCplt;
        }

        public ACDOCRDocument ocrDocument
        {
            // A new document is built on every read, so edits to the returned object are kept only
            // when assigned back through the setter.
            get => new ACDOCRDocument(factureTraitee.ocrDocument.pages
                .Select(T => new ACDOCRPage(
                    new ACDOCRClassification(T.informationsFacture.siren, T.informationsFacture.page, T.informationsFacture.confidenceSiren),
                    T.height, T.width, T.numeroPage, T.caracteres.Select(
                        X => new ACDOCRCaractere(X.nbocr, X.left, X.right, X.top, X.bottom, X.text, X.isSuspicious)).ToArray()))
                    .ToArray(), factureTraitee.ocrDocument.file, factureTraitee.ocrDocument.documentModifié);
            set => factureTraitee.ocrDocument = new BRIDATO.Util.ACDOCR.OCRDocument(value.pages
                .Select(T => new BRIDATO.Util.ACDOCR.OCRPage(
                    new BRIDATO.Util.ACDOCR.Classfication(T.informationsFacture.siren, T.informationsFacture.page, T.informationsFacture.confidenceSiren),
                    T.height, T.width, T.numeroPage, T.caracteres.Select(
                        X => new BRIDATO.Util.ACDOCR.OCRCaractere(X.nbocr, X.left, X.right, X.top, X.bottom, X.text, X.isSuspicious)).ToArray()))
                    .ToArray(), value.file, value.documentModifie);
        }

        /// <summary>
        /// Each read wraps the stored invoice in a new BRIDATOFacture.
        /// </summary>
        public BRIDATOFacture facture => new BRIDATOFacture(factureTraitee.facture);

        public bool isFactureX
        {
            get => factureTraitee.isFactureX;
            set => factureTraitee.isFactureX = value;
        }

        public bool isComplete
        {
            get => factureTraitee.isComplete;
            set => factureTraitee.isComplete = value;
        }

        public bool SauvegardeFactureTraitee(string dirPath)
        {
            razError();
            // The library call returns only a bool, so a failure puts the same fixed message in
            // both fields.
            if (factureTraitee.SauvegardeFactureTraitee(dirPath))
                return true;
            errmsg = "Impossible de sauvegarder le document";
            errmsgcomplet = "Impossible de sauvegarder le document";
            return false;
        }

        public void ChargeFactureTraitee(string xmlPath)
        {
            razError();
            var xml = new FileInfo(xmlPath);
            // A missing file or a failed load sets only the messages and leaves the current
            // invoice in place.
            if (!xml.Exists)
            {
                errmsg = "Le fichier XML est introuvable";
                errmsgcomplet = "Le fichier XML est introuvable";
                return;
            }
            try
            {
                factureTraitee = MIRF.BRIDATOMirf.FactureTraitee.ChargeFactureTraitee(xml);
            }
            catch (Exception ex)
            {
                errmsg = "Impossible de charger la facture.";
                errmsgcomplet = "Impossible de charger la facture, err : " + ex.Message;
            }
        }
    }


    [ClassInterface(ClassInterfaceType.None)]
    public class ACDMIRFUtil : BRIDATOCommon, IACDMIRFUtil
    {

        /// <summary>
        /// Each analysed page is rebuilt in the library's form with its id, OCR page and underlying
        /// invoice, MIRF splits the document, and every piece is wrapped. The two flags choose how
        /// aggressive the split is, and any error returns null.
        /// </summary>
        public BRIDATODocumentAnalyse[] DecoupeDocumentAnalyse(BRIDATODocumentAnalyse documentAnalyse, bool aggressif = true, bool tresAggressif = false)
        {
            razError();
            try
            {
                return MIRF.BRIDATOMirf.DecoupeDocumentAnalyse(new MIRF.BRIDATOMirf.DocumentAnalyse(
                    documentAnalyse.pagesAnalysees.Select(T => new MIRF.BRIDATOMirf.PageAnalysee(T.idPage, new BRIDATO.Util.ACDOCR.OCRPage(
                            new BRIDATO.Util.ACDOCR.Classfication(T.page.informationsFacture.siren, T.page.informationsFacture.page, T.page.informationsFacture.confidenceSiren),
                            T.page.height, T.page.width, T.page.numeroPage, T.page.caracteres.Select(
                                X => new BRIDATO.Util.ACDOCR.OCRCaractere(X.nbocr, X.left, X.right, X.top, X.bottom, X.text, X.isSuspicious)).ToArray()), T.facture.facture))
                        .ToList()), aggressif, tresAggressif).ToList()
                    .Select(T => new BRIDATODocumentAnalyse(T))
                    .ToArray();
            }
            catch (Exception ex)
            {
                errmsg = "Une erreur est survenue durant le découpage.";
                errmsgcomplet = "Une erreur est survenue durant le découpage, err : " + ex.Message;
                return null;
            }
        }

        public BRIDATODocumentAnalyse getDocumentAnalye(BRIDATOMirf mirf, ACDOCRDocument ocrDocument)
        {
            razError();
            try
            {
                // Receives one analysed entry per OCR page.
                MIRF.BRIDATOMirf.DocumentAnalyse documentModele = new MIRF.BRIDATOMirf.DocumentAnalyse();

                // The analyser is shared across pages, so getInfoFacture must follow AnalyseMir
                // for the same page to read that page's result.
                MIRF.BRIDATOMirf mir = mirf.mymirf;
                BRIDATO.Util.ACDOCR.OCRDocument ocrDoc =
                    new BRIDATO.Util.ACDOCR.OCRDocument(ocrDocument.pages.Select(
                            T => new BRIDATO.Util.ACDOCR.OCRPage(
                                new BRIDATO.Util.ACDOCR.Classfication(T.informationsFacture.siren, T.informationsFacture.page, T.informationsFacture.confidenceSiren),
                                T.height, T.width, T.numeroPage, T.caracteres.Select(
                                    X => new BRIDATO.Util.ACDOCR.OCRCaractere(X.nbocr, X.left, X.right, X.top, X.bottom, X.text, X.isSuspicious)).ToArray()))
                        .ToArray(), ocrDocument.file, ocrDocument.documentModifie);
                int numeroPageFacture = 1;
                foreach (var ocrPage in ocrDoc.pages)
                {
                    // Each page is analysed alone in a one-page document, so invoice details come
                    // from that page only.
                    var ocrLocal = new BRIDATO.Util.ACDOCR.OCRDocument();
                    ocrLocal.ajoutePage(ocrPage);
                    mir.AnalyseMir(ocrLocal);
                    MIRF.BRIDATOMirf.PageAnalysee pa = new MIRF.BRIDATOMirf.PageAnalysee();
                    pa.ocrPage = ocrLocal.pages[0];
                    pa.facture = mir.getInfoFacture(false);
                    // idPage numbers pages from 1 in input order.
                    pa.idPage = numeroPageFacture;
                    documentModele.pagesAnalysees.Add(pa);
                    numeroPageFacture++;
                    // The counter is incremented before the page-number lookup, so the first page
                    // gets idPage 1 while getInfoNumPage receives 2. When the first match's text
                    // is "null" the fallback search runs, and an empty result from either search
                    // throws on [0], which ends in null.
                    MIRF.BRIDATOMirf.positionMot numPage = MIRF.BRIDATOMirf.getInfoNumPage(ocrPage.caracteres, numeroPageFacture)[0];
                    if (numPage.text == "null")
                        numPage = MIRF.BRIDATOMirf.getInfoNumPageRattrapage(ocrPage.caracteres, numeroPageFacture)[0];
                    int numeroPageFindOcr = MIRF.BRIDATOMirf.getNumeroPage(numPage.text);
                    pa.motInformationNumeroPage = numPage;
                    // The page number read from the page text replaces the number on pa's OCR
                    // page.
                    pa.ocrPage.numeroPage = numeroPageFindOcr;
                }
                return new BRIDATODocumentAnalyse(documentModele);
            }
            catch (Exception ex)
            {
                errmsg = "Une erreur est survenue durant la récupération du document";
                errmsgcomplet = "Une erreur est survenue durant la récupération du document, err : " + ex.Message;
                return null;
            }
        }

        public ACDMIRFUtil()
        {
        }

        /// <summary>
        /// If analysis or splitting fails, returns -1 with that step's message in errmsg.
        /// </summary>
        public int nombreFactureDocument(BRIDATOMirf mirf, ACDOCRDocument ocrDocument, bool aggressif = true, bool tresAggressif = false)
        {
            // Splitting runs only if analysis produced a document, and the count is the number of
            // pieces the split returns.
            var documentAnalyse = getDocumentAnalye(mirf, ocrDocument);
            if (documentAnalyse == null)
                return -1;
            var decoupage = DecoupeDocumentAnalyse(documentAnalyse, aggressif, tresAggressif);
            return decoupage?.Length ?? -1;
        }
    }
}
