/*
 * Runs database maintenance operations (backup, restore, existence test and deletion) through one
 * maintenance connection held in outilBdd. ConnectMaintenance must run first: it disposes any
 * earlier connection and opens a new one, and DeconnectMaintenanceOutils releases it. Sauvegarde,
 * Restaure and isBaseExiste refuse to run while outilBdd is null. Operations report failure by
 * returning false, with a short message in errmsg and the exception text in errmsgcomplet. The
 * constructor also subscribes to the library's static log callback, so the library's OutilsSql
 * error lines are appended to _errmsg.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

using com = BRIDATO.SQL;
using Log = BRIDATO.Log;

namespace NordaVex.Outils.Sql
{
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOOutilsSql : BRIDATOCommon, IACDOutilsSql
    {
        /// <summary>
        /// Set only by ConnectMaintenance and cleared by DeconnectMaintenanceOutils or by a
        /// reconnect; null means no maintenance connection.
        /// </summary>
        internal com.BRIDATOOutilsMySql outilBdd;
        internal com.BRIDATOBddMySQLCnx cnxSystem;
        public BRIDATOOutilsSql() : base()
        {
            // The handler is the private three-argument ecritLog, which keeps only OutilsSql error
            // lines.
            Log.BRIDATOLog.callbackLog += ecritLog;
        }
        public bool ConnectMaintenance(string psUser, string psPass, string psServeur)
        {
            this.ecritLog("BRIDATOCom : ConnectMaintenance Serveur=" + psServeur);
            this.razError();

            // An existing connection is disposed before a new one is opened, so a reconnect never
            // leaves two open connections behind.
            if (outilBdd != null)
            {
                outilBdd.Dispose();
                outilBdd = null;
            }
            try
            {
                // ENREGISTRE CONNEXION
                outilBdd = new com.BRIDATOOutilsMySql(psUser, psPass, psServeur);
                if ( outilBdd == null)
                {
                    this.errmsg = "Impossible d'effecuer une connexion maintenance";
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                // If the constructor throws, outilBdd stays null, so later operations report that
                // a maintenance connection is required.
                this.errmsg = "Impossible d'effecuer une connexion maintenance";
                this.errmsgcomplet = e.Message;
            }

            return false;
        }
        public void DeconnectMaintenanceOutils()
        {
            // Without an active connection this only sets errmsg, and the error state is not
            // cleared first.
            if (outilBdd == null)
            {
                this.errmsg = "Aucune connexion maintenance n'est active.";
                return;
            }
            outilBdd.Dispose();
            outilBdd = null;
            this.ecritLog("BRIDATOCom : Deconnect : Connexion Mainteance outils fermée");
            this.razError();
        }
        public bool Sauvegarde(BRIDATOFiltreSauvegarde filtre)
        {
            this.ecritLog("BRIDATOOutilSql : Sauvegarde");
            this.razError();

            // Checks run in this order: connection, directory, base name, file name, then
            // directory existence. The first one that fails sets errmsg and returns false.
            if (outilBdd == null)
            {
                this.errmsg = "Une connexion maintenance est obligatoire pour effectuer cette action.";
                return false;
            }
            if (string.IsNullOrEmpty(filtre.repertoire))
            {
                this.errmsg = "Un repertoire de destination est obligatoire.";
                return false;
            }
            if (string.IsNullOrEmpty(filtre.nomBase))
            {
                this.errmsg = "Une base est obligatoire.";
                return false;
            }
            // An empty file name skips this check. A given name passes only if valideNomFichier
            // returns it unchanged, so any change that function makes, such as dropping a
            // character, rejects the backup.
            if (!string.IsNullOrEmpty(filtre.fichier))
            {
                // filtre sur le nom du fichier si nom du fichier est envoyé
                // filtrage du nom du fichier de destination
                if (BRIDATO.Util.BRIDATOFile.valideNomFichier(filtre.fichier) != filtre.fichier)
                {
                    this.errmsg = "Le nom du fichier n'est pas valide est contient des caracteres non autorisés.";
                    return false;
                }
            }
            DirectoryInfo dInfo;
            // Existence is checked here rather than in the filter's setter; the string is the full
            // path that the filter getter returns.
            dInfo = new DirectoryInfo(filtre.repertoire);
            if (!dInfo.Exists)
            {
                this.errmsg = "Le repertoire de destination n'existe pas.";
                return false;
            }
            
            try
            {
                // The wrapped library filter is passed as is, so the values set through the
                // wrapper properties are the ones used, and the library's boolean result is
                // returned.
                return outilBdd.Sauvegarde(filtre.filtreSauvegarde);
            }
            catch (Exception e)
            {
                this.errmsg = "Impossible d'effecuer la sauvegarde de la base " + filtre.nomBase + " dans le repertoire " + dInfo.FullName;
                this.errmsgcomplet = e.Message;
            }
            return false;
        }
        public bool Restaure(BRIDATOFiltreRestauration filtre)
        {
            this.ecritLog("BRIDATOOutilSql : Restaure");
            this.razError();

            if (outilBdd == null)
            {
                this.errmsg = "Une connexion maintenance est obligatoire pour effectuer cette action.";
                return false;
            }
            if (string.IsNullOrEmpty(filtre.fichier))
            {
                this.errmsg = "Un fichier source est obligatoire.";
                return false;
            }
            FileInfo fInfo = new FileInfo(filtre.fichier);
            if (!fInfo.Exists)
            {
                this.errmsg = "Le fichier source n'existe pas.";
                return false;
            }
            // With no base name given, the source file's name, including its extension, is
            // assigned on the caller's filter. For example, "compta.sql" becomes base
            // "compta.sql".
            if(string.IsNullOrEmpty(filtre.nomBase))
            {
                filtre.nomBase = fInfo.Name;
            }
          
            try
            {
                // The restore runs on the wrapped library filter, so the name assigned above is
                // included in it.
                return outilBdd.Restauration(filtre.filtreRestauration);
            }
            catch (Exception e)
            {
                this.errmsg = "Impossible d'effecuer la restauration de la base " + fInfo.FullName + ".";
                this.errmsgcomplet = e.Message;
            }
            return false;
        }
        public bool isBaseExiste(string nomBase)
        {
            this.ecritLog("BRIDATOOutilSql : isBaseExiste");
            this.razError();

            if (outilBdd == null)
            {
                this.errmsg = "Une connexion maintenance est obligatoire pour effectuer cette action.";
                return false;
            }
            if (string.IsNullOrEmpty(nomBase))
            {
                this.errmsg = "Une base est obligatoire.";
                return false;
            }

            try
            {
                // The library's answer is returned directly; false can mean either that the base
                // is absent or that a check failed, and only errmsg tells the two apart.
                return outilBdd.IsBaseExiste(nomBase);
            }
            catch (Exception e)
            {
                this.errmsg = "Impossible d'effecuer le test d'existance de la base " + nomBase + ".";
                this.errmsgcomplet = e.Message;
            }
            return false;
        }
        public bool supprime(string nomBase)
        {
            this.ecritLog("BRIDATOOutilSql : supprime");
            this.razError();

            if (string.IsNullOrEmpty(nomBase))
            {
                this.errmsg = "Une base est obligatoire.";
                return false;
            }

            try
            {
                return outilBdd.SuppressionBase(nomBase);
            }
            catch (Exception e)
            {
                this.errmsg = "Impossible d'effecuer la suppression de la base " + nomBase + ".";
                this.errmsgcomplet = e.Message;
            }
            return false;
        }
        /// <summary>
        /// Handler for the library log callback. Only OutilsSql messages at LOG_ERREUR level are
        /// appended to _errmsg, each after a newline; all other messages are ignored.
        /// </summary>
        private void ecritLog(Log.BRIDATOEnumLogMetier metier, Log.BRIDATOEnumLogClasse classe, string message)
        {
            if (metier == Log.BRIDATOEnumLogMetier.OutilsSql && classe == Log.BRIDATOEnumLogClasse.LOG_ERREUR)
            {
                this._errmsg = this._errmsg + System.Environment.NewLine + message;
            }
        }
    }
}
