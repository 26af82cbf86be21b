// Replacement for the PDF tools' split and page count, over PDFsharp 6.2.4. Written on the mirf branch only
// so that src/Pdf (called by BRIDATOMirf.decouperDocument) builds there: when the GED/PDF branch's
// BRIDATOPdfTools brings these two members, this file is to be deleted.
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace BRIDATO.PdfTools
{
    public partial class BRIDATOPdfTools
    {
        /// <summary>One PDF per list of page numbers (from 1), "&lt;name&gt;_&lt;n&gt;.pdf" beside the source.</summary>
        public string[] DecoupeMultiple(string pdfPath, int[][] decoupes, string motDePasse)
        {
            var chemins = new string[decoupes.Length];
            using (PdfDocument source = PdfReader.Open(pdfPath, motDePasse ?? "", PdfDocumentOpenMode.Import))
            {
                for (int i = 0; i < decoupes.Length; i++)
                {
                    using (var cible = new PdfDocument())
                    {
                        foreach (int page in decoupes[i])
                        {
                            cible.AddPage(source.Pages[page - 1]);
                        }
                        chemins[i] = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(pdfPath)), Path.GetFileNameWithoutExtension(pdfPath) + "_" + (i + 1) + ".pdf");
                        cible.Save(chemins[i]);
                    }
                }
            }
            return chemins;
        }

        public int getNbPages(FileInfo pdf, string motDePasse)
        {
            using (PdfDocument document = PdfReader.Open(pdf.FullName, motDePasse ?? "", PdfDocumentOpenMode.Import))
            {
                return document.PageCount;
            }
        }
    }
}
