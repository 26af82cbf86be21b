using System;
using NordaVex.Connexion;
using Xunit;

namespace NordaVex.Tests
{
    public class ConnexionTests : IDisposable
    {
        private readonly BaseDeTest db = new BaseDeTest();
        private readonly BRIDATOConnexion cnx = new BRIDATOConnexion();

        public void Dispose()
        {
            cnx.Deconnect();
            db.Dispose();
        }

        private bool Connecter() => cnx.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom);

        [Fact]
        public void Connect_ouvre_la_base_et_Deconnect_la_ferme()
        {
            Assert.True(Connecter(), cnx.errmsg);
            Assert.Equal(BaseDeTest.Serveur, cnx.getServer());
            Assert.Equal(db.Nom, cnx.getDatabase());
            Assert.True(cnx.isMariaDb());
            Assert.True(cnx.isMySQLAccessible(BaseDeTest.Serveur));
            cnx.Deconnect();
            Assert.Null(cnx.getCollab());
        }

        [Fact]
        public void Connect_refuse_un_mauvais_mot_de_passe()
        {
            Assert.False(cnx.Connect(BaseDeTest.Utilisateur, "faux", BaseDeTest.Serveur, db.Nom));
            Assert.Contains("denied", cnx.errmsg, StringComparison.OrdinalIgnoreCase);
        }
    }
}
