/*
 * Tests that BRIDATOZendesk builds its form address from the NORDAVEX_ZENDESK_URL environment
 * variable, the software code, the version, the connected user's upper-cased code and an escaped
 * subject. When not connected it returns an empty string and sets an error.
 */
using System;
using NordaVex.Zendesk;
using Xunit;

namespace NordaVex.Tests
{
    public class ZendeskTests : IDisposable
    {
        private readonly BaseDeTest db = new BaseDeTest();
        private readonly BRIDATOZendesk zendesk = new BRIDATOZendesk();

        public void Dispose()
        {
            zendesk.Deconnect();
            db.Dispose();
        }

        [Fact]
        public void ObtenirUrlFormulaire_construit_l_adresse_du_formulaire()
        {
            // The variable is set for the whole process, before Connect, and stays set after the
            // test.
            Environment.SetEnvironmentVariable("NORDAVEX_ZENDESK_URL", "http://127.0.0.1:8089/formulaire");
            Assert.True(zendesk.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), zendesk.errmsg);
            // The subject is percent-encoded as UTF-8: the space becomes %20 and each é becomes
            // two escaped bytes.
            Assert.Equal("http://127.0.0.1:8089/formulaire?logiciel=2&version=14.1&collaborateur=" + BaseDeTest.Utilisateur.ToUpper() + "&sujet=TVA%20d%C3%A9clar%C3%A9e",
                zendesk.ObtenirUrlFormulaire(BRIDATOZendesk.EnumLogicielComptabilite, "14.1", "TVA déclarée"));
        }

        [Fact]
        public void ObtenirUrlFormulaire_sans_connexion_rend_vide()
        {
            Assert.Equal("", zendesk.ObtenirUrlFormulaire(BRIDATOZendesk.EnumLogicielBRIDATOPaie, "1.0"));
            Assert.Equal("Non connecté", zendesk.errmsg);
        }
    }
}
