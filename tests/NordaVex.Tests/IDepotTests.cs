/*
 * Drives ACDiDepot over three dossiers, two of which share a SIRET, with five document types
 * spread over four families and one plan that documents can be transferred to. Each test opens
 * DOS1 through Ouvrir and deposits files written into a private temporary folder. Deposer stores
 * plain text and DeposerPdf stores generated PDFs; Contenu and NbPages read the results back.
 * Deposited ids then flow into the listing, reservation, transfer, cutting and platform-status
 * calls, and the checks use both return values and errmsg or errmsgcomplet. Some tests write
 * paniere_doc, paniere_fichier or paniere_pdp directly to set states that the calls alone cannot
 * reach here.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using NordaVex.Pdf;
using NordaVex.iDepot;
using Xunit;

namespace NordaVex.Tests
{
    public class IDepotTests : IDisposable
    {
        private readonly BaseDeTest db = new BaseDeTest();
        private readonly ACDiDepot depot = new ACDiDepot();
        private readonly string rep = Path.Combine(Path.GetTempPath(), "nvx_idepot_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Id of DOS1, used as the dossier column of the platform-status rows.
        /// </summary>
        private readonly long adrId;

        public IDepotTests()
        {
            Directory.CreateDirectory(rep);
            // DOS2 and DOS3 share a SIRET, so a lookup by it is ambiguous; the SIRET of DOS1 is
            // unique.
            adrId = db.Dossier("DOS1", "Dossier 1", siret: "11111111100011");
            db.Dossier("DOS2", "Dossier 2", siret: "22222222200022");
            db.Dossier("DOS3", "Dossier 3", siret: "22222222200022");
            db.Exec("INSERT IGNORE INTO autorisation (sColCode, sSocCode) VALUES (@p0, 'CAB1')", BaseDeTest.Utilisateur.ToUpper());
            // Family 1 holds types 1 and 5, so the purchase listing returns two types; families 2,
            // 3 and 4 hold one type each.
            db.Exec("INSERT INTO type_idepot (idId, sLibelle, famille) VALUES (1, 'Achats', 1), (2, 'Ventes', 2), (3, 'Divers', 3), (4, 'Données', 4), (5, 'Achats import', 1)");
            // Plan 1 is the only valid target for transfertDocumentEnGed.
            db.Exec("INSERT INTO arboged (idId, idParent, sLibelle) VALUES (1, 0, 'Factures')");
        }

        public void Dispose()
        {
            depot.Deconnect();
            db.Dispose();
            Directory.Delete(rep, true);
        }

        private ACDiDepot Ouvrir()
        {
            Assert.True(depot.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), depot.errmsg);
            Assert.True(depot.SetCodeDossier("DOS1"), depot.errmsg);
            return depot;
        }

        private string Fichier(string nom, string contenu)
        {
            string chemin = Path.Combine(rep, nom);
            File.WriteAllText(chemin, contenu);
            return chemin;
        }

        private long Deposer(string nom, string contenu, string type = null)
        {
            // A null type deposits the file with no type; otherwise getType first resolves the id
            // string.
            long id = depot.stockDocumentIDepot(Fichier(nom, contenu), type == null ? null : depot.getType(type));
            Assert.True(id > 0, depot.errmsgcomplet);
            return id;
        }

        private long DeposerPdf(string nom, int pages)
        {
            // PdfZipTests.Pdf writes a PDF with the given page count and returns its path; every
            // such deposit uses type 1.
            long id = depot.stockDocumentIDepot(PdfZipTests.Pdf(Path.Combine(rep, nom), pages), depot.getType("1"));
            Assert.True(id > 0, depot.errmsgcomplet);
            return id;
        }

        /// <summary>
        /// getDocument copies the stored file into rep and returns that path.
        /// </summary>
        private string Contenu(long id) => File.ReadAllText(depot.getDocument(id.ToString(), rep));

        /// <summary>
        /// Reads the page count kept in paniere_doc, which splitting and merging update.
        /// </summary>
        private int NbPages(long id) => Convert.ToInt32(db.Valeur("SELECT iNbPages FROM paniere_doc WHERE idId=@p0", id));

        [Fact]
        public void Ouvrir_une_paniere_par_code_ou_par_siret()
        {
            Assert.True(depot.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), depot.errmsg);
            Assert.False(depot.SetCodeDossier("INCONNU"));
            Assert.Equal("Code adresse inexistant", depot.errmsg);
            Assert.True(depot.SetCodeDossier("DOS1"), depot.errmsg);
            Assert.True(depot.SetCodeDossierFromSiret("11111111100011"), depot.errmsg);
            Assert.False(depot.SetCodeDossierFromSiret("99999999900099"));
            Assert.Equal("Erreur lors de la récupération du adresse", depot.errmsg);
            // Two dossiers share this SIRET, so the call refuses to choose and reports how many
            // match.
            Assert.False(depot.SetCodeDossierFromSiret("22222222200022"));
            Assert.Contains("(2) possèdent ce SIRET", depot.errmsg);

            var service = new ACDiDepot();
            Assert.True(service.ConnectService(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), service.errmsg);
            Assert.True(service.SetCodeDossier("DOS2"), service.errmsg);
            service.Deconnect();

            // Connect refuses this BaseDeTest, and getTypes then returns null because no session
            // is open.
            using (var ancienne = new BaseDeTest(400))
            {
                var refus = new ACDiDepot();
                Assert.False(refus.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, ancienne.Nom));
                Assert.Contains("Version 9.000 Minimum", refus.errmsg);
                Assert.Null(refus.getTypes());
                refus.Deconnect();
            }
        }

        [Fact]
        public void Les_types_se_lisent_par_famille()
        {
            Ouvrir();
            Assert.Equal(5, depot.getTypes().Length);
            Assert.Equal(new[] { "1", "5" }, depot.getTypesFacturesAchats().Select(t => t.id));
            Assert.Equal(new[] { "Ventes" }, depot.getTypesFacturesVentes().Select(t => t.Libelle));
            Assert.Equal(new[] { "3" }, depot.getTypesDivers().Select(t => t.id));
            Assert.Equal(new[] { "Données" }, depot.getTypesDonnées().Select(t => t.Libelle));
            Assert.Equal(2, depot.getType("2").Famille);
            Assert.Null(depot.getType("9"));
            Assert.Null(depot.getType("x"));
        }

        [Fact]
        public void Deposer_des_fichiers_un_a_un_decoupes_ou_depuis_la_memoire()
        {
            Ouvrir();
            // stockDocument only reports success, while stockDocumentIDepot, used by Deposer,
            // returns the new id.
            Assert.True(depot.stockDocument(Fichier("a.txt", "document a")));
            long b = Deposer("b.txt", "document b", "2");
            Assert.Equal("document b", Contenu(b));
            Assert.Equal("2", depot.getInfoDocument(b.ToString()).type.id);

            // One result comes back per input path, in input order. The missing file gets its own
            // errmsg while the other file is stored, and the object's errmsg then says that not
            // every file was added.
            BRIDATOInfoDociDepot[] infos = depot.StockDocumentDecoupe(new[] { Fichier("c1.txt", "c1"), Path.Combine(rep, "absent.txt") }, depot.getType("1"), rep);
            Assert.Equal(new[] { "c1.txt", "absent.txt" }, infos.Select(i => i.nomFichier));
            Assert.Equal(2, infos[0].decoupe);
            Assert.Null(infos[0].errmsg);
            Assert.Equal("Erreur du stockage du document", infos[1].errmsg);
            Assert.Equal("Tous les documents n'ont pas pu être ajouté", depot.errmsg);
            // The OK variant reduces the same kind of run to false as soon as any file fails.
            Assert.False(depot.StockDocumentDecoupeOK(new[] { Path.Combine(rep, "absent.txt") }, null, rep));

            byte[] octets = Encoding.UTF8.GetBytes("depuis la mémoire");
            // The document body is passed as an unmanaged pointer and a length. The buffer is
            // freed in finally, so a failing assertion does not leak it.
            IntPtr ptr = Marshal.AllocHGlobal(octets.Length);
            try
            {
                Marshal.Copy(octets, 0, ptr, octets.Length);
                long m = depot.AjouterDocument("memoire.txt", ptr, octets.Length);
                Assert.True(m > 0, depot.errmsgcomplet);
                Assert.Equal("depuis la mémoire", Contenu(m));
                // A null pointer with zero length stores nothing and returns 0.
                Assert.Equal(0, depot.AjouterDocument("vide.txt", IntPtr.Zero, 0));
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            Assert.Equal(0, depot.stockDocumentIDepot(Path.Combine(rep, "absent.txt")));
            Assert.Equal("Erreur de stockage du document", depot.errmsg);
        }

        [Fact]
        public void Remplacer_supprimer_et_relire_un_document()
        {
            Ouvrir();
            long id = Deposer("a.txt", "version 1");
            byte[] octets = Encoding.UTF8.GetBytes("version 2");
            IntPtr ptr = Marshal.AllocHGlobal(octets.Length);
            try
            {
                Marshal.Copy(octets, 0, ptr, octets.Length);
                // ModifierDocument replaces the stored content with the buffer.
                Assert.True(depot.ModifierDocument(id.ToString(), ptr, octets.Length), depot.errmsgcomplet);
                // A non-numeric id is rejected with a format message, while an unknown numeric id
                // just returns false.
                Assert.False(depot.ModifierDocument("abc", ptr, octets.Length));
                Assert.Equal("Le format de l'identifiant du document de la panière est incorrect.", depot.errmsg);
                Assert.False(depot.ModifierDocument("999", ptr, octets.Length));
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            Assert.Equal("version 2", Contenu(id));
            // No OCR text exists for this document, so an empty string comes back.
            Assert.Equal("", depot.getOCRDocument(id.ToString(), rep));
            Assert.StartsWith("Erreur de récuperation de l'OCRDocument", depot.errmsg);

            Assert.True(depot.supprimeDocument(id.ToString()));
            // The second delete fails because the row is already gone.
            Assert.False(depot.supprimeDocument(id.ToString()));
            Assert.Equal("", depot.getDocument(id.ToString(), rep));
            Assert.StartsWith("Erreur de récuperation du", depot.errmsg);
        }

        [Fact]
        public void Lister_et_inspecter_avec_le_statut_de_la_plateforme()
        {
            Ouvrir();
            long a = Deposer("a.txt", "a", "1"), b = Deposer("b.txt", "b", "2"), c = Deposer("c.txt", "c", "5");
            Assert.True(depot.reserveDocument(b.ToString()));
            // c is marked as taken into account directly in paniere_doc, which hides it from the
            // default listing.
            db.Exec("UPDATE paniere_doc SET bPrisEnCompte=1 WHERE idId=@p0", c);
            // Values go by position: platform id, BRIDATO status, error status, availability date,
            // document id and dossier id. The last row points at c under dossier 999, so it must
            // not surface for DOS1.
            db.Exec("INSERT INTO paniere_pdp VALUES ('uuid-c', 3, 30, '2024-03-15 10:30:00', @p0, @p1), ('uuid-b', 2, 20, '2024-03-14 09:00:00', @p2, @p1), ('autre', 9, 90, '2024-01-01 00:00:00', @p0, 999)", c, adrId, b);

            // The default filter keeps the reserved document b but drops c.
            Assert.Equal(new[] { a, b }, depot.getInfoDocuments(new BRIDATOFiltreDociDepot()).Select(i => long.Parse(i.id)));
            BRIDATOInfoDociDepot[] tous = depot.getInfoDocuments(new BRIDATOFiltreDociDepot { prisEnCompte = true });
            // With prisEnCompte set, all three come back; a has no platform row, so its PicId is
            // empty.
            Assert.Equal(new[] { "", "uuid-b", "uuid-c" }, tous.Select(i => i.PicId));
            Assert.Equal(30, tous[2].StatutErreurPic);
            Assert.Equal(new DateTime(2024, 3, 14, 9, 0, 0), tous[1].DateMiseADispo);
            Assert.Equal(new[] { b }, depot.getInfoDocuments(new BRIDATOFiltreDociDepot { reserve = true }).Select(i => long.Parse(i.id)));
            Assert.Equal(new[] { a }, depot.getInfoDocuments(new BRIDATOFiltreDociDepot { reserve = false, type = depot.getType("1") }).Select(i => long.Parse(i.id)));
            // Returns a and c, whose types 1 and 5 are both in family 1, as id strings.
            Assert.Equal(new[] { a, c }, depot.getIDInfoDocumentsAvecFamille(new[] { 1, 0 }, false, true).Select(long.Parse));
            Assert.Null(depot.getInfoDocuments(null));
            Assert.Null(depot.getInfoDocument("999"));

            BRIDATOInfoDociDepot info = depot.getInfoDocument(c.ToString());
            Assert.Equal(3, info.StatutErreurBridato);
            Assert.True(info.prisEnCompte);
            info.commentaire = "à revoir";
            info.nomFichier = "c-renomme.txt";
            // Two error bits set together are read back as both labels, comma-separated.
            info.codeErreurAvac = 65536 | 131072;
            Assert.True(depot.sauvegardeDocument(info), depot.errmsg);
            BRIDATOInfoDociDepot relu = depot.getInfoDocument(c.ToString());
            Assert.Equal("à revoir", relu.commentaire);
            Assert.Equal("c-renomme.txt", relu.nomFichier);
            Assert.Equal("Fichier illisible, Document protégé par un mot de passe", relu.libelleErreur);

            // A second instance opened by SIRET sees the same platform row for b, so the status
            // lookup also works after SetCodeDossierFromSiret.
            var parSiret = new ACDiDepot();
            Assert.True(parSiret.ConnectService(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), parSiret.errmsg);
            Assert.True(parSiret.SetCodeDossierFromSiret("11111111100011"), parSiret.errmsg);
            Assert.Equal("uuid-b", parSiret.getInfoDocument(b.ToString()).PicId);
            parSiret.Deconnect();
        }

        [Fact]
        public void Reserver_et_liberer()
        {
            Ouvrir();
            long id = Deposer("a.txt", "a");
            Assert.True(depot.reserveDocument(id.ToString()));
            // A document that is already reserved cannot be reserved again.
            Assert.False(depot.reserveDocument(id.ToString()));
            BRIDATOInfoDociDepot info = depot.getInfoDocument(id.ToString());
            Assert.True(info.reserve);
            // The reserving collaborator is recorded under the user code in upper case.
            Assert.Equal(BaseDeTest.Utilisateur.ToUpper(), info.collaborateurPriseEnCompte.Code);
            Assert.True(depot.libereDocument(id.ToString()));
            Assert.False(depot.getInfoDocument(id.ToString()).reserve);
            Assert.False(depot.libereDocument("999"));

            // An unknown id and a non-numeric id give different messages.
            Assert.False(depot.reserveDocument("999"));
            Assert.Equal("Aucun document ne correspond à l'identifiant 999", depot.errmsg);
            Assert.False(depot.reserveDocument("abc"));
            Assert.Equal("Erreur de la réservation du document.", depot.errmsg);
        }

        [Fact]
        public void Transferer_en_Ged_puis_annuler()
        {
            Ouvrir();
            long id = Deposer("facture.txt", "facture de mars", "1");
            BRIDATOInfoDociDepot info = depot.getInfoDocument(id.ToString());
            // The local copy is taken before the transfer, which removes the panière row, so that
            // AnnulerTransfert has the bytes to restore.
            string copie = depot.getDocument(id.ToString(), rep);

            // Plan 99 does not exist, so the transfer returns "0".
            Assert.Equal("0", depot.transfertDocumentEnGed(id.ToString(), "99"));
            Assert.StartsWith("Erreur lors du transfert dans la Ged du document", depot.errmsg);
            // The date is given year first and stored in the GED as day, month, year and a zero
            // time; the last argument becomes the document name.
            string daaId = depot.transfertDocumentEnGed(id.ToString(), "1", "20240315", "Facture mars");
            Assert.True(long.Parse(daaId) > 0, depot.errmsgcomplet);
            Assert.Equal("Facture mars", db.Valeur("SELECT d.sNom FROM doc_arbo_adr a JOIN document d ON d.idId=a.oDocument WHERE a.idId=@p0", daaId));
            Assert.Equal("150320240000", db.Valeur("SELECT d.dhDateCreat FROM doc_arbo_adr a JOIN document d ON d.idId=a.oDocument WHERE a.idId=@p0", daaId));
            Assert.Equal(0L, Convert.ToInt64(db.Valeur("SELECT COUNT(*) FROM paniere_doc")));

            string mirf = Directory.CreateDirectory(Path.Combine(rep, "mirf")).FullName;
            // The OCR file sits in the folder given to AnnulerTransfert and is named after the
            // document's base name, with a MIR extension.
            File.WriteAllText(Path.Combine(mirf, "facture.MIR"), "page 1");
            // Undoing the transfer brings the panière document back under its old id from the
            // copy, removes the GED entry and loads the OCR file.
            Assert.True(depot.AnnulerTransfert(info, copie, daaId, mirf), depot.errmsg);
            Assert.Equal("facture de mars", Contenu(id));
            Assert.Equal(2, depot.getInfoDocument(id.ToString()).OcrEtat);
            Assert.Equal("page 1", File.ReadAllText(depot.getOCRDocument(id.ToString(), rep)));
            Assert.Equal(0L, Convert.ToInt64(db.Valeur("SELECT COUNT(*) FROM doc_arbo_adr")));

            File.WriteAllText(copie, "facture corrigée");
            // With an empty GED id and no OCR folder, the call only reloads the content from the
            // copy, which was edited beforehand.
            Assert.True(depot.AnnulerTransfert(info, copie, ""), depot.errmsg);
            Assert.Equal("facture corrigée", Contenu(id));
        }

        [Fact]
        public void Decouper_supprimer_une_page_et_concatener_des_pdf()
        {
            Ouvrir();
            long id = DeposerPdf("lot.pdf", 4);
            Assert.Equal(4, NbPages(id));
            BRIDATOInfoDociDepot info = depot.getInfoDocument(id.ToString());
            string local = depot.getDocument(id.ToString(), rep);
            // Cutting the four-page PDF at page 3 leaves pages 1 and 2 in the original and puts
            // pages 3 and 4 in a new document, whose id is returned.
            string nouveau = depot.DecouperPdfEn2(info, 3, local);
            Assert.True(long.Parse(nouveau) > 0, depot.errmsg);
            Assert.Equal(2, NbPages(id));
            Assert.Equal(2, NbPages(long.Parse(nouveau)));
            // info still describes the four-page state, and page 1 cannot begin a second part, so
            // the call returns an empty string.
            Assert.Equal("", depot.DecouperPdfEn2(info, 1, local));
            Assert.Equal("La page 1 ne sépare pas le document de 4 pages", depot.errmsg);
            Assert.Equal("", depot.DecouperPdfEn2(info, 2, Path.Combine(rep, "absent.pdf")));
            Assert.Equal("Fichier source introuvable", depot.errmsg);

            // Two lines of OCR text, one per page, are written straight into paniere_fichier and
            // the OCR state is set; info is then reloaded so that the delete sees this state.
            db.Exec("UPDATE paniere_fichier SET sNomOcr='lot.MIR', bOcr=@p1 WHERE idPdoc=@p0", id, Encoding.UTF8.GetBytes("page 1\npage 2"));
            db.Exec("UPDATE paniere_doc SET iOcr=2 WHERE idId=@p0", id);
            info = depot.getInfoDocument(id.ToString());
            string unePage = PdfZipTests.Pdf(Path.Combine(rep, "une.pdf"), 1);
            // Deleting page 1 of the two-page document leaves one page and rewrites the MIR file
            // in rep with only the second line.
            Assert.True(depot.SupprimerPageDocument(info, 1, unePage, rep), depot.errmsg);
            Assert.Equal(1, NbPages(id));
            Assert.Equal("page 2", File.ReadAllText(Path.Combine(rep, "lot.MIR")));

            // The ids are cast to int. The second document's pages are appended to the first,
            // giving 1 + 2 = 3 pages, and the second document disappears, leaving one row.
            Assert.True(depot.ConcatenerDocuments(new[] { (int)id, int.Parse(nouveau) }, rep), depot.errmsg);
            Assert.Equal(3, NbPages(id));
            // The page count is checked both in paniere_doc and on the file itself.
            Assert.Equal(3, new BRIDATOGestionPdf().getNbPagesDocument(depot.getDocument(id.ToString(), rep)));
            Assert.Equal(1L, Convert.ToInt64(db.Valeur("SELECT COUNT(*) FROM paniere_doc")));
        }

        [Fact]
        public void Decoupes_par_le_moteur_et_par_l_IA()
        {
            Ouvrir();
            BRIDATOInfoDociDepot mirf = depot.getInfoDocument(DeposerPdf("mirf.pdf", 3).ToString());
            // The three-page PDF is cut into one document per page. This call returns the count as
            // a string, while the AI cut returns an int.
            Assert.Equal("3", depot.DecouperEtRemplacerDocumentAvecMIRF(mirf));
            BRIDATOInfoDociDepot ia = depot.getInfoDocument(DeposerPdf("ia.pdf", 2).ToString());
            Assert.Equal(2, depot.DecouperPdfAvecIA(ia));
            // The extra pieces are named after the source with _2 and _3 suffixes, and the source
            // keeps its own name.
            Assert.Equal(new[] { "ia.pdf", "ia_2.pdf", "mirf.pdf", "mirf_2.pdf", "mirf_3.pdf" },
                depot.getInfoDocuments(new BRIDATOFiltreDociDepot()).Select(i => i.nomFichier).OrderBy(n => n));
            Assert.Equal(5L, Convert.ToInt64(db.Valeur("SELECT COUNT(*) FROM paniere_doc WHERE iNbPages=1")));

            BRIDATOInfoDociDepot texte = depot.getInfoDocument(Deposer("a.txt", "pas un pdf").ToString());
            // A text file cannot be cut, so 0 comes back with a non-empty errmsg.
            Assert.Equal(0, depot.DecouperPdfAvecIA(texte));
            Assert.NotEmpty(depot.errmsg);
        }

        [Fact]
        public void Statut_de_la_plateforme_mis_a_jour_et_supprime()
        {
            Ouvrir();
            // The rows point at document ids 7 and 8, which need not exist; the doubled quote
            // inserts a platform id containing an apostrophe.
            db.Exec("INSERT INTO paniere_pdp VALUES ('uuid-1', 0, 0, NOW(), 7, @p0), ('l''uuid', 0, 0, NOW(), 8, @p0)", adrId);
            Assert.True(depot.MiseAJourStatutCodeBRIDATO("uuid-1", 5, 7));
            Assert.Equal(5, Convert.ToInt32(db.Valeur("SELECT PPDP_I_STATUT_CODE_BRIDATO FROM paniere_pdp WHERE PDOC_ID=7")));
            // The update succeeds only when the platform id and the document id belong to the same
            // row.
            Assert.False(depot.MiseAJourStatutCodeBRIDATO("uuid-1", 5, 8));
            // A platform id containing an apostrophe is handled, and a second delete of the same
            // row fails.
            Assert.True(depot.SupprimerDocumentPanierePDP("l'uuid", 8));
            Assert.False(depot.SupprimerDocumentPanierePDP("l'uuid", 8));
            Assert.Equal(1L, Convert.ToInt64(db.Valeur("SELECT COUNT(*) FROM paniere_pdp")));
        }
    }
}
