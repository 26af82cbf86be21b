// Replacement for the vendor's basket business class (BRIDATO.DiaClient.Metier): document types, the documents of a
// dossier's basket with their files (table paniere_fichier), reservation, transfer into the GED, PDF split and merge
// (PDFsharp 6.2.4), over MariaDB.
// Stand-ins for the recognition engine (MIRF) and the AI service: AjouterDocumentAnalyseMIRF, SupprimerPageMirf,
// DecouperEtRemplacerDocumentAvecMIRF and DecouperPdfAvecIA, whose results come from the document alone.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Gestion.GED.Enum;
using BRIDATO.DiaClient.TB;
using BRIDATO.Util;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace BRIDATO.DiaClient.Metier
{
    public partial class BRIDATOMetierIDepot
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        private readonly BRIDATOTable<BRIDATOEnrPaniere_doc> docs;

        public BRIDATOMetierIDepot(BRIDATOBddDiaClientCnx cnx)
        {
            this.cnx = cnx;
            docs = new BRIDATOTable<BRIDATOEnrPaniere_doc>(cnx);
        }

        public BRIDATOEnrType_idepot[] recupTypesiDepot() => new BRIDATOTable<BRIDATOEnrType_idepot>(cnx).Select("1=1 ORDER BY idId").ToArray();

        private static BRIDATOEnrPaniere_doc Lu(BRIDATOEnrPaniere_doc doc)
        {
            if (doc != null) doc.gestionEnr.bFromBDD = true;
            return doc;
        }

        /// <summary>The document, null when none has this id.</summary>
        public BRIDATOEnrPaniere_doc recupDocument(long id) => Lu(docs.Lire(id));

        private BRIDATOEnrPaniere_doc Document(long id) => docs.Lire(id) ?? throw new BRIDATOException("Document " + id + " inexistant dans la panière");

        private byte[] Contenu(long id) => cnx.Scalar("SELECT bContenu FROM paniere_fichier WHERE idPdoc=@p0", id) as byte[] ?? throw new BRIDATOException("Fichier du document " + id + " introuvable");

        /// <summary>Page count of a PDF, 0 for another file or a PDF that does not open.</summary>
        private static int NbPages(byte[] contenu)
        {
            try
            {
                using (PdfDocument pdf = PdfReader.Open(new MemoryStream(contenu), PdfDocumentOpenMode.Import)) return pdf.PageCount;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public BRIDATOEnrPaniere_doc ajouteDocument(BRIDATOEnrPaniere_doc doc, string fichier) => Ajouter(doc, File.ReadAllBytes(fichier));

        public BRIDATOEnrPaniere_doc ajouteDocument(BRIDATOEnrPaniere_doc doc, Stream flux, object contexte = null, string s = "")
        {
            MemoryStream copie = new MemoryStream();
            flux.CopyTo(copie);
            return Ajouter(doc, copie.ToArray());
        }

        /// <summary>Stores the record (under its own id when it has one) and its file; fills doc.idId.</summary>
        private BRIDATOEnrPaniere_doc Ajouter(BRIDATOEnrPaniere_doc doc, byte[] contenu)
        {
            doc.iNbPages = NbPages(contenu);
            docs.Sauver(doc);
            cnx.Execute("INSERT INTO paniere_fichier (idPdoc, bContenu) VALUES (@p0,@p1) ON DUPLICATE KEY UPDATE bContenu=@p1", doc.idId, contenu);
            return Lu(doc);
        }

        public void modifieDocument(long id, Stream flux)
        {
            MemoryStream copie = new MemoryStream();
            flux.CopyTo(copie);
            Modifier(id, copie.ToArray());
        }

        public void modifieDocument(long id, string fichier, bool b = false) => Modifier(id, File.ReadAllBytes(fichier));

        private void Modifier(long id, byte[] contenu)
        {
            BRIDATOEnrPaniere_doc doc = Document(id);
            doc.iNbPages = NbPages(contenu);
            docs.Sauver(doc);
            cnx.Execute("UPDATE paniere_fichier SET bContenu=@p1 WHERE idPdoc=@p0", id, contenu);
        }

        public bool supprimeDocument(long id)
        {
            cnx.Execute("DELETE FROM paniere_fichier WHERE idPdoc=@p0", id);
            return docs.Supprimer(id) > 0;
        }

        /// <summary>Writes the document's file, under its name, into the current directory.</summary>
        public FileInfo recupereFichierIDepot(long id)
        {
            BRIDATOEnrPaniere_doc doc = Document(id);
            FileInfo fi = new FileInfo(Path.Combine(Directory.GetCurrentDirectory(), BRIDATOFile.valideNomFichier(doc.sNomFichier)));
            File.WriteAllBytes(fi.FullName, Contenu(id));
            return fi;
        }

        public IEnumerable<BRIDATOEnrPaniere_doc> recupDocuments(BRIDATOFiltrePaniere_doc f)
        {
            var args = new List<object> { f.adrId };
            var cond = new List<string> { "idAdr=@p0" };
            string P(object v) { args.Add(v); return "@p" + (args.Count - 1); }
            if (f.idtypeIdepot != 0) cond.Add("oType_idepot=" + P(f.idtypeIdepot));
            if (f.reservés != BRIDATOEnumEtatReservation.Tous) cond.Add("bReserve=" + P(f.reservés == BRIDATOEnumEtatReservation.Reservé));
            if (!f.bAvecPrisEnCompte) cond.Add("bPrisEnCompte=0");
            if (f.familles != null && f.familles.Count > 0)
            {
                cond.Add("oType_idepot IN (SELECT idId FROM type_idepot WHERE famille IN (" + string.Join(",", f.familles.Select(x => P((int)x))) + "))");
            }
            return docs.Select(string.Join(" AND ", cond) + " ORDER BY idId", args.ToArray()).Select(Lu).ToList();
        }

        /// <summary>Reserves the document for the connected collaborator; false when it is already reserved.</summary>
        public bool reserveDocument(BRIDATOEnrPaniere_doc doc)
        {
            if (Document(doc.idId).bReserve) return false;
            doc.bReserve = true;
            doc.sColTraitement = cnx.collabEnCours?.sCode;
            docs.Sauver(doc);
            return true;
        }

        public bool libereDocument(long id)
        {
            BRIDATOEnrPaniere_doc doc = docs.Lire(id);
            if (doc == null) return false;
            doc.bReserve = false;
            doc.sColTraitement = null;
            docs.Sauver(doc);
            return true;
        }

        public void sauvegardeDocument(BRIDATOEnrPaniere_doc doc) => docs.Sauver(doc);

        /// <summary>
        /// Moves the document into its dossier's GED, in daa's plan node, named <paramref name="nom"/> (else after its
        /// file), dated <paramref name="date"/> when given; fills daa.idId and deletes the basket document.
        /// </summary>
        public void TransfererDocumentEnGed(long id, BRIDATOEnrDoc_arbo_adr daa, DateTime? date, BRIDATOEnumModeAjout mode, string nom)
        {
            BRIDATOEnrPaniere_doc doc = Document(id);
            FileInfo fichier = recupereFichierIDepot(id);
            daa.idAdr = doc.idAdr;
            daa.oDocument = daa.oDocument ?? new BRIDATOEnrDocument();
            daa.oDocument.sNom = string.IsNullOrEmpty(nom) ? Path.GetFileNameWithoutExtension(doc.sNomFichier) : nom;
            daa.oDocument.sComment = doc.s;
            daa.oDocument.oCollab = cnx.collabEnCours;
            if (date.HasValue) daa.oDocument.dhDateCreat = date.Value.ToString("ddMMyyyyHHmm");
            try
            {
                new BRIDATOMetierGed(cnx).ajouteDocument(daa, fichier.FullName, mode);
            }
            finally
            {
                fichier.Delete();
            }
            supprimeDocument(id);
        }

        private DataRow Ocr(long id)
        {
            DataTable dt = cnx.Select("SELECT sNomOcr, bOcr FROM paniere_fichier WHERE idPdoc=@p0 AND bOcr IS NOT NULL", id);
            if (dt.Rows.Count == 0) throw new BRIDATOException("Aucun document OCR pour le document " + id);
            return dt.Rows[0];
        }

        /// <summary>Writes the document's OCR file into the current directory and gives back its path.</summary>
        public string recuperePathOCRDocumentFromPaniereDoc(BRIDATOEnrPaniere_doc doc)
        {
            DataRow ocr = Ocr(doc.idId);
            string chemin = Path.Combine(Directory.GetCurrentDirectory(), (string)ocr[0]);
            File.WriteAllBytes(chemin, (byte[])ocr[1]);
            return chemin;
        }

        /// <summary>
        /// Stand-in for the recognition engine: attaches as the document's OCR file the analysis that an earlier run
        /// left in <paramref name="repertoire"/> (named after the document's file, extension .MIR, one line a page).
        /// </summary>
        public void AjouterDocumentAnalyseMIRF(BRIDATOEnrPaniere_doc doc, string repertoire)
        {
            string mir = Path.Combine(repertoire, Path.GetFileNameWithoutExtension(doc.sNomFichier) + ".MIR");
            cnx.Execute("UPDATE paniere_fichier SET sNomOcr=@p1, bOcr=@p2 WHERE idPdoc=@p0", doc.idId, Path.GetFileName(mir), File.ReadAllBytes(mir));
            doc.iOcr = 2;
            docs.Sauver(doc);
        }

        /// <summary>Stand-in for the recognition engine: drops the page's line from the OCR file, and writes it into the folder when one is given.</summary>
        public void SupprimerPageMirf(BRIDATOEnrPaniere_doc doc, int page, string repertoire)
        {
            DataRow ocr = Ocr(doc.idId);
            List<string> lignes = Encoding.UTF8.GetString((byte[])ocr[1]).Split('\n').ToList();
            lignes.RemoveAt(page - 1);
            byte[] nouveau = Encoding.UTF8.GetBytes(string.Join("\n", lignes));
            cnx.Execute("UPDATE paniere_fichier SET bOcr=@p1 WHERE idPdoc=@p0", doc.idId, nouveau);
            if (!string.IsNullOrEmpty(repertoire)) File.WriteAllBytes(Path.Combine(repertoire, (string)ocr[0]), nouveau);
        }

        private static byte[] Pages(PdfDocument source, IEnumerable<int> pages)
        {
            using (PdfDocument doc = new PdfDocument())
            using (MemoryStream flux = new MemoryStream())
            {
                foreach (int p in pages) doc.AddPage(source.Pages[p - 1]);
                doc.Save(flux, false);
                return flux.ToArray();
            }
        }

        /// <summary>A new document of the same dossier and type, made by a split.</summary>
        private BRIDATOEnrPaniere_doc Partie(BRIDATOEnrPaniere_doc doc, int numero, byte[] contenu) => Ajouter(new BRIDATOEnrPaniere_doc
        {
            idAdr = doc.idAdr,
            oType_idepot = doc.oType_idepot,
            sNomFichier = Path.GetFileNameWithoutExtension(doc.sNomFichier) + "_" + numero + ".pdf",
            iOrigine = doc.iOrigine,
            iDecoupe = 2,
        }, contenu);

        /// <summary>
        /// Splits the local copy before page <paramref name="page"/>: the pages before it replace the document, the
        /// others become a new document. Gives back the new document's id.
        /// </summary>
        public object DecouperPdfEn2(BRIDATOEnrPaniere_doc doc, int page, bool b, FileInfo fichier, string motDePasse)
        {
            using (PdfDocument source = PdfReader.Open(fichier.FullName, motDePasse ?? "", PdfDocumentOpenMode.Import))
            {
                if (page < 2 || page > source.PageCount) throw new BRIDATOException("La page " + page + " ne sépare pas le document de " + source.PageCount + " pages");
                Modifier(doc.idId, Pages(source, Enumerable.Range(1, page - 1)));
                doc.iNbPages = page - 1;
                return Partie(doc, 2, Pages(source, Enumerable.Range(page, source.PageCount - page + 1))).idId;
            }
        }

        /// <summary>Every page after the first becomes a new document; the first one replaces the document. Gives back the number of documents.</summary>
        private int ParPage(BRIDATOEnrPaniere_doc doc)
        {
            using (PdfDocument source = PdfReader.Open(new MemoryStream(Contenu(doc.idId)), PdfDocumentOpenMode.Import))
            {
                for (int p = 2; p <= source.PageCount; p++) Partie(doc, p, Pages(source, new[] { p }));
                Modifier(doc.idId, Pages(source, new[] { 1 }));
                doc.iNbPages = 1;
                return source.PageCount;
            }
        }

        /// <summary>Stand-in for the recognition engine's split: one document a page.</summary>
        public object DecouperEtRemplacerDocumentAvecMIRF(BRIDATOEnrPaniere_doc doc) => ParPage(doc);

        /// <summary>Stand-in for the AI service's split: one document a page.</summary>
        public Task<int> DecouperPdfAvecIA(BRIDATOEnrPaniere_doc doc) => Task.FromResult(ParPage(doc));

        /// <summary>
        /// Merges the documents' PDFs, in the given order, into the first document (worked on in
        /// <paramref name="repertoireTemp"/>) and deletes the others.
        /// </summary>
        public void ConcatenerDocuments(int[] ids, string repertoireTemp)
        {
            string chemin = Path.Combine(repertoireTemp, "concatenation_" + ids[0] + ".pdf");
            using (PdfDocument fusion = new PdfDocument())
            {
                foreach (int id in ids)
                {
                    using (PdfDocument source = PdfReader.Open(new MemoryStream(Contenu(id)), PdfDocumentOpenMode.Import))
                    {
                        foreach (PdfPage page in source.Pages) fusion.AddPage(page);
                    }
                }
                fusion.Save(chemin);
            }
            Modifier(ids[0], File.ReadAllBytes(chemin));
            File.Delete(chemin);
            foreach (int id in ids.Skip(1)) supprimeDocument(id);
        }
    }
}
