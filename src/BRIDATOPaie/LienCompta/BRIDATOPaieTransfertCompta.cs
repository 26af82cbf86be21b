/*
 * Exposes to COM the transfer of payroll results into accounting. Each transfer, calculation and
 * IN-file method does the same steps: it clears the error state, converts the string dates and int
 * codes into typed values, and runs the matching asynchronous metier job under a
 * FormProgressionPaie window through FaireUneTache. It then stores the results as
 * RetourCreationEcritureCT objects in ecrituresTraitees. The returned count tells the caller how
 * many results to read back with LireEcrituresTraitees; on failure the count is 0 and the reason
 * is recorded through SetErreur. Virement rows are first queued one by one through
 * AjouterDonneesVirement, then grouped by establishment and date before they are sent or written.
 * The queue is emptied after every attempt.
 */
using BRIDATO.DiaClient.Metier;
using BRIDATO.PaieExpert.Metier.LienCompta;
using BRIDATO.PaieExpert.Metier.LienCompta.ComptaBRIDATO;
using BRIDATO.PaieExpert.Metier.LienCompta.Donnees;
using BRIDATO.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace NordaVex.BRIDATOPaie.LienCompta
{
	/// <summary>
	/// AutoDual publishes every public member, including inherited ones, in a dual interface whose
	/// layout follows member order. Adding or reordering public members therefore changes what
	/// early-bound clients see.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	[Guid("c5f15764-d1be-45ca-9846-7c1fcbbab7d6")]
	public class BRIDATOPaieTransfertCompta : BRIDATOPaieConnexion
	{
		#region Variables
		/// <summary>
		/// Holds the results of the last transfer, calculation or file creation. Each such call
		/// replaces it, and it is null before the first call or after a failed one.
		/// </summary>
		private RetourCreationEcritureCT[] ecrituresTraitees;
		/// <summary>
		/// Filled by AjouterDonneesVirement, then read and cleared by both virement methods. It is
		/// readonly, so the same list lasts as long as the object.
		/// </summary>
		private readonly List<DonneesDeVirementCT> listeDeVirements = new List<DonneesDeVirementCT>();
		#endregion

		#region CONSTRUCTEUR
		public BRIDATOPaieTransfertCompta()
		{
		}
		#endregion

		/// <summary>
		/// Reads the account length from the accounting file under an indeterminate (marquee)
		/// progress window. It returns -1 on failure, with the reason kept in the error state.
		/// </summary>
		public int RecupererLongueurDeCompteCompta()
		{
			RazErreur();

			var form = new FormProgressionPaie(true, ProgressBarStyle.Marquee, "Récupération des informations de comptabilité");
			try
			{
				var metier = new BRIDATOMetierPaieLienCompta(CnxDia);
                return form.FaireUneTache(metier.RecupererLongueurDeCompteComptaAsync(form.Cancellation.Token));
			}
			catch (Exception ex)
			{
				SetErreur("La récupération de la longueur de compte dans le dossier de comptabilité a échouée", ex);
				return -1;
			}
		}

		/// <summary>
		/// The index runs from 0 to the last returned count minus 1. While ecrituresTraitees is
		/// null, any call throws NullReferenceException.
		/// </summary>
		public RetourCreationEcritureCT LireEcrituresTraitees(int index) => ecrituresTraitees[index];

		#region Operations diverses
		/// <summary>
		/// These are the typeOD values a COM client passes. They are cast as is to
		/// TypeOperationDiverses.
		/// </summary>
		public const int TypeOperationDiversesSalaire = 1;
		public const int TypeOperationDiversesCharge = 2;

		/// <summary>
		/// Transfere les écritures de comptabilité dans le logiciel cible pour les établissements indiqué
		/// </summary>
		/// <param name="etablissementsIds"></param>
		/// <param name="dateDeb"></param>
		/// <param name="dateFin"></param>
		/// <param name="typeOD"></param>
		/// <returns>Le nombre d'écriture transféré</returns>
		public int TransfererEcrituresDeCompta(int[] etablissementsIds, string dateDeb, string dateFin, int typeOD)
		{
			RazErreur();

			try
			{
				var deb = dateDeb.DateChaineVersDateTime();
				var fin = dateFin.DateChaineVersDateTime();
				// ToArray forces the lazy Select here, inside the try, so a failure while the
				// results are being enumerated is also caught and reported.
				ecrituresTraitees = TransfererEcrituresDeCompta(etablissementsIds, deb, fin, (TypeOperationDiverses)typeOD).Select((r) => new RetourCreationEcritureCT(r)).ToArray();
			}
			catch (Exception ex)
			{
				SetErreur("Le transfert des écritures de comptabilité a échoué", ex);
				ecrituresTraitees = null;
			}

			// This counts result entries, not écritures. Each entry can hold several écritures,
			// read through NombreDecrituresCree. After a failure the null array gives 0.
			return ecrituresTraitees?.Count() ?? 0;
		}

		/// <summary>
		/// Before sending, it gets an identification token for the current collaborator from
		/// BRIDATOMetierSessionWeb. The token goes to the metier call along with the server, base,
		/// address id and system account.
		/// </summary>
		private IEnumerable<RetourCreationEcriture> TransfererEcrituresDeCompta(int[] etablissementsIds,
				DateTime dateDeb, DateTime dateFin, TypeOperationDiverses typeOD)
		{
			var form = new FormProgressionPaie(true, ProgressBarStyle.Continuous, "Traitement en cours...");
			var sw = new BRIDATOMetierSessionWeb(CnxDia);
			var jeton = sw.GenererJetonIdentification(CnxDia.collabEnCours);

			return form.FaireUneTache(BRIDATOMetierPaieCreationEcritureCompta.EnvoyerEcrituresOperationsDiversesEnComptaAsync(CnxDia.Serveur, CnxDia.Base,
					CnxDia.adresseEnCours.idId, CnxDia.RecupCompteSystem(), jeton,
					etablissementsIds, dateDeb, dateFin, typeOD, form.Progress, form.Cancellation.Token));
		}

		/// <summary>
		/// Créé un fichier IN des écritures de comptabilité pour les établissements indiqué
		/// </summary>
		/// <param name="etablissementsIds"></param>
		/// <param name="dateDeb"></param>
		/// <param name="dateFin"></param>
		/// <param name="typeOD"></param>
		/// <param name="nomFichier"></param>
		/// <returns>Le nombre d'écriture transféré</returns>
		public int CreerFichierInOperationsDiverses(int[] etablissementsIds, string dateDeb, string dateFin, int typeOD, string nomFichier, bool alimenterSuiviEtab)
		{
			RazErreur();

			try
			{
				var deb = dateDeb.DateChaineVersDateTime();
				var fin = dateFin.DateChaineVersDateTime();
				ecrituresTraitees = CreerFichierInOperationsDiverses(etablissementsIds, deb, fin, (TypeOperationDiverses)typeOD, nomFichier, alimenterSuiviEtab).Select((r) => new RetourCreationEcritureCT(r)).ToArray();
			}
			catch (Exception ex)
			{
				SetErreur("La création du fichier IN a échoué", ex);
				ecrituresTraitees = null;
			}

			return ecrituresTraitees?.Count() ?? 0;
		}
		/// <summary>
		/// Writes an IN file instead of sending the écritures. No token is generated on this path,
		/// and nomFichier and alimenterSuiviEtab are passed to the metier call unchanged.
		/// </summary>
		private IEnumerable<RetourCreationEcriture> CreerFichierInOperationsDiverses(int[] etablissementsIds, DateTime dateDeb, DateTime dateFin, TypeOperationDiverses typeOD, string nomFichier, bool alimenterSuiviEtab)
		{
			var form = new FormProgressionPaie(true, ProgressBarStyle.Continuous, "Traitement en cours...");

			return form.FaireUneTache(BRIDATOMetierPaieCreationEcritureCompta.CreerFichierInOperationsDiversesAsync(CnxDia.Serveur, CnxDia.Base, CnxDia.adresseEnCours.idId, CnxDia.RecupCompteSystem(),
					etablissementsIds, dateDeb, dateFin, typeOD, nomFichier, alimenterSuiviEtab, form.Progress, form.Cancellation.Token));
		}

		/// <summary>
		///  Calcule ou récupère les écritures à comptabiliser
		/// </summary>
		/// <param name="etablissementsIds"></param>
		/// <param name="dateDeb"></param>
		/// <param name="dateFin"></param>
		/// <param name="typeOD"></param>
		/// <param name="longueurDeCompte"></param>
		/// <returns>le nombre d'écriture trouvé</returns>
		public int CalculerEcrituresDeCompta(int[] etablissementsIds, string dateDeb, string dateFin, int typeOD, int longueurDeCompte)
		{
			RazErreur();

			try
			{
				var deb = dateDeb.DateChaineVersDateTime();
				var fin = dateFin.DateChaineVersDateTime();
				ecrituresTraitees = CalculerEcrituresDeCompta(etablissementsIds, deb, fin, (TypeOperationDiverses)typeOD, longueurDeCompte).Select((r) => new RetourCreationEcritureCT(r)).ToArray();
			}
			catch (Exception ex)
			{
				SetErreur("Le transfert des écritures de comptabilité a échoué", ex);
				ecrituresTraitees = null;
			}

			return ecrituresTraitees?.Count() ?? 0;
		}

		/// <summary>
		/// Calculates the écritures without sending them. longueurDeCompte is handed to the metier
		/// call as is.
		/// </summary>
		private IEnumerable<RetourCreationEcriture> CalculerEcrituresDeCompta(int[] etablissementsIds, DateTime dateDeb, DateTime dateFin, TypeOperationDiverses typeOD, int longueurDeCompte)
		{
			var form = new FormProgressionPaie(true, ProgressBarStyle.Continuous, "Traitement en cours...");
			var sw = new BRIDATOMetierSessionWeb(CnxDia);
			var jeton = sw.GenererJetonIdentification(CnxDia.collabEnCours);

			return form.FaireUneTache(BRIDATOMetierPaieCreationEcritureCompta.CalculerEcrituresOperationsDiversesAsync(CnxDia.Serveur, CnxDia.Base,
					CnxDia.adresseEnCours.idId, CnxDia.RecupCompteSystem(),
					etablissementsIds, dateDeb, dateFin, typeOD, longueurDeCompte, form.Progress, form.Cancellation.Token));
		}
		#endregion

		#region Virement Salarié
		/// <summary>
		/// Only queues the row. Nothing, including the Date string, is checked until a virement
		/// method groups the queue.
		/// </summary>
		public void AjouterDonneesVirement(DonneesDeVirementCT donnee)
		{
			listeDeVirements.Add(donnee);
		}

		/// <summary>
		/// Transfere les écritures de comptabilité de virement dans le logiciel cible
		/// </summary>
		/// <returns>Le nombre d'écriture transféré</returns>
		public int TransfererEcrituresVirementDeCompta()
		{
			RazErreur();
			try
			{
				// An empty queue is turned into an error through the catch below, so the caller
				// gets 0 along with a message.
				if ((listeDeVirements?.Count() ?? 0) == 0)
					throw new Exception("Aucune donnée de virement à transférer");

				var form = new FormProgressionPaie(true, ProgressBarStyle.Continuous, "Traitement en cours...");
				// The grouping runs under the progress window. For example, three rows for
				// establishment 5 on one date and one row for establishment 7 give two
				// BRIDATOPaieVirement.
				var lesVirements = form.FaireUneTache(Task.Factory.StartNew(() =>
				{
					var lesVirementsAEnvoyer = new List<BRIDATOPaieVirement>();
					foreach (var groupeParDateEtablissement in listeDeVirements.GroupBy((v) => (v.EtablissementId, v.DateTime)))
					{
						lesVirementsAEnvoyer.Add(new BRIDATOPaieVirement(
								groupeParDateEtablissement.Key.EtablissementId,
								groupeParDateEtablissement.Key.DateTime,
								groupeParDateEtablissement.Select((d) => new BRIDATOPaieVirementDonnees(d.SalarieId, d.Montant))));
					}
					return lesVirementsAEnvoyer;
				}));

				// If the user cancelled the grouping window, this stops before the send and its
				// second window. The OperationCanceledException is then handled by the catch like
				// any other failure.
				form.Cancellation.Token.ThrowIfCancellationRequested();

				ecrituresTraitees = TransfererEcrituresVirementDeCompta(lesVirements).Select((r) => new RetourCreationEcritureCT(r)).ToArray();
			}
			catch (Exception ex)
			{
				SetErreur("Le transfert des écritures de comptabilité a échoué", ex);
				ecrituresTraitees = null;
			}
			finally
			{
				// This runs on success, failure and cancellation alike, so a retry needs the rows
				// queued again through AjouterDonneesVirement.
				listeDeVirements.Clear();
			}

			return ecrituresTraitees?.Count() ?? 0;
		}
		/// <summary>
		/// Sends the grouped virements with a fresh identification token, under its own progress
		/// window, which is the second window shown during a transfer.
		/// </summary>
		private IEnumerable<RetourCreationEcriture> TransfererEcrituresVirementDeCompta(IEnumerable<BRIDATOPaieVirement> virements)
		{
			var form = new FormProgressionPaie(true, ProgressBarStyle.Continuous, "Traitement en cours...");
			var sw = new BRIDATOMetierSessionWeb(CnxDia);
			var jeton = sw.GenererJetonIdentification(CnxDia.collabEnCours);

			return form.FaireUneTache(BRIDATOMetierPaieCreationEcritureCompta.EnvoyerEcrituresVirementEnComptaAsync(CnxDia.Serveur, CnxDia.Base,
					CnxDia.adresseEnCours.idId, CnxDia.RecupCompteSystem(), jeton,
					virements, form.Progress, form.Cancellation.Token));
		}

		/// <summary>
		/// Créé un fichier IN des écritures de comptabilité de virement
		/// </summary>
		/// <param name="nomFichierIn"></param>
		/// <returns>Le nombre d'écriture transféré</returns>
		public int CreerFichierInVirement(string nomFichierIn)
		{
			RazErreur();

			try
			{
				// Same rule as the transfer: an empty queue gives an error and a count of 0.
				if ((listeDeVirements?.Count() ?? 0) == 0)
					throw new Exception("Aucune donnée de virement à transférer");

				var form = new FormProgressionPaie(true, ProgressBarStyle.Continuous, "Traitement en cours...");
				// Same grouping as the transfer: one BRIDATOPaieVirement for each distinct
				// (EtablissementId, DateTime) pair, holding that pair's salarié amounts.
				var lesVirements = form.FaireUneTache(Task.Factory.StartNew(() =>
				{
					var lesVirementsAEnvoyer = new List<BRIDATOPaieVirement>();
					foreach (var groupeParDateEtablissement in listeDeVirements.GroupBy((v) => (v.EtablissementId, v.DateTime)))
					{
						lesVirementsAEnvoyer.Add(new BRIDATOPaieVirement(
								groupeParDateEtablissement.Key.EtablissementId,
								groupeParDateEtablissement.Key.DateTime,
								groupeParDateEtablissement.Select((d) => new BRIDATOPaieVirementDonnees(d.SalarieId, d.Montant))));
					}
					return lesVirementsAEnvoyer;
				}));

				form.Cancellation.Token.ThrowIfCancellationRequested();

				ecrituresTraitees = CreerFichierInVirement(lesVirements, nomFichierIn).Select((r) => new RetourCreationEcritureCT(r)).ToArray();
			}
			catch (Exception ex)
			{
				SetErreur("Le transfert des écritures de comptabilité a échoué", ex);
				ecrituresTraitees = null;
			}
			finally
			{
				// The queue is emptied whatever the outcome, as in the transfer.
				listeDeVirements.Clear();
			}

			return ecrituresTraitees?.Count() ?? 0;
		}
		/// <summary>
		/// No token is generated on this path. Only the IN file name is added to the connection
		/// values.
		/// </summary>
		private IEnumerable<RetourCreationEcriture> CreerFichierInVirement(IEnumerable<BRIDATOPaieVirement> virements, string nomFichierIn)
		{
			var form = new FormProgressionPaie(true, ProgressBarStyle.Continuous, "Traitement en cours...");

			return form.FaireUneTache(BRIDATOMetierPaieCreationEcritureCompta.CreerFichierInEcrituresVirementAsync(CnxDia.Serveur, CnxDia.Base,
					CnxDia.adresseEnCours.idId, CnxDia.RecupCompteSystem(),
					virements, nomFichierIn, form.Progress, form.Cancellation.Token));
		}
		#endregion
	}

	/// <summary>
	/// One salarié virement row as filled by a COM client. Date stays a string and is converted
	/// only when DateTime is read.
	/// </summary>
	public class DonneesDeVirementCT
	{
		public int EtablissementId { get; set; }
		public string Date { get; set; }
		/// <summary>
		/// Internal, so COM clients see only the string Date. The string is converted again on
		/// every read, including each key computation during grouping.
		/// </summary>
		internal DateTime DateTime => Date.DateChaineVersDateTime();
		public int SalarieId { get; set; }
		public double Montant { get; set; }
	}

	/// <summary>
	/// Wraps one RetourCreationEcriture for COM: the establishment id, the joined error messages,
	/// and the created écritures, which are read by index.
	/// </summary>
	public class RetourCreationEcritureCT
	{
		public int EtablissementId { get; private set; }
		public string MessagesErreurs;

		private readonly BRIDATOPaieEcritureCT[] ecrituresCree;
		public int NombreDecrituresCree => ecrituresCree.Length;

		internal RetourCreationEcritureCT(RetourCreationEcriture rce)
		{
			EtablissementId = rce?.EtablissementId ?? 0;
			// Each message is appended after \r\n to an empty seed. Messages A and B give
			// "\r\nA\r\nB", no messages give "", and a null rce or null message list gives null.
			MessagesErreurs = rce?.MessagesErreurs?.Aggregate("", (a, b) => a + "\r\n" + b);
			// Never null: a null rce or null EcrituresCrees gives an empty array, so
			// NombreDecrituresCree is then 0.
			ecrituresCree = rce?.EcrituresCrees?.Select((e) => new BRIDATOPaieEcritureCT(e))?.ToArray() ?? new BRIDATOPaieEcritureCT[0];
		}

		/// <summary>
		/// The index runs from 0 to NombreDecrituresCree minus 1.
		/// </summary>
		public BRIDATOPaieEcritureCT LireEcriture(int index) => ecrituresCree[index];
	}
}
