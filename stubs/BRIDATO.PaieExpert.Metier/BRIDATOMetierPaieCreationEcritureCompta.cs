// Stand-in for the vendor's payroll-to-accounting engine (BRIDATO.PaieExpert.Metier.LienCompta.ComptaBRIDATO).
// It opens the DiaClient base with the system account, builds the entries of each establishment
// (`paie_etablissement`) from the OD lines stored for it (`paie_od`) or from the transfers given (employee
// accounts in `paie_salarie`), then sends them to the accounting tables (`compta_ecriture`), writes them to
// an IN file (journal;yyyyMMdd;account;label;debit;credit) or only gives them back.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRIDATO.PaieExpert.Metier.LienCompta.Donnees;
using BRIDATO.SQL;
using CompteSystem = BRIDATO.DiaClient.Metier.BRIDATOBddDiaClientCnx.BRIDATOCompteSystem;
using Progression = System.IProgress<(int maximum, int value, string text)>;

namespace BRIDATO.PaieExpert.Metier.LienCompta.ComptaBRIDATO
{
    public static partial class BRIDATOMetierPaieCreationEcritureCompta
    {
        public static Task<IEnumerable<RetourCreationEcriture>> EnvoyerEcrituresOperationsDiversesEnComptaAsync(string serveur, string nomBase, long adrId,
            CompteSystem compte, string jeton, int[] etablissements, DateTime debut, DateTime fin, TypeOperationDiverses type, Progression progression, CancellationToken annulation) =>
            Traiter(serveur, nomBase, compte, annulation, cnx => Envoyer(cnx, adrId, jeton, OperationsDiverses(cnx, adrId, etablissements, debut, fin, type, 0, progression, annulation)));

        public static Task<IEnumerable<RetourCreationEcriture>> CreerFichierInOperationsDiversesAsync(string serveur, string nomBase, long adrId,
            CompteSystem compte, int[] etablissements, DateTime debut, DateTime fin, TypeOperationDiverses type, string fichier, bool alimenterSuiviEtab,
            Progression progression, CancellationToken annulation) =>
            Traiter(serveur, nomBase, compte, annulation, cnx =>
            {
                var retours = EcrireFichier(fichier, OperationsDiverses(cnx, adrId, etablissements, debut, fin, type, 0, progression, annulation));
                // Only establishments that produced at least one entry get their last-transfer
                // date set to fin.
                if (alimenterSuiviEtab)
                {
                    foreach (RetourCreationEcriture r in retours.Where(r => r.EcrituresCrees.Any()))
                        cnx.Execute("UPDATE paie_etablissement SET dDernierTransfert=@p0 WHERE idId=@p1", fin, r.EtablissementId);
                }
                return retours;
            });

        public static Task<IEnumerable<RetourCreationEcriture>> CalculerEcrituresOperationsDiversesAsync(string serveur, string nomBase, long adrId,
            CompteSystem compte, int[] etablissements, DateTime debut, DateTime fin, TypeOperationDiverses type, int longueurDeCompte,
            Progression progression, CancellationToken annulation) =>
            Traiter(serveur, nomBase, compte, annulation, cnx => OperationsDiverses(cnx, adrId, etablissements, debut, fin, type, longueurDeCompte, progression, annulation));

        public static Task<IEnumerable<RetourCreationEcriture>> EnvoyerEcrituresVirementEnComptaAsync(string serveur, string nomBase, long adrId,
            CompteSystem compte, string jeton, IEnumerable<BRIDATOPaieVirement> virements, Progression progression, CancellationToken annulation) =>
            Traiter(serveur, nomBase, compte, annulation, cnx => Envoyer(cnx, adrId, jeton, Virements(cnx, adrId, virements, progression, annulation)));

        public static Task<IEnumerable<RetourCreationEcriture>> CreerFichierInEcrituresVirementAsync(string serveur, string nomBase, long adrId,
            CompteSystem compte, IEnumerable<BRIDATOPaieVirement> virements, string fichier, Progression progression, CancellationToken annulation) =>
            Traiter(serveur, nomBase, compte, annulation, cnx => EcrireFichier(fichier, Virements(cnx, adrId, virements, progression, annulation)));

        /// <summary>
        /// Each public entry opens its own connection with the system account on a pool thread and
        /// disposes of it when the work returns. The token only cancels a task that has not started
        /// yet; the loops check it themselves.
        /// </summary>
        private static Task<IEnumerable<RetourCreationEcriture>> Traiter(string serveur, string nomBase, CompteSystem compte, CancellationToken annulation,
            Func<BRIDATOBddMySQLCnx, List<RetourCreationEcriture>> travail) => Task.Run<IEnumerable<RetourCreationEcriture>>(() =>
            {
                using (var cnx = new BRIDATOBddMySQLCnx())
                {
                    cnx.Connect(compte.user, compte.password, serveur, nomBase);
                    return travail(cnx);
                }
            }, annulation);

