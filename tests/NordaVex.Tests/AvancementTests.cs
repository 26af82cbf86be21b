/*
 * Tests BRIDATOAvancement on a fresh test database. The constructor creates dossier D1 in CAB1,
 * authorises the current user on CAB1, connects and selects D1. Tests add families, codes, values
 * and recipients, call Applique, then check the avcproduction tables, follow-up updates, deletions
 * and the refusal of an older database. Applique forgets the selected dossier, so
 * SetCodeDossier("D1") is called again before any further work on D1.
 */
using System;
using NordaVex.Avancement;
using Xunit;

namespace NordaVex.Tests
{
    public class AvancementTests : IDisposable
    {
        private readonly BaseDeTest db = new BaseDeTest();
        private readonly BRIDATOAvancement avc = new BRIDATOAvancement();
        private readonly long adr;

        public AvancementTests()
        {
            adr = db.Dossier("D1", "Dossier 1");
            db.Exec("INSERT IGNORE INTO autorisation (sColCode, sSocCode) VALUES (@p0, 'CAB1')", BaseDeTest.Utilisateur.ToUpper());
            Assert.True(avc.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), avc.errmsg);
            Assert.True(avc.SetCodeDossier("D1"), avc.errmsg);
        }

        public void Dispose()
        {
            avc.Deconnect();
            db.Dispose();
        }

        /// <summary>
        /// Each value counts 3 done for code tva, and its NIC, "00012" by default, is stored as
        /// sRegroup.
        /// </summary>
        private static AvancementValeur Valeur(string periode, string nic = "00012") =>
            new AvancementValeur { CodeProd = "tva", AAAAMM = periode, Nic = nic, NbRealise = 3 };

        /// <summary>Family FAM, code TVA (NIC required) and the values of the given periods, applied.</summary>
        private void Appliquer(params string[] periodes)
        {
            // Codes are given in lower case here and are read back in upper case (FAM, TVA) from
            // the database.
            Assert.True(avc.AjouteCodeFamille(new AvancementCodeFamille { Code = "fam", Libelle = "Fiscal", Type = 1 }), avc.errmsg);
            Assert.True(avc.AjouteCode(new AvancementCode { CodeProd = "tva", Libelle = "TVA", CodeFamille = "fam", NicObligatoire = true }), avc.errmsg);
            foreach (string p in periodes) Assert.Equal(0, avc.AjouteValeur(Valeur(p)));
            // errmsgcomplet is added to the failure message because errmsg alone may not say why
            // Applique failed.
            Assert.True(avc.Applique(), avc.errmsg + " " + avc.errmsgcomplet);
            // Applique clears the dossier, so it is selected again for the calls that follow.
            Assert.True(avc.SetCodeDossier("D1"), avc.errmsg);
        }

        [Fact]
        public void Applique_enregistre_familles_codes_valeurs_et_destinataires_puis_setAcs()
        {
            Assert.True(avc.AjouteCodeFamille(new AvancementCodeFamille { Code = "fam", Libelle = "Fiscal" }));
            Assert.True(avc.AjouteCode(new AvancementCode { CodeProd = "tva", Libelle = "TVA", CodeFamille = "fam", NicObligatoire = true }), avc.errmsg);
            AvancementValeur v = Valeur("202401");
            Assert.Equal(0, avc.AjouteValeur(v));
            Assert.True(avc.AjouteDestinataire(v, new BRIDATOAvancementSuivi { idInfent = "inf1", Destinataire = "urssaf", TypeSuivi = 1, EtatSuivi = 1 }), avc.errmsg);
            Assert.True(avc.Applique(), avc.errmsgcomplet);

            Assert.Equal("FAM", db.Valeur("SELECT oAvcproductionfamille FROM avcproduction WHERE sCode='TVA'"));
            Assert.Equal(3m, db.Valeur("SELECT rReal FROM avcproductionadr WHERE idAdr=@p0 AND oAvcproduction='TVA' AND sAaaamm='202401' AND sRegroup='00012'", adr));
            // Values written by Applique carry the connected user, upper-cased, as their
            // synchronisation stamp, which hand-entered rows lack.
            Assert.Equal(BaseDeTest.Utilisateur.ToUpper(), db.Valeur("SELECT sColCodeSynchro FROM avcproductionadr"));
            // Recipient and follow-up are named in upper case as stored. Updating the ACS
            // follow-up gives 0 and logs "2 reçu" on the type-1 follow-up row.
            Assert.Equal(0, avc.setAcs("INF1", "URSSAF", 2, "reçu"));
            Assert.Equal("2 reçu", db.Valeur("SELECT CONCAT(iEtatSuivi, ' ', sInfo) FROM avcproductionsuivilog WHERE iTypeSuivi=1"));
            // No ARS follow-up was asked for this recipient.
            Assert.Equal(3, avc.setArs("INF1", "URSSAF", 2, ""));
            Assert.Equal("Erreur lors de la mise à jour de l'ARS", avc.errmsg);
        }

