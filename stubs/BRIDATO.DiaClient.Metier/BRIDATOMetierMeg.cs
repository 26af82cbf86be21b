// Stand-in for the remote Meg service (BRIDATO.DiaClient.Metier.BRIDATOMetierMeg): it keeps what it is sent
// (chart of accounts, export marker) in the stand-in database (stubs/sql/30-meg.sql) and gives back what the
// service holds there (firms and dossiers set up, exports with their entries, lines and attachments).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BRIDATO.Util;

namespace BRIDATO.DiaClient.Metier
{
    public partial class BRIDATOMetierMeg
    {
        public class WSCompteComptable
        {
            public string compteComptable { get; set; }
            public string libelle { get; set; }
        }

        public class ExceptionValeurInterdite : Exception
        {
            public ExceptionValeurInterdite(string message) : base(message) { }
        }

        public class ExceptionRubriquemanquante : Exception
        {
            public ExceptionRubriquemanquante(string message) : base(message) { }
        }

        /// <summary>The exports found; exports is null when there is none.</summary>
        public class BRIDATOExports
        {
            public BRIDATOExport[] exports { get; set; }
        }

        public class BRIDATOExport
        {
            public DateTime exportDate { get; set; }
            public string errExport { get; set; }
            public BRIDATOJournal[] journaux { get; set; }
        }

        public class BRIDATOJournal
        {
            public string codeJournal { get; set; }
            public string libelleApplication { get; set; }
            public BRIDATOEcriture[] ecrituresComptables { get; set; }
        }

        public class BRIDATOEcriture
        {
            public string id { get; set; }
            public DateTime date { get; set; }
            public string numPiece { get; set; }
            /// <summary>The attachments, only when they were asked for; piecesJointes is the same list.</summary>
            public List<BRIDATOPiece> pieces { get; set; } = new List<BRIDATOPiece>();
            public List<BRIDATOPiece> piecesJointes => pieces;
            public BRIDATOLigneEcriture[] lignes { get; set; }
        }

        public class BRIDATOPiece
        {
            public string nom { get; set; }
            public byte[] contenu { get; set; }
            public string errPiece { get; set; }
        }

        public class BRIDATOLigneEcriture
        {
            public string libelleCompteComptable { get; set; }
            public string compteComptable { get; set; }
            public string compteComptableAuxiliaire { get; set; }
            public double montant { get; set; }
            public bool isDebit { get; set; }
            public string libelleEcriture { get; set; }
            public DateTime date { get; set; }
        }

        public delegate void eventStatut(int iencours, int itotal, bool disponible);

        /// <summary>Raised by getExports as each export is read.</summary>
        public event eventStatut refreshStatut;

        private const string FormatDate = "yyyyMMddHHmmssfff";
        private readonly BRIDATOBddDiaClientCnx cnx;

        public BRIDATOMetierMeg(BRIDATOBddDiaClientCnx cnx)
        {
            this.cnx = cnx;
        }

        /// <summary>True when the firm of the connected collaborator is set up for Meg.</summary>
        public static bool isMegConfigure(BRIDATOBddDiaClientCnx cnx) =>
            cnx.collabEnCours?.oSociete != null
            && Convert.ToInt64(cnx.Scalar("SELECT COUNT(*) FROM meg_societe WHERE sSocCode=@p0", cnx.collabEnCours.oSociete.sCode)) > 0;

        /// <summary>True when the current dossier exists on the Meg server.</summary>
        public static bool isMegDossierExiste(BRIDATOBddDiaClientCnx cnx) =>
            Convert.ToInt64(cnx.Scalar("SELECT COUNT(*) FROM meg_dossier WHERE idAdr=@p0", cnx.iAdrIdEnCours)) > 0;

