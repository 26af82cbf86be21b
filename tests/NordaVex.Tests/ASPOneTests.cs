/*
 * Tests ACDWSAspOne in a temporary folder. The constructor points NORDAVEX_ASPONE_DEPOTS at a
 * depots subfolder before building the client, and creates a reception folder and a one-line DSN
 * file. Dispose deletes the whole folder. One test deposits a file and reads back its
 * declarations, report and recipient. The other checks that each failure throws BRIDATOException
 * and leaves its message in errmsg.
 */
using System;
using System.ComponentModel;
using System.IO;
using BRIDATO.Util;
using NordaVex.AspOne;
using WSAspOne;
using Xunit;

namespace NordaVex.Tests
{
    public class ASPOneTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name gives each test instance its own files.
        /// </summary>
        private readonly string dossier = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "nvx_aspone_" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly string reception, fichier;
        private readonly ACDWSAspOne aspOne;

        public ASPOneTests()
        {
            Environment.SetEnvironmentVariable("NORDAVEX_ASPONE_DEPOTS", Path.Combine(dossier, "depots"));
            reception = Directory.CreateDirectory(Path.Combine(dossier, "reception")).FullName;
            fichier = Path.Combine(dossier, "dsn.txt");
            File.WriteAllText(fichier, "S10.G00.00.001,'DSN'");
            aspOne = new ACDWSAspOne();
        }

        public void Dispose() => Directory.Delete(dossier, true);

        [Fact]
        public void DeposerDocument_puis_recuperer_declarations_CR_et_destinataire()
        {
            aspOne.ParametrerIdentifiants("marque", "mdpm", "cabinet", "mdpc");
            Assert.True(aspOne.ParametrerCheminReception(reception));
            // The deposit id is expected to come back as the prefix of its single declaration id,
            // as depot + "-1".
            string depot = aspOne.DeposerDocument("Envoi mars", (int)TeleProcedure.DSN, fichier, true);
            string[] declarations = aspOne.RecupererDeclarationsID(depot, true);
            Assert.Equal(new[] { depot + "-1" }, declarations);
            string[] cr = aspOne.RecupererCR(declarations[0], true, true);
            // The report is written into the reception folder set above, and holds the deposit
            // label as "envoi=Envoi mars".
            Assert.Equal(reception, Path.GetDirectoryName(cr[0]));
            Assert.Contains("envoi=Envoi mars", File.ReadAllLines(cr[0]));
            // The recipient is the cabinet identifier, the third argument given to
            // ParametrerIdentifiants.
            Assert.Equal(new[] { "cabinet" }, aspOne.RecupererIdentifiantDestinataire(depot));
        }

        [Fact]
        public void Les_erreurs_du_service_sont_relancees_avec_errmsg()
        {
            // With no identifiers set, the deposit throws.
            Assert.Throws<BRIDATOException>(() => aspOne.DeposerDocument("Envoi", (int)TeleProcedure.DSN, fichier, true));
            Assert.Equal("Une erreur est survenue lors du dépôt du document.", aspOne.errmsg);
            // A cabinet with an empty password is refused.
            Assert.Throws<BRIDATOException>(() => aspOne.ParametrerIdentifiants("cabinet", ""));
            aspOne.ParametrerIdentifiants("cabinet", "mdpc");
            Assert.Throws<BRIDATOException>(() => aspOne.RecupererCR("inconnu-1", false, true));
            Assert.Throws<BRIDATOException>(() => aspOne.RecupererIdentifiantDestinataire("inconnu"));
            Assert.StartsWith("Une erreur est survenue lors de la récupération des identifiants du destinataire", aspOne.errmsg);
            // 99 is no TeleProcedure value, so the procedure number is checked before anything
            // else fails.
            Assert.Throws<InvalidEnumArgumentException>(() => aspOne.DeposerDocument("Envoi", 99, fichier, true));
            // A reception folder that does not exist gives false rather than an exception.
            Assert.False(aspOne.ParametrerCheminReception(Path.Combine(dossier, "absent")));
        }
    }
}
