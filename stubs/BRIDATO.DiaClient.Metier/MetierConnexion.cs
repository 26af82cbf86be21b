// Replacement for the vendor's business classes of the connection area (BRIDATO.DiaClient.Metier):
// dossiers, collaborators, firms, relations, contacts, payroll board. They read and write the
// stand-in database through BRIDATOTable<T>.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Gestion.BridatoPaie;
using BRIDATO.DiaClient.GestionConstantes;
using BRIDATO.DiaClient.TB;
using BRIDATO.Util.Parametres;

namespace BRIDATO.DiaClient.Metier
{
    public partial class BRIDATOMetierDossier
    {
        protected readonly BRIDATOBddDiaClientCnx cnx;
        private readonly BRIDATOTable<BRIDATOEnrAdresse> table;

        public BRIDATOMetierDossier(BRIDATOBddDiaClientCnx cnx)
        {
            this.cnx = cnx;
            table = new BRIDATOTable<BRIDATOEnrAdresse>(cnx);
        }

        /// <summary>Condition that keeps the dossiers of the firms the connected collaborator is authorised for.</summary>
        private string Droits(List<object> args)
        {
            if (cnx.collabEnCours == null) return "1=1";
            args.Add(cnx.collabEnCours.sCode);
            return "oSociete IN (SELECT sSocCode FROM autorisation WHERE sColCode=@p" + (args.Count - 1) + ")";
        }

        private List<BRIDATOEnrAdresse> Charger(List<string> cond, List<object> args, bool avecCorresps = false)
        {
            List<BRIDATOEnrAdresse> liste = table.Select(string.Join(" AND ", cond) + " ORDER BY sCode", args.ToArray());
            foreach (BRIDATOEnrAdresse a in liste)
            {
                foreach (DataRow r in cnx.Select("SELECT iNiveau, sColCode FROM affectation_collab WHERE idAdr=@p0", a.idId).Rows)
                {
                    a.CollaborateursParNiveau[Convert.ToInt32(r[0])] = r[1].ToString();
                }
                if (avecCorresps)
                {
                    var corresps = new BRIDATOTable<BRIDATOEnrCorresp>(cnx);
                    a.Corresps = cnx.Select("SELECT idCorresp, iType FROM adresse_corresp WHERE idAdr=@p0 ORDER BY idCorresp", a.idId).Rows.Cast<DataRow>()
                        .Select(r => new BRIDATOModeleCorrespondant { Correspondant = corresps.Lire(r[0]), iType = Convert.ToInt32(r[1]) }).ToList();
                }
            }
            return liste;
        }

        public IEnumerable<BRIDATOEnrAdresse> getListeDossiers()
        {
            var args = new List<object>();
            return Charger(new List<string> { Droits(args) }, args);
        }

        public BRIDATOEnrAdresse getDossier(string code, bool avecCorresps)
        {
            var args = new List<object> { code };
            return Charger(new List<string> { "sCode=@p0", Droits(args) }, args, avecCorresps).FirstOrDefault();
        }

        public BRIDATOEnrAdresse getDossier(long id, bool avecCorresps)
        {
            var args = new List<object> { id };
            return Charger(new List<string> { "idId=@p0", Droits(args) }, args, avecCorresps).FirstOrDefault();
        }

        public BRIDATOEnrAdresse getDossier(long id) => getDossier(id, false);

        public bool isDossierExist(string code) => Convert.ToInt64(cnx.Scalar("SELECT COUNT(*) FROM adresse WHERE sCode=@p0", code)) > 0;

