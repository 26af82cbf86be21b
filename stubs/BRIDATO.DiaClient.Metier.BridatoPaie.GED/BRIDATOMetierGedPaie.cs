// Replacement for the vendor's payroll GED classes (BRIDATO.DiaClient.Metier.BridatoPaie.GED): the DSN
// folders of the classification plan and payroll templates stored as GED documents. The folders are
// plan nodes whose ids are the parameters GED_PAIE/ARBOGED_RECEPTIONS, ARBOGED_DSN_A_DEPOSER,
// ARBOGED_DSN_HISTO_DEPOT and ARBOGED_MODELES.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.TB;
using Condition = BRIDATO.DiaClient.Gestion.BRIDATOGedFiltreCritere.BRIDATOGedConditionCritere;

namespace BRIDATO.DiaClient.Metier.BridatoPaie.GED
{
    public partial class BRIDATOMetierGedTeledeclarationDsn
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetierGedTeledeclarationDsn(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        public long GetIdPlanDeClassementReceptions() => GedPaie.Dossier(cnx, "ARBOGED_RECEPTIONS");
        public long GetIdPlanDeClassementDsnADeposer() => GedPaie.Dossier(cnx, "ARBOGED_DSN_A_DEPOSER");
        public long GetIdPlanDeClassementDsnHistoDepot() => GedPaie.Dossier(cnx, "ARBOGED_DSN_HISTO_DEPOT");

        private static Condition DsnIds(int[] ids) => new Condition(GedPaie.CRITERE_DSN_ID, ids.Select(i => i.ToString()).ToArray());

        public BRIDATOEnrDoc_arbo_adr[] RecupererDocumentsDsnADeposerParDsnId(int[] dsnIds, long adrId) =>
            GedPaie.Chercher(cnx, adrId, GetIdPlanDeClassementDsnADeposer(), DsnIds(dsnIds));

        public IEnumerable<BRIDATOEnrDoc_arbo_adr> RecupererDocumentsDsnHistoriqueParDsnId(int[] dsnIds, long adrId) =>
            GedPaie.Chercher(cnx, adrId, GetIdPlanDeClassementDsnHistoDepot(), DsnIds(dsnIds));

        public void DeplacerDsnsVersHistorique(BRIDATOEnrDoc_arbo_adr[] documents)
        {
            foreach (BRIDATOEnrDoc_arbo_adr d in documents) GedPaie.Deplacer(cnx, d, GetIdPlanDeClassementDsnHistoDepot());
        }

        public void DeplacerDsnADeposer(BRIDATOEnrDoc_arbo_adr document) => GedPaie.Deplacer(cnx, document, GetIdPlanDeClassementDsnADeposer());
    }

    /// <summary>Templates: documents of the ARBOGED_MODELES node with the criteria MODELE, TYPEMODELE and CTTACDPAIE (contract).</summary>
    public partial class BRIDATOMetierGedPaieModeles
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetierGedPaieModeles(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        private Condition[] Criteres(string identifiant, string type, int idContrat) => new[]
        {
            new Condition("MODELE", new[] { identifiant }), new Condition("TYPEMODELE", new[] { type }), new Condition("CTTACDPAIE", new[] { idContrat.ToString() }),
        };

        /// <summary>The latest template of the dossier with these keys, with its criteria; null when there is none.</summary>
        public BRIDATOEnrDoc_arbo_adr RecupererModele(long adrId, string identifiant, string type, int idContrat)
        {
            BRIDATOEnrDoc_arbo_adr daa = GedPaie.Chercher(cnx, adrId, GedPaie.Dossier(cnx, "ARBOGED_MODELES"), Criteres(identifiant, type, idContrat)).LastOrDefault();
            if (daa != null) daa.criteres = new BRIDATOTable<BRIDATOEnrDoc_crit>(cnx).Select("oDoc_arbo_adr=@p0 ORDER BY idId", daa.idId).ToArray();
            return daa;
        }

        /// <summary>Stores the file as the template with these keys, replacing the content of an existing one.</summary>
        public void SauverModele(long adrId, string identifiant, string fichier, string type, int idContrat)
        {
            BRIDATOEnrDoc_arbo_adr daa = RecupererModele(adrId, identifiant, type, idContrat);
            if (daa == null)
            {
                GedPaie.Ajouter(cnx, adrId, GedPaie.Dossier(cnx, "ARBOGED_MODELES"), Path.GetFileNameWithoutExtension(fichier), fichier, File.ReadAllBytes(fichier),
                    Criteres(identifiant, type, idContrat).Select(c => (c.codeCritere, c.valeurs[0])).ToArray());
                return;
            }
            cnx.Execute("UPDATE document SET sNom=@p0, sOrigine=@p1 WHERE idId=@p2", Path.GetFileNameWithoutExtension(fichier), fichier, daa.oDocument.idId);
            cnx.Execute("UPDATE doc_fichier SET sExtension=@p0, bContenu=@p1 WHERE idDoc=@p2", Path.GetExtension(fichier), File.ReadAllBytes(fichier), daa.oDocument.idId);
        }
    }

