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

        /// <summary>Shows <paramref name="dialogue"/> modally and lets <paramref name="pilote"/> drive the open form of type <typeparamref name="TForm"/>.</summary>
        public static void Piloter<TForm>(Action dialogue, Action<TForm> pilote) where TForm : System.Windows.Forms.Form
        {
            var minuteur = new System.Windows.Forms.Timer { Interval = 200 };
            var debut = DateTime.Now;
            bool pilote_ = false, bloque = false;
            minuteur.Tick += (s, e) =>
            {
                if (DateTime.Now - debut > TimeSpan.FromSeconds(30))
                {
                    // Watchdog: a dialog (or a message box) still open fails the test instead of hanging it.
                    minuteur.Stop();
                    bloque = true;
                    foreach (var ouvert in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList()) ouvert.Close();
                    return;
                }
                TForm f = System.Windows.Forms.Application.OpenForms.OfType<TForm>().FirstOrDefault();
                if (pilote_ || f == null || !f.Visible) return;
                pilote_ = true;
                pilote(f);
            };
            minuteur.Start();
            dialogue();
            minuteur.Dispose();
            if (bloque) throw new TimeoutException("Le dialogue " + typeof(TForm).Name + " est resté ouvert");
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
