// Replacement for the PDF tools' e-invoice part: the XML file embedded in a PDF (Factur-X), over
// PDFsharp 6.2.4.
using System;
using System.IO;
using System.Linq;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;

namespace BRIDATO.PdfTools
{
    public partial class BRIDATOPdfTools
    {
        /// <summary>
        /// Writes the first embedded .xml file of <paramref name="pdf"/> into <paramref name="dossier"/> and
        /// gives it back; null when the PDF embeds none.
        /// </summary>
        public FileInfo RecupererFactureX(FileInfo pdf, DirectoryInfo dossier, string motDePasse)
        {
            using (PdfDocument document = string.IsNullOrEmpty(motDePasse)
                ? PdfReader.Open(pdf.FullName, PdfDocumentOpenMode.Import)
                : PdfReader.Open(pdf.FullName, motDePasse, PdfDocumentOpenMode.Import))
            {
                PdfDictionary noms = document.Internals.Catalog.Elements.GetDictionary("/Names");
                PdfDictionary fichiers = noms?.Elements.GetDictionary("/EmbeddedFiles");
                if (fichiers == null)
                {
                    return null;
                }
                foreach (var (nom, spec) in Feuilles(fichiers))
                {
                    string nomFichier = spec.Elements.GetString("/UF");
                    if (string.IsNullOrEmpty(nomFichier))
                    {
                        nomFichier = spec.Elements.GetString("/F");
                    }
                    if (string.IsNullOrEmpty(nomFichier))
                    {
                        nomFichier = nom;
                    }
                    PdfDictionary flux = spec.Elements.GetDictionary("/EF")?.Elements.GetDictionary("/F");
                    if (flux?.Stream == null || !nomFichier.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    string chemin = Path.Combine(dossier.FullName, Path.GetFileName(nomFichier));
                    File.WriteAllBytes(chemin, flux.Stream.UnfilteredValue);
                    return new FileInfo(chemin);
                }
            }
            return null;
        }

        /// <summary>The (name, file specification) pairs of a name tree.</summary>
        private static System.Collections.Generic.IEnumerable<(string, PdfDictionary)> Feuilles(PdfDictionary noeud)
        {
            PdfArray noms = noeud.Elements.GetArray("/Names");
            if (noms != null)
            {
                for (int i = 0; i + 1 < noms.Elements.Count; i += 2)
                {
                    PdfDictionary spec = noms.Elements.GetDictionary(i + 1);
                    if (spec != null)
                    {
                        yield return (noms.Elements.GetString(i), spec);
                    }
                }
            }
            PdfArray enfants = noeud.Elements.GetArray("/Kids");
            if (enfants != null)
            {
                for (int i = 0; i < enfants.Elements.Count; i++)
                {
                    foreach (var f in Feuilles(enfants.Elements.GetDictionary(i)))
                    {
                        yield return f;
                    }
                }
            }
        }
    }
}