        private static DataRow Etablissement(BRIDATOBddMySQLCnx cnx, long adrId, int id) =>
            cnx.Select("SELECT * FROM paie_etablissement WHERE idId=@p0 AND idAdr=@p1", id, adrId).Rows.Cast<DataRow>().FirstOrDefault();

        private static RetourCreationEcriture Retour(int etablissement, List<BRIDATOPaieEcriture> ecritures, string message) => new RetourCreationEcriture
        {
            EtablissementId = etablissement,
            EcrituresCrees = ecritures,
            MessagesErreurs = message == null ? new string[0] : new[] { message },
        };

        /// <summary>One entry per establishment and month, from the establishment's OD lines of the type in the period.</summary>
        private static List<RetourCreationEcriture> OperationsDiverses(BRIDATOBddMySQLCnx cnx, long adrId, int[] etablissements, DateTime debut, DateTime fin,
            TypeOperationDiverses type, int longueurDeCompte, Progression progression, CancellationToken annulation)
        {
            var retours = new List<RetourCreationEcriture>();
            for (int i = 0; i < etablissements.Length; i++)
            {
                annulation.ThrowIfCancellationRequested();
                progression?.Report((etablissements.Length, i + 1, "Établissement " + etablissements[i]));
                DataRow etab = Etablissement(cnx, adrId, etablissements[i]);
                if (etab == null)
                {
                    retours.Add(Retour(etablissements[i], new List<BRIDATOPaieEcriture>(), "Établissement " + etablissements[i] + " inexistant"));
                    continue;
                }
                var lignes = cnx.Select("SELECT * FROM paie_od WHERE iEtabId=@p0 AND iType=@p1 AND dDate BETWEEN @p2 AND @p3 ORDER BY dDate, idId",
                    etablissements[i], (int)type, debut.Date, fin.Date).Rows.Cast<DataRow>();
                // Lines are grouped by the year and month of dDate, so a period from 15/01 to
                // 10/03 gives up to three entries, each keeping its lines in date order. The key
                // 202403 yields Annee 2024, Mois 3 and the label "OD <type> 03/2024".
                var ecritures = lignes.GroupBy(l => ((DateTime)l["dDate"]).ToString("yyyyMM")).Select(g => new BRIDATOPaieEcriture
                {
                    Libelle = "OD " + type + " " + g.Key.Substring(4) + "/" + g.Key.Substring(0, 4),
                    EtablissementId = etablissements[i],
                    EtablissementMatricule = etab["sMatricule"].ToString(),
                    Annee = int.Parse(g.Key.Substring(0, 4)),
                    Mois = int.Parse(g.Key.Substring(4)),
                    Journal = etab["sJournalOD"].ToString(),
                    Lignes = g.Select(l => new BRIDATOPaieLigneEcriture
                    {
                        Compte = new BRIDATOPaieCompte { Code = Longueur(l["sCompte"].ToString(), longueurDeCompte), Libelle = l["sLibelleCompte"].ToString() },
                        Debit = Convert.ToDouble(l["rDebit"]),
                        Credit = Convert.ToDouble(l["rCredit"]),
                        Jour = ((DateTime)l["dDate"]).Day,
                        Libelle = l["sLibelle"].ToString(),
                    }).ToList(),
                }).ToList();
                retours.Add(Retour(etablissements[i], ecritures, ecritures.Count == 0 ? "Aucune écriture sur la période" : null));
            }
            return retours;
        }

        /// <summary>Pads a general account with zeros to the accounting length (0 = unchanged).</summary>
        private static string Longueur(string compte, int longueur) => longueur > 0 ? compte.PadRight(longueur, '0') : compte;