        public BRIDATOEnrAdresse[] getDossiers(BRIDATODossierFiltre f)
        {
            var args = new List<object>();
            var cond = new List<string> { Droits(args) };
            void Egal(string colonne, object valeur)
            {
                if (valeur == null || valeur as string == "") return;
                args.Add(valeur);
                cond.Add(colonne + "=@p" + (args.Count - 1));
            }
            void Dans(string colonne, IEnumerable<string> valeurs)
            {
                if (valeurs == null) return;
                var noms = valeurs.Select(v => { args.Add(v); return "@p" + (args.Count - 1); }).ToList();
                cond.Add(noms.Count == 0 ? "0=1" : colonne + " IN (" + string.Join(",", noms) + ")");
            }
            // A firm code ending in % finds the firms whose code begins with what precedes it.
            string Societe(string code)
            {
                args.Add(code);
                return "oSociete" + (code?.EndsWith("%") == true ? " LIKE @p" : "=@p") + (args.Count - 1);
            }
            Egal("sCabCompta", f.CabCompta);
            Egal("sCabPaie", f.CabPaie);
            Egal("sDosscpta", f.DossCompta);
            Egal("sDosspaie", f.DossPaie);
            Egal("sSiret", f.Siret);
            if (!string.IsNullOrEmpty(f.SocCode)) cond.Add(Societe(f.SocCode));
            Egal("oGenre", f.GenreCode);
            Egal("sGrpCode", f.CodeGroupe);
            Egal("idId", f.AdrId);
            if (f.LienComptabilite) cond.Add("bLienCompta=1");
            if (f.LienPaie) cond.Add("bLienPaie=1");
            // AVAC: the dossier's iAvac 1 forces it, 0 defers to its firm's setting.
            if (f.AvacActif) cond.Add("(iAvac=1 OR (IFNULL(iAvac,0)=0 AND oSociete IN (SELECT sCode FROM societe WHERE iAvac<>0)))");
            if (f.TabSocCode != null) cond.Add(f.TabSocCode.Length == 0 ? "0=1" : "(" + string.Join(" OR ", f.TabSocCode.Select(Societe)) + ")");
            if (!string.IsNullOrEmpty(f.CabinetComptabiliteGI))
            {
                args.Add(f.CabinetComptabiliteGI);
                cond.Add("sCabCompta IN (SELECT sCode FROM societe WHERE sPrefixeGi=@p" + (args.Count - 1) + ")");
            }
            if (f.CodesMissions != null)
            {
                Dans("sMisCode", f.CodesMissions);
                cond[cond.Count - 1] = "idId IN (SELECT idAdr FROM adresse_mission WHERE " + cond[cond.Count - 1] + ")";
            }
            if (f.CollaborateursLies != null)
            {
                Dans("sColCode", f.CollaborateursLies);
                cond[cond.Count - 1] = "idId IN (SELECT idAdr FROM affectation_collab WHERE " + cond[cond.Count - 1] + ")";
            }
            if (f.DateSortieLimite != DateTime.MinValue)
            {
                args.Add(f.DateSortieLimite.ToString("yyyyMMdd"));
                cond.Add("(dDateSortie IS NULL OR dDateSortie='' OR dDateSortie>=@p" + (args.Count - 1) + ")");
            }
            return Rechercher(f, cond, args);
        }