        /// <summary>
        /// Both fields are required; the code is made of letters and digits and starts with the digit of an
        /// account class (1 to 8).
        /// </summary>
        public bool controleCompteComptable(WSCompteComptable compte)
        {
            if (string.IsNullOrEmpty(compte.compteComptable))
                throw new ExceptionRubriquemanquante("La rubrique compteComptable est manquante");
            if (string.IsNullOrEmpty(compte.libelle))
                throw new ExceptionRubriquemanquante("La rubrique libelle est manquante");
            if (compte.compteComptable[0] < '1' || compte.compteComptable[0] > '8' || !compte.compteComptable.All(char.IsLetterOrDigit))
                throw new ExceptionValeurInterdite(compte.compteComptable);
            return true;
        }

        /// <summary>Adds the accounts to the chart of the current dossier, or renames them; the dossier must exist on Meg.</summary>
        public void sauvegardePlanComptable(WSCompteComptable[] comptes)
        {
            if (!isMegDossierExiste(cnx))
                throw new InvalidOperationException("Dossier " + cnx.adresseEnCours?.sCode + " inconnu du serveur Meg");
            foreach (WSCompteComptable c in comptes)
            {
                cnx.Execute("INSERT INTO meg_compte (idAdr, sCompte, sLibelle) VALUES (@p0, @p1, @p2) ON DUPLICATE KEY UPDATE sLibelle=@p2",
                    cnx.iAdrIdEnCours, c.compteComptable, c.libelle);
            }
        }

        /// <summary>
        /// Writes each export of the current dossier made between the two dates (yyyyMMddHHmmss) to the file
        /// MEG_&lt;dossier&gt;_&lt;export date&gt;.csv in <paramref name="repertoire"/>, and the attachments beside it
        /// when asked; gives back the date of the newest export (yyyyMMddHHmmssfff), "" when there is none.
        /// </summary>
        public string ecrituresComptablesExport(string repertoire, string dateHeureDebut, string dateHeureFin, bool avecPiecesJointes)
        {
            DateTime debut = BRIDATODate.DateChaineVersDateTime(dateHeureDebut, BRIDATODate.Format.DATEHEURE_COMPACT);
            DateTime fin = BRIDATODate.DateChaineVersDateTime(dateHeureFin, BRIDATODate.Format.DATEHEURE_COMPACT);
            BRIDATOExport[] exports = Lire(cnx.iAdrIdEnCours, debut, fin, avecPiecesJointes);
            foreach (BRIDATOExport export in exports)
            {
                var texte = new StringBuilder("journal;application;date;piece;compte;auxiliaire;libelle;montant;sens\r\n");
                foreach (BRIDATOJournal j in export.journaux)
                {
                    foreach (BRIDATOEcriture e in j.ecrituresComptables)
                    {
                        foreach (BRIDATOLigneEcriture l in e.lignes)
                        {
                            texte.Append(string.Join(";", j.codeJournal, j.libelleApplication, e.date.ToString("yyyyMMdd"), e.numPiece, l.compteComptable,
                                l.compteComptableAuxiliaire, l.libelleEcriture, l.montant.ToString(CultureInfo.InvariantCulture), l.isDebit ? "D" : "C") + "\r\n");
                        }
                        foreach (BRIDATOPiece p in e.pieces.Where(p => p.contenu != null))
                        {
                            File.WriteAllBytes(Path.Combine(repertoire, p.nom), p.contenu);
                        }
                    }
                }
                File.WriteAllText(Path.Combine(repertoire, "MEG_" + cnx.adresseEnCours.sCode + "_" + export.exportDate.ToString(FormatDate) + ".csv"), texte.ToString());
            }
            return exports.Length == 0 ? "" : exports.Max(x => x.exportDate).ToString(FormatDate);
        }

        /// <summary>The exports of dossier <paramref name="adrId"/> made between the two dates, oldest first.</summary>
        public BRIDATOExports getExports(long adrId, DateTime debut, DateTime fin, bool avecPiecesJointes)
        {
            BRIDATOExport[] exports = Lire(adrId, debut, fin, avecPiecesJointes);
            return new BRIDATOExports { exports = exports.Length == 0 ? null : exports };
        }

