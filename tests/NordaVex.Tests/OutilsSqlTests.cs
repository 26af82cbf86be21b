/*
 * Tests the SQL maintenance tool against a database supplied by BaseDeTest. The tests cover a
 * backup and restore round trip into a copy suffixed "_r", the messages for missing or invalid
 * fields, and server-side failures. Dispose disconnects the tool, drops the copy, disposes the
 * database and deletes the folder.
 */
using System;
using System.IO;
using NordaVex.Outils.Sql;
using Xunit;

namespace NordaVex.Tests
{
    public class OutilsSqlTests : IDisposable
    {
        private readonly BaseDeTest db = new BaseDeTest();
        private readonly string dossier = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "nvx_sql_" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly BRIDATOOutilsSql outils = new BRIDATOOutilsSql();

        public void Dispose()
        {
            outils.DeconnectMaintenanceOutils();
            // Dropping the copy here also cleans up when a test stops before calling supprime.
            db.Exec("DROP DATABASE IF EXISTS `" + db.Nom + "_r`");
            db.Dispose();
            Directory.Delete(dossier, true);
        }

        private bool Connecter() => outils.ConnectMaintenance(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur);

        [Fact]
        public void Sauvegarde_puis_Restaure_sous_un_autre_nom_puis_supprime()
        {
            db.Dossier("D1", "Dossier sauvé");
            Assert.True(Connecter(), outils.errmsg);
            // A maintenance connection must exist first, or the backup is refused, as 315 shows.
            Assert.True(outils.Sauvegarde(new BRIDATOFiltreSauvegarde { nomBase = db.Nom, repertoire = dossier, fichier = "sauve.sql" }), outils.errmsg);
            string copie = db.Nom + "_r";
            Assert.True(outils.Restaure(new BRIDATOFiltreRestauration { nomBase = copie, fichier = Path.Combine(dossier, "sauve.sql") }), outils.errmsg);
            Assert.True(outils.isBaseExiste(copie));
            // Reads the restored row through the test database's connection by naming the copy's
            // schema explicitly.
            Assert.Equal("Dossier sauvé", db.Valeur("SELECT sNom FROM `" + copie + "`.adresse WHERE sCode='D1'"));
            Assert.True(outils.supprime(copie));
            Assert.False(outils.isBaseExiste(copie));
        }

        [Fact]
        public void Les_champs_manquants_sont_refuses_avec_errmsg()
        {
            // With no connection, the connection message comes before any field check.
            Assert.False(outils.Sauvegarde(new BRIDATOFiltreSauvegarde()));
            Assert.Equal("Une connexion maintenance est obligatoire pour effectuer cette action.", outils.errmsg);
            Assert.True(Connecter());
            Assert.False(outils.Sauvegarde(new BRIDATOFiltreSauvegarde { nomBase = db.Nom }));
            Assert.Equal("Un repertoire de destination est obligatoire.", outils.errmsg);
            Assert.False(outils.Sauvegarde(new BRIDATOFiltreSauvegarde { repertoire = dossier }));
            Assert.Equal("Une base est obligatoire.", outils.errmsg);
            // A file name containing ':' is refused. Only the start of the message is fixed.
            Assert.False(outils.Sauvegarde(new BRIDATOFiltreSauvegarde { nomBase = db.Nom, repertoire = dossier, fichier = "a:b.sql" }));
            Assert.StartsWith("Le nom du fichier n'est pas valide", outils.errmsg);
            Assert.False(outils.Restaure(new BRIDATOFiltreRestauration { nomBase = "x" }));
            Assert.Equal("Un fichier source est obligatoire.", outils.errmsg);
            Assert.False(outils.isBaseExiste(""));
            Assert.Equal("Une base est obligatoire.", outils.errmsg);
        }

        [Fact]
        public void Les_echecs_du_serveur_sont_rapportes()
        {
            Assert.False(outils.ConnectMaintenance(BaseDeTest.Utilisateur, "faux", BaseDeTest.Serveur));
            Assert.Equal("Impossible d'effecuer une connexion maintenance", outils.errmsg);
            Assert.True(Connecter());
            // A backup of a database that does not exist fails, and the message mentions
            // mariadb-dump.
            Assert.False(outils.Sauvegarde(new BRIDATOFiltreSauvegarde { nomBase = db.Nom + "_absente", repertoire = dossier }));
            Assert.Contains("mariadb-dump", outils.errmsg);
            // Deleting a database that does not exist fails with the deletion message.
            Assert.False(outils.supprime(db.Nom + "_absente"));
            Assert.StartsWith("Impossible d'effecuer la suppression", outils.errmsg);
        }
    }
}
