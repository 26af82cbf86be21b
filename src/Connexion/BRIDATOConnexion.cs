/*
 * Wraps a DiaClient database connection for COM clients: it opens a normal, service, maintenance
 * (system database) or directory-assisted connection, then answers questions about the current
 * collaborator's files, firms, portfolios, product versions and parameters. Most public methods
 * first test isConnecte and report failure through _errmsg and _errmsgcomplet, returning null, an
 * empty string, false or 0 instead of throwing. Many lists are kept in fields and read through a
 * count-then-index pair: the count or list method fills the field and the index method only reads
 * it, so the count must be called first. Connect clears the lazily filled caches so a new user
 * reloads them. Maintenance mode sends server, user and schema work to cnxSystem instead of
 * cnxDia.
 */
using BRIDATO;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Gestion.BridatoPaie;
using BRIDATO.DiaClient.GestionConstantes;
using BRIDATO.DiaClient.Metier;
using BRIDATO.DiaClient.Metier.BridatoPaie;
using BRIDATO.DiaClient.TB;
using BRIDATO.SQL;
using BRIDATO.Util;
using BRIDATO.Util.Parametres;
using NordaVex.Dossier;
using NordaVex.Production;
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices.ActiveDirectory;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Xml;

namespace NordaVex.Connexion
{
	/// <summary>
	/// With ClassInterfaceType.None, COM clients reach this class only through the interfaces it
	/// implements, here IACDConnexion.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class BRIDATOConnexion : BRIDATOCommon, IACDConnexion
	{
		/// <summary>
		/// Collaborator business object, rebuilt over the new cnxDia on each successful Connect.
		/// </summary>
		private BRIDATOMetierCollab metier;

		/// <summary>
		/// Cache of file records; getDossiers replaces it with the full list, while single lookups
		/// by code or id append to it one entry at a time.
		/// </summary>
		private List<BRIDATOEnrAdresse> dossiers;

		/// <summary>
		/// Set once getDossiers has loaded the whole list; while false, dossiers may hold only the
		/// entries added by single lookups, and getDossiers will overwrite them.
		/// </summary>
		private bool bFull = false;

		/// <summary>
		/// Mirrors the result of ConnectMaintenance and is reset by Connect; when true, getServer,
		/// creerUtilisateur and isMariaDb use cnxSystem, and the schema methods are allowed.
		/// </summary>
		internal bool bMaintenance = false;

		/// <summary>
		/// Filled by both portfolio count methods and read by
		/// getPortefeuilleProductionAvecParcours, so the index reads whichever count ran last.
		/// </summary>
		private Dossier[] portefeuille;

		/// <summary>
		/// Rebuilt by each DossiersAutorisesProduction call and read by DossierAutoriseProduction.
		/// </summary>
		private Dossier[] _dossiersAutorisesProduction;

		/// <summary>
		/// Filled on first use by getDossiersJFE and cleared by Connect; a failed load leaves it
		/// null so the next call retries.
		/// </summary>
		private Dossier[] _dossierJFE;

		/// <summary>
		/// Filled on first use by getCabinetsAutorises and cleared by Connect; a failed load leaves
		/// it null.
		/// </summary>
		private Societe[] _cabinetsAutorises;

		/// <summary>
		/// Filled on first use by getDossiersAVAC and cleared by Connect; GetDossiersAVACparCabinet
		/// does not use it.
		/// </summary>
		private Dossier[] _dossiersAVAC;

		/// <summary>
		/// Rebuilt by RecupererListeSocietesProduction and read by RecupererSocieteProduction.
		/// </summary>
		private Societe[] _societeProductions;

		/// <summary>
		/// Created on first use by RecupererTerminologie and cleared by Connect.
		/// </summary>
		private BRIDATOTableTerminologie_defaut terminologie;

		/// <summary>
		/// Filled by RecupererListeCollabAvecNiveauCodeProdGI, read by
		/// RecupererCollabAvecNiveauCodeProdGI.
		/// </summary>
		private BRIDATOEnrCollab[] _collabsAvecNiveauCodeProdGI;

		/// <summary>
		/// Filled by RecupererListeSocieteAutorisesCollab, read by RecupererCabinietAurorise.
		/// </summary>
		private BRIDATOEnrSociete[] _societeAutorisesCollab;

		/// <summary>
		/// Rebuilt by each GetDossiersFiltre call and read by GetDossierFiltre.
		/// </summary>
		private Dossier[] _dossiersFiltre;

		/// <summary>
		/// Rebuilt by each GetDossiersListeDia call and read by GetDossierListeDia.
		/// </summary>
		private Dossier[] _dossiersListeDia;

		/// <summary>
		/// Filled on first use by ListeActivites and cleared by Connect.
		/// </summary>
		private Activite[] _activites;

		/// <summary>
		/// Values start at 1 and follow in order, so BridatoPaie is 4 and ComptaEntrepriseWeb is
		/// 12; RecupererListeSocietesProduction relies on 1 to 4, and setParametre casts a plain
		/// int to this type.
		/// </summary>
		public enum CodeProduit
		{
			ComptaExpert = 1,
			SalaireExpert,
			DiaPaie,
			BridatoPaie,
			iSuiteExpert,
			BridatoServiceGed,
			iPaie,
			iCompta,
			iSuiteExpertComplet,
			BridatoServiceAVAC,
			BridatoServiceServeurTrf,
			ComptaEntrepriseWeb
		}

		/// <summary>
		/// Connection settings read from the user's directory entry by getInfoAD; a field stays
		/// null when its attribute is absent or the lookup fails.
		/// </summary>
		internal class BRIDATOInfoLDAP
		{
			public string user;

			public string pass;

			public string database;

			public string server;

			/// <summary>
			/// A non-empty database means ConnectavecIHM can connect straight away without showing
			/// the dialog.
			/// </summary>
			public bool isBaseUnique()
			{
				return !string.IsNullOrEmpty(database);
			}
		}

		/// <summary>
		/// The base connection must succeed first; only then is the database version checked and
		/// the per-connection state reset.
		/// </summary>
		public override bool Connect(string psUser, string psPass, string psServeur, string psBase)
		{
			if (base.Connect(psUser, psPass, psServeur, psBase))
			{
				// A version below the minimum makes the call return false with the same text in
				// both message fields, before any cache is cleared.
				if (!checkVersion(300))
				{
					_errmsg = "La version de DiaClient installée n'est pas compatible. Version 7.000 Minimum";
					_errmsgcomplet = _errmsg;
					return false;
				}
				// cnxDia was set by base.Connect, so the collaborator object is built on the new
				// connection.
				metier = new BRIDATOMetierCollab(cnxDia);
				// Clearing the cached lists makes the next lookup reload them for the new user.
				dossiers = null;
				bFull = false;
				// A normal connection leaves maintenance mode, so later server and user operations
				// go through cnxDia.
				bMaintenance = false;
				_dossierJFE = null;
				_cabinetsAutorises = null;
				_dossiersAVAC = null;
				_dossiersFiltre = null;
				_dossiersListeDia = null;
				_activites = null;
				terminologie = null;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Opens a separate connection to the server's "mysql" database as cnxSystem; maintenance
		/// mode is on only when that connection reports itself connected.
		/// </summary>
		public bool ConnectMaintenance(string psUser, string psPass, string psServeur)
		{
			ecritLog("BRIDATOCom : ConnectMaintenance Serveur=" + psServeur);
			string sPass = psPass;
			// A null password is turned into an empty string before it is passed to the
			// connection.
			if (string.IsNullOrEmpty(sPass))
			{
				sPass = "";
			}
			razError();
			// Both flags are reset before the attempt, so a thrown exception leaves them false and
			// the method returns false.
			bConnect = false;
			bMaintenance = false;
			req = new List<string>();
			try
			{
				cnxSystem = new BRIDATOBddMySQLCnx();
				cnxSystem.Connect(psUser, sPass, psServeur, "mysql");
				bConnect = cnxSystem.isConnecte();
				bMaintenance = bConnect;
				if (!bConnect)
				{
					_errmsg = cnxSystem.err_DernierMsgErreur;
				}
			}
			catch (BRIDATOBddMySQLCnx.BRIDATOMySQLException ex)
			{
				// For driver exceptions the connection's last error text becomes the full message
				// and the SQL error code is kept in _codeErreurSQL.
				errmsgcomplet = cnxSystem.err_DernierMsgErreur;
				errmsg = ex.Message;
				_codeErreurSQL = ex.CodeErreurSQL;
			}
			catch (Exception ex)
			{
				// Any other exception keeps its full text and reports a generic connection error.
				errmsgcomplet = ex.ToString();
				errmsg = "Erreur de connexion";
			}
			return bConnect;
		}

		/// <summary>
		/// The result comes from isConnecte whichever path ran, so the value returned by the direct
		/// Connect call is not needed.
		/// </summary>
		public bool ConnectavecIHM(string psUser = "", string psServeur = "", string psBase = "", string titre = "")
		{
			// When the directory entry names a database, its password is decrypted with
			// BRIDATODeCrypteWD and Connect runs with no dialog.
			BRIDATOInfoLDAP info = getInfoAD();
			if (info.isBaseUnique())
			{
				Connect(info.user, BRIDATOCryptographie.BRIDATODeCrypteWD(info.pass, false), info.server, info.database);
			}
			else
			{
				// Otherwise a modal connection form is shown with the directory info and the given
				// defaults; it connects through this object.
				FConnexion f = new FConnexion(this, info, titre, psUser, psServeur, psBase);
				f.ShowDialog();
			}
			return isConnecte();
		}

		public bool ConnectMaintenanceavecIHM(string psServeur = "", string titre = "")
		{
			// The maintenance form connects through this object; the return value reflects
			// whatever connection it left.
			FConnexionMaintenance f = new FConnexionMaintenance(this, titre, psServeur);
			f.ShowDialog();
			return isConnecte();
		}

		/// <summary>
		/// Returns null when there is no connection or no current collaborator; otherwise a new
		/// Collaborateur is built for the connected user on every call.
		/// </summary>
		public Collaborateur getCollab()
		{
			ecritLog("BRIDATOConnexion : getCollab");
			if (!isConnecte())
			{
				return null;
			}
			if (cnxDia == null || cnxDia.collabEnCours == null)
			{
				return null;
			}
			return new Collaborateur(cnxDia, "", avecSecurite: true);
		}

		/// <summary>
		/// Saves the current collaborator's photo to the temporary folder, guesses its type from
		/// its leading bytes, and returns the full path of a copy with the matching extension, or
		/// an empty string on failure.
		/// </summary>
		public string RecupererPhotoCollaborateur()
		{
			ecritLog("BRIDATOConnexion : RecupererPhotoCollaborateur");
			if (!isConnecte())
			{
				_errmsg = "Aucune connexion";
				return "";
			}
			if (cnxDia == null || cnxDia.collabEnCours == null)
			{
				_errmsg = "Aucune connexion ou collaborateur connecté";
				return "";
			}
			try
			{
				// The photo is first written under "<collaborator code>_photo" with no extension.
				string tempFolder = BRIDATOFile.getRepertoireTemporaire().FullName;
				FileInfo tempPhotoFileInfo = new FileInfo(Path.Combine(tempFolder, cnxDia.collabEnCours.sCode + "_photo"));
				// A false result from RecupererPhoto returns an empty string without setting a
				// message.
				if (!new BRIDATOMetierCollab(cnxDia).RecupererPhoto(cnxDia.collabEnCours, tempPhotoFileInfo))
				{
					return "";
				}
				byte[] bytes;
				using (BinaryReader binaryReader = new BinaryReader(tempPhotoFileInfo.OpenRead()))
				{
					// Only the first ten bytes are read; every signature test below looks at no
					// more than these, except the TGA test, which reads the file's footer.
					bytes = binaryReader.ReadBytes(10);
				}
				string extention;
				// The tests run top to bottom and the first match wins; for example a file
				// starting 137, 80, 78, 71 becomes ".png". An empty file gives an empty array, so
				// this first test throws and the catch returns an empty string.
				if (bytes[0] == 137 && bytes[1] == 80 && bytes[2] == 78 && bytes[3] == 71)
				{
					extention = ".png";
				}
				else if (bytes[0] == 255 && bytes[1] == 216)
				{
					extention = ".jpg";
				}
				else if (bytes[0] == 66 && bytes[1] == 77)
				{
					extention = ".bmp";
				}
				else if (bytes[0] == 0 && bytes[1] == 0 && bytes[2] == 1 && bytes[3] == 0)
				{
					// The icon and cursor tests differ only in the third byte, 1 for ".ico" and 2
					// for ".cur".
					extention = ".ico";
				}
				else if (bytes[0] == 0 && bytes[1] == 0 && bytes[2] == 2 && bytes[3] == 0)
				{
					extention = ".cur";
				}
				else if (bytes[0] == 1 && bytes[1] == 0 && bytes[2] == 0 && bytes[3] == 0)
				{
					extention = ".emf";
				}
				else if (bytes[0] == 71 && bytes[1] == 73 && bytes[2] == 70 && bytes[3] == 56)
				{
					extention = ".gif";
				}
				else if (bytes[0] == 77 && bytes[1] == 77 && bytes[2] == 0 && bytes[3] == 42)
				{
					// Two byte orders are accepted for ".tif": 77, 77, 0, 42 and 73, 73, 42, 0.
					extention = ".tif";
				}
				else if (bytes[0] == 73 && bytes[1] == 73 && bytes[2] == 42 && bytes[3] == 0)
				{
					extention = ".tif";
				}
				else if (bytes[0] == 56 && bytes[1] == 66 && bytes[2] == 80 && bytes[3] == 83)
				{
					extention = ".psd";
				}
				else if (bytes[0] == 37 && bytes[1] == 80 && bytes[2] == 68 && bytes[3] == 70 && bytes[4] == 45)
				{
					// This is the only test that needs a fifth byte.
					extention = ".pdf";
				}
				else if (bytes[0] == 10 && bytes[1] < 6 && bytes[2] == 1)
				{
					// First byte 10, second byte below 6 and third byte 1 give ".pcx".
					extention = ".pcx";
				}
				else if (Encoding.ASCII.GetString(File.ReadAllBytes(tempPhotoFileInfo.FullName)).EndsWith("TRUEVISION-XFILE.\0"))
				{
					// Unlike the earlier tests, this one reads the whole file again and checks
					// that its ASCII text ends with the marker, including the final NUL.
					extention = ".tga";
				}
				else
				{
					// Any file that reads as well-formed XML from start to end keeps ".svg",
					// whether or not it is SVG; the read loop exists only to make malformed
					// content throw.
					extention = ".svg";
					try
					{
						using (XmlReader reader = XmlReader.Create(tempPhotoFileInfo.FullName))
						{
							while (reader.Read())
							{
							}
						}
					}
					catch
					{
						// A parse failure means no known type, so the copy gets ".bin".
						extention = ".bin";
					}
				}
				// For collaborator code "C01" and a PNG file, the final path is
				// "<temp>\C01_photo.png".
				FileInfo photoFile = new FileInfo(Path.Combine(tempFolder, cnxDia.collabEnCours.sCode + "_photo" + extention));
				// Any earlier copy is deleted first because CopyTo without overwrite throws when
				// the target exists; FileInfo.Delete does nothing when the file is missing.
				photoFile.Delete();
				tempPhotoFileInfo.CopyTo(photoFile.FullName);
				// Only the typed copy is kept, and its path is the result.
				tempPhotoFileInfo.Delete();
				return photoFile.FullName;
			}
			catch (Exception ex)
			{
				// Any I/O or read error gives an empty string with the exception text in the full
				// message.
				_errmsg = "Erreur lors de la récupération de la photo du collaborateur";
				_errmsgcomplet = ex.Message;
				return "";
			}
		}

		/// <summary>
		/// Loads the full list through getDossiers and wraps each record in a new Dossier; an empty
		/// list gives null, and load errors reach the caller because there is no catch.
		/// </summary>
		public Dossier[] DossiersAutorises()
		{
			ecritLog("BRIDATOConnexion : DossiersAutorises");
			if (!isConnecte())
			{
				return null;
			}
			getDossiers();
			if (dossiers == null || dossiers.Count == 0)
			{
				return null;
			}
			return dossiers.Select((BRIDATOEnrAdresse T) => new Dossier(T, cnxDia)).ToArray();
		}

		public string[] CodesDossiersAutorises()
		{
			razError();
			ecritLog("BRIDATOConnexion : CodesDossiersAutorises");
			if (!isConnecte())
			{
				_errmsg = "Aucune connexion";
				_errmsgcomplet = _errmsg;
				return null;
			}
			try
			{
				getDossiers();
				// The null-conditional keeps a null list as a null result instead of throwing.
				return dossiers?.Select((BRIDATOEnrAdresse d) => d.sCode).ToArray();
			}
			catch (Exception ex)
			{
				_errmsg = "Erreur lors de la récupération des codes dossiers autorisés";
				_errmsgcomplet = ex.Message;
				return null;
			}
		}

		public string[] CodesDossierAutorisesProduction(CodeProduit codeproduit, string codesociete)
		{
			razError();
			ecritLog("BRIDATOConnexion : CodesDossierAutorisesProduction");
			if (!isConnecte())
			{
				_errmsg = "Aucune connexion";
				_errmsgcomplet = _errmsg;
				return null;
			}
			try
			{
				// Goes through DossiersAutorisesProduction, so it also replaces the list read by
				// DossierAutoriseProduction.
				return DossiersAutorisesProduction(codeproduit, codesociete)?.Select((Dossier d) => d.code)?.ToArray();
			}
			catch (Exception ex)
			{
				_errmsg = "Erreur lors de la récupération des codes dossiers autorisés en production";
				_errmsgcomplet = ex.Message;
				return null;
			}
		}

		/// <summary>
		/// Builds the files usable by one production product for a firm, stores them for
		/// DossierAutoriseProduction and returns them; unsupported products, no match and not
		/// connected all give null.
		/// </summary>
		public Dossier[] DossiersAutorisesProduction(CodeProduit codeproduit, string codesociete)
		{
			ecritLog("BRIDATOConnexion : DossiersAutorisesProduction");
			// Cleared first so a failed or empty call leaves nothing for
			// DossierAutoriseProduction.
			_dossiersAutorisesProduction = null;
			// This local list shadows the field, so the cached authorised files are left
			// untouched.
			List<BRIDATOEnrAdresse> dossiers = null;
			if (!isConnecte())
			{
				return null;
			}
			new BRIDATOMetierCollab(cnxDia);
			// Also shadows the field of the same name.
			BRIDATOMetierDossier metier = new BRIDATOMetierDossier(cnxDia);
			BRIDATOMetierPptBord mptb = new BRIDATOMetierPptBord(cnxDia);
			BRIDATODossierFiltre filtres = new BRIDATODossierFiltre();
			switch (codeproduit)
			{
				case CodeProduit.ComptaExpert:
					{
						// An empty firm code leaves the filter blank, so every file returned by
						// getDossiers is kept; a code adds both the accounting firm and the
						// accounting-link condition.
						if (!string.IsNullOrEmpty(codesociete))
						{
							filtres.CabCompta = codesociete;
							filtres.LienComptabilite = true;
						}
						dossiers = new List<BRIDATOEnrAdresse>(metier.getDossiers(filtres).ToList());
						break;
					}
				case CodeProduit.SalaireExpert:
					{
						// For SalaireExpert a firm code sets the payroll firm and the payroll-link
						// condition.
						if (!string.IsNullOrEmpty(codesociete))
						{
							filtres.CabPaie = codesociete;
							filtres.LienPaie = true;
						}
						dossiers = new List<BRIDATOEnrAdresse>(metier.getDossiers(filtres).ToList());
						break;
					}
				case CodeProduit.DiaPaie:
					{
						// For DiaPaie only the payroll firm is set, without the link condition.
						if (!string.IsNullOrEmpty(codesociete))
						{
							filtres.CabPaie = codesociete;
						}
						dossiers = new List<BRIDATOEnrAdresse>(metier.getDossiers(filtres).ToList());
						break;
					}
				case CodeProduit.BridatoPaie:
					{
						// For BridatoPaie the board entries with origin 3 are the starting set;
						// no entry means no files.
						BRIDATOEnrPp_tbord criteres = new BRIDATOEnrPp_tbord
						{
							iOrigine = 3
						};
						BRIDATOEnrPp_tbord[] plance_tbord = mptb.recupPp_tbord(new BRIDATOEnrPp_tbord[1] { criteres });
						if (plance_tbord == null || plance_tbord.Count() == 0)
						{
							return null;
						}
						// The system account opens a MySQL tool on the data server of the firm's
						// payroll environment, which is used to test each file's payroll database.
						BRIDATOBddDiaClientCnx.BRIDATOCompteSystem compte = cnxDia.RecupCompteSystem();
						BRIDATOEnrEnvironnement bridatoEnrEnvironnement = cnxDia.RecupererEnvironnementPaieSelonCabinet(codesociete);
						BRIDATOOutilsMySql outilBdd = new BRIDATOOutilsMySql(compte.user, compte.password, bridatoEnrEnvironnement.sSrvdataAcdpaie);
						// Each board entry maps to its file only when the file exists, its firm
						// code equals codesociete exactly (case-sensitive) and its payroll
						// database exists; otherwise it maps to null, and the where clause drops
						// it.
						List<BRIDATOEnrAdresse> dossiersBRIDATOSys = (from T in plance_tbord.Select(delegate(BRIDATOEnrPp_tbord T)
							{
								BRIDATOEnrAdresse opAdr = metier.getDossier(T.idAdr, false);
								if (opAdr != null && codesociete == opAdr.oSociete?.sCode && outilBdd.IsBaseExiste(BasesBridatoPaie.FournirNomBasePaie(opAdr)))
								{
									return opAdr;
								}
								return null;
							})
							where T != null
							select T).ToList();
						if (dossiersBRIDATOSys.Count() == 0)
						{
							return null;
						}
						dossiers = new List<BRIDATOEnrAdresse>(dossiersBRIDATOSys);
						break;
					}
				// Other product codes return null with a message.
				default:
					_errmsg = "Aucun produit ne correspond au code produit definit en parametre";
					return null;
			}
			// An empty result is reported as null, never as an empty array.
			if (dossiers == null || dossiers.Count == 0)
			{
				return null;
			}
			_dossiersAutorisesProduction = dossiers.Select((BRIDATOEnrAdresse T) => new Dossier(T, cnxDia)).ToArray();
			return _dossiersAutorisesProduction;
		}

		public int getNbDossierAutorisesProduction(CodeProduit codeproduit, string codesociete)
		{
			// Each call rebuilds the list through DossiersAutorisesProduction, so this count also
			// refreshes what DossierAutoriseProduction reads.
			return DossiersAutorisesProduction(codeproduit, codesociete)?.Length ?? 0;
		}

		public Dossier DossierAutoriseProduction(int position)
		{
			// Reads the list from the last DossiersAutorisesProduction call; a position at or
			// beyond its length gives null.
			if (_dossiersAutorisesProduction != null && position < _dossiersAutorisesProduction.Length)
			{
				return _dossiersAutorisesProduction[position];
			}
			return null;
		}

		public int getNbDossiersAutorises()
		{
			ecritLog("BRIDATOConnexion : getNbDossiersAutorises");
			if (!isConnecte())
			{
				return 0;
			}
			// Forces the full list load on first call; later calls reuse it until Connect resets
			// bFull.
			getDossiers();
			if (dossiers == null || dossiers.Count == 0)
			{
				return 0;
			}
			return dossiers.Count();
		}

		public Dossier getDossierAutorise(int iPosition)
		{
			ecritLog("BRIDATOConnexion : getDossiersAutorises");
			if (!isConnecte())
			{
				return null;
			}
			getDossiers();
			// A position past the end gives null; each call wraps the record in a new Dossier.
			if (dossiers == null || dossiers.Count == 0 || iPosition >= dossiers.Count)
			{
				return null;
			}
			return new Dossier(dossiers[iPosition], cnxDia);
		}

		/// <summary>
		/// Looks a file code up in the cache without regard to case, and on a miss queries the
		/// database and appends the result, so repeated lookups do not query again.
		/// </summary>
		private BRIDATOEnrAdresse getDossierSiNecessaire(string sCode)
		{
			ecritLog("BRIDATOConnexion : getDossierSiNecessaire " + sCode);
			if (dossiers == null)
			{
				// The list is created even before the connection check so later code can append to
				// it.
				dossiers = new List<BRIDATOEnrAdresse>();
			}
			if (!isConnecte())
			{
				return null;
			}
			try
			{
				// Both sides are upper-cased, so a cached "ab12" matches a request for "AB12".
				BRIDATOEnrAdresse ad = (from T in dossiers
					where T.sCode.ToUpper() == sCode.ToUpper()
					select T).FirstOrDefault();
				if (ad == null)
				{
					// A miss queries by code; a null result is not cached, so an unknown code is
					// queried again on every call.
					ad = new BRIDATOMetierDossier(cnxDia).getDossier(sCode, false);
					if (ad != null)
					{
						dossiers.Add(ad);
						return ad;
					}
				}
				return ad;
			}
			catch (Exception ex)
			{
				// Errors are reported in the message fields and give null.
				_errmsg = "Erreur lors de la recherche du dossier";
				_errmsgcomplet = ex.Message;
			}
			return null;
		}

		/// <summary>
		/// Same caching as the code lookup, but matched exactly on the record id.
		/// </summary>
		private BRIDATOEnrAdresse getDossierSiNecessaireParAdrId(long AdrId)
		{
			ecritLog("BRIDATOConnexion : getDossierSiNecessaire " + AdrId);
			if (dossiers == null)
			{
				dossiers = new List<BRIDATOEnrAdresse>();
			}
			if (!isConnecte())
			{
				return null;
			}
			try
			{
				BRIDATOEnrAdresse ad = (from T in dossiers
					where T.idId == AdrId
					select T).FirstOrDefault();
				if (ad == null)
				{
					ad = new BRIDATOMetierDossier(cnxDia).getDossier(AdrId, false);
					if (ad != null)
					{
						dossiers.Add(ad);
						return ad;
					}
				}
				return ad;
			}
			catch (Exception ex)
			{
				_errmsg = "Erreur lors de la recherche du dossier";
				_errmsgcomplet = ex.Message;
			}
			return null;
		}

		public bool isDossierAutorise(string sCode)
		{
			ecritLog("BRIDATOConnexion : isDossierAutorise " + sCode);
			// True when the code is found in the cache or returned by the database lookup; a found
			// code is cached as a side effect.
			return getDossierSiNecessaire(sCode) != null;
		}

		public bool isDossierExiste(string sCode)
		{
			ecritLog("BRIDATOConnexion : isDossierExiste " + sCode);
			if (!isConnecte())
			{
				return false;
			}
			// Asks the database directly, without the cache and without adding anything to it.
			return new BRIDATOMetierDossier(cnxDia).isDossierExist(sCode);
		}

		public Dossier getDossier(string adrcode)
		{
			ecritLog("BRIDATOConnexion : getDossier");
			if (!isConnecte())
			{
				return null;
			}
			// Goes through the cache, so later calls for the same code do not query again.
			BRIDATOEnrAdresse ad = getDossierSiNecessaire(adrcode);
			if (ad == null)
			{
				return null;
			}
			return new Dossier(ad, cnxDia);
		}

		public Dossier getDossierParAdrId(long adrId)
		{
			ecritLog("BRIDATOConnexion : getDossier");
			if (!isConnecte())
			{
				return null;
			}
			// Goes through the id cache, so later calls for the same id do not query again.
			BRIDATOEnrAdresse ad = getDossierSiNecessaireParAdrId(adrId);
			if (ad == null)
			{
				return null;
			}
			return new Dossier(ad, cnxDia);
		}

		/// <summary>
		/// Finds the single DiaClient file that carries a production file code for a product;
		/// several matches give null with a message, and none gives null without one.
		/// </summary>
		public Dossier getDossierProduction(string codeDossierProduction, CodeProduit codeproduit)
		{
			ecritLog("BRIDATOConnexion : getDossierProduction " + codeDossierProduction + " codeproduit " + codeproduit);
			if (!isConnecte())
			{
				return null;
			}
			BRIDATODossierFiltre filtres = new BRIDATODossierFiltre();
			switch (codeproduit)
			{
				// ComptaExpert matches the accounting file code; SalaireExpert and DiaPaie both
				// match the payroll file code.
				case CodeProduit.ComptaExpert:
					filtres.DossCompta = codeDossierProduction;
					break;
				case CodeProduit.SalaireExpert:
				case CodeProduit.DiaPaie:
					filtres.DossPaie = codeDossierProduction;
					break;
				default:
					_errmsg = "Aucun produit ne correspond au code produit definit en parametre";
					return null;
			}
			BRIDATOMetierDossier metier = new BRIDATOMetierDossier(cnxDia);
			List<BRIDATOEnrAdresse> dossiers = new List<BRIDATOEnrAdresse>(metier.getDossiers(filtres));
			// A code shared by several files is treated as ambiguous and returns nothing.
			if (dossiers.Count() > 1)
			{
				errmsg = "Le code dossier de production " + codeDossierProduction + " est présent sur plusieurs dossiers DiaClient.";
				return null;
			}
			if (dossiers.Count() == 0)
			{
				return null;
			}
			return new Dossier(dossiers.FirstOrDefault(), cnxDia);
		}

		public Dossier getDossierParSIRET(string SIRET)
		{
			ecritLog("BRIDATOConnexion : getDossierParSIRET " + SIRET);
			if (!isConnecte())
			{
				return null;
			}
			// Only the SIRET is filtered; when several files share it, the first one returned is
			// used.
			BRIDATODossierFiltre filtres = new BRIDATODossierFiltre();
			filtres.Siret = SIRET;
			BRIDATOMetierDossier metier = new BRIDATOMetierDossier(cnxDia);
			List<BRIDATOEnrAdresse> adr = new List<BRIDATOEnrAdresse>(metier.getDossiers(filtres));
			if (adr.Count() == 0)
			{
				return null;
			}
			return new Dossier(adr.FirstOrDefault(), cnxDia);
		}

		public int getNbDossiersPortefeuilleProduction(CodeProduit codeproduit, string codesociete = "")
		{
			ecritLog("BRIDATOConnexion : getNbDossiersPortefeuilleProduction  : codeproduit " + codeproduit);
			if (!isConnecte())
			{
				return 0;
			}
			// Stores the portfolio for getPortefeuilleProductionAvecParcours and returns its size;
			// a null portfolio counts as 0.
			portefeuille = RecupererPortefeuilleProduction(codeproduit, codesociete);
			if (portefeuille == null)
			{
				return 0;
			}
			return portefeuille.Count();
		}

		public Dossier getPortefeuilleProductionAvecParcours(int iPosition)
		{
			ecritLog("BRIDATOConnexion : getPortefeuilleProduction");
			if (!isConnecte())
			{
				return null;
			}
			// An empty or never-loaded portfolio sets a message telling the caller to run the
			// count method first.
			if (portefeuille == null || portefeuille.Count() == 0)
			{
				_errmsg = "Le portefeuille est vide, utiliser la fonction getNbDossiersPortefeuilleProduction pour le récupérer.";
				return null;
			}
			if (iPosition >= portefeuille.Count())
			{
				_errmsg = "L'indice est supérieur au nombre de dossiers du portefeuille.";
				return null;
			}
			return portefeuille[iPosition];
		}

		/// <summary>
		/// Same lookup as RecupererPortefeuilleProduction except that BridatoPaie has no case here
		/// and falls into default.
		/// </summary>
		[Obsolete("getPortefeuilleProduction is deprecated, please use RecupererPortefeuilleProduction instead.", false)]
		public Dossier[] getPortefeuilleProduction(CodeProduit codeproduit, string codesociete = "")
		{
			ecritLog("BRIDATOConnexion : getPortefeuilleProduction : codeproduit " + codeproduit);
			List<BRIDATOEnrAdresse> dossiers = null;
			try
			{
				if (!isConnecte())
				{
					return null;
				}
				BRIDATOMetierDossier metier = new BRIDATOMetierDossier(cnxDia);
				BRIDATODossierFiltre filtres = new BRIDATODossierFiltre();
				switch (codeproduit)
				{
					case CodeProduit.ComptaExpert:
						if (!string.IsNullOrEmpty(codesociete))
						{
							filtres.CabCompta = codesociete;
						}
						dossiers = new List<BRIDATOEnrAdresse>(metier.RecupererPortefeuilleComptabilite(cnxDia.collabEnCours, filtres).ToList());
						break;
					case CodeProduit.SalaireExpert:
					case CodeProduit.DiaPaie:
						if (!string.IsNullOrEmpty(codesociete))
						{
							filtres.CabPaie = codesociete;
						}
						dossiers = new List<BRIDATOEnrAdresse>(metier.getPortefeuillePaie(cnxDia.collabEnCours, filtres).ToList());
						break;
					default:
						_errmsg = "Aucun produit ne correspond au code produit definit en parametre";
						break;
				}
				if (dossiers == null || dossiers.Count == 0)
				{
					return null;
				}
				return dossiers.Select((BRIDATOEnrAdresse T) => new Dossier(T, cnxDia)).ToArray();
			}
			catch (Exception ex)
			{
				_errmsg = "Impossible de recupérer le Portefeuille dossier";
				_errmsgcomplet = ex.Message;
				return null;
			}
		}

		/// <summary>
		/// Returns the current collaborator's portfolio for a product, optionally limited to one
		/// firm; unsupported products, no files and errors all give null.
		/// </summary>
		public Dossier[] RecupererPortefeuilleProduction(CodeProduit codeproduit, string codesociete = "")
		{
			ecritLog("BRIDATOConnexion : RecupererPortefeuilleProduction : codeproduit " + codeproduit);
			List<BRIDATOEnrAdresse> dossiers = null;
			try
			{
				if (!isConnecte())
				{
					return null;
				}
				BRIDATOMetierDossier metier = new BRIDATOMetierDossier(cnxDia);
				BRIDATODossierFiltre filtres = new BRIDATODossierFiltre();
				switch (codeproduit)
				{
					case CodeProduit.ComptaExpert:
						if (!string.IsNullOrEmpty(codesociete))
						{
							filtres.CabCompta = codesociete;
						}
						dossiers = new List<BRIDATOEnrAdresse>(metier.RecupererPortefeuilleComptabilite(cnxDia.collabEnCours, filtres).ToList());
						break;
					case CodeProduit.SalaireExpert:
					case CodeProduit.DiaPaie:
						if (!string.IsNullOrEmpty(codesociete))
						{
							filtres.CabPaie = codesociete;
						}
						dossiers = new List<BRIDATOEnrAdresse>(metier.getPortefeuillePaie(cnxDia.collabEnCours, filtres).ToList());
						break;
					// For BridatoPaie the firm code goes into SocCode rather than a
					// product-specific firm field.
					case CodeProduit.BridatoPaie:
						if (!string.IsNullOrEmpty(codesociete))
						{
							filtres.SocCode = codesociete;
						}
						dossiers = new List<BRIDATOEnrAdresse>(metier.RecupererPortefeuilleBRIDATOPaie(cnxDia.collabEnCours, filtres).ToList());
						break;
					// For other product codes there is no list: null is returned with the message.
					default:
						_errmsg = "Aucun produit ne correspond au code produit définit en paramètre";
						break;
				}
				// Reached with a null list for an unsupported product and with an empty list when
				// nothing matches; both give null.
				if (dossiers == null || dossiers.Count == 0)
				{
					return null;
				}
				return dossiers.Select((BRIDATOEnrAdresse T) => new Dossier(T, cnxDia)).ToArray();
			}
			catch (Exception ex)
			{
				_errmsg = "Impossible de récupérer le portefeuille du collab";
				_errmsgcomplet = ex.Message;
				return null;
			}
		}

		public Dossier[] getDossiersJFE()
		{
			ecritLog("BRIDATOConnexion : getDossiersJFE ");
			// Loaded once and reused; an empty database result is cached as an empty array, while
			// not being connected returns null without caching.
			if (_dossierJFE == null)
			{
				try
				{
					if (!isConnecte())
					{
						return null;
					}
					BRIDATOMetierDossier metier = new BRIDATOMetierDossier(cnxDia);
					_dossierJFE = metier.getDossiersJFE().Select((BRIDATOEnrAdresse T) => new Dossier(T, cnxDia)).ToArray();
				}
				catch (Exception ex)
				{
					_errmsg = "Impossible de recupérer le Portefeuille dossier";
					_errmsgcomplet = ex.Message;
					_dossierJFE = null;
				}
			}
			return _dossierJFE;
		}

		public int getNbDossierJFE()
		{
			// Calling this also loads the cache on first use.
			return getDossiersJFE()?.Length ?? 0;
		}

		public Dossier getDossierJFE(int position)
		{
			// The count call fills _dossierJFE before it is indexed.
			if (position < getNbDossierJFE())
			{
				return _dossierJFE[position];
			}
			return null;
		}

		/// <summary>
		/// True when at least one external-link row on the address table has the JFE link type, the
		/// "LienJFE" external field and a value equal to adrid.
		/// </summary>
		public bool isDossierJFE(string adrid)
		{
			ecritLog("BRIDATOConnexion : isDossierJeFacture");
			if (!isConnecte())
			{
				return false;
			}
			BRIDATOTableLiaison_externe metier = new BRIDATOTableLiaison_externe(cnxDia);
			BRIDATOLiaisonExterneFiltre filtres = new BRIDATOLiaisonExterneFiltre();
			filtres.typeTable = BRIDATOEnumLiaisonExtTable.Adresse;
			filtres.typeLiaison = BRIDATOEnumLiaisonExtType.LienJFE;
			filtres.rubriqueExterne = "LienJFE";
			filtres.valeur = adrid.ToString();
			BRIDATOEnrLiaison_externe[] enr = metier.recupLiaisons(filtres);
			if (enr != null && enr.Length != 0)
			{
				return true;
			}
			return false;
		}

		public bool isDossierNetEntreprise(string adrid)
		{
			ecritLog("BRIDATOConnexion : isDossierNetEntreprise");
			if (!isConnecte())
			{
				return false;
			}
			BRIDATOTableLiaison_externe metier = new BRIDATOTableLiaison_externe(cnxDia);
			BRIDATOLiaisonExterneFiltre filtres = new BRIDATOLiaisonExterneFiltre();
			filtres.typeTable = BRIDATOEnumLiaisonExtTable.Adresse;
			filtres.typeLiaison = BRIDATOEnumLiaisonExtType.LienNetEntreprise;
			// Unlike isDossierJFE, this filter sets no external field name, only the link type and
			// value.
			filtres.valeur = adrid.ToString();
			BRIDATOEnrLiaison_externe[] enr = metier.recupLiaisons(filtres);
			if (enr != null && enr.Length != 0)
			{
				return true;
			}
			return false;
		}

		public bool isDossierJeDeclare(string adrid)
		{
			ecritLog("BRIDATOConnexion : isDossierJeDeclare");
			if (!isConnecte())
			{
				return false;
			}
			BRIDATOTableLiaison_externe metier = new BRIDATOTableLiaison_externe(cnxDia);
			BRIDATOLiaisonExterneFiltre filtres = new BRIDATOLiaisonExterneFiltre();
			filtres.typeTable = BRIDATOEnumLiaisonExtTable.Adresse;
			// Same test as isDossierNetEntreprise with the JeDeclare link type.
			filtres.typeLiaison = BRIDATOEnumLiaisonExtType.LienJeDeclare;
			filtres.valeur = adrid.ToString();
			BRIDATOEnrLiaison_externe[] enr = metier.recupLiaisons(filtres);
			if (enr != null && enr.Length != 0)
			{
				return true;
			}
			return false;
		}

		private void getDossiers()
		{
			ecritLog("BRIDATOConnexion : getDossiers");
			razError();
			// The full list is read once per connection; it replaces any entries that single
			// lookups appended before it.
			if (!bFull)
			{
				BRIDATOMetierDossier metier = new BRIDATOMetierDossier(cnxDia);
				dossiers = new List<BRIDATOEnrAdresse>(metier.getListeDossiers());
				bFull = true;
			}
		}

		/// <summary>
		/// Returns the system account only when the given text hashes to a fixed value; any other
		/// text gives null.
		/// </summary>
		public ConnexionSysteme getCompteBRIDATOSys(string authentification)
		{
			ecritLog("BRIDATOConnexion : getCompteBRIDATOSys");
			razError();
			MD5 md5 = MD5.Create();
			// The text is hashed as UTF-16 bytes, so the same characters in another encoding give
			// a different hash.
			byte[] inputBytes = Encoding.Unicode.GetBytes(authentification);
			byte[] hash = md5.ComputeHash(inputBytes);
			string h = "";
			for (int i = 0; i < hash.Length; i++)
			{
				// Each byte becomes two uppercase hex digits, so byte 10 gives "0A"; sixteen bytes
				// give 32 characters, compared case-sensitively with the uppercase constant.
				h += hash[i].ToString("X2");
			}
			if (h == "8CE7376133FF4E8F75BDEB9B3B8D5D40")
			{
				BRIDATOBddDiaClientCnx.BRIDATOCompteSystem compte = cnxDia.RecupCompteSystem();
				return new ConnexionSysteme(compte.user, compte.password);
			}
			return null;
		}

		public Societe[] getCabinetsAutorises()
		{
			ecritLog("BRIDATOConnexion : getCabinetsAutorises");
			// Loaded once and reused; a failed load stays null and is retried on the next call.
			if (_cabinetsAutorises == null)
			{
				try
				{
					if (!isConnecte())
					{
						return null;
					}
					BRIDATOMetierCabinet metier = new BRIDATOMetierCabinet(cnxDia);
					_cabinetsAutorises = metier.RecupererCabinetsAutorises().Select((BRIDATOEnrSociete T) => new Societe(T)).ToArray();
				}
				catch (Exception ex)
				{
					_errmsg = "Impossible de recupérer les cabinets autorisés";
					_errmsgcomplet = ex.Message;
					_cabinetsAutorises = null;
				}
			}
			return _cabinetsAutorises;
		}

		public Societe getCabinetAutorises(int position)
		{
			// The count call fills _cabinetsAutorises before it is indexed.
			if (position < getNbCabinetsAutorises())
			{
				return _cabinetsAutorises[position];
			}
			return null;
		}

		public Societe getCabinetParCodeDossier(string codeDossier)
		{
			ecritLog("BRIDATOConnexion : getCabinetParCodeDossier " + codeDossier);
			if (!isConnecte())
			{
				return null;
			}
			BRIDATOMetierDossier metier = new BRIDATOMetierDossier(cnxDia);
			BRIDATOEnrAdresse ad = metier.getDossier(codeDossier, false);
			// An unknown file or a file without a firm gives an empty Societe rather than null.
			if (ad != null && ad.oSociete != null)
			{
				return new Societe(ad.oSociete);
			}
			return new Societe();
		}

		public int getNbCabinetsAutorises()
		{
			return getCabinetsAutorises()?.Length ?? 0;
		}

		public bool LicenceAbbyyEstActive()
		{
			if (!isConnecte())
			{
				return false;
			}
			IACDEnrParametre enr = new BRIDATOMetierAbbyy(cnxDia).RecupererLicenceAbbyy();
			// Any non-null value, even an empty one, counts as an active licence.
			if (enr != null && enr.sValeur != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the iSuiteExpert base URL, or an empty string when any check fails.
		/// </summary>
		public string getUrlISuite(int option, string adrcode, bool connexionCollab)
		{
			razError();
			// The checks run in order and each failing one overwrites _errmsg, so the message
			// reported is the last failure; with both the URL and the file missing, the file
			// message wins.
			string urlbase = cnxDia.parametresWeb.getParam("URL", "ISUITEEXPERT");
			if (string.IsNullOrEmpty(urlbase))
			{
				_errmsg = "L'Url d'iSuiteExpert n'est pas renseignée.";
			}
			if (string.IsNullOrEmpty(cnxDia.parametresWeb.getParam("GENERAL", "CNX")))
			{
				_errmsg = "Le parametre CNX d'iSuiteExpert n'est pas renseigné.";
			}
			// The web option is checked against the licence only when the call is not made for a
			// collaborator connection.
			if (!connexionCollab && !cnxDia.Licence.OptionsWeb.Contains(option))
			{
				_errmsg = "Le dossier courant n'a pas l'option " + option;
			}
			// This lookup goes through the file cache and may add the file to it.
			if (getDossier(adrcode) == null)
			{
				_errmsg = "Le dossier demandé " + adrcode + " est inexistant ou inacccessible.";
			}
			if (!string.IsNullOrEmpty(_errmsg))
			{
				return "";
			}
			return urlbase;
		}

		public string getVersionProduit(CodeProduit codeproduit)
		{
			try
			{
				razError();
				if (isConnecte())
				{
					switch (codeproduit)
					{
						case CodeProduit.ComptaExpert:
							return cnxDia.versionComptaExpert;
						case CodeProduit.SalaireExpert:
							return cnxDia.versionSalaireExpert;
						case CodeProduit.DiaPaie:
							return cnxDia.versionDiaPaie;
						case CodeProduit.iSuiteExpert:
							return cnxDia.versioniSuite;
						case CodeProduit.BridatoServiceGed:
							return cnxDia.versionBRIDATOServiceGed;
						case CodeProduit.iPaie:
							return cnxDia.versioniPaie;
						case CodeProduit.iCompta:
							return cnxDia.versioniCompta;
						case CodeProduit.iSuiteExpertComplet:
							return cnxDia.versioniSuite + "." + cnxDia.versioniCompta;
						case CodeProduit.BridatoServiceAVAC:
							return cnxDia.versionBRIDATOServiceAVAC;
						case CodeProduit.BridatoServiceServeurTrf:
							return cnxDia.versionBRIDATOServiceServeurTrf;
						// BridatoPaie and ComptaEntrepriseWeb have no version here and give an
						// empty string with a message.
						default:
							_errmsg = "Aucun produit ne correspond au code produit definit en parametre ";
							return "";
					}
				}
				_errmsg = "Non connecté";
			}
			catch (Exception ex)
			{
				_errmsg = "Impossible de renvoyer la version demandée";
				_errmsgcomplet = ex.Message;
			}
			return "";
		}

		public bool creerUtilisateur(string login, string spass)
		{
			razError();
			ecritLog("BRIDATOConnexion : creerUtilisateur");
			if (!isConnecte())
			{
				return false;
			}
			try
			{
				// In maintenance mode the user is created on the system connection; otherwise
				// cnxDia is cast to the MySQL connection type, and a failed cast lands in the
				// catch and gives false.
				if (bMaintenance)
				{
					cnxSystem.creerUtilisateur(login, spass);
				}
				else
				{
					((BRIDATOBddMySQLCnx)cnxDia).creerUtilisateur(login, spass);
				}
			}
			catch (Exception ex)
			{
				errmsg = "Erreur lors de la création de l'utilisateur " + login;
				errmsgcomplet = ex.Message;
				return false;
			}
			return true;
		}

		public bool isMariaDb()
		{
			razError();
			ecritLog("BRIDATOConnexion : isMariaDb");
			if (!isConnecte())
			{
				return false;
			}
			try
			{
				if (bMaintenance)
				{
					// Reads the server "version" variable and looks for the MariaDB text without
					// regard to case.
					return cnxSystem.getVariable("version").IndexOf("MariaDB", StringComparison.OrdinalIgnoreCase) >= 0;
				}
				return cnxDia.getVariable("version").IndexOf("MariaDB", StringComparison.OrdinalIgnoreCase) >= 0;
			}
			catch (Exception ex)
			{
				errmsg = ex.Message;
				errmsgcomplet = ex.Message;
				return false;
			}
		}

		public bool isConnexionNomade
		{
			get
			{
				// Reading the property while disconnected also sets _errmsg.
				if (!bConnect)
				{
					_errmsg = "Non connecté";
					return false;
				}
				return isNomade;
			}
		}

		public string getValeurParametre(CodeProduit codeproduit, string entree)
		{
			try
			{
				razError();
				if (isConnecte())
				{
					// Only BridatoServiceAVAC has readable parameters, taken from the "ACDAVAC"
					// section; any other product gives an empty string with no message.
					if (codeproduit == CodeProduit.BridatoServiceAVAC)
					{
						return cnxDia.parametres.getParam("ACDAVAC", entree, true);
					}
				}
				else
				{
					_errmsg = "Non connecté";
					_errmsgcomplet = _errmsg;
				}
			}
			catch (Exception ex)
			{
				_errmsg = "Impossible d'enregistrer les paramètres";
				_errmsgcomplet = ex.Message;
			}
			return "";
		}

		public void setParametre(int codeproduit, string entree, string valeur)
		{
			try
			{
				razError();
				if (isConnecte())
				{
					// The int is cast without a check; values that match neither case are ignored
					// and set no message.
					switch ((CodeProduit)codeproduit)
					{
						case CodeProduit.BridatoServiceAVAC:
							cnxDia.parametres.setParam("ACDAVAC", entree, valeur);
							break;
						case CodeProduit.ComptaEntrepriseWeb:
							cnxDia.parametres.setParam("CEW", entree, valeur);
							break;
					}
				}
				else
				{
					_errmsg = "Non connecté";
				}
			}
			catch (Exception ex)
			{
				_errmsg = "Impossible d'enregistrer les paramètres";
				_errmsgcomplet = ex.Message;
			}
		}

		public void setVersionProduit(CodeProduit codeproduit, string version)
		{
			try
			{
				razError();
				if (isConnecte())
				{
					// Only these five products can be written; the others set a message and change
					// nothing.
					switch (codeproduit)
					{
						case CodeProduit.ComptaExpert:
							cnxDia.versionComptaExpert = version;
							break;
						case CodeProduit.SalaireExpert:
							cnxDia.versionSalaireExpert = version;
							break;
						case CodeProduit.DiaPaie:
							cnxDia.versionDiaPaie = version;
							break;
						case CodeProduit.BridatoServiceAVAC:
							cnxDia.versionBRIDATOServiceAVAC = version;
							break;
						case CodeProduit.BridatoServiceServeurTrf:
							cnxDia.versionBRIDATOServiceServeurTrf = version;
							break;
						default:
							_errmsg = "Aucun produit ne correspond au code definit en parametre ";
							break;
					}
				}
				else
				{
					_errmsg = "Non connecté";
				}
			}
			catch (Exception ex)
			{
				_errmsg = "Impossible d'enregistrer la la version demandée";
				_errmsgcomplet = ex.Message;
			}
		}

		public string getServer()
		{
			razError();
			ecritLog("BRIDATOConnexion : getServer");
			if (!isConnecte())
			{
				return "";
			}
			// In maintenance mode the name comes from the system connection.
			if (bMaintenance)
			{
				return cnxSystem.nomserveur;
			}
			return cnxDia.Serveur;
		}

		public string getDatabase()
		{
			razError();
			ecritLog("BRIDATOConnexion : getDatabase");
			if (!isConnecte())
			{
				return "";
			}
			// Unlike getServer there is no maintenance branch; the value always comes from cnxDia.
			return cnxDia.database;
		}

		/// <summary>
		/// Checks whether database db needs an update from the description, using the system
		/// connection; it needs maintenance mode and gives false on any error.
		/// </summary>
		public bool isMajNecessaire(string db, string descriptionini)
		{
			razError();
			ecritLog("BRIDATOConnexion : isMajNecessaire");
			if (!isConnecte())
			{
				return false;
			}
			if (!bMaintenance)
			{
				errmsg = "Vous n'êtes pas en connexion maintenance. Mise à jour impossible!";
				errmsgcomplet = errmsg;
				return false;
			}
			try
			{
				bool bMaj = false;
				using (ACDSQL sql = new ACDSQL(cnxSystem))
				{
					// The current database name is kept so the system connection can return to it
					// after working on db.
					string olddatabase = sql.ExecSelect("SELECT DATABASE();");
					sql.ChangeDatabase(db);
					try
					{
						bMaj = new BRIDATODescriptionModele(cnxSystem).isMajNecessaire(descriptionini);
					}
					finally
					{
						// The connection goes back to the original database even when the check throws.
						sql.ChangeDatabase(olddatabase);
					}
				}
				return bMaj;
			}
			catch (Exception ex)
			{
				errmsg = "Erreur lors de la vérification des mises a jour";
				errmsgcomplet = ex.Message;
				return false;
			}
		}

		/// <summary>
		/// Applies the description and optional SQL dump to database db over the system connection,
		/// then returns to the previous database.
		/// </summary>
		public bool majBDD(string db, string descriptionini, string dumpsql = "")
		{
			razError();
			ecritLog("BRIDATOConnexion : majBDD");
			if (!isConnecte())
			{
				return false;
			}
			if (!bMaintenance)
			{
				errmsg = "Vous n'êtes pas en connexion maintenance. Mise à jour impossible!";
				errmsgcomplet = errmsg;
				return false;
			}
			try
			{
				using (ACDSQL sql = new ACDSQL(cnxSystem))
				{
					string olddatabase = sql.ExecSelect("SELECT DATABASE();");
					sql.ChangeDatabase(db);
					try
					{
						new BRIDATODescriptionModele(cnxSystem).MiseAJourBDD(descriptionini, dumpsql);
					}
					finally
					{
						sql.ChangeDatabase(olddatabase);
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				errmsg = "Erreur lors de la mise à jour";
				errmsgcomplet = ex.Message;
				return false;
			}
		}

		/// <summary>
		/// Creates schema db and builds it from the description and optional dump; the system
		/// connection stays on the new database afterwards.
		/// </summary>
		public bool creeBDD(string db, string descriptionini, string dumpsql = "")
		{
			razError();
			ecritLog("BRIDATOConnexion : creeBDD");
			if (!isConnecte())
			{
				return false;
			}
			if (!bMaintenance)
			{
				errmsg = "Vous n'êtes pas en connexion maintenance. Création impossible!";
				errmsgcomplet = errmsg;
				return false;
			}
			try
			{
				using (ACDSQL sql = new ACDSQL(cnxSystem))
				{
					// Backticks in the name are doubled inside the quoted identifier, so a name
					// "a`b" becomes `a``b`; if the schema already exists the statement throws and
					// the method returns false.
					sql.ExecClose("create schema `" + db.Replace("`", "``") + "`");
					sql.ChangeDatabase(db);
					new BRIDATODescriptionModele(cnxSystem).creerBDD(descriptionini, dumpsql);
				}
				return true;
			}
			catch (Exception ex)
			{
				errmsg = "Erreur lors de la création de base";
				errmsgcomplet = ex.Message;
				return false;
			}
		}

		public bool IsAvac(string adrcode)
		{
			ecritLog("BRIDATOConnexion : IsAvac");
			try
			{
				razError();
				if (isConnecte())
				{
					// An empty code sets a message and gives false; an unknown code gives a null
					// file, and the resulting exception lands in the catch.
					if (!string.IsNullOrEmpty(adrcode))
					{
						return getDossier(adrcode).isAvac;
					}
					_errmsg = "Un dossier est obligatoire";
				}
				else
				{
					_errmsg = "Non connecté";
				}
				return false;
			}
			catch (Exception ex)
			{
				_errmsg = "Impossible de récuperer l'information de robotisation du dossier " + adrcode;
				_errmsgcomplet = ex.Message;
				return false;
			}
		}

		public Dossier[] getDossiersAVAC()
		{
			ecritLog("BRIDATOConnexion : getDossiersAVAC ");
			try
			{
				if (!isConnecte())
				{
					return null;
				}
				// Filtered on AvacActif, loaded once and reused until Connect clears it.
				if (_dossiersAVAC == null)
				{
					BRIDATODossierFiltre filtres = new BRIDATODossierFiltre
					{
						AvacActif = true
					};
					_dossiersAVAC = (from T in new BRIDATOMetierDossier(cnxDia).getDossiers(filtres)
						select new Dossier(T, cnxDia)).ToArray();
				}
				return _dossiersAVAC;
			}
			catch (Exception ex)
			{
				_errmsg = "Impossible de recupérer les dossiers avac";
				_errmsgcomplet = ex.Message;
				return null;
			}
		}

		/// <summary>
		/// Returns the accounting codes of the AVAC-enabled files in the given firms; nothing is
		/// cached.
		/// </summary>
		public string[] GetDossiersAVACparCabinet(string[] codesCabinet)
		{
			// A null array is logged as the text "null".
			string avacCabsString = ((codesCabinet != null) ? string.Join(", ", codesCabinet) : "null");
			ecritLog("BRIDATOConnexion : GetDossiersAVACparCabinet [" + avacCabsString + "]");
			try
			{
				if (!isConnecte())
				{
					return null;
				}
				BRIDATODossierFiltre filtres = new BRIDATODossierFiltre
				{
					AvacActif = true,
					TabSocCode = codesCabinet
				};
				return (from T in new BRIDATOMetierDossier(cnxDia).getDossiers(filtres)
					select new Dossier(T, cnxDia)).Select((Dossier x) => x.codeCompta).ToArray();
			}
			catch (Exception ex)
			{
				_errmsg = $"Impossible de recupérer les dossiers AVAC du cabinet {avacCabsString}";
				_errmsgcomplet = ex.Message;
				return null;
			}
		}

		public int getNbDossiersAVAC()
		{
			ecritLog("BRIDATOConnexion : getNbDossiersAVAC ");
			try
			{
				// Loads the AVAC cache on first call.
				return getDossiersAVAC()?.Length ?? 0;
			}
			catch (Exception ex)
			{
				_errmsg = "Impossible de recupérer le nombre de dossiers avac";
				_errmsgcomplet = ex.Message;
				return 0;
			}
		}

		public string[] RecupererCodesDossiersAVAC()
		{
			// Uses the cached AVAC files, so it reflects the first load since Connect.
			return getDossiersAVAC()?.Select((Dossier x) => x.codeCompta).ToArray();
		}

		/// <summary>
		/// Service connections require a higher minimum version than Connect and leave the caches
		/// as they are.
		/// </summary>
		public override bool ConnectService(string psUserBridatoSys, string psPassBridatoSys, string psServeur, string psBase)
		{
			if (base.ConnectService(psUserBridatoSys, psPassBridatoSys, psServeur, psBase))
			{
				if (!checkVersion(450))
				{
					_errmsg = "La version de DiaClient installée n'est pas compatible. Version 9.000 Minimum";
					_errmsgcomplet = _errmsg;
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads the connection settings stored on the current user's directory entry; any failure,
		/// such as no reachable domain, is swallowed and gives an object with null fields.
		/// </summary>
		internal BRIDATOInfoLDAP getInfoAD()
		{
			BRIDATOInfoLDAP info = new BRIDATOInfoLDAP();
			try
			{
				// The LDAP path joins the current domain name with the user's distinguished name.
				using (DirectoryEntry userDirectoryEntry = new DirectoryEntry("LDAP://" + Domain.GetCurrentDomain()?.ToString() + "/" + UserPrincipal.Current.DistinguishedName))
				{
					if (userDirectoryEntry.Properties.Contains("azuser"))
					{
						// Only the first value of each attribute is used.
						info.user = userDirectoryEntry.Properties["azuser"][0].ToString();
					}
					if (userDirectoryEntry.Properties.Contains("azpass"))
					{
						info.pass = userDirectoryEntry.Properties["azpass"][0].ToString();
					}
					if (userDirectoryEntry.Properties.Contains("azserv"))
					{
						info.server = userDirectoryEntry.Properties["azserv"][0].ToString();
					}
					if (userDirectoryEntry.Properties.Contains("azbase"))
					{
						info.database = userDirectoryEntry.Properties["azbase"][0].ToString();
					}
				}
			}
			catch
			{
			}
			return info;
		}

		public Societe RecupererSocieteProduction(int index)
		{
			// Negative or out-of-range indexes and a list never loaded all give null.
			if (_societeProductions == null || index < 0 || index >= _societeProductions.Length)
			{
				return null;
			}
			return _societeProductions[index];
		}

		public int RecupererListeSocietesProduction(CodeProduit codeProduit)
		{
			// Only ComptaExpert through BridatoPaie (values 1 to 4) have production firms; any
			// other value, defined or not, empties the list and returns 0.
			if (!Enum.IsDefined(typeof(CodeProduit), codeProduit) || (int)codeProduit > 4)
			{
				_societeProductions = new Societe[0];
				return 0;
			}
			// Each supported product maps to the cabinet production type of the same name.
			BRIDATOMetierCabinet metier = new BRIDATOMetierCabinet(cnxDia);
			BRIDATOEnrSociete[] listeSocietes;
			switch (codeProduit)
			{
				case CodeProduit.ComptaExpert:
					listeSocietes = metier.RecupererCabinetsAvecProduction(BRIDATOEnumCabinetTypeProduction.ComptaExpert);
					break;
				case CodeProduit.SalaireExpert:
					listeSocietes = metier.RecupererCabinetsAvecProduction(BRIDATOEnumCabinetTypeProduction.SalaireExpert);
					break;
				case CodeProduit.DiaPaie:
					listeSocietes = metier.RecupererCabinetsAvecProduction(BRIDATOEnumCabinetTypeProduction.DiaPaie);
					break;
				case CodeProduit.BridatoPaie:
					listeSocietes = metier.RecupererCabinetsAvecProduction(BRIDATOEnumCabinetTypeProduction.BridatoPaie);
					break;
				default:
					listeSocietes = new BRIDATOEnrSociete[0];
					break;
			}
			// The list is replaced by new Societe wrappers and its size returned, so
			// RecupererSocieteProduction then reads indexes 0 to count - 1.
			_societeProductions = new Societe[listeSocietes.Length];
			for (int i = 0; i < listeSocietes.Length; i++)
			{
				_societeProductions[i] = new Societe(listeSocietes[i]);
			}
			return listeSocietes.Length;
		}

		/// <summary>
		/// Combines the firm's accounting and payroll environments into one object, filled with the
		/// firm's prefixes and production codes; an unknown firm gives null.
		/// </summary>
		public BRIDATOEnvironnement RecupererEnvironnementParSociete(string codeSociete, bool rafraichir = false)
		{
			BRIDATOMetierCabinet metier = new BRIDATOMetierCabinet(cnxDia);
			BRIDATOEnrSociete societe = metier.RecupererCabinet(codeSociete);
			if (societe == null)
			{
				return null;
			}
			// rafraichir is passed on so both environments can be reloaded rather than taken from
			// the existing collection.
			BRIDATOEnrEnvironnement envCompta = cnxDia.Environnements.RecupererEnvironnement(societe.sEnvProdcpta, rafraichir);
			BRIDATOEnrEnvironnement envPaie = cnxDia.Environnements.RecupererEnvironnement(societe.sEnvProdpaie, rafraichir);
			// Without an accounting environment a blank object is used, and the firm fields below
			// are still filled in.
			BRIDATOEnvironnement env = ((envCompta != null) ? new BRIDATOEnvironnement(envCompta) : new BRIDATOEnvironnement());
			// Payroll servers are overridden only when the payroll environment differs from the
			// accounting one and exists.
			if (societe.sEnvProdcpta != societe.sEnvProdpaie && envPaie != null)
			{
				env.srvCommunBRIDATOPaie = envPaie.sSrvcommunAcdpaie;
				env.srvDataBRIDATOPaie = envPaie.sSrvdataAcdpaie;
			}
			env.cheminEnvDiaPaie = societe.sEnvProdpaie;
			env.codeCabinetCompta = societe.sPrefixeCpta;
			env.codeCabinetPaie = societe.sPrefixePaie;
			env.codeProductionCompta = societe.iProdcpta;
			env.codeProductionPaie = societe.iProdpaie;
			return env;
		}

		public BRIDATOEnvironnement RecupererEnvironnementParDossier(string codeDossier, bool rafraichir = false)
		{
			// The file is read directly from the database, not through the cache.
			BRIDATOMetierDossier metier = new BRIDATOMetierDossier(cnxDia);
			BRIDATOEnrAdresse dossier = metier.getDossier(codeDossier, false);
			if (dossier?.oSociete == null)
			{
				return null;
			}
			// The file's firm code selects the environment; a file without a firm has none.
			return RecupererEnvironnementParSociete(dossier.oSociete.sCode, rafraichir);
		}

		public string RecupererDateHeureServeur()
		{
			ecritLog("BRIDATOConnexion : RecupererDateHeureServeur");
			if (!isConnecte())
			{
				_errmsg = "Aucune connexion";
				return "";
			}
			try
			{
				DateTime date = cnxDia.getDateHeureServer();
				// DateTime.ToString uses the current culture's date and time format.
				return date.ToString();
			}
			catch (Exception ex)
			{
				_errmsg = "Impossible de recupérer la date et l'heure du serveur mysql";
				_errmsgcomplet = ex.Message;
				return "";
			}
		}

		/// <summary>
		/// These four methods forward to the ERP object of the connection without checking it.
		/// </summary>
		public string CreerUrlConnexionCrypteeParAdrCode(string AdrCode)
		{
			return cnxDia.ObjetERP.CreerUrlConnexionCrypteeParAdrCode(AdrCode);
		}

		public string CreerUrlConnexionCryptee()
		{
			return cnxDia.ObjetERP.CreerUrlConnexionCryptee();
		}

		public string CreerChaineConnexionCrypteeParAdrCode(string AdrCode)
		{
			return cnxDia.ObjetERP.CreerChaineConnexionCrypteeParAdrCode(AdrCode);
		}

		public string CreerChaineConnexionCryptee()
		{
			return cnxDia.ObjetERP.CreerChaineConnexionCryptee();
		}

		public int getNbDossiersPortefeuilleProductionCollaborateur(string codeSocieteGI, string codeCollab, int niveauCollab)
		{
			if (!isConnecte())
			{
				return 0;
			}
			// Shares portefeuille with getNbDossiersPortefeuilleProduction, so the browsing method
			// reads whichever count ran last.
			portefeuille = RecupererPortefeuilleProductionCollaborateur(codeSocieteGI, codeCollab, niveauCollab);
			if (portefeuille == null)
			{
				return 0;
			}
			return portefeuille.Count();
		}

		/// <summary>
		/// Returns the portfolio of a collaborator identified only by code, at the given level and
		/// filtered on the firm's GI accounting code; an empty result and errors give null.
		/// </summary>
		public Dossier[] RecupererPortefeuilleProductionCollaborateur(string codeSocieteGI, string codeCollab, int niveauCollab)
		{
			try
			{
				if (!isConnecte())
				{
					return null;
				}
				BRIDATOMetierDossier metier = new BRIDATOMetierDossier(cnxDia);
				BRIDATODossierFiltre filtres = new BRIDATODossierFiltre();
				filtres.CabinetComptabiliteGI = codeSocieteGI;
				BRIDATOEnrCollab collab = new BRIDATOEnrCollab
				{
					sCode = codeCollab
				};
				List<BRIDATOEnrAdresse> dossiers = new List<BRIDATOEnrAdresse>(metier.RecupererPortefeuille(niveauCollab, collab, filtres).ToList());
				if (dossiers == null || dossiers.Count == 0)
				{
					return null;
				}
				return dossiers.Select((BRIDATOEnrAdresse T) => new Dossier(T, cnxDia)).ToArray();
			}
			catch (Exception ex)
			{
				_errmsg = "Impossible de récupérer le portefeuille du collab";
				_errmsgcomplet = ex.Message;
				return null;
			}
		}

		public string RecupererTerminologie(string code, bool pluriel = false)
		{
			// Built once on first call and kept until Connect clears it.
			if (terminologie == null)
			{
				terminologie = new BRIDATOTableTerminologie_defaut(cnxDia);
			}
			BRIDATOTerminologie t = terminologie.RecupererTerminologie(code);
			// pluriel chooses the plural form; otherwise the singular is returned.
			if (pluriel)
			{
				return t.Pluriel;
			}
			return t.Singulier;
		}

		public void setParamMemo(string section, string cle, string memo)
		{
			cnxDia.parametres.setParamMemo(section, cle, memo);
		}

		public string RecupererParamMemo(string section, string cle)
		{
			return cnxDia.parametres.getParamMemo(section, cle);
		}

		public string RecupererParam(string section, string cle)
		{
			return cnxDia.parametres.getParam(section, cle);
		}

		public string RecupererParametresWeb(string section, string cle)
		{
			return JsonSerializer.Serialize(from p in cnxDia.parametresWeb.RecupererParametresEnBase(section, cle)
				select new
				{
					Clé = p.sSocCode,
					Valeur = p.sValeur
				});
		}

		public int RecupererListeCollabAvecNiveauCodeProdGI(int niveau, string codeProductionGI)
		{
			BRIDATOMetierCollab metier = new BRIDATOMetierCollab(cnxDia);
			// Replaces the list read by RecupererCollabAvecNiveauCodeProdGI and returns its size.
			_collabsAvecNiveauCodeProdGI = metier.RecupererCollabsAvecNiveauCodeProdGI(niveau, codeProductionGI);
			return _collabsAvecNiveauCodeProdGI.Length;
		}

		public Collaborateur RecupererCollabAvecNiveauCodeProdGI(int index)
		{
			// Negative or out-of-range indexes and a list never loaded give null.
			if (_collabsAvecNiveauCodeProdGI == null || index < 0 || index >= _collabsAvecNiveauCodeProdGI.Length)
			{
				return null;
			}
			return new Collaborateur(cnxDia, _collabsAvecNiveauCodeProdGI[index]);
		}

		public Societe RecupererCabinietAurorise(int index)
		{
			// Negative or out-of-range indexes and a list never loaded give null; each call builds
			// a new Societe.
			if (_societeAutorisesCollab == null || index < 0 || index >= _societeAutorisesCollab.Length)
			{
				return null;
			}
			return new Societe(_societeAutorisesCollab[index]);
		}

		public int RecupererListeSocieteAutorisesCollab(string codeCollaborateur)
		{
			BRIDATOMetierCabinet metier = new BRIDATOMetierCabinet(cnxDia);
			// Replaces the list read by RecupererCabinietAurorise and returns its size.
			_societeAutorisesCollab = metier.RecupererCodesCabinetsAutorises(codeCollaborateur);
			return _societeAutorisesCollab.Length;
		}

		public void SupprimerAncienParamACDAVAC()
		{
			// Removes three keys from the "ACDAVAC" parameter section.
			cnxDia.parametres.SupprimerParametre("ACDAVAC", "DEMARRER");
			cnxDia.parametres.SupprimerParametre("ACDAVAC", "SERVEUR");
			cnxDia.parametres.SupprimerParametre("ACDAVAC", "STATUT_COMMUN");
		}

		public Dossier RecupererDossierCabinet(string codeSociete)
		{
			BRIDATOMetierCabinet cabinetsMetier = new BRIDATOMetierCabinet(cnxDia);
			BRIDATOEnrSociete cabinet = cabinetsMetier.RecupererCabinet(codeSociete);
			// A firm with no production file id, or an id of zero or less, gives null.
			if (cabinet == null || cabinet.idAdrProduction <= 0)
			{
				return null;
			}
			return new Dossier(new BRIDATOMetierDossier(cnxDia).getDossier(cabinet.idAdrProduction, false), cnxDia);
		}

		public bool VerifierPresenceCabinet(string codeCabinet)
		{
			// An empty code is rejected without querying.
			if (string.IsNullOrEmpty(codeCabinet))
			{
				return false;
			}
			BRIDATOTableSociete societes = new BRIDATOTableSociete(cnxDia);
			((BRIDATOTable<BRIDATOEnrSociete>)societes).SelectUnEnregistrement((object)codeCabinet, (bool?)null);
			// The firm exists when the single-record select left at least one record in the
			// table's loaded records.
			return ((IEnumerable<BRIDATOEnrSociete>)((BRIDATOTable<BRIDATOEnrSociete>)societes).enregistrements).FirstOrDefault() != null;
		}

		/// <summary>
		/// Each call builds the list of its filter and keeps it for GetDossierFiltre.
		/// </summary>
		public Dossier[] GetDossiersFiltre(BRIDATOFiltreDossier filtres)
		{
			ecritLog("BRIDATOConnexion : GetDossiersFiltre ");
			// Clearing first makes every call rebuild the list; an empty, failed or null-filter
			// call leaves it null for GetDossierFiltre.
			_dossiersFiltre = null;
			if (_dossiersFiltre == null)
			{
				try
				{
					if (!isConnecte())
					{
						return null;
					}
					if (filtres != null)
					{
						BRIDATOMetierDossier metier = new BRIDATOMetierDossier(cnxDia);
						// The filter values are copied across; the linked collaborators are turned
						// into a list when present.
						BRIDATODossierFiltre filtreDossier = new BRIDATODossierFiltre
						{
							SocCode = filtres.sEtabCode,
							TabSocCode = filtres.tabEtabCode,
							GenreCode = filtres.sGenreCode,
							CodeGroupe = filtres.CodeGroupe,
							CodesMissions = filtres.CodesMissions,
							DateSortieLimite = filtres.DateSortieLimite,
							CollaborateursLies = ((filtres.CollaborateursLies != null) ? filtres.CollaborateursLies.ToList() : null)
						};
						// An id of 0 means no id filter.
						filtreDossier.AdrId = ((filtres.adrId != 0L) ? new long?(filtres.adrId) : ((long?)null));
						List<BRIDATOEnrAdresse> dossiers = metier.getDossiers(filtreDossier).ToList();
						if (dossiers == null || !dossiers.Any())
						{
							return null;
						}
						_dossiersFiltre = (from T in dossiers
							select new Dossier(T, cnxDia)).ToArray();
						return _dossiersFiltre;
					}
					return null;
				}
				catch (Exception ex)
				{
					_errmsg = "Impossible de recupérer les dossiers depuis ce filtre";
					_errmsgcomplet = ex.Message;
					return null;
				}
			}
			return _dossiersFiltre;
		}

		public int GetNbDossierFiltre(BRIDATOFiltreDossier filtres)
		{
			// Rebuilds the filtered list, so GetDossierFiltre then reads this call's results.
			return GetDossiersFiltre(filtres)?.Length ?? 0;
		}

		public Dossier GetDossierFiltre(int position)
		{
			// A position at or beyond the last filtered list's length gives null.
			if (_dossiersFiltre != null && position < _dossiersFiltre.Length)
			{
				return _dossiersFiltre[position];
			}
			return null;
		}

		/// <summary>
		/// Each call builds the list of its id and keeps it for GetDossierListeDia; id 0 returns null.
		/// </summary>
		public Dossier[] GetDossiersListeDia(int idListe)
		{
			ecritLog("BRIDATOConnexion : GetDossiersListeDia ");
			// Cleared first, so an empty, failed or zero-id call leaves nothing for
			// GetDossierListeDia.
			_dossiersListeDia = null;
			if (_dossiersListeDia == null)
			{
				try
				{
					if (!isConnecte())
					{
						return null;
					}
					if (idListe != 0)
					{
						BRIDATOMetierDossier metier = new BRIDATOMetierDossier(cnxDia);
						List<BRIDATOEnrAdresse> dossiers = metier.RecupererDossiersDepuisListe(idListe).ToList();
						if (dossiers == null || !dossiers.Any())
						{
							return null;
						}
						_dossiersListeDia = (from T in dossiers
							select new Dossier(T, cnxDia)).ToArray();
						return _dossiersListeDia;
					}
					return null;
				}
				catch (Exception ex)
				{
					_errmsg = "Impossible de recupérer les dossiers depuis cette liste";
					_errmsgcomplet = ex.Message;
					return null;
				}
			}
			return _dossiersListeDia;
		}

		public int GetNbDossierListeDia(int idListe)
		{
			// Rebuilds the list for idListe, so GetDossierListeDia then reads this call's results.
			return GetDossiersListeDia(idListe)?.Length ?? 0;
		}

		public Dossier GetDossierListeDia(int position)
		{
			// A position at or beyond the last list's length gives null.
			if (_dossiersListeDia != null && position < _dossiersListeDia.Length)
			{
				return _dossiersListeDia[position];
			}
			return null;
		}

		private Activite[] ListeActivites()
		{
			ecritLog("BRIDATOConnexion : ListeActivites");
			try
			{
				if (!isConnecte())
				{
					return null;
				}
				// Loaded once and reused until Connect clears it; a failed load stays null and is
				// retried.
				if (_activites == null)
				{
					BRIDATOMetierDossier metier = new BRIDATOMetierDossier(cnxDia);
					_activites = metier.RecupererActivites().Select((BRIDATOEnrActivite enrActivite) => new Activite(enrActivite)).ToArray();
				}
				return _activites;
			}
			catch (Exception ex)
			{
				_errmsg = "Impossible de récupérer la liste d'activités";
				_errmsgcomplet = ex.Message;
				return null;
			}
		}

		/// <summary>
		/// Reading the count also loads the activities on first use.
		/// </summary>
		public int NbListeActivites => ListeActivites()?.Length ?? 0;

		public Activite RecupererActivite(int position)
		{
			// The count loads _activites before it is indexed.
			if (position < NbListeActivites)
			{
				return _activites[position];
			}
			return null;
		}
	}
}