        private IEnumerable<BRIDATOEnrAdresse> Portefeuille(string jointure, object[] valeurs, BRIDATODossierFiltre f)
        {
            var ids = new HashSet<long>(cnx.Select(jointure, valeurs).Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r[0])));
            return getDossiers(f).Where(a => ids.Contains(a.idId)).ToList();
        }

        public IEnumerable<BRIDATOEnrAdresse> RecupererPortefeuilleComptabilite(BRIDATOEnrCollab collab, BRIDATODossierFiltre f) =>
            Portefeuille("SELECT idAdr FROM portefeuille WHERE sColCode=@p0 AND iProduit=1", new object[] { collab?.sCode }, f);

        public IEnumerable<BRIDATOEnrAdresse> getPortefeuillePaie(BRIDATOEnrCollab collab, BRIDATODossierFiltre f) =>
            Portefeuille("SELECT idAdr FROM portefeuille WHERE sColCode=@p0 AND iProduit IN (2,3)", new object[] { collab?.sCode }, f);

        public IEnumerable<BRIDATOEnrAdresse> RecupererPortefeuilleBRIDATOPaie(BRIDATOEnrCollab collab, BRIDATODossierFiltre f) =>
            Portefeuille("SELECT idAdr FROM portefeuille WHERE sColCode=@p0 AND iProduit=4", new object[] { collab?.sCode }, f);

        public IEnumerable<BRIDATOEnrAdresse> RecupererPortefeuille(int niveau, BRIDATOEnrCollab collab, BRIDATODossierFiltre f) =>
            Portefeuille("SELECT idAdr FROM affectation_collab WHERE sColCode=@p0 AND iNiveau=@p1", new object[] { collab?.sCode, niveau }, f);

        public IEnumerable<BRIDATOEnrAdresse> getDossiersJFE()
        {
            var args = new List<object> { (int)BRIDATOEnumLiaisonExtTable.Adresse, (int)BRIDATOEnumLiaisonExtType.LienJFE };
            return Charger(new List<string> { "CAST(idId AS CHAR) IN (SELECT sValeur FROM liaison_externe WHERE iTypeTable=@p0 AND iTypeLiaison=@p1)", Droits(args) }, args);
        }

        /// <summary>Dossiers of a DiA list (table liste_dia: idListe, idAdr).</summary>
        public IEnumerable<BRIDATOEnrAdresse> RecupererDossiersDepuisListe(int idListe)
        {
            var args = new List<object> { idListe };
            return Charger(new List<string> { "idId IN (SELECT idAdr FROM liste_dia WHERE idListe=@p0)", Droits(args) }, args);
        }

        public IEnumerable<BRIDATOEnrActivite> RecupererActivites() => new BRIDATOTable<BRIDATOEnrActivite>(cnx).Select("1=1 ORDER BY sCode");

        public BRIDATOEnrActivite RecupererActivite(string code) => new BRIDATOTable<BRIDATOEnrActivite>(cnx).Lire(code);

        public BRIDATOEnrPays getPays(string code) => new BRIDATOTable<BRIDATOEnrPays>(cnx).Lire(code);

        public BRIDATOEnrPays getPays2(string codeA2) => new BRIDATOTable<BRIDATOEnrPays>(cnx).Select("sCodea2=@p0", codeA2).FirstOrDefault();

        public BRIDATOEnrRegion getRegion(string code) => new BRIDATOTable<BRIDATOEnrRegion>(cnx).Lire(code);

        public IEnumerable<BRIDATOModeleBanqueClient> getBanquesClient(long adrId) => new BRIDATOTable<BRIDATOModeleBanqueClient>(cnx).Select("idAdr=@p0 ORDER BY idId", adrId);

        public IEnumerable<BRIDATOEnrExercice> getExercicesDossier(long adrId) => new BRIDATOTable<BRIDATOEnrExercice>(cnx).Select("idAdr=@p0 ORDER BY dDateDeb", adrId);

        public BRIDATOEnrExercice getExercice(long adrId, string code) => new BRIDATOTable<BRIDATOEnrExercice>(cnx).Select("idAdr=@p0 AND sCode=@p1", adrId, code).FirstOrDefault();

        /// <summary>The fiscal year that holds today's date.</summary>
        public BRIDATOEnrExercice RecupererExerciceCourant(long adrId)
        {
            string jour = DateTime.Today.ToString("yyyyMMdd");
            return new BRIDATOTable<BRIDATOEnrExercice>(cnx).Select("idAdr=@p0 AND dDateDeb<=@p1 AND dDateFin>=@p1", adrId, jour).FirstOrDefault();
        }

        /// <summary>True while the production has not been marked as synchronised since the dossier's last change (table synchro).</summary>
        public bool isSynchroNecessaire(int production, long adrId) =>
            Convert.ToInt64(cnx.Scalar("SELECT COUNT(*) FROM synchro WHERE idAdr=@p0 AND iProduction=@p1", adrId, production)) == 0;

        public void SetSynchroFaite(long adrId, int production) =>
            cnx.Execute("INSERT IGNORE INTO synchro (idAdr, iProduction) VALUES (@p0,@p1)", adrId, production);

        /// <summary>Stores the record; a change makes every production due for synchronisation again.</summary>
        public void sauvegardeDossier(BRIDATOEnrAdresse adresse)
        {
            table.Sauver(adresse);
            cnx.Execute("DELETE FROM synchro WHERE idAdr=@p0", adresse.idId);
        }
    }

    public partial class BRIDATOMetierCollab
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetierCollab(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        public BRIDATOEnrCollab RecupererCollaborateur(string code, bool avecSecurite) => new BRIDATOTable<BRIDATOEnrCollab>(cnx).Lire(code);

        public BRIDATOEnrService getService(string code) => new BRIDATOTable<BRIDATOEnrService>(cnx).Lire(code);

        public BRIDATOEnrProfilfct_collab[] getProfilsFonctionnelsSansArborescence(string colCode) =>
            new BRIDATOTable<BRIDATOEnrProfilfct_collab>(cnx).Select("sColCode=@p0 ORDER BY idId", colCode).ToArray();

        public BRIDATOEnrCollab[] RecupererCollabsAvecNiveauCodeProdGI(int niveau, string codeProductionGI) =>
            new BRIDATOTable<BRIDATOEnrCollab>(cnx).Select("iNiveau=@p0 AND sCodeGi=@p1 ORDER BY sCode", niveau, codeProductionGI).ToArray();

        /// <summary>Writes the collaborator's photo (table collab_photo) to the file; false when there is none.</summary>
        public bool RecupererPhoto(BRIDATOEnrCollab collab, FileInfo fichier)
        {
            byte[] photo = cnx.Scalar("SELECT bPhoto FROM collab_photo WHERE sColCode=@p0", collab.sCode) as byte[];
            if (photo == null || photo.Length == 0) return false;
            File.WriteAllBytes(fichier.FullName, photo);
            return true;
        }
    }

    public partial class BRIDATOMetierCabinet
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetierCabinet(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        public BRIDATOEnrSociete RecupererCabinet(string code) => new BRIDATOTable<BRIDATOEnrSociete>(cnx).Lire(code);

        public BRIDATOEnrSociete[] RecupererCodesCabinetsAutorises(string colCode) =>
            new BRIDATOTable<BRIDATOEnrSociete>(cnx).Select("sCode IN (SELECT sSocCode FROM autorisation WHERE sColCode=@p0) ORDER BY sCode", colCode).ToArray();

        public IEnumerable<BRIDATOEnrSociete> RecupererCabinetsAutorises() =>
            cnx.collabEnCours == null ? new BRIDATOTable<BRIDATOEnrSociete>(cnx).Select("1=1 ORDER BY sCode") : RecupererCodesCabinetsAutorises(cnx.collabEnCours.sCode);

        /// <summary>Firms whose accounting (ComptaExpert) or payroll production is of the given type.</summary>
        public BRIDATOEnrSociete[] RecupererCabinetsAvecProduction(BRIDATOEnumCabinetTypeProduction type) =>
            new BRIDATOTable<BRIDATOEnrSociete>(cnx).Select((type == BRIDATOEnumCabinetTypeProduction.ComptaExpert ? "iProdcpta" : "iProdpaie") + "=@p0 ORDER BY sCode", (int)type).ToArray();
    }

    public partial class BRIDATOMetierRelation
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetierRelation(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        public IEnumerable<BRIDATOEnrRelation> RecupererRelationsAssociesVersCorrespondant(BRIDATOEnrAdresse adr) =>
            new BRIDATOTable<BRIDATOEnrRelation>(cnx).Select("idAdr=@p0 AND oCorrespID IS NOT NULL ORDER BY idId", adr.idId);

        public IEnumerable<BRIDATOEnrRelation> RecupererRelationsAssociesVersDossier(BRIDATOEnrAdresse adr) =>
            new BRIDATOTable<BRIDATOEnrRelation>(cnx).Select("idAdr=@p0 AND oAdresseID IS NOT NULL ORDER BY idId", adr.idId);
    }

    public partial class BRIDATOMetierCorresp
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetierCorresp(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        /// <summary>First contact matching every given field.</summary>
        public BRIDATOEnrCorresp RecupererCorrespondant(BRIDATOFiltreCorresp f) =>
            new BRIDATOTable<BRIDATOEnrCorresp>(cnx).SelectParExemple(new BRIDATOEnrCorresp { sNom = f.sNom, sPrenom = f.sPrenom, sNomMarital = f.sNomMarital, dDateNaissance = f.sDateNaissance }).FirstOrDefault();
    }

    /// <summary>Licence check: the Abbyy licence parameter is never held here.</summary>
    public partial class BRIDATOMetierAbbyy
    {
        public BRIDATOMetierAbbyy(BRIDATOBddDiaClientCnx cnx) { }

        public IACDEnrParametre RecupererLicenceAbbyy() => null;
    }
}

namespace BRIDATO.DiaClient.Metier.BridatoPaie
{
    public partial class BRIDATOMetierPptBord
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetierPptBord(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        /// <summary>Board rows matching any of the example records.</summary>
        public BRIDATOEnrPp_tbord[] recupPp_tbord(BRIDATOEnrPp_tbord[] criteres) =>
            criteres.SelectMany(c => new BRIDATOTable<BRIDATOEnrPp_tbord>(cnx).SelectParExemple(c)).ToArray();
    }

    public static class BasesBridatoPaie
    {
        /// <summary>The payroll base of a dossier: "bpaie_" followed by its code in lower case.</summary>
        public static string FournirNomBasePaie(BRIDATOEnrAdresse adresse) => "bpaie_" + adresse.sCode.ToLowerInvariant();
    }
}

namespace BRIDATO.Util.Parametres
{
    public class IACDEnrParametre
    {
        public string sValeur { get; set; }
    }
}
