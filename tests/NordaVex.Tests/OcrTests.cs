/*
 * Helpers build synthetic OCR pages from lines of text with fixed character geometry and write
 * them as MIR files or document XML. The tests use them to check how ACDOCRUtil loads MIR files
 * for a PDF, how ACDOCRDocument edits its pages and round-trips through XML, and how ACDOCRPage
 * writes its files. They also check the errmsg text set on missing or unreadable paths. Each test
 * works in its own temporary folder, which is deleted on Dispose.
 */
using System;
using System.IO;
using System.Linq;
using NordaVex.OCR;
using Xunit;

namespace NordaVex.Tests
{
    /// <summary>OCR pages and files made from lines of text (10 px per character, 30 px per line).</summary>
    public static class OcrDeTest
    {
        public static ACDOCRPage Page(int numeroPage, params string[] lignes)
        {
            var caracteres = lignes.SelectMany((ligne, l) => ligne.Select((c, i) =>
                new ACDOCRCaractere(l * 100 + i, 10 + 10 * i, 18 + 10 * i, 20 + 30 * l, 38 + 30 * l, c, false))).ToArray();
            return new ACDOCRPage(new ACDOCRClassification("", numeroPage, 0), 1200, 850, numeroPage, caracteres);
        }

        public static string Mir(string chemin, ACDOCRPage page)
        {
            // Creates or empties the file first, then writes the page into it and requires an
            // empty errmsg.
            File.WriteAllText(chemin, "");
            page.writeMirFile(chemin);
            Assert.Equal("", page.errmsg);
            return chemin;
        }

        /// <summary>Writes the document as "&lt;nom&gt;.xml" in the folder and gives its path.</summary>
        public static string Xml(string dossier, string nom, params ACDOCRPage[] pages)
        {
            // The XML is named after the PDF with a .xml extension, inside the given folder, and
            // the returned path relies on that.
            var doc = new ACDOCRDocument(pages, Path.Combine(dossier, nom + ".pdf"), false);
            doc.genereXml(dossier);
            Assert.Equal("", doc.errmsg);
            return Path.Combine(dossier, nom + ".xml");
        }

        public static string Dossier()
        {
            string d = Path.Combine(Path.GetTempPath(), "nvx_" + Guid.NewGuid().ToString("N").Substring(0, 10));
            Directory.CreateDirectory(d);
            return d;
        }
    }

    public class OcrTests : IDisposable
    {
        private readonly string dossier = OcrDeTest.Dossier();

        public void Dispose()
        {
            Directory.Delete(dossier, true);
        }

        /// <summary>
        /// Joins character texts with no separator, so line breaks vanish: "Facture Dupont" and
        /// "Page un" read as "Facture DupontPage un".
        /// </summary>
        private static string Texte(ACDOCRPage p) => new string(p.caracteres.Select(c => c.text).ToArray());

        [Fact]
        public void GetACDOCRDocument_lit_les_fichiers_MIR_du_PDF_et_ConcateneDocument_les_joint()
        {
            // An empty PDF is enough. Its MIR files are named scan-N, one with an upper-case
            // extension, and are written page 2 first. They must still load in page order 1, 2.
            File.WriteAllText(Path.Combine(dossier, "scan.pdf"), "");
            OcrDeTest.Mir(Path.Combine(dossier, "scan-2.mir"), OcrDeTest.Page(2, "Page deux"));
            OcrDeTest.Mir(Path.Combine(dossier, "scan-1.MIR"), OcrDeTest.Page(1, "Facture Dupont", "Page un"));
            var util = new ACDOCRUtil();

            ACDOCRDocument doc = util.GetACDOCRDocument(Path.Combine(dossier, "scan.pdf"), dossier);

            Assert.Equal("", util.errmsg);
            Assert.Equal(new[] { "Facture DupontPage un", "Page deux" }, doc.pages.Select(Texte));
            Assert.Equal(new[] { 1, 2 }, doc.pages.Select(p => p.numeroPage));
            ACDOCRPage page = util.ChargePageFromMIR(Path.Combine(dossier, "scan-2.mir"));
            Assert.Equal("Page deux", page.text);
            // ConcateneDocument puts the second document's pages after the first's, giving three
            // pages.
            Assert.Equal(new[] { "Facture DupontPage un", "Page deux", "Page deux" }, util.ConcateneDocument(doc, new ACDOCRDocument(new[] { page }, "", false)).pages.Select(Texte));
        }

        [Fact]
        public void GetACDOCRDocument_et_ChargePageFromMIR_signalent_fichiers_absents_ou_illisibles()
        {
            var util = new ACDOCRUtil();
            // The checks come in order: missing PDF, then missing folder, then no MIR file for the
            // PDF. Each call overwrites errmsg.
            Assert.Null(util.GetACDOCRDocument(Path.Combine(dossier, "absent.pdf"), dossier));
            Assert.Equal("Le fichier pdf est introuvable.", util.errmsg);
            File.WriteAllText(Path.Combine(dossier, "scan.pdf"), "");
            Assert.Null(util.GetACDOCRDocument(Path.Combine(dossier, "scan.pdf"), Path.Combine(dossier, "absent")));
            Assert.Equal("Le répertoire est introuvable.", util.errmsg);
            // no recognition file: null and the error
            Assert.Null(util.GetACDOCRDocument(Path.Combine(dossier, "scan.pdf"), dossier));
            Assert.Equal("Impossible de charger le document.", util.errmsg);

            // A file that is not MIR and a file that does not exist give different messages, and
            // both return null.
            File.WriteAllText(Path.Combine(dossier, "faux.mir"), "pas un fichier MIR");
            Assert.Null(util.ChargePageFromMIR(Path.Combine(dossier, "faux.mir")));
            Assert.Equal("Impossible de charger le fichier MIR.", util.errmsg);
            Assert.Null(util.ChargePageFromMIR(Path.Combine(dossier, "absent.mir")));
            Assert.Equal("Fichier MIR introuvable.", util.errmsg);
        }

