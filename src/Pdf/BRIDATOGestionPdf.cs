/*
 * Provides PDF utilities over one BRIDATOPdfTools instance created in the constructor: splitting a
 * document by lists of pages, and counting pages. BRIDATOPagesDecoupe collects page lists as
 * BRIDATODecoupe items through ajouteDecoupe, and DecoupeMultiple flattens them into an int[][]
 * for the tool. Failures return null or 0, with messages in errmsg and errmsgcomplet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace NordaVex.Pdf
{
    /// <summary>
    /// BRIDATOGestionPdf
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOGestionPdf: BRIDATOCommon, IACDGestionPdf
    {
        internal BRIDATO.PdfTools.BRIDATOPdfTools pdfTools;

        public BRIDATOGestionPdf()
        {
            pdfTools = new BRIDATO.PdfTools.BRIDATOPdfTools();
            
        }
        /// <summary>
        /// Découpe un multipage
        /// </summary>
        /// <param name="pdfPath">Chemin vers le fichier à découper</param>
        /// <param name="pagesDecoupe">Objet envoyé par word templates</param>
        /// <param name="password">mot de passe pour ouverture du document lors du découpage (optionnel)</param>
        public string[] DecoupeMultiple(string pdfPath, BRIDATOPagesDecoupe pagesDecoupe, string password = "")
        {
            this.razError();

            // Each BRIDATODecoupe becomes one row, in the order added; for example, découpes {1,2}
            // and {3} give [[1,2],[3]].
            int[][] listDecoupe = new int[pagesDecoupe.listeDeDecoupes.Length][];
            for (int i = 0; i < pagesDecoupe.listeDeDecoupes.Length; i++)
            {
                listDecoupe[i] = pagesDecoupe.listeDeDecoupes[i].decoupe;
            }
            try
            { 

                  
                // The password is passed on as given; its default is an empty string.
                return pdfTools.DecoupeMultiple(pdfPath, listDecoupe, password);
                
            }
            catch (Exception e)
            {
                this.errmsg = "Une erreur est survenu durant le découpage du document.";
                this.errmsgcomplet = "Une erreur est survenu durant le découpage du document, err : " + e.Message;
                return null;
            }
        }
        /// <summary>
        /// Retourne le nombre de pages contenu dans un pdf.
        /// </summary>
        /// <param name="password">mot de passe pour ouvrir le PDF s'il y en a un sinon mettre string.Empty</param>
        public int getNbPagesDocument(string pdfPath, string password = "")
        {
            this.razError();
            try
            {
                System.IO.FileInfo FI = new System.IO.FileInfo(pdfPath);
                if (!FI.Exists)
                {
                    this.errmsg = "Le document " + pdfPath + " n'existe pas.";
                    return 0;
                }
                // The extension is compared in lower case, so "Doc.PDF" is accepted and
                // "doc.pdf.txt" is refused.
                if (FI.Extension.ToLower() != ".pdf")
                {
                    this.errmsg = "Le document " + pdfPath + " n'est pas de type pdf.";
                    return 0;
                }
                return pdfTools.getNbPages(FI, password);

            }
            catch (Exception e)
            {
                this.errmsg = "Une erreur est survenu durant la vérification du nombre de page du document " + pdfPath;
                this.errmsgcomplet = "Une erreur est survenu durant la vérification du nombre de page du document, err : " + e.Message;
                // 0 is returned both for errors and for failed checks, so errmsg is what separates
                // them from a genuine count.
                return 0;
            }

        }

    }
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATODecoupe : IACDDecoupe
    {
        /// <summary>
        /// decoupe ends up referring to the caller's own array, so later changes to that array show
        /// here.
        /// </summary>
        public BRIDATODecoupe(int[] uneDecoupe)
        {
            decoupe = new int[uneDecoupe.Length];
            decoupe = uneDecoupe;
        }

        public int[] decoupe { get; set; }
    }
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOPagesDecoupe : IACDPagesDecoupe
    {
        public BRIDATOPagesDecoupe()
        {
            // The list starts empty rather than null, so ajouteDecoupe and DecoupeMultiple can
            // read it before anything is added.
            listeDeDecoupes = new BRIDATODecoupe[0];
        }

        public BRIDATODecoupe[] listeDeDecoupes { get; set; }
        /// <summary>
        /// Each call builds a new array one element longer and keeps the existing order; the new
        /// page list goes last.
        /// </summary>
        public void ajouteDecoupe(int[] uneDecoupe)
        {
            List<BRIDATODecoupe> lesdecoupements = listeDeDecoupes.ToList<BRIDATODecoupe>();
            lesdecoupements.Add(new BRIDATODecoupe(uneDecoupe));
            listeDeDecoupes = lesdecoupements.ToArray();


        }
    }
}
