// Replacement for the vendor's PDF tools (BRIDATO.PdfTools) over PDFsharp 6.2.4: split and page count.
using System.Collections.Generic;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace BRIDATO.PdfTools
{
    public partial class BRIDATOPdfTools
    {
        /// <summary>One PDF per page list (pages from 1), written beside the source as name_1.pdf, name_2.pdf, …</summary>
        public string[] DecoupeMultiple(string fichier, int[][] pages, string motDePasse)
        {
            var sorties = new List<string>();
            using (PdfDocument source = PdfReader.Open(fichier, motDePasse ?? "", PdfDocumentOpenMode.Import))
            {
                for (int i = 0; i < pages.Length; i++)
                {
                    using (var doc = new PdfDocument())
                    {
                        foreach (int p in pages[i]) doc.AddPage(source.Pages[p - 1]);
                        string sortie = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(fichier)), Path.GetFileNameWithoutExtension(fichier) + "_" + (i + 1) + ".pdf");
                        doc.Save(sortie);
                        sorties.Add(sortie);
                    }
                }
            }
            return sorties.ToArray();
        }

        public int getNbPages(FileInfo fichier, string motDePasse)
        {
            using (PdfDocument doc = PdfReader.Open(fichier.FullName, motDePasse ?? "", PdfDocumentOpenMode.Import)) return doc.PageCount;
        }
    }
}
