/*
 * Holds the connection state that every derived component reads: cnxDia for DiaClient, cnxSystem
 * for maintenance, the bConnect flag and the last error. Connect and ConnectService both go
 * through Ouvrir, which builds a new DiaClient connection, while ConnectCnx reuses the one of an
 * open BRIDATOConnexion. Public operations start with razError, so errmsg and errmsgcomplet
 * describe only the latest call, the first with the short text and the second with the detail.
 * Logging stays off until setLog names a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using BRIDATO.DiaClient.Metier;
using BRIDATO.SQL;

namespace NordaVex
{
	/// <summary>
	/// Base of the components: the DiaClient connection, the maintenance connection, the error
	/// messages and the log.
	/// </summary>
	public class BRIDATOCommon : IACDCommon
	{
		protected const int CONST_ERREURACD_OK = 0;
		protected const int CONST_ERREURACD_ERREURTECHNIQUE = -1;
		protected const int CONST_ERREURACD_CODEINEXISTANT = -2;
		protected const int CONST_ERREURACD_PASRESULTAT = -3;

		/// <summary>
		/// Set by Ouvrir or borrowed by ConnectCnx; when borrowed it is the same object, so
		/// Deconnect here closes it for its owner too.
		/// </summary>
		internal BRIDATOBddDiaClientCnx cnxDia;
		internal BRIDATOBddMySQLCnx cnxSystem;
		protected string _errmsg = "";
		protected string _errmsgcomplet = "";
		protected int _codeErreurSQL;
		protected bool bConnect;
		protected bool isNomade;
		protected List<string> req = new List<string>();
		private string fichierLog;
		private string hwndParent;

		public BRIDATOCommon()
		{
		}

		public string errmsg
		{
			get { return _errmsg; }
			protected internal set { _errmsg = value; }
		}

		public string errmsgcomplet
		{
			get { return _errmsgcomplet; }
			protected internal set { _errmsgcomplet = value; }
		}

		/// <summary>Opens the DiaClient connection as the collaborator <paramref name="psUser"/>.</summary>
		public virtual bool Connect(string psUser, string psPass, string psServeur, string psBase)
		{
			return Ouvrir(psUser, psPass, psServeur, psBase, true);
		}

		/// <summary>Opens the DiaClient connection with the service account, without a collaborator.</summary>
		public virtual bool ConnectService(string psUserBridatoSys, string psPassBridatoSys, string psServeur, string psBase)
		{
			return Ouvrir(psUserBridatoSys, psPassBridatoSys, psServeur, psBase, false);
		}

		/// <summary>Shares the connection of an open <see cref="Connexion.BRIDATOConnexion"/>.</summary>
		public virtual bool ConnectCnx(Connexion.BRIDATOConnexion cnx)
		{
			razError();
			// A null cnx leaves cnxDia null, so the check below fails with "Non connecté".
			cnxDia = cnx?.cnxDia;
			bConnect = cnxDia != null && cnxDia.isConnecte();
			if (!bConnect)
			{
				_errmsg = "Non connecté";
			}
			return bConnect;
		}

		private bool Ouvrir(string user, string pass, string serveur, string sbase, bool collaborateur)
		{
			ecritLog("BRIDATOCom : Connect Serveur=" + serveur + " Base=" + sbase);
			razError();
			// Cleared before the attempt so that every exception path below returns false.
			bConnect = false;
			req = new List<string>();
			try
			{
				cnxDia = new BRIDATOBddDiaClientCnx();
				cnxDia.Connect(user, pass ?? "", serveur, sbase);
				// With collaborateur set, the login must also open the collaborator of the same
				// code; on failure the connection just opened is closed and bConnect stays false.
				if (collaborateur && !cnxDia.ConnecterCollaborateur(user))
				{
					_errmsg = "Le collaborateur " + user + " est inexistant ou inaccessible.";
					_errmsgcomplet = _errmsg;
					cnxDia.Deconnect();
					return false;
				}
				// Connect may return without throwing yet leave the base closed; the connection's
				// own last message then becomes errmsg.
				bConnect = cnxDia.isConnecte();
				isNomade = cnxDia.isNomade;
				if (!bConnect)
				{
					_errmsg = cnxDia.err_DernierMsgErreur;
				}
			}
			catch (BRIDATOBddMySQLCnx.BRIDATOMySQLException ex)
			{
				_errmsg = ex.Message;
				_errmsgcomplet = cnxDia.err_DernierMsgErreur;
				_codeErreurSQL = ex.CodeErreurSQL;
			}
			catch (Exception ex)
			{
				_errmsg = "Erreur de connexion";
				_errmsgcomplet = ex.ToString();
			}
			return bConnect;
		}

		/// <summary>True while a DiaClient or maintenance connection is open; leaves _errmsg alone otherwise.</summary>
		protected virtual bool isConnecte()
		{
			// The default text is written only when no earlier error is recorded, so the message
			// left by a failed Ouvrir survives.
			if (!bConnect && string.IsNullOrEmpty(_errmsg))
			{
				_errmsg = "Non connecté";
			}
			return bConnect;
		}

		/// <summary>True when the DiaClient base is at least at the support level <paramref name="niveau"/>.</summary>
		protected bool checkVersion(int niveau)
		{
			try
			{
				// False without a connection; a failure while reading the level is kept in
				// errmsgcomplet and also gives false.
				return cnxDia != null && cnxDia.niveauVersion >= niveau;
			}
			catch (Exception ex)
			{
				_errmsgcomplet = ex.Message;
				return false;
			}
		}

		protected void razError()
		{
			_errmsg = "";
			_errmsgcomplet = "";
			_codeErreurSQL = 0;
		}

		protected internal void ecritLog(string texte)
		{
			// A null or empty file name means logging is off; write failures are swallowed so that
			// logging never breaks the caller.
			if (string.IsNullOrEmpty(fichierLog))
			{
				return;
			}
			try
			{
				File.AppendAllText(fichierLog, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + texte + Environment.NewLine);
			}
			catch (Exception)
			{
			}
		}

		public bool setLog(string sfile, bool reinitLog = false)
		{
			try
			{
				fichierLog = sfile;
				// reinitLog empties the file first; setLog with an empty name turns logging off.
				if (reinitLog && !string.IsNullOrEmpty(sfile))
				{
					File.WriteAllText(sfile, "");
				}
				return true;
			}
			catch (Exception ex)
			{
				_errmsg = "Impossible d'utiliser le fichier de log " + sfile;
				_errmsgcomplet = ex.Message;
				return false;
			}
		}

		/// <summary>True when a MySQL server answers on <paramref name="psServeur"/> (port 3306 unless given as server:port).</summary>
		public bool isMySQLAccessible(string psServeur)
		{
			razError();
			// Example: "db1:3307" gives host db1 and port 3307, "db1" gives port 3306; a port that
			// does not parse throws and lands in the catch.
			string[] parts = (psServeur ?? "").Split(':');
			try
			{
				using (TcpClient client = new TcpClient())
				{
					IAsyncResult r = client.BeginConnect(parts[0], parts.Length > 1 ? int.Parse(parts[1]) : 3306, null, null);
					// Waits at most 3000 ms; Connected confirms that the attempt succeeded rather
					// than merely finished.
					bool ok = r.AsyncWaitHandle.WaitOne(3000) && client.Connected;
					if (!ok)
					{
						_errmsg = "Le serveur " + psServeur + " n'est pas accessible";
					}
					return ok;
				}
			}
			catch (Exception ex)
			{
				_errmsg = "Le serveur " + psServeur + " n'est pas accessible";
				_errmsgcomplet = ex.Message;
				return false;
			}
		}

		public void SetHandleFenetreParent(string hwnd)
		{
			hwndParent = hwnd;
		}

		public void Deconnect()
		{
			try
			{
				// Errors while closing go only to errmsgcomplet; bConnect is cleared whatever
				// happens.
				cnxDia?.Deconnect();
				cnxSystem?.Deconnect();
			}
			catch (Exception ex)
			{
				_errmsgcomplet = ex.Message;
			}
			bConnect = false;
		}

		public void DeconnectMaintenance()
		{
			try
			{
				cnxSystem?.Deconnect();
			}
			catch (Exception ex)
			{
				_errmsgcomplet = ex.Message;
			}
			// After the maintenance side is closed, the flag follows the DiaClient connection
			// alone.
			bConnect = cnxDia != null && cnxDia.isConnecte();
		}

		public void SupprimerConnexionsEnAttente()
		{
			SupprimerConnexionDiaEnAttente();
			SupprimerConnexionSystemeEnAttente();
		}

		public void SupprimerConnexionDiaEnAttente()
		{
			SupprimerEnAttente(cnxDia);
		}

		public void SupprimerConnexionSystemeEnAttente()
		{
			SupprimerEnAttente(cnxSystem);
		}

		private void SupprimerEnAttente(BRIDATOBddMySQLCnx cnx)
		{
			try
			{
				// Nothing is done for a connection that is null or closed.
				if (cnx != null && cnx.isConnecte())
				{
					cnx.SupprimerConnexionsEnAttente();
				}
			}
			catch (Exception ex)
			{
				_errmsg = "Impossible de supprimer les connexions en attente";
				_errmsgcomplet = ex.Message;
			}
		}

		protected string getDLLDirectory(Type type)
		{
			// Directory of the file the assembly of type was loaded from, taken from its CodeBase
			// URI.
			return Path.GetDirectoryName(new Uri(type.Assembly.CodeBase).LocalPath);
		}
	}
}
