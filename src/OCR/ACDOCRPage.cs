using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace NordaVex.OCR
{
    /// <summary>
    /// Class de la manipulation par l'OCR d'une page
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class ACDOCRPage : BRIDATOCommon, IACDOCRPage
    {
        /// <summary>
        /// Variable interne pour la manipulation de l'OCR
        /// </summary>
        internal BRIDATO.Util.ACDOCR.OCRPage page;
        /// <summary>
        /// Le constructeur de la page par défaut
        /// </summary>
        public ACDOCRPage()
        {
            // The default page is created by the underlying type. Members that read
            // informationsFacture or caracteres rely on what it initialises.
            page = new BRIDATO.Util.ACDOCR.OCRPage();
        }

        /// <summary>
        /// Le constructeur de la page
        /// </summary>
        /// <param name="informationsFacture">Les informations de la classification du document</param>
        /// <param name="height">La hauteur de la page</param>
        /// <param name="width">La largeur de la page</param>
        /// <param name="numeroPage">Le numéro de page</param>
        /// <param name="caracteres">Les caractères reconnus par l'OCR </param>
        public ACDOCRPage(ACDOCRClassification informationsFacture, int height, int width, int numeroPage, ACDOCRCaractere[] caracteres)
        {
            // This first instance exists only so its informationsFacture can be assigned inside
            // the next statement. It is then replaced.
            page = new BRIDATO.Util.ACDOCR.OCRPage();
            // Each character is copied into a new underlying character, so later changes to the
            // passed array do not reach this page. A null array throws here.
            BRIDATO.Util.ACDOCR.OCRCaractere[] carac = caracteres.Select(X => new BRIDATO.Util.ACDOCR.OCRCaractere(X.nbocr, X.left, X.right, X.top, X.bottom, X.text, X.isSuspicious)).ToArray();
            // The classification is copied value by value, so the caller's ACDOCRClassification
            // stays independent of the page.
            page = new BRIDATO.Util.ACDOCR.OCRPage(page.informationsFacture =
                new BRIDATO.Util.ACDOCR.Classfication(informationsFacture.siren, informationsFacture.page, informationsFacture.confidenceSiren),
                height, width, numeroPage, carac);
        }
        /// <summary>
        /// Les informations de la classification du document
        /// </summary>
        /// <value>
        /// Les informations de la classification du document
        /// </value>
        /// <returns>
        /// Les informations de la classification du document
        /// </returns>
        public ACDOCRClassification informationsFacture
        {
            get
            {
                // Returns a fresh copy. Changing the returned object does not change the page;
                // assign it back through the setter instead.
                return new ACDOCRClassification(page.informationsFacture.siren, page.informationsFacture.page, page.informationsFacture.confidenceSiren);
            }
            set
            {
                // The values are copied into the existing classification. A null value throws
                // here.
                page.informationsFacture.page = value.page;
                page.informationsFacture.siren = value.siren;
                page.informationsFacture.confidenceSiren = value.confidenceSiren;
            }
        }
        /// <summary>
        /// La hauteur de la page
        /// </summary>
        /// <value>
        /// La hauteur de la page
        /// </value>
        /// <returns>
        /// La hauteur de la page
        /// </returns>
        public int height { get => page.height; set => page.height = value; }
        /// <summary>
        /// La largeur de la page
        /// </summary>
        /// <value>
        /// La largeur de la page
        /// </value>
        /// <returns>
        /// La largeur de la page
        /// </returns>
        public int width { get => page.width; set => page.width = value; }
        /// <summary>
        ///Le numéro de page
        /// </summary>
        /// <value>
        /// Le numéro de page
        /// </value>
        /// <returns>
        /// Le numéro de page
        /// </returns>
        public int numeroPage { get => page.numeroPage; set => page.numeroPage = value; }
        /// <summary>
        /// Le contenu texte de la page
        /// </summary>
        /// <value>
        /// Chaîne de caractères
        /// </value>
        /// <returns>
        /// Chaîne de caractères
        /// </returns>
        public string text { get => page.text; set => page.text = value; }
        /// <summary>
        /// Les caractères reconnus par l'OCR 
        /// </summary>
        /// <value>
        /// Les caractères reconnus par l'OCR 
        /// </value>
        /// <returns>
        /// Les caractères reconnus par l'OCR 
        /// </returns>
        public ACDOCRCaractere[] caracteres
        {
            get
            {
                // Every read builds a new array of new wrappers, so it costs one allocation per
                // character. Edits to the returned elements are not kept.
                return page.caracteres.Select(T => new ACDOCRCaractere(T.nbocr, T.left, T.right, T.top, T.bottom, T.text, T.isSuspicious)).ToArray();
            }
            set
            {
                // The assigned array is copied. A null value throws, and an empty array leaves the
                // page with no characters.
                page.caracteres = value.Select(T => new BRIDATO.Util.ACDOCR.OCRCaractere(T.nbocr, T.left, T.right, T.top, T.bottom, T.text, T.isSuspicious)).ToArray();
            }
        }
        /// <summary>
        /// Générer le fichier MIR de la page, on indique son chemin complet dans un répertoire existant
        /// </summary>
        /// <param name="filePath">Chemin complet du fichier à générer (.../DIVA_DIRECTORY/PROJ_00000/Remplace/MIRrempl/Facture-xxxx-x.mir)</param>
        public void writeMirFile(string filePath)
        {
            // Clears the previous error first, so errmsg only reflects this call.
            razError();
            FileInfo fi = new FileInfo(filePath);
            // Errors are reported through errmsg and errmsgcomplet, not thrown, so COM callers
            // must check them after the call.
            if (!fi.Directory.Exists || Directory.Exists(filePath))
            {
                errmsg = "Le chemin est incorrect";
                errmsgcomplet = "Le chemin est incorrect";
                return;
            }
            try
            {
                // Any exception from the writer is caught below. Only its message reaches
                // errmsgcomplet.
                page.writeMirFile(fi);
            }
            catch (Exception ex)
            {
                errmsg = "Erreur lors de l'écriture du fichier MIR";
                errmsgcomplet = "Erreur lors de l'écriture du fichier MIR, erreur : " + ex.Message;
                return;
            }
        }
        /// <summary>
        /// Générer le fichier TXT de la page, on indique son chemin complet dans un répertoire existant
        /// </summary>
        /// <param name="filePath">Chemin complet du fichier à générer (.../DIVA_DIRECTORY/PROJ_00000/Remplace/MIRrempl/Facture-xxxx-x.txt) </param>
        public void writeTextFile(string filePath)
        {
            razError();
            FileInfo fi = new FileInfo(filePath);
            if (!fi.Directory.Exists || Directory.Exists(filePath))
            {
                errmsg = "Le chemin est incorrect";
                errmsgcomplet = "Le chemin est incorrect";
                return;
            }
            // Writes with the system's default ANSI code page and replaces the existing content.
            // Characters outside that code page may not survive.
            System.IO.File.WriteAllText(fi.FullName, this.text, Encoding.Default);
        }

        /// <summary>
        /// Le calcul de la taille mémoire de la page
        /// </summary>
        /// <returns>
        /// La taille mémoire de la page
        /// </returns>
        public Int64 calculeTailleMemoirePage()
        {
            // Uses a fixed estimate of 23 bytes per character; for example, 100 characters give
            // 2300. The characteres getter copies the whole array just to count it.
            return 23 * caracteres.Count();
        }
    }
}
