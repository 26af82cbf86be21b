/*
 * Checks that BRIDATOLicence reads the licence holder from the LICENCE section of parametre.
 * Before a connection it returns an empty result; once connected, it returns the three values in a
 * fixed key order.
 */
using System;
using NordaVex.Licence;
using Xunit;

namespace NordaVex.Tests
{
    public class LicenceTests : IDisposable
    {
        private readonly BaseDeTest db = new BaseDeTest();
        private readonly BRIDATOLicence licence = new BRIDATOLicence();

        public void Dispose()
        {
            licence.Deconnect();
            db.Dispose();
        }

        [Fact]
        public void RecupererLicence_lit_le_titulaire_dans_l_ordre()
        {
            // Three keys fill the three returned slots: company name, expert, and licence name.
            db.Exec("INSERT INTO parametre (sSection, sCle, sValeur) VALUES ('LICENCE', 'LICENCE_EXPERTRAISONSOCIALE', 'Cabinet Dupont'), ('LICENCE', 'LICENCE_EXPERT', 'J. Dupont'), ('LICENCE', 'NOM_LICENCE', 'DUPONT')");
            // Not yet connected: the call returns an empty array instead of failing.
            Assert.Empty(licence.RecupererLicence(BRIDATOLicence.BRIDATOEnumLicence.Production));

            IACDCommon com = licence;
            Assert.True(com.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), com.errmsg);
            Assert.Equal(new[] { "Cabinet Dupont", "J. Dupont", "DUPONT" }, licence.RecupererLicence(BRIDATOLicence.BRIDATOEnumLicence.Production));
            // An enum value cast from 2 gives an empty array and sets errmsg, which the interface
            // reference can also read.
            Assert.Empty(licence.RecupererLicence((BRIDATOLicence.BRIDATOEnumLicence)2));
            Assert.Equal("Aucune licence ne correspond au parametre", com.errmsg);
        }
    }
}
