/*
 * Tests ACDiSuite link generation on a seeded database with a portal base URL in parametre_web,
 * two collaborators, one web user and one dossier. Each genereSession call returns the base URL
 * plus a uuid query parameter and stores a sessionweb row with its type, target, dossier and any
 * variables added beforehand. Jeton reads that row back as one string. A refused call returns an
 * empty string and sets errmsg.
 */
using System;
using NordaVex.iSuite;
using Xunit;

namespace NordaVex.Tests
{
    public class iSuiteTests : IDisposable
    {
        private const string Url = "http://127.0.0.1/isuite";
        private readonly BaseDeTest db = new BaseDeTest();
        private readonly ACDiSuite suite = new ACDiSuite();
        /// <summary>
        /// This is the dossier's id, the value the session rows are expected to store as idAdr.
        /// </summary>
        private readonly long adr;

        public iSuiteTests()
        {
            adr = db.Dossier("IS1", "Dossier iSuite");
            db.Exec("INSERT IGNORE INTO autorisation (sColCode, sSocCode) VALUES (@p0, 'CAB1')", BaseDeTest.Utilisateur.ToUpper());
            db.Exec("INSERT INTO parametre_web (sSection, sCle, sValeur) VALUES ('URL', 'ISUITEEXPERT', @p0)", Url);
            // C1 and C2 differ only in iModecnxweb, and the test expects the link for C2 to be
            // refused.
            db.Exec("INSERT INTO collab (sCode, sNom, iModecnxweb) VALUES ('C1', 'Collab', 0), ('C2', 'Interdit', 1)");
            db.Exec("INSERT INTO webuser_isuite (sEmail, sNom) VALUES ('client@exemple.fr', 'Client')");
            Assert.True(suite.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), suite.errmsg);
        }

        public void Dispose()
        {
            suite.Deconnect();
            db.Dispose();
        }

        /// <summary>The token of the link, checked against its row: "type target dossier variables".</summary>
        private string Jeton(string lien)
        {
            Assert.StartsWith(Url + "?uuid=", lien);
            // Url.Length + 6 skips the "?uuid=" prefix checked just above, which leaves only the
            // uuid.
            string uuid = lien.Substring(Url.Length + 6);
            // CONCAT_WS skips NULL arguments, so a session without variables has no trailing part;
            // several variables would be joined with commas by GROUP_CONCAT.
            return Convert.ToString(db.Valeur("SELECT CONCAT_WS(' ', sType, sCible, idAdr, (SELECT GROUP_CONCAT(CONCAT(sNom, '=', sValeur)) FROM sessionweb_variable v WHERE v.sUuid=s.sUuid)) FROM sessionweb s WHERE sUuid=@p0", uuid));
        }

        [Fact]
        public void Liens_pour_un_collaborateur_un_dossier_et_un_utilisateur_avec_leurs_variables()
        {
            Assert.True(suite.SetCodeDossier("IS1"), suite.errmsg);
            Assert.True(suite.ajouteVariableSession("ecran", "accueil"));
            // The variable added once is carried by both the collaborator session and the dossier
            // session; for the dossier session the target is the dossier's own id.
            Assert.Equal("collab C1 " + adr + " ecran=accueil", Jeton(suite.genereSessionCollab("C1")));
            Assert.Equal("dossier " + adr + " " + adr + " ecran=accueil", Jeton(suite.genereSessionDossier("IS1")));
            // After the variables are deleted, the user session has none, so its string ends with
            // the dossier id.
            Assert.True(suite.supprimeVariablesSession());
            string user = Jeton(suite.genereSessionUser("client@exemple.fr"));
            Assert.StartsWith("webuser ", user);
            Assert.EndsWith(" " + adr, user);
        }

        [Fact]
        public void genereSessionUser_exige_un_dossier_en_cours()
        {
            Assert.Equal("", suite.genereSessionUser("client@exemple.fr"));
            Assert.Equal("un dossier en cours est obligatoire pour effectuer cette action", suite.errmsg);
            // A refused call stores nothing, so the sessionweb table stays empty.
            Assert.Equal(0L, db.Valeur("SELECT COUNT(*) FROM sessionweb"));
        }

        [Fact]
        public void Liens_refuses_selon_le_collaborateur_le_dossier_et_l_url()
        {
            Assert.Equal("", suite.genereSessionCollab("C2"));
            Assert.StartsWith("Vous n'êtes pas autorisé", suite.errmsg);
            Assert.Equal("", suite.genereSessionCollab("C9"));
            Assert.Equal("le collaborateur C9 n'est pas renseigné dans DiaClient", suite.errmsg);
            Assert.Equal("", suite.genereSessionDossier("INCONNU"));
            Assert.Equal("Aucun dossier ne correspond à au code INCONNU", suite.errmsg);
            // An empty value is refused, and deleting when no variables are stored returns false.
            Assert.False(suite.ajouteVariableSession("ecran", ""));
            Assert.False(suite.supprimeVariablesSession());
            // Once the URL parameter is removed, even the allowed C1 gets no link.
            db.Exec("DELETE FROM parametre_web");
            Assert.Equal("", suite.genereSessionCollab("C1"));
            Assert.StartsWith("Aucune url pour le portail", suite.errmsg);
        }

        [Fact]
        public void Connect_refuse_une_base_trop_ancienne()
        {
            using (var ancienne = new BaseDeTest(501))
            {
                // The refusal text is expected to contain 14.000, which differs from the text
                // BRIDATOProduction gives for the same kind of base.
                var s = new ACDiSuite();
                Assert.False(s.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, ancienne.Nom));
                Assert.Contains("14.000", s.errmsg);
                s.Deconnect();
            }
        }
    }
}
