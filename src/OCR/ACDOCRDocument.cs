using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace NordaVex.OCR
{
    /// <summary>
    /// Classe pour la manipulation d'un document par l'OCR
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class ACDOCRDocument : BRIDATOCommon, IACDOCRDocument
    {
        /// <summary>
        /// Variable interne pour la manipulation de l'OCR
        /// </summary>
        internal BRIDATO.Util.ACDOCR.OCRDocument doc;
        /// <summary>
        /// Le constructeur de la page par défaut
        /// </summary>
        public ACDOCRDocument()
        {
            // All members forward to this wrapped document. Loading from XML replaces it entirely.
            doc = new BRIDATO.Util.ACDOCR.OCRDocument();
        }
        /// <summary>
        /// Constructeur du document
        /// </summary>
        /// <param name="pages">Liste des pages du document</param>
        /// <param name="file">Le nom du fichier ORC sans l'extension</param>
        /// <param name="documentModifie">Indicateur de modification du document</param>
        public ACDOCRDocument(ACDOCRPage[] pages, string file, bool documentModifie)
        {
            // Deep copy: each page, its classification and each character are rebuilt. Later
            // changes to the caller's pages do not affect the document, and null pages throw.
            doc = new BRIDATO.Util.ACDOCR.OCRDocument(pages.Select(T => new BRIDATO.Util.ACDOCR.OCRPage(
                new BRIDATO.Util.ACDOCR.Classfication(T.informationsFacture.siren, T.informationsFacture.page, T.informationsFacture.confidenceSiren),
                T.height, T.width, T.numeroPage, T.caracteres.Select(X => new BRIDATO.Util.ACDOCR.OCRCaractere(X.nbocr, X.left, X.right, X.top, X.bottom, X.text, X.isSuspicious)).ToArray())).ToArray(),
                file, documentModifie);
        }
        /// <summary>
        /// Liste des pages du document
        /// </summary>
        /// <returns>
        /// Liste des pages du document
        /// </returns>
        /// <value>
        /// Liste des pages du document
        /// </value>
        public ACDOCRPage[] pages
        {
            get
            {
                // Each read rebuilds every page and character. Changing a returned page does not
                // alter the document; pass it to ajoutePage or the constructor instead.
                return doc.pages.Select(T => new ACDOCRPage(new ACDOCRClassification(T.informationsFacture.siren, T.informationsFacture.page, T.informationsFacture.confidenceSiren),
                T.height, T.width, T.numeroPage, T.caracteres.Select(X => new ACDOCRCaractere(X.nbocr, X.left, X.right, X.top, X.bottom, X.text, X.isSuspicious)).ToArray())).ToArray();
            }
            set
            {
                doc.pages = value.Select(T => new BRIDATO.Util.ACDOCR.OCRPage(
                    new BRIDATO.Util.ACDOCR.Classfication(T.informationsFacture.siren, T.informationsFacture.page, T.informationsFacture.confidenceSiren), T.height, T.width, T.numeroPage,
                    T.caracteres.Select(X => new BRIDATO.Util.ACDOCR.OCRCaractere(X.nbocr, X.left, X.right, X.top, X.bottom, X.text, X.isSuspicious)).ToArray())).ToArray();
            }
        }
        /// <summary>
        /// Le nom du fichier ORC sans l'extension
        /// </summary>
        /// <value>
        /// Le nom du fichier ORC sans l'extension
        /// </value>
        /// <returns>
        /// Le nom du fichier ORC sans l'extension
        /// </returns>
        public string file { get => doc.file; set => doc.file = value; }
        /// <summary>
        /// Indicateur de modification du document
        /// </summary>
        /// <value>
        /// Indicateur de modification
        /// </value>
        /// <returns>
        /// Indicateur de modification
        /// </returns>
        public bool documentModifie { get => doc.documentModifié; set => doc.documentModifié = value; }
        /// <summary>
        /// Fonction de suppression de page
        /// </summary>
        /// <param name="page">Index de la page -1</param>
        public void deletePage(int page)
        {
            // The index convention and the out-of-range behaviour are those of the underlying
            // document; nothing is checked here.
            doc.deletePage(page);
        }
        /// <summary>
        /// Fonction d'ajout de page
        /// </summary>
        /// <param name="newPage">La page à ajouter</param>
        public void ajoutePage(ACDOCRPage newPage)
        {
            BRIDATO.Util.ACDOCR.OCRPage page = new BRIDATO.Util.ACDOCR.OCRPage(
                new BRIDATO.Util.ACDOCR.Classfication(newPage.informationsFacture.siren, newPage.informationsFacture.page,
                newPage.informationsFacture.confidenceSiren), newPage.height, newPage.width, newPage.numeroPage, newPage.caracteres.Select(X => new BRIDATO.Util.ACDOCR.OCRCaractere(X.nbocr, X.left, X.right, X.top, X.bottom, X.text, X.isSuspicious)).ToArray());
            // The page is rebuilt from the wrapper's values before being added, so the document
            // never shares state with the caller's ACDOCRPage.
            doc.ajoutePage(page);
        }
        /// <summary>
        /// Fonction de déplacement de page
        /// </summary>
        /// <param name="page1">Page déplacé</param>
        /// <param name="page2">Page à remplacer</param>
        public void deplacePage(int page1, int page2)
        {
            // Forwards both indices unchanged. Their meaning and bounds checks belong to the
            // underlying document.
            doc.deplacePage(page1, page2);
        }
        /// <summary>
        /// Fonction de chargement des informations d'un document OCR à l'aide du fichier XML.
        /// </summary>
        /// <param name="xmlPath">
        /// Chemin complet du fichier XML
        /// </param>
        public void loadFromXML(string xmlPath)
        {
            // Resets the error state, so errmsg only describes this load.
            razError();
            FileInfo fi = new FileInfo(xmlPath);
            if (!fi.Exists)
            {
                errmsg = "Le fichier est introuvable.";
                errmsgcomplet = "Le fichier est introuvable.";
                return;
            }
            else
            {
                // Replaces the whole wrapped document. Earlier pages, file name and modification
                // flag are discarded, unless the file is not an OCR document.
                var lu = BRIDATO.Util.ACDOCR.OCRDocument.loadFromXML(fi);
                if (lu == null)
                {
                    errmsg = "Le fichier n'est pas un document OCR.";
                    errmsgcomplet = "Le fichier n'est pas un document OCR.";
                    return;
                }
                doc = lu;
            }
        }
        /// <summary>
        /// Fonction de génération du fichier xml OCR
        /// </summary>
        /// <param name="dirPath">
        /// Le chemin du répertoire ou sera généré le fichier
        /// </param>
        public void genereXml(string dirPath)
        {
            // Clears earlier errors before the directory check and generation.
            razError();
            DirectoryInfo di = new DirectoryInfo(dirPath);
            if (!di.Exists)
            {
                errmsg = "Le chemin est incorrect";
                errmsgcomplet = "Le chemin est incorrect";
                return;
            }

            try
            {
                // Exceptions from generation are caught and reported through errmsg and
                // errmsgcomplet, not thrown to the COM client.
                doc.genereXml(di);
            }
            catch (Exception ex)
            {
                errmsg = "Impossible de générer le fichier XML";
                errmsgcomplet = "Impossible de générer le fichier XML, erreur : " + ex.Message;
                return;
            }
        }
    }
}
