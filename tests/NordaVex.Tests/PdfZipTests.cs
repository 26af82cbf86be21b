/*
 * Exercises the PDF and zip wrappers against real files in a temporary directory that belongs to
 * one test instance. PDFs are generated with PdfSharp, then split and counted through
 * BRIDATOGestionPdf, and archives are built, read back and extracted through BRIDATOZip, once with
 * a progress form shown. A failure shows up as a null, false or zero result together with the
 * errmsg or errmsgcomplet field. Each test reads that message right after the failing call,
 * because a later successful call is expected to reset errmsg to an empty string. xUnit creates a
 * new instance for each test, so the constructor and Dispose give each test its own directory and
 * remove it afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using NordaVex.Meg;
using NordaVex.Pdf;
using NordaVex.Zip;
using PdfSharp.Pdf;
using Xunit;

namespace NordaVex.Tests
{
    public class PdfZipTests : IDisposable
    {
        /// <summary>
        /// The GUID suffix keeps the directories of different instances apart, so each test starts
        /// from an empty folder.
        /// </summary>
        private readonly string rep = Path.Combine(Path.GetTempPath(), "nvx_pdfzip_" + Guid.NewGuid().ToString("N"));

        public PdfZipTests()
        {
            Directory.CreateDirectory(rep);
        }

        public void Dispose()
        {
            // The delete is recursive because the tests write subfolders such as sous and sortie
            // under it.
            Directory.Delete(rep, true);
        }

        /// <summary>A PDF of <paramref name="pages"/> blank pages, protected when a password is given.</summary>
        internal static string Pdf(string chemin, int pages, string motDePasse = null)
        {
            using (var doc = new PdfDocument())
            {
                // AddPage with no argument appends a blank page, so the saved file has exactly the
                // requested page count.
                for (int i = 0; i < pages; i++) doc.AddPage();
                if (motDePasse != null)
                {
                    doc.SecuritySettings.UserPassword = motDePasse;
                    // The owner password differs from the user password, and the tests only ever
                    // open the file with the user password.
                    doc.SecuritySettings.OwnerPassword = motDePasse + "-proprietaire";
                }
                doc.Save(chemin);
            }
            return chemin;
        }

        private string Fichier(string nom, string contenu)
        {
            string chemin = Path.Combine(rep, nom);
            // The parent directory is created first so that a name with a subfolder, such as
            // sous/b.txt, can be written.
            Directory.CreateDirectory(Path.GetDirectoryName(chemin));
            File.WriteAllText(chemin, contenu);
            return chemin;
        }

        [Fact]
        public void DecoupeMultiple_fait_un_pdf_par_liste_de_pages()
        {
            // There are five pages; the three cuts below cover each page once, and the second cut
            // lists its pages out of order.
            string source = Pdf(Path.Combine(rep, "lot.pdf"), 5);
            var pdf = new BRIDATOGestionPdf();
            var decoupes = new BRIDATOPagesDecoupe();
            decoupes.ajouteDecoupe(new[] { 1, 2 });
            decoupes.ajouteDecoupe(new[] { 5, 3 });
            decoupes.ajouteDecoupe(new[] { 4 });
            // Outputs are named after the source with a 1-based index per cut, in the order the
            // cuts were added: lot_1, lot_2 and lot_3, holding 2, 2 and 1 pages, while the source
            // keeps its 5 pages.
            string[] sorties = pdf.DecoupeMultiple(source, decoupes);
            Assert.Equal(new[] { "lot_1.pdf", "lot_2.pdf", "lot_3.pdf" }, sorties.Select(Path.GetFileName));
            Assert.Equal(new[] { 2, 2, 1 }, sorties.Select(s => pdf.getNbPagesDocument(s)));
            Assert.Equal(5, pdf.getNbPagesDocument(source));
            Assert.Equal("", pdf.errmsg);

            // Page 6 of a 5-page document makes the whole call return null rather than a partial
            // array, with a generic split message.
            decoupes.ajouteDecoupe(new[] { 6 });
            Assert.Null(pdf.DecoupeMultiple(source, decoupes));
            Assert.Equal("Une erreur est survenu durant le découpage du document.", pdf.errmsg);
        }

        [Fact]
        public void Un_pdf_protege_s_ouvre_avec_son_mot_de_passe()
        {
            string source = Pdf(Path.Combine(rep, "protege.pdf"), 3, "secret");
            var pdf = new BRIDATOGestionPdf();
            // Without the password the count is 0, the same value as for a missing file, so only
            // errmsg tells the cases apart.
            Assert.Equal(0, pdf.getNbPagesDocument(source));
            Assert.StartsWith("Une erreur est survenu durant la vérification du nombre de page", pdf.errmsg);
            Assert.Equal(3, pdf.getNbPagesDocument(source, "secret"));
            Assert.Equal("", pdf.errmsg);

            var decoupes = new BRIDATOPagesDecoupe();
            decoupes.ajouteDecoupe(new[] { 2, 3 });
            // Splitting is refused without the password as well; passing it as the third argument
            // lets the 2-page cut through.
            Assert.Null(pdf.DecoupeMultiple(source, decoupes));
            string[] sorties = pdf.DecoupeMultiple(source, decoupes, "secret");
            Assert.Equal(2, pdf.getNbPagesDocument(sorties[0]));
        }

        [Fact]
        public void getNbPagesDocument_garde_la_raison_d_un_refus()
        {
            var pdf = new BRIDATOGestionPdf();
            string absent = Path.Combine(rep, "absent.pdf");
            // For a missing file and for a non-PDF file the count is 0, and errmsg names the path
            // and the reason.
            Assert.Equal(0, pdf.getNbPagesDocument(absent));
            Assert.Equal("Le document " + absent + " n'existe pas.", pdf.errmsg);
            string texte = Fichier("note.txt", "pas un pdf");
            Assert.Equal(0, pdf.getNbPagesDocument(texte));
            Assert.Equal("Le document " + texte + " n'est pas de type pdf.", pdf.errmsg);
        }

        [Fact]
        public void Une_archive_se_cree_avec_commentaire_et_mot_de_passe_puis_s_extrait()
        {
            string a = Fichier("a.txt", "fichier a"), b = Fichier("sous/b.txt", "fichier b");
            string archive = Path.Combine(rep, "lot.zip");
            var zip = new BRIDATOZip();
            zip.setZipFile(archive);
            Assert.True(zip.ajouteFichier(a));
            // With true, the entry keeps the file's full path in the form ZipEntry.CleanName
            // gives, as checked below, while a is stored under its bare name.
            Assert.True(zip.ajouteFichier(b, true));
            Assert.True(zip.addCommentaire("Pièces de mars"));
            Assert.True(zip.addPasssword("motdepasse"));
            // Nothing is written until creeZip; the earlier calls only collect files, comment and
            // password.
            Assert.True(zip.creeZip(), zip.errmsgcomplet);

            // A second instance reads the archive from disk, so the count, names, comment and
            // password flag all come from the written file.
            var lecture = new BRIDATOZip();
            lecture.setZipFile(archive);
            Assert.Equal(2, lecture.getnbFichiers());
            Assert.Equal("a.txt", lecture.getFichier(0).name);
            Assert.Equal(ZipEntry.CleanName(b), lecture.getFichier(1).name);
            Assert.Equal("Pièces de mars", lecture.getCommentaire());
            Assert.True(lecture.isPassworded());

            string sortie = Path.Combine(rep, "sortie");
            // Without the password, extracting the encrypted entry fails. With false, b.txt lands
            // directly in sortie rather than under its stored path.
            Assert.False(lecture.extraitFichier(1, sortie, false));
            Assert.NotEmpty(lecture.errmsgcomplet);
            lecture.addPasssword("motdepasse");
            Assert.True(lecture.extraitFichier(1, sortie, false), lecture.errmsgcomplet);
            Assert.Equal("fichier b", File.ReadAllText(Path.Combine(sortie, "b.txt")));
            // extraitTout recreates each entry's stored path under sortie, so b is written a
            // second time under its cleaned full path.
            Assert.True(lecture.extraitTout(sortie), lecture.errmsgcomplet);
            Assert.Equal("fichier a", File.ReadAllText(Path.Combine(sortie, "a.txt")));
            Assert.Equal("fichier b", File.ReadAllText(Path.Combine(sortie, ZipEntry.CleanName(b))));
        }

        [Fact]
        public void La_jauge_suit_la_creation_et_l_extraction()
        {
            var zip = new BRIDATOZip();
            zip.setZipFile(Path.Combine(rep, "jauge.zip"));
            // Sets handle 0 and a placement for the progress form; the later calls with true are
            // expected to show an FProgressBar.
            zip.setHwndParent(0, 100, 100, 800, 600);
            var hasard = new Random(1);
            // Three megabytes of random bytes barely compress, which gives the timer time to
            // sample the gauge; the fixed seed makes runs repeatable.
            byte[] gros = new byte[3 * 1024 * 1024];
            hasard.NextBytes(gros);
            File.WriteAllBytes(Path.Combine(rep, "gros.bin"), gros);
            Assert.True(zip.ajouteFichier(Path.Combine(rep, "gros.bin")));
            Assert.True(zip.ajouteFichier(Fichier("petit.txt", "petit")));

            // vue starts at -1 so that the final range check fails if the gauge was never seen.
            float vue = -1;
            // A Windows Forms timer ticks only when the thread pumps messages, so samples can only
            // be taken inside the blocking creeZip and extraitTout calls; each tick keeps the
            // highest Value seen.
            var timer = new Timer { Interval = 1 };
            timer.Tick += (s, e) =>
            {
                var jauge = Application.OpenForms.OfType<FProgressBar>().FirstOrDefault();
                if (jauge != null) vue = Math.Max(vue, jauge.Controls.OfType<BRIDATOProgressBar>().Single().Value);
            };
            timer.Start();
            Assert.True(zip.creeZip(true), zip.errmsgcomplet);
            Assert.True(zip.extraitTout(Path.Combine(rep, "sortie"), true), zip.errmsgcomplet);
            timer.Dispose();

            // Once the calls return, both progress forms must be closed, and the highest value
            // seen must lie between 1 and 100.
            Assert.Empty(Application.OpenForms.OfType<FProgressBar>());
            Assert.InRange(vue, 1, 100);
            Assert.Equal(gros, File.ReadAllBytes(Path.Combine(rep, "sortie", "gros.bin")));
            // No password was set, so the archive is not encrypted.
            Assert.False(zip.isPassworded());
        }

        [Fact]
        public void Une_entree_hors_du_repertoire_et_un_fichier_absent_sont_refuses()
        {
            // The entry name climbs one level above any extraction directory, and BRIDATOZip is
            // expected to refuse it.
            string archive = Path.Combine(rep, "piege.zip");
            using (var sortie = new ZipOutputStream(File.Create(archive)))
            {
                sortie.PutNextEntry(new ZipEntry("../evade.txt"));
                sortie.Write(new byte[] { 65 }, 0, 1);
            }
            var zip = new BRIDATOZip();
            zip.setZipFile(archive);
            // The whole extraction fails, and nothing is written one level above sortie.
            Assert.False(zip.extraitTout(Path.Combine(rep, "sortie")));
            Assert.Contains("sort du répertoire", zip.errmsgcomplet);
            Assert.False(File.Exists(Path.Combine(rep, "evade.txt")));

            // A missing source file is rejected when it is added, not later in creeZip.
            Assert.False(zip.ajouteFichier(Path.Combine(rep, "absent.txt")));
            Assert.StartsWith("Fichier inexistant", zip.errmsg);
            // Pointing at an archive that does not exist gives a count of 0 and a read error.
            zip.setZipFile(Path.Combine(rep, "absent.zip"));
            Assert.Equal(0, zip.getnbFichiers());
            Assert.StartsWith("Impossible de lire l'archive", zip.errmsg);
        }
    }
}
