using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace NordaVex.OCR
{
    /// <summary>
    /// Classe contenant les outils pour la manipulation des flux OCR
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class ACDOCRUtil : BRIDATOCommon, IACDOCRUtil
    {
        /// <summary>
        /// Fonction du chargement du flux Diva
        /// </summary>
        /// <param name="filePdf">Chemin complet du fichier PDF</param>
        /// <param name="dirPath">Chemin du répertoire des fichiers XML</param>
        /// <returns>
        /// Retourne le document OCR chargé
        /// </returns>
        public ACDOCRDocument GetACDOCRDocument(string filePdf, string dirPath)
        {
            // Both paths are checked before loading. Each failure returns null with errmsg set, so
            // callers must test for null.
            razError();
            FileInfo fpdf = new FileInfo(filePdf);
            if (!fpdf.Exists)
            {
                errmsg = "Le fichier pdf est introuvable.";
                errmsgcomplet = "Le fichier pdf est introuvable.";
                return null;
            }
            DirectoryInfo diXml = new DirectoryInfo(dirPath);
            if (!diXml.Exists)
            {
                errmsg = "Le répertoire est introuvable.";
                errmsgcomplet = "Le répertoire est introuvable.";
                return null;
            }
            ACDOCRDocument documentdata = new ACDOCRDocument();
            BRIDATO.Util.ACDOCR.OCRDocument document = new BRIDATO.Util.ACDOCR.OCRDocument();
            try
            {
                // A load failure is caught and recorded in errmsg, and the method returns null.
                document = BRIDATO.Util.ACDOCR.getDocument(fpdf, diXml);
            }
            catch (Exception ex)
            {
                errmsg = "Impossible de charger le document.";
                errmsgcomplet = "Impossible de charger le document, err : " + ex.Message;
                return null;
            }

            // The result is a deep copy of the loaded pages and characters, with the file name and
            // modification flag carried over.
            return new ACDOCRDocument(document.pages.Select(T => new ACDOCRPage(new ACDOCRClassification(T.informationsFacture.siren, T.informationsFacture.page, T.informationsFacture.confidenceSiren),
                T.height, T.width, T.numeroPage, T.caracteres.Select(X => new ACDOCRCaractere(X.nbocr, X.left, X.right, X.top, X.bottom, X.text, X.isSuspicious)).ToArray())).ToArray(), document.file, document.documentModifié);
        }

        /// <summary>
        /// Fonction pour concaténer les pages de deux documents OCR
        /// </summary>
        /// <param name="doc1">Document 1</param>
        /// <param name="doc2">Document 2</param>
        /// <returns>
        /// Le document concaténé
        /// </returns>
        public ACDOCRDocument ConcateneDocument(ACDOCRDocument doc1, ACDOCRDocument doc2)
        {
            razError();
            // A null argument is treated as an empty document, so concatenating with null keeps
            // only the other document's pages.
            BRIDATO.Util.ACDOCR.OCRDocument p1 = doc1?.doc ?? new BRIDATO.Util.ACDOCR.OCRDocument();
            BRIDATO.Util.ACDOCR.OCRDocument p2 = doc2?.doc ?? new BRIDATO.Util.ACDOCR.OCRDocument();
            BRIDATO.Util.ACDOCR.OCRDocument p3 = new BRIDATO.Util.ACDOCR.OCRDocument();
            try
            {
                // Exceptions are caught and reported through errmsg. The caller keeps its own
                // documents unchanged because only their wrapped objects are read.
                p3 = BRIDATO.Util.ACDOCR.ConcateneDocument(p1, p2);
            }
            catch (Exception ex)
            {
                errmsg = "Impossible de concaténer les documents";
                errmsgcomplet = "Impossible de concaténer les documents, err : " + ex.Message;
            }

            // The concatenated result is copied into new wrappers, so it shares no page objects
            // with doc1 or doc2.
            return new ACDOCRDocument(p3.pages.Select(T => new ACDOCRPage(new ACDOCRClassification(T.informationsFacture.siren, T.informationsFacture.page, T.informationsFacture.confidenceSiren),
                T.height, T.width, T.numeroPage, T.caracteres.Select(X => new ACDOCRCaractere(X.nbocr, X.left, X.right, X.top, X.bottom, X.text, X.isSuspicious)).ToArray())).ToArray(), p3.file, p3.documentModifié);
        }

        /// <summary>
        /// Fonction du chargement d'un flux OCR via un fichier MIR
        /// </summary>
        /// <param name="filePath">Le chemin complet du fichier MIR. (.../DIVA_DIRECTORY/PROJ_00000/Remplace/MIRrempl/Facture-xxxx-x.mir)</param>
        /// <returns>
        /// Retourne la page correspondant au fichier MIR
        /// </returns>
        public ACDOCRPage ChargePageFromMIR(string filePath)
        {
            razError();
            // A missing file returns null with errmsg set.
            FileInfo fi = new FileInfo(filePath);
            if (!fi.Exists)
            {
                errmsg = "Fichier MIR introuvable.";
                errmsgcomplet = "Fichier MIR introuvable.";
                return null;
            }
            BRIDATO.Util.ACDOCR.OCRPage page = new BRIDATO.Util.ACDOCR.OCRPage();
            try
            {
                // Any parse or read error is caught below. The method then returns null rather
                // than a partial page.
                page = BRIDATO.Util.ACDOCR.ChargeMir(fi);
            }
            catch (Exception ex)
            {
                errmsg = "Impossible de charger le fichier MIR.";
                errmsgcomplet = "Impossible de charger le fichier MIR, err : " + ex.Message;
                return null;
            }

            // The page, its classification and its characters are copied into new wrappers.
            return new ACDOCRPage(new ACDOCRClassification(page.informationsFacture.siren, page.informationsFacture.page, page.informationsFacture.confidenceSiren),
                page.height, page.width, page.numeroPage, page.caracteres.Select(X => new ACDOCRCaractere(X.nbocr, X.left, X.right, X.top, X.bottom, X.text, X.isSuspicious)).ToArray());
        }
    }
}