        [Fact]
        public void Ajouts_refuses_selon_le_code_les_rubriques_et_le_dossier()
        {
            // A code whose family does not exist is refused.
            Assert.False(avc.AjouteCode(new AvancementCode { CodeProd = "x", CodeFamille = "inconnue" }));
            Assert.Equal("Le code famille est inexistant", avc.errmsg);
            // While no code exists, a value is refused with 2.
            Assert.Equal(2, avc.AjouteValeur(Valeur("202401")));
            Appliquer();
            // TVA requires a NIC, so an empty one gives 1 and names NIC in errmsg.
            Assert.Equal(1, avc.AjouteValeur(Valeur("202401", "")));
            Assert.Contains("NIC", avc.errmsg);
            // A follow-up with no TypeSuivi set is refused as a forbidden type.
            Assert.False(avc.AjouteDestinataire(Valeur("202401"), new BRIDATOAvancementSuivi { idInfent = "i", Destinataire = "d" }));
            Assert.Contains("Type de suivi interdit", avc.errmsg);
            Assert.Equal(0, avc.AjouteValeur(Valeur("202401")));
            Assert.True(avc.Applique());
            // Applique forgets the dossier.
            Assert.Equal(3, avc.AjouteValeur(Valeur("202402")));
            // An unknown dossier code is refused and leaves "Code adresse inexistant" in errmsg.
            Assert.False(avc.SetCodeDossier("INCONNU"));
            Assert.Equal("Code adresse inexistant", avc.errmsg);
        }

        [Fact]
        public void supprimeDestinataire_sans_type_ni_etat_supprime_tous_les_suivis_du_destinataire()
        {
            Appliquer();
            AvancementValeur v = Valeur("202401");
            avc.AjouteDestinataire(v, new BRIDATOAvancementSuivi { idInfent = "inf1", Destinataire = "urssaf", TypeSuivi = 1, EtatSuivi = 1 });
            avc.AjouteDestinataire(v, new BRIDATOAvancementSuivi { idInfent = "inf1", Destinataire = "urssaf", TypeSuivi = 2, EtatSuivi = 0 });
            avc.AjouteDestinataire(v, new BRIDATOAvancementSuivi { idInfent = "inf2", Destinataire = "dgfip", TypeSuivi = 1, EtatSuivi = 0 });
            Assert.Equal(0, avc.AjouteValeur(v));
            Assert.True(avc.Applique());
            Assert.True(avc.SetCodeDossier("D1"));

            // Only idInfent is given, so both INF1 follow-ups (types 1 and 2) are removed and only
            // INF2's log remains.
            Assert.Equal(0, avc.supprimeDestinataire(new BRIDATOAvancementFiltreSuivi { idInfent = "INF1" }));
            Assert.Equal("INF2", db.Valeur("SELECT GROUP_CONCAT(sInfent) FROM avcproductionsuivilog l JOIN avcproductionsuivi s ON s.idId=l.oAvcproductionsuivi"));
        }

        [Fact]
        public void Suppressions_rendent_les_valeurs_saisies_a_la_main()
        {
            Appliquer("202401", "202402");
            // A value entered by hand carries no synchronisation stamp.
            db.Exec("INSERT INTO avcproductionadr (idAdr, oAvcproduction, sAaaamm, sRegroup, rReal) VALUES (@p0, 'TVA', '202403', '00012', 1)", adr);

            // February to March with garderValeurForce: the synchronised 202402 is deleted, the
            // hand-entered 202403 is kept and reported through
            // RecupererValeurNonSupprimeeAvecParcours. That method is read from index 0 and gives
            // null past the last kept value.
            Assert.Equal(1, avc.SupprimerValeurs(new BRIDATOAvancementFiltre { CodeProd = "TVA", Debut = "20240201", Fin = "20240331", garderValeurForce = true }));
            Assert.Equal("202403", avc.RecupererValeurNonSupprimeeAvecParcours(0).AAAAMM);
            Assert.Null(avc.RecupererValeurNonSupprimeeAvecParcours(1));
            Assert.Equal("202401,202403", db.Valeur("SELECT GROUP_CONCAT(sAaaamm ORDER BY sAaaamm) FROM avcproductionadr"));

            Assert.True(avc.SupprimerValeur(Valeur("202401")));
            // The second deletion of the same value finds nothing and gives false.
            Assert.False(avc.SupprimerValeur(Valeur("202401")));
            // Code TVA is still used by the hand value 202403, so the call gives 1 and the code
            // row stays.
            Assert.Equal(1, avc.SupprimerCode(new AvancementCode { CodeProd = "tva" }));
            Assert.Equal(1L, db.Valeur("SELECT COUNT(*) FROM avcproduction"));
            // Without garderValeurForce and with no code given, the wide range removes the
            // remaining hand value too.
            Assert.Equal(0, avc.SupprimerValeurs(new BRIDATOAvancementFiltre { Debut = "20000101", Fin = "20991231" }));
            // Once no value remains, deleting the family also leaves avcproduction empty, as the
            // next check shows.
            Assert.Equal(0, avc.SupprimerCodeFamille(new AvancementCodeFamille { Code = "fam" }));
            Assert.Equal(0L, db.Valeur("SELECT (SELECT COUNT(*) FROM avcproduction) + (SELECT COUNT(*) FROM avcproductionfamille)"));
        }

        [Fact]
        public void Connect_refuse_une_base_trop_ancienne()
        {
            using (var ancienne = new BaseDeTest(300))
            {
                var a = new BRIDATOAvancement();
                // Connect refuses the database made by BaseDeTest(300), and errmsg must mention
                // 8.000.
                Assert.False(a.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, ancienne.Nom));
                Assert.Contains("8.000", a.errmsg);
                a.Deconnect();
            }
        }
    }
}
