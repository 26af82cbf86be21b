// Replacement for the vendor's SQL reader wrapper (BRIDATO.SQL.ACDSQL), over the MySqlConnector connection.
using System;
using System.Data;

namespace BRIDATO.SQL
{
    public partial class ACDSQL : IDisposable
    {
        private readonly BRIDATOBddMySQLCnx cnx;
        private DataTable resultat;
        private int position = -1;

        public ACDSQL(BRIDATOBddMySQLCnx cnx) { this.cnx = cnx; }

        /// <summary>Runs a query; its rows are then read with Suivant and Col.</summary>
        public bool Exec(string sql)
        {
            resultat = cnx.Select(sql);
            position = -1;
            return true;
        }

        public bool Suivant() => resultat != null && ++position < resultat.Rows.Count;

        public string Col(int i) => Convert.ToString(resultat.Rows[position][i]);

        /// <summary>First value of the query's first row, "" when none.</summary>
        public string ExecSelect(string sql) => Convert.ToString(cnx.Scalar(sql)) ?? "";

        /// <summary>Runs a statement; throws on an SQL error.</summary>
        public void ExecClose(string sql) => cnx.Execute(sql);

        public void ChangeDatabase(string db) => cnx.Connexion.ChangeDatabase(db);

        public void Dispose() { resultat?.Dispose(); }
    }
}
