using System;
using System.IO;
using System.Linq;
using BRIDATO.SQL;

namespace NordaVex.Tests
{
    /// <summary>
    /// A fresh DiaClient database on the test server (NORDAVEX_DB_HOST/USER/PASS, default
    /// 127.0.0.1 nordavex/nordavex), built from stubs/sql and dropped at the end.
    /// </summary>
    public sealed class BaseDeTest : IDisposable
    {
        public static readonly string Serveur = Environment.GetEnvironmentVariable("NORDAVEX_DB_HOST") ?? "127.0.0.1";
        public static readonly string Utilisateur = Environment.GetEnvironmentVariable("NORDAVEX_DB_USER") ?? "nordavex";
        public static readonly string MotDePasse = Environment.GetEnvironmentVariable("NORDAVEX_DB_PASS") ?? "nordavex";

        public string Nom { get; } = "nvx_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        public BRIDATOBddMySQLCnx Cnx { get; } = new BRIDATOBddMySQLCnx();

        public BaseDeTest(int niveauVersion = 600)
        {
            Cnx.Connect(Utilisateur, MotDePasse, Serveur, null);
            Cnx.Execute("CREATE DATABASE `" + Nom + "`");
            Cnx.Connexion.ChangeDatabase(Nom);
            foreach (string f in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql"), "*.sql").OrderBy(f => f))
            {
                Cnx.Execute(File.ReadAllText(f));
            }
            Exec("INSERT INTO parametre (sSection, sCle, sValeur) VALUES ('DIACLIENT', 'NIVEAU', @p0)", niveauVersion);
            Exec("INSERT INTO collab (sCode, sNom) VALUES (@p0, 'Test')", Utilisateur.ToUpper());
        }

        public int Exec(string sql, params object[] args) => Cnx.Execute(sql, args);

        public object Valeur(string sql, params object[] args) => Cnx.Scalar(sql, args);

        /// <summary>Adds a dossier of firm <paramref name="societe"/> and gives back its id.</summary>
        public long Dossier(string code, string nom, string societe = "CAB1", string siret = null)
        {
            Exec("INSERT IGNORE INTO societe (sCode, sNom) VALUES (@p0, @p0)", societe);
            Exec("INSERT IGNORE INTO autorisation (sColCode, sSocCode) VALUES (@p0, @p1)", Utilisateur.ToUpper(), societe);
            Exec("INSERT INTO adresse (sCode, sNom, oSociete, sSiret) VALUES (@p0, @p1, @p2, @p3)", code, nom, societe, siret);
            return Convert.ToInt64(Valeur("SELECT idId FROM adresse WHERE sCode=@p0", code));
        }

        /// <summary>
        /// Runs <paramref name="dialogue"/>, which shows a modal <typeparamref name="TForm"/>, and lets <paramref name="pilote"/>
        /// drive it once it is shown. An exception of the pilot, or a dialog (or message box) still open 5 s after the pilot or
        /// 30 s after the start, closes the open forms and fails the test instead of hanging it.
        /// </summary>
        public static void Piloter<TForm>(Action dialogue, Action<TForm> pilote) where TForm : System.Windows.Forms.Form
        {
            Exception erreur = null;
            DateTime limite = DateTime.Now.AddSeconds(30);
            bool piloteFait = false;
            void Fermer()
            {
                foreach (var ouvert in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList()) ouvert.Close();
            }
            var minuteur = new System.Windows.Forms.Timer { Interval = 200 };
            minuteur.Tick += (s, e) =>
            {
                TForm f = System.Windows.Forms.Application.OpenForms.OfType<TForm>().FirstOrDefault(x => x.Visible);
                if (piloteFait || f == null) return;
                piloteFait = true;
                limite = DateTime.Now.AddSeconds(5);
                try { pilote(f); }
                catch (Exception ex) { erreur = ex; Fermer(); }
            };
            // A timer of its own, so that it still ticks while the pilot waits in a message box.
            var chien = new System.Windows.Forms.Timer { Interval = 500 };
            chien.Tick += (s, e) =>
            {
                if (DateTime.Now <= limite || System.Windows.Forms.Application.OpenForms.Count == 0) return;
                erreur = erreur ?? new TimeoutException("Le dialogue " + typeof(TForm).Name + " est resté ouvert");
                Fermer();
            };
            minuteur.Start();
            chien.Start();
            dialogue();
            minuteur.Dispose();
            chien.Dispose();
            if (erreur != null) throw new Exception("Pilotage du dialogue", erreur);
        }

        public static T Champ<T>(System.Windows.Forms.Control parent, string nom) where T : System.Windows.Forms.Control =>
            (T)parent.Controls.Find(nom, true).Single();

        public void Dispose()
        {
            try { Cnx.Execute("DROP DATABASE `" + Nom + "`"); } catch { }
            Cnx.Deconnect();
        }
    }
}
