// Replacement for the vendor's backup and restore tools (BRIDATO.SQL): the MariaDB client tools
// mariadb-dump and mariadb, over TCP on the server given at connection; errors are also raised on the
// log event (BRIDATO.Log, OutilsSql / LOG_ERREUR).
using System;
using System.Diagnostics;
using System.IO;
using BRIDATO.Log;

namespace BRIDATO.SQL
{
    public enum BRIDATOEnumMode { ADMIN, restaurerFichier }

    public class BRIDATOOutilsMySqlFiltreSauvegarde
    {
        public BRIDATOEnumMode mode { get; set; }
        public string nomBase { get; set; }
        public DirectoryInfo repertoire { get; set; }
        /// <summary>File name in repertoire; default "&lt;nomBase&gt;.sql".</summary>
        public string fichierDestination { get; set; }
    }

    public class BRIDATOOutilsMySqlFiltreRestauration
    {
        public BRIDATOEnumMode mode { get; set; }
        public string nomBase { get; set; }
        public FileInfo fichier { get; set; }
    }

    public partial class BRIDATOOutilsMySql
    {
        /// <summary>Runs a client tool against the server; its input and output go to and from files. False (and a log error) when it fails.</summary>
        private bool Outil(string programme, string arguments, string entree, string sortie)
        {
            string[] hote = (serveur ?? "").Split(':');
            var info = new ProcessStartInfo(programme, "--protocol=TCP -h \"" + hote[0] + "\"" + (hote.Length > 1 ? " -P " + hote[1] : "") + " -u \"" + utilisateur + "\" " + arguments)
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            info.EnvironmentVariables["MYSQL_PWD"] = motDePasse ?? "";
            using (Process p = Process.Start(info))
            {
                var erreurs = p.StandardError.ReadToEndAsync();
                using (Stream vers = sortie == null ? Stream.Null : File.Create(sortie))
                {
                    var copie = p.StandardOutput.BaseStream.CopyToAsync(vers);
                    if (entree != null)
                    {
                        using (Stream de = File.OpenRead(entree)) de.CopyTo(p.StandardInput.BaseStream);
                    }
                    p.StandardInput.Close();
                    copie.Wait();
                }
                p.WaitForExit();
                if (p.ExitCode == 0) return true;
                BRIDATOLog.Ecrire(BRIDATOEnumLogMetier.OutilsSql, BRIDATOEnumLogClasse.LOG_ERREUR, programme + " : " + erreurs.Result.Trim());
                return false;
            }
        }

        /// <summary>Dumps the base (without its CREATE DATABASE, so it may be restored under another name).</summary>
        public bool Sauvegarde(BRIDATOOutilsMySqlFiltreSauvegarde f)
        {
            string fichier = Path.Combine(f.repertoire.FullName, string.IsNullOrEmpty(f.fichierDestination) ? f.nomBase + ".sql" : f.fichierDestination);
            bool ok = Outil("mariadb-dump", "--single-transaction --routines \"" + f.nomBase + "\"", null, fichier);
            if (!ok) File.Delete(fichier);
            return ok;
        }

        /// <summary>Loads the dump into the base, created when missing.</summary>
        public bool Restauration(BRIDATOOutilsMySqlFiltreRestauration f)
        {
            cnx.Execute("CREATE DATABASE IF NOT EXISTS `" + f.nomBase.Replace("`", "``") + "`");
            return Outil("mariadb", "\"" + f.nomBase + "\"", f.fichier.FullName, null);
        }

        public bool SuppressionBase(string nomBase)
        {
            cnx.Execute("DROP DATABASE `" + nomBase.Replace("`", "``") + "`");
            return true;
        }
    }
}
