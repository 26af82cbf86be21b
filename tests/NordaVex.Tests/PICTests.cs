/*
 * Tests for the ACDPIC client's sending of invoice statuses. Each test gets a fresh test database
 * holding dossier D1 and an authorization for the test user on cabinet CAB1. Each test then goes
 * through Connect, SetCodeDossier and EnvoyerStatutFacture in that order. A missing or failed step
 * makes EnvoyerStatutFacture return an empty string and leaves the reason in errmsg. The success
 * test checks the returned id against the facture_statut row.
 */
using System;
using NordaVex.PIC;
using Xunit;

namespace NordaVex.Tests
{
    public class PICTests : IDisposable
    {
        private readonly BaseDeTest db = new BaseDeTest();
        private readonly ACDPIC pic = new ACDPIC();
        /// <summary>
        /// Dossier id of D1, used to check that the stored status row belongs to this dossier
        /// through idAdr.
        /// </summary>
        private readonly long idD1;

        public PICTests()
        {
            idD1 = db.Dossier("D1", "Dossier 1");
            // Grants the uppercased test user access to cabinet CAB1; INSERT IGNORE keeps the
            // constructor from failing when the row already exists.
            db.Exec("INSERT IGNORE INTO autorisation (sColCode, sSocCode) VALUES (@p0, 'CAB1')", BaseDeTest.Utilisateur.ToUpper());
        }

        public void Dispose()
        {
            // Closes the client before the test database is disposed.
            pic.Deconnect();
            db.Dispose();
        }

        private bool Connecter() => pic.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom);

        [Fact]
        public void EnvoyerStatutFacture_enregistre_le_statut_du_dossier_et_rend_son_id()
        {
            Assert.True(Connecter(), pic.errmsg);
            Assert.True(pic.SetCodeDossier("D1"));
            Guid facture = Guid.NewGuid();
            // Sends cycle 3 and DAA id 7; the query below looks for exactly these values in
            // iCycleDeVie and iDaaId, so swapped arguments would make it find nothing.
            string id = pic.EnvoyerStatutFacture(facture.ToString(), 3, new DateTime(2026, 1, 2), 7, "vu");
            // The returned id must parse as a Guid; on failure errmsg is shown as the assertion
            // message.
            Assert.True(Guid.TryParse(id, out _), pic.errmsg);
            Assert.Equal(facture.ToString(), db.Valeur("SELECT sUuidFacture FROM facture_statut WHERE sId=@p0 AND idAdr=@p1 AND iCycleDeVie=3 AND iDaaId=7", id, idD1));
        }

        [Fact]
        public void Un_dossier_inconnu_est_refuse_et_l_envoi_echoue()
        {
            Assert.True(Connecter());
            Assert.False(pic.SetCodeDossier("INCONNU"));
            // A refused SetCodeDossier leaves no current dossier, so the send fails before the
            // UUID is even looked at.
            Assert.Equal("", pic.EnvoyerStatutFacture(Guid.NewGuid().ToString(), 1, DateTime.MinValue, 0, ""));
            Assert.Equal("Aucun dossier en cours", pic.errmsg);
        }

        [Fact]
        public void EnvoyerStatutFacture_refuse_sans_connexion_et_un_uuid_invalide()
        {
            // Called before Connect: the message only has to start with the expected text.
            Assert.Equal("", pic.EnvoyerStatutFacture(Guid.NewGuid().ToString(), 1, DateTime.MinValue, 0, ""));
            Assert.StartsWith("Client COM non connecté", pic.errmsg);
            Assert.True(Connecter());
            Assert.True(pic.SetCodeDossier("D1"));
            // With connection and dossier in place, a string that is not a Guid is the only reason
            // left for failure.
            Assert.Equal("", pic.EnvoyerStatutFacture("pas-un-uuid", 1, DateTime.MinValue, 0, ""));
            Assert.Equal("UUID de facture PIC invalide.", pic.errmsg);
        }
    }
}