    /// <summary>Reads and writes the GED tables for the payroll classes.</summary>
    internal static class GedPaie
    {
        internal const string CRITERE_DSN_ID = "DSN_ID";

        /// <summary>The plan node id held by the parameter GED_PAIE/<paramref name="cle"/> (0 when unset).</summary>
        internal static long Dossier(BRIDATOBddDiaClientCnx cnx, string cle) => long.TryParse(cnx.parametres.getParam("GED_PAIE", cle), out long id) ? id : 0;

        /// <summary>The dossier's documents (in the node <paramref name="arbogedId"/>, 0 = any) that meet every condition.</summary>
        internal static BRIDATOEnrDoc_arbo_adr[] Chercher(BRIDATOBddDiaClientCnx cnx, long adrId, long arbogedId, params Condition[] conditions)
        {
            var args = new List<object> { adrId };
            var cond = new List<string> { "idAdr=@p0" };
            if (arbogedId != 0)
            {
                args.Add(arbogedId);
                cond.Add("idArboged=@p1");
            }
            foreach (Condition c in conditions)
            {
                args.Add(c.codeCritere);
                string code = "@p" + (args.Count - 1);
                var valeurs = (c.valeurs ?? new string[0]).Select(v => { args.Add(v); return "@p" + (args.Count - 1); }).ToList();
                cond.Add(valeurs.Count == 0 ? "0=1" : "idId IN (SELECT oDoc_arbo_adr FROM doc_crit WHERE oCritged=" + code
                    + " AND sValeur IN (" + string.Join(",", valeurs) + "))");
            }
            return new BRIDATOTable<BRIDATOEnrDoc_arbo_adr>(cnx).Select(string.Join(" AND ", cond) + " ORDER BY idId", args.ToArray()).ToArray();
        }

        internal static void Deplacer(BRIDATOBddDiaClientCnx cnx, BRIDATOEnrDoc_arbo_adr document, long arbogedId)
        {
            cnx.Execute("UPDATE doc_arbo_adr SET idArboged=@p0 WHERE idId=@p1", arbogedId, document.idId);
            document.idArboged = arbogedId;
        }

        /// <summary>Stores a file as a document of the dossier in the node <paramref name="arbogedId"/>, with its criteria.</summary>
        internal static BRIDATOEnrDoc_arbo_adr Ajouter(BRIDATOBddDiaClientCnx cnx, long adrId, long arbogedId, string nom, string origine, byte[] contenu,
            params (string code, string valeur)[] criteres)
        {
            var document = new BRIDATOEnrDocument { sNom = nom, sOrigine = origine, dhDateCreat = DateTime.Now.ToString("ddMMyyyyHHmm"), oCollab = cnx.collabEnCours };
            new BRIDATOTable<BRIDATOEnrDocument>(cnx).Sauver(document);
            cnx.Execute("INSERT INTO doc_fichier (idDoc, sExtension, bCrypte, bContenu) VALUES (@p0,@p1,0,@p2)", document.idId, Path.GetExtension(origine), contenu);
            var daa = new BRIDATOEnrDoc_arbo_adr { idAdr = adrId, idArboged = arbogedId, oDocument = document };
            new BRIDATOTable<BRIDATOEnrDoc_arbo_adr>(cnx).Sauver(daa);
            foreach ((string code, string valeur) in criteres)
            {
                cnx.Execute("INSERT IGNORE INTO critged (sCode, sLibelle) VALUES (@p0, @p0)", code);
                new BRIDATOTable<BRIDATOEnrDoc_crit>(cnx).Sauver(new BRIDATOEnrDoc_crit
                {
                    oDoc_arbo_adr = daa, oCritged = new BRIDATOEnrCritged { sCode = code }, sValeur = valeur,
                });
            }
            return daa;
        }
    }
}