        /// <summary>One entry per transfer: the employees' accounts in debit, the establishment's bank in credit.</summary>
        private static List<RetourCreationEcriture> Virements(BRIDATOBddMySQLCnx cnx, long adrId, IEnumerable<BRIDATOPaieVirement> virements,
            Progression progression, CancellationToken annulation)
        {
            var retours = new List<RetourCreationEcriture>();
            var liste = virements.ToList();
            for (int i = 0; i < liste.Count; i++)
            {
                annulation.ThrowIfCancellationRequested();
                BRIDATOPaieVirement v = liste[i];
                progression?.Report((liste.Count, i + 1, "Établissement " + v.EtablissementId));
                DataRow etab = Etablissement(cnx, adrId, v.EtablissementId);
                if (etab == null)
                {
                    retours.Add(Retour(v.EtablissementId, new List<BRIDATOPaieEcriture>(), "Établissement " + v.EtablissementId + " inexistant"));
                    continue;
                }
                var lignes = new List<BRIDATOPaieLigneEcriture>();
                var inconnus = new List<int>();
                foreach (BRIDATOPaieVirementDonnees d in v.Donnees)
                {
                    DataRow salarie = cnx.Select("SELECT sNom, sCompte FROM paie_salarie WHERE idId=@p0 AND iEtabId=@p1", d.SalarieId, v.EtablissementId).Rows.Cast<DataRow>().FirstOrDefault();
                    if (salarie == null) { inconnus.Add(d.SalarieId); continue; }
                    lignes.Add(new BRIDATOPaieLigneEcriture
                    {
                        Compte = new BRIDATOPaieCompte { Code = salarie["sCompte"].ToString(), Libelle = salarie["sNom"].ToString() },
                        Debit = d.Montant, Jour = v.Date.Day, Libelle = "Virement " + salarie["sNom"],
                    });
                }
                // One unknown employee discards the whole transfer, with a message listing every
                // unknown id, rather than booking a partial entry.
                if (inconnus.Count > 0)
                {
                    retours.Add(Retour(v.EtablissementId, new List<BRIDATOPaieEcriture>(), "Salarié(s) inexistant(s) : " + string.Join(", ", inconnus)));
                    continue;
                }
                // The bank credit balances the sum of the employee debits: for example, 1200 and
                // 800 give a credit of 2000.
                lignes.Add(new BRIDATOPaieLigneEcriture
                {
                    Compte = new BRIDATOPaieCompte { Code = etab["sCompteBanque"].ToString(), Libelle = "Banque" },
                    Credit = lignes.Sum(l => l.Debit), Jour = v.Date.Day, Libelle = "Virement des salaires",
                });
                retours.Add(Retour(v.EtablissementId, new List<BRIDATOPaieEcriture> { new BRIDATOPaieEcriture
                {
                    Libelle = "Virement des salaires du " + v.Date.ToString("dd/MM/yyyy"), EtablissementId = v.EtablissementId,
                    EtablissementMatricule = etab["sMatricule"].ToString(), Annee = v.Date.Year, Mois = v.Date.Month,
                    Journal = etab["sJournalBanque"].ToString(), Lignes = lignes,
                } }, null));
            }
            return retours;
        }

        /// <summary>Stores the entries in the accounting tables; the token must come from GenererJetonIdentification.</summary>
        private static List<RetourCreationEcriture> Envoyer(BRIDATOBddMySQLCnx cnx, long adrId, string jeton, List<RetourCreationEcriture> retours)
        {
            // The token is checked against sessionweb before any insert, and a null token is
            // compared as an empty string.
            if (Convert.ToInt64(cnx.Scalar("SELECT COUNT(*) FROM sessionweb WHERE sUuid=@p0", jeton ?? "")) == 0)
            {
                throw new UnauthorizedAccessException("Jeton d'identification invalide");
            }
            foreach (BRIDATOPaieEcriture e in retours.SelectMany(r => r.EcrituresCrees))
            {
                foreach (BRIDATOPaieLigneEcriture l in e.Lignes)
                {
                    cnx.Execute("INSERT INTO compta_ecriture (idAdr, sJournal, dDate, sCompte, sLibelle, rDebit, rCredit) VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6)",
                        adrId, e.Journal, new DateTime(e.Annee, e.Mois, l.Jour), l.Compte.Code, l.Libelle, l.Debit, l.Credit);
                }
            }
            return retours;
        }

        private static List<RetourCreationEcriture> EcrireFichier(string fichier, List<RetourCreationEcriture> retours)
        {
            // Amounts use the invariant culture with two decimals, so 1234.5 is written as 1234.50
            // whatever the machine's locale. An existing file is overwritten.
            File.WriteAllLines(fichier, retours.SelectMany(r => r.EcrituresCrees).SelectMany(e => e.Lignes.Select(l => string.Join(";",
                e.Journal, new DateTime(e.Annee, e.Mois, l.Jour).ToString("yyyyMMdd"), l.Compte.Code, l.Libelle,
                l.Debit.ToString("0.00", CultureInfo.InvariantCulture), l.Credit.ToString("0.00", CultureInfo.InvariantCulture)))));
            return retours;
        }
    }
}
