// Replacement for the vendor's schema and server tools (BRIDATO.SQL): base existence and schema
// description files. A description file is an ini file: one [table] section per table, one
// "column=SQL type" line per column.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRIDATO.Util;

namespace BRIDATO.SQL
{
    public partial class BRIDATOOutilsMySql : IDisposable
    {
        protected readonly BRIDATOBddMySQLCnx cnx = new BRIDATOBddMySQLCnx();
        protected readonly string utilisateur, motDePasse, serveur;

        public BRIDATOOutilsMySql(string user, string pass, string server)
        {
            utilisateur = user; motDePasse = pass; serveur = server;
            cnx.Connect(user, pass, server, null);
        }

        public bool IsBaseExiste(string nomBase) =>
            Convert.ToInt64(cnx.Scalar("SELECT COUNT(*) FROM information_schema.SCHEMATA WHERE SCHEMA_NAME=@p0", nomBase)) > 0;

        public void Dispose() => cnx.Deconnect();
    }

    public partial class BRIDATODescriptionModele
    {
        private readonly BRIDATOBddMySQLCnx cnx;
        public BRIDATODescriptionModele(BRIDATOBddMySQLCnx cnx) { this.cnx = cnx; }

        private static Dictionary<string, List<KeyValuePair<string, string>>> Lire(string ini)
        {
            var tables = new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);
            List<KeyValuePair<string, string>> courante = null;
            foreach (string brute in File.ReadAllLines(ini))
            {
                string l = brute.Trim();
                if (l.StartsWith("[") && l.EndsWith("]")) tables[l.Trim('[', ']')] = courante = new List<KeyValuePair<string, string>>();
                else if (courante != null && l.Contains("=")) courante.Add(new KeyValuePair<string, string>(l.Substring(0, l.IndexOf('=')).Trim(), l.Substring(l.IndexOf('=') + 1).Trim()));
            }
            return tables;
        }

        private HashSet<string> Colonnes(string table) => new HashSet<string>(
            cnx.Select("SELECT COLUMN_NAME FROM information_schema.COLUMNS WHERE TABLE_SCHEMA=DATABASE() AND TABLE_NAME=@p0", table).Rows
               .Cast<System.Data.DataRow>().Select(r => r[0].ToString()), StringComparer.OrdinalIgnoreCase);

        /// <summary>The statements that bring the current base to the description.</summary>
        private List<string> Differences(string ini)
        {
            var sql = new List<string>();
            foreach (var t in Lire(ini))
            {
                HashSet<string> existantes = Colonnes(t.Key);
                if (existantes.Count == 0)
                {
                    sql.Add("CREATE TABLE `" + t.Key + "` (" + string.Join(", ", t.Value.Select(c => "`" + c.Key + "` " + c.Value)) + ")");
                }
                else
                {
                    sql.AddRange(t.Value.Where(c => !existantes.Contains(c.Key)).Select(c => "ALTER TABLE `" + t.Key + "` ADD COLUMN `" + c.Key + "` " + c.Value));
                }
            }
            return sql;
        }

        public bool isMajNecessaire(string ini) => Differences(ini).Count > 0;

        public void MiseAJourBDD(string ini, string dump)
        {
            foreach (string s in Differences(ini)) cnx.Execute(s);
            if (!string.IsNullOrEmpty(dump)) cnx.Execute(File.ReadAllText(dump));
        }

        public void creerBDD(string ini, string dump) => MiseAJourBDD(ini, dump);
    }
}
