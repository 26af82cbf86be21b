// Replacement for the vendor's MySQL connection class (BRIDATO.SQL), over MySqlConnector.
using System;
using System.Collections.Generic;
using System.Data;
using MySqlConnector;

namespace BRIDATO.SQL
{
    public partial class BRIDATOBddMySQLCnx : IDisposable
    {
        public class BRIDATOMySQLException : Exception
        {
            public int CodeErreurSQL { get; }
            public BRIDATOMySQLException(string message, int code, Exception inner = null) : base(message, inner) { CodeErreurSQL = code; }
        }

        public MySqlConnection Connexion { get; protected set; }
        public string Serveur { get; protected set; }
        public string database { get; protected set; }
        public string Utilisateur { get; protected set; }
        public string MotDePasse { get; protected set; }
        public string err_DernierMsgErreur { get; protected set; } = "";
        public string nomserveur => Serveur;

        public virtual bool Connect(string user, string pass, string server, string db = null)
        {
            Deconnect();
            Serveur = server; database = db; Utilisateur = user; MotDePasse = pass;
            var cs = new MySqlConnectionStringBuilder
            {
                Server = server, UserID = user, Password = pass ?? "", Database = db ?? "",
                AllowUserVariables = true, ConnectionTimeout = 10, Pooling = false, SslMode = MySqlSslMode.None,
                AllowPublicKeyRetrieval = true, CharacterSet = "utf8mb4",
            };
            try
            {
                Connexion = new MySqlConnection(cs.ConnectionString);
                Connexion.Open();
                err_DernierMsgErreur = "";
                return true;
            }
            catch (MySqlException ex)
            {
                err_DernierMsgErreur = ex.Message;
                Connexion = null;
                throw new BRIDATOMySQLException(ex.Message, ex.Number, ex);
            }
        }

        public bool isConnecte() => Connexion != null && Connexion.State == ConnectionState.Open;

        public virtual void Deconnect()
        {
            try { Connexion?.Close(); } catch { }
            Connexion = null;
        }

        public void Dispose() => Deconnect();

        public MySqlCommand Commande(string sql, params object[] args)
        {
            var cmd = new MySqlCommand(sql, Connexion);
            for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            return cmd;
        }

        /// <summary>Rows of a query; values are bound to @p0, @p1, …</summary>
        public DataTable Select(string sql, params object[] args)
        {
            var dt = new DataTable();
            using (var cmd = Commande(sql, args))
            using (var r = cmd.ExecuteReader()) dt.Load(r);
            return dt;
        }

        public int Execute(string sql, params object[] args)
        {
            using (var cmd = Commande(sql, args)) return cmd.ExecuteNonQuery();
        }

        public object Scalar(string sql, params object[] args)
        {
            using (var cmd = Commande(sql, args))
            {
                object o = cmd.ExecuteScalar();
                return o == DBNull.Value ? null : o;
            }
        }

        public long DernierId() => Convert.ToInt64(Scalar("SELECT LAST_INSERT_ID()"));

        public string getVariable(string name) => Convert.ToString(Scalar("SELECT @@" + name.Replace("`", "")));

        public void creerUtilisateur(string login, string pass)
        {
            Execute("CREATE USER IF NOT EXISTS @p0@'%' IDENTIFIED BY @p1", login, pass);
            Execute("GRANT ALL PRIVILEGES ON *.* TO @p0@'%'", login);
        }
    }
}

namespace BRIDATO.SQL
{
    public partial class BRIDATOBddMySQLCnx
    {
        /// <summary>Kills the sleeping sessions that this account opened from this machine, except this one.</summary>
        public void SupprimerConnexionsEnAttente()
        {
            var ids = Select("SELECT ID FROM information_schema.PROCESSLIST WHERE COMMAND='Sleep' AND USER=SUBSTRING_INDEX(CURRENT_USER(),'@',1) "
                + "AND SUBSTRING_INDEX(HOST,':',1)=(SELECT SUBSTRING_INDEX(HOST,':',1) FROM information_schema.PROCESSLIST WHERE ID=CONNECTION_ID()) AND ID<>CONNECTION_ID()");
            foreach (System.Data.DataRow r in ids.Rows)
            {
                try { Execute("KILL " + Convert.ToInt64(r[0])); } catch (MySqlException) { }
            }
        }
    }
}