        [Fact]
        public void ACDOCRDocument_modifie_ses_pages_et_relit_son_XML()
        {
            var doc = new ACDOCRDocument(new[] { OcrDeTest.Page(1, "un") }, Path.Combine(dossier, "lot.pdf"), false);
            doc.ajoutePage(OcrDeTest.Page(2, "deux"));
            doc.ajoutePage(OcrDeTest.Page(3, "trois"));
            // Trace: [un, deux, trois]. Moving index 2 to 0 gives [trois, un, deux]. Deleting
            // index 1 gives [trois, deux].
            doc.deplacePage(2, 0);
            doc.deletePage(1);
            Assert.Equal(new[] { "trois", "deux" }, doc.pages.Select(Texte));
            // Assigning pages replaces the whole set.
            doc.pages = new[] { OcrDeTest.Page(4, "quatre"), OcrDeTest.Page(5, "cinq") };
            Assert.Equal(new[] { "quatre", "cinq" }, doc.pages.Select(Texte));

            doc.genereXml(dossier);
            var relu = new ACDOCRDocument();
            relu.loadFromXML(Path.Combine(dossier, "lot.xml"));

            Assert.Equal("", relu.errmsg);
            // The reloaded document is expected to report documentModifie as true and to keep the
            // PDF path it was saved with.
            Assert.True(relu.documentModifie);
            Assert.Equal(Path.Combine(dossier, "lot.pdf"), relu.file);
            Assert.Equal(new[] { "quatre", "cinq" }, relu.pages.Select(Texte));
            ACDOCRCaractere c = relu.pages[1].caracteres[2];
            Assert.Equal((30, 38, 20, 38, 'n'), (c.left, c.right, c.top, c.bottom, c.text));
        }

        [Fact]
        public void genereXml_et_loadFromXML_signalent_un_chemin_absent()
        {
            var doc = new ACDOCRDocument(new[] { OcrDeTest.Page(1, "un") }, "lot.pdf", false);
            // A missing folder sets the message and writes nothing.
            doc.genereXml(Path.Combine(dossier, "absent"));
            Assert.Equal("Le chemin est incorrect", doc.errmsg);
            Assert.False(File.Exists(Path.Combine(dossier, "absent", "lot.xml")));

            doc.loadFromXML(Path.Combine(dossier, "absent.xml"));
            Assert.Equal("Le fichier est introuvable.", doc.errmsg);
            // A failed load leaves the existing single page in place.
            Assert.Single(doc.pages);
            File.WriteAllText(Path.Combine(dossier, "autre.xml"), "<a/>");
            doc.loadFromXML(Path.Combine(dossier, "autre.xml"));
            Assert.Equal("Le fichier n'est pas un document OCR.", doc.errmsg);
            Assert.Single(doc.pages);
        }

        [Fact]
        public void ACDOCRPage_ecrit_son_fichier_MIR_et_son_texte_dans_un_dossier_existant()
        {
            ACDOCRPage page = OcrDeTest.Page(1, "Total 12,00");
            string mir = OcrDeTest.Mir(Path.Combine(dossier, "p.mir"), page);
            Assert.Equal("Total 12,00", new ACDOCRUtil().ChargePageFromMIR(mir).text);
            string txt = Path.Combine(dossier, "p.txt");
            // Existing text is replaced, not appended to.
            File.WriteAllText(txt, "ancien");
            page.writeTextFile(txt);
            Assert.Equal("Total 12,00", File.ReadAllText(txt));
            // "Total 12,00" has 11 characters, and the expected size is 23 per character.
            Assert.Equal(23 * 11, page.calculeTailleMemoirePage());

            page.writeMirFile(Path.Combine(dossier, "nouveau.mir"));
            Assert.Equal("Total 12,00", new ACDOCRUtil().ChargePageFromMIR(Path.Combine(dossier, "nouveau.mir")).text);
            page.writeTextFile(Path.Combine(dossier, "nouveau.txt"));
            Assert.Equal("Total 12,00", File.ReadAllText(Path.Combine(dossier, "nouveau.txt")));
            // Writing the MIR file into a missing folder fails, and so does writing the text file
            // to a folder path. Both set the same message.
            page.writeMirFile(Path.Combine(dossier, "absent", "p.mir"));
            Assert.Equal("Le chemin est incorrect", page.errmsg);
            page.writeTextFile(dossier);
            Assert.Equal("Le chemin est incorrect", page.errmsg);
        }
    }
}