        private BRIDATOExport[] Lire(long adrId, DateTime debut, DateTime fin, bool avecPiecesJointes)
        {
            DataTable dt = cnx.Select("SELECT idId, dDateExport, sErreur FROM meg_export WHERE idAdr=@p0 AND dDateExport BETWEEN @p1 AND @p2 ORDER BY dDateExport", adrId, debut, fin);
            var exports = new List<BRIDATOExport>();
            foreach (DataRow r in dt.Rows)
            {
                var ecritures = cnx.Select("SELECT idId, sCodeJournal, sLibelleApplication, dDate, sNumPiece FROM meg_ecriture WHERE idExport=@p0 ORDER BY idId", r["idId"]).Rows.Cast<DataRow>();
                exports.Add(new BRIDATOExport
                {
                    exportDate = Convert.ToDateTime(r["dDateExport"]),
                    errExport = r["sErreur"] as string,
                    journaux = ecritures.GroupBy(e => new { code = e["sCodeJournal"] as string, appli = e["sLibelleApplication"] as string }).Select(g => new BRIDATOJournal
                    {
                        codeJournal = g.Key.code,
                        libelleApplication = g.Key.appli,
                        ecrituresComptables = g.Select(e => Ecriture(adrId, e, avecPiecesJointes)).ToArray(),
                    }).ToArray(),
                });
                refreshStatut?.Invoke(exports.Count, dt.Rows.Count, false);
            }
            return exports.ToArray();
        }

        private BRIDATOEcriture Ecriture(long adrId, DataRow e, bool avecPiecesJointes)
        {
            var ecriture = new BRIDATOEcriture
            {
                id = e["idId"].ToString(),
                date = Convert.ToDateTime(e["dDate"]),
                numPiece = e["sNumPiece"] as string,
                lignes = cnx.Select("SELECT l.*, c.sLibelle AS sLibelleCompte FROM meg_ligne l LEFT JOIN meg_compte c ON c.idAdr=@p0 AND c.sCompte=l.sCompte WHERE l.idEcriture=@p1 ORDER BY l.idId", adrId, e["idId"])
                    .Rows.Cast<DataRow>().Select(l => new BRIDATOLigneEcriture
                    {
                        compteComptable = l["sCompte"] as string,
                        libelleCompteComptable = l["sLibelleCompte"] as string,
                        compteComptableAuxiliaire = l["sCompteAuxiliaire"] as string,
                        libelleEcriture = l["sLibelle"] as string,
                        montant = Convert.ToDouble(l["rMontant"]),
                        isDebit = Convert.ToBoolean(l["bDebit"]),
                        date = Convert.ToDateTime(l["dDate"]),
                    }).ToArray(),
            };
            if (avecPiecesJointes)
            {
                ecriture.pieces = cnx.Select("SELECT sNom, bContenu, sErreur FROM meg_piece WHERE idEcriture=@p0 ORDER BY idId", e["idId"]).Rows.Cast<DataRow>()
                    .Select(p => new BRIDATOPiece { nom = p["sNom"] as string, contenu = p["bContenu"] as byte[], errPiece = p["sErreur"] as string }).ToList();
            }
            return ecriture;
        }

        /// <summary>The last-export marker of the current dossier (yyyyMMddHHmmssfff), "" when none was set.</summary>
        public string getExportDate()
        {
            object d = cnx.Scalar("SELECT dDateExport FROM meg_date_export WHERE idAdr=@p0", cnx.iAdrIdEnCours);
            return d == null ? "" : Convert.ToDateTime(d).ToString(FormatDate);
        }

        public void setExportDate(DateTime dateExport)
        {
            cnx.Execute("INSERT INTO meg_date_export (idAdr, dDateExport) VALUES (@p0, @p1) ON DUPLICATE KEY UPDATE dDateExport=@p1", cnx.iAdrIdEnCours, dateExport);
        }
    }
}
