/*
 * Tests BRIDATOSycomore with a local directory as the server argument of Connect, holding one
 * folder per subscription code. RecupReleve writes that folder's files into the destination
 * directory and returns how many it wrote, or -1 for an unknown code. Both directories are created
 * for each instance and deleted in Dispose.
 */
using System;
using System.IO;
using NordaVex.Sycomore;
using Xunit;

namespace NordaVex.Tests
{
    public class SycomoreTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor, so the directory already exists when the
        /// constructor fills ABO1.
        /// </summary>
        private readonly string serveur = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "nvx_syc_" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly string destination = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "nvx_rel_" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly BRIDATOSycomore sycomore = new BRIDATOSycomore();

        public SycomoreTests()
        {
            Directory.CreateDirectory(Path.Combine(serveur, "ABO1"));
            File.WriteAllText(Path.Combine(serveur, "ABO1", "releve1.bal"), "R1");
            File.WriteAllText(Path.Combine(serveur, "ABO1", "releve2.bal"), "R2");
        }

        public void Dispose()
        {
            Directory.Delete(serveur, true);
            Directory.Delete(destination, true);
        }

        [Fact]
        public void RecupReleve_ecrit_les_releves_de_l_abonnement()
        {
            Assert.True(sycomore.Connect(serveur, "user", "mdp"), sycomore.errmsg);
            Assert.Equal(2, sycomore.RecupReleve(destination, "ABO1"));
            Assert.Equal("R2", File.ReadAllText(Path.Combine(destination, "releve2.bal")));
        }

        [Fact]
        public void Connect_refuse_un_identifiant_vide_et_un_service_injoignable()
        {
            // An empty user name is refused with its own message, and a directory that does not
            // exist fails with a connection error.
            Assert.False(sycomore.Connect(serveur, "", "mdp"));
            Assert.StartsWith("Veuillez renseigner", sycomore.errmsg);
            Assert.False(sycomore.Connect(Path.Combine(serveur, "absent"), "user", "mdp"));
            Assert.StartsWith("Echec de connexion", sycomore.errmsg);
        }

        [Fact]
        public void RecupReleve_d_un_abonnement_inconnu_rend_moins_un()
        {
            Assert.True(sycomore.Connect(serveur, "user", "mdp"));
            // An unknown subscription returns -1, which cannot be confused with a count of files.
            Assert.Equal(-1, sycomore.RecupReleve(destination, "ABO2"));
            Assert.StartsWith("Erreur lors de la récup", sycomore.errmsg);
        }
    }
}
