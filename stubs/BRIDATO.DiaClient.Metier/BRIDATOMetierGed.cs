// Replacement for the vendor's GED business class (BRIDATO.DiaClient.Metier): documents of a dossier in the
// classification plan, their criteria and their files, over MariaDB (the files are kept in table doc_fichier,
// the encrypted ones with BRIDATOCryptographie).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Gestion.GED.Enum;
using BRIDATO.DiaClient.Gestion.GED.Modele;
using BRIDATO.DiaClient.TB;
using BRIDATO.Util;

namespace BRIDATO.DiaClient.Metier
{
    public partial class BRIDATOMetierGed
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        private readonly BRIDATOTable<BRIDATOEnrDoc_arbo_adr> daas;
        private readonly BRIDATOTable<BRIDATOEnrArboged> noeuds;

        public BRIDATOMetierGed(BRIDATOBddDiaClientCnx cnx)
        {
            this.cnx = cnx;
            daas = new BRIDATOTable<BRIDATOEnrDoc_arbo_adr>(cnx);
            noeuds = new BRIDATOTable<BRIDATOEnrArboged>(cnx);
        }

        private BRIDATOEnrArboged Noeud(long id) => noeuds.Lire(id) ?? throw new BRIDATOException("Plan de classement " + id + " inexistant");

        private BRIDATOEnrArboged[] Fils(long id) => noeuds.Select("idParent=@p0 ORDER BY idId", id).Select(n => { n.fils = Fils(n.idId); return n; }).ToArray();

        private static IEnumerable<long> Ids(BRIDATOEnrArboged n) => new[] { n.idId }.Concat((n.fils ?? new BRIDATOEnrArboged[0]).SelectMany(Ids));

        public string getLibelleFromArbogedid(long id) => Noeud(id).sLibelle;

        /// <summary>The node with its sub-nodes.</summary>
        public BRIDATOEnrArboged RecupererPlanDeClassement(long id)
        {
            BRIDATOEnrArboged n = Noeud(id);
            n.fils = Fils(n.idId);
            return n;
        }

        /// <summary>A root (idId 0) whose sub-nodes are the whole plan.</summary>
        public BRIDATOEnrArboged recuperePlanDeClassementDossier(long adrId, BRIDATOGedParamPlanDeClassement param) => new BRIDATOEnrArboged { fils = Fils(0) };

        private BRIDATOEnrDoc_crit[] Criteres(long daaId) => new BRIDATOTable<BRIDATOEnrDoc_crit>(cnx).Select("oDoc_arbo_adr=@p0 ORDER BY idId", daaId).ToArray();

        public BRIDATOEnrDoc_arbo_adr RecupererDocument(long id, BRIDATOGedFiltre filtre)
        {
            BRIDATOEnrDoc_arbo_adr daa = daas.Lire(id) ?? throw new BRIDATOException("Document " + id + " inexistant");
            if (filtre != null && filtre.Criteres) daa.criteres = Criteres(daa.idId);
            return daa;
        }

        /// <summary>Writes the document's file into the current directory, decrypted if asked.</summary>
        public FileInfo recupereDocument(BRIDATOEnrDoc_arbo_adr daa, bool b1, bool b2, bool decrypte)
        {
            DataTable dt = cnx.Select("SELECT sExtension, bCrypte, bContenu FROM doc_fichier WHERE idDoc=@p0", daa.oDocument.idId);
            if (dt.Rows.Count == 0) throw new BRIDATOException("Fichier du document " + daa.idId + " introuvable");
            byte[] contenu = (byte[])dt.Rows[0][2];
            if (decrypte && Convert.ToBoolean(dt.Rows[0][1]))
            {
                contenu = Convert.FromBase64String(BRIDATOCryptographie.Decrypter(System.Text.Encoding.ASCII.GetString(contenu), BRIDATOCryptographie.CleParDefaut));
            }
            FileInfo fi = new FileInfo(Path.Combine(Directory.GetCurrentDirectory(), BRIDATOFile.valideNomFichier(daa.oDocument.sNom + "_" + daa.idId) + dt.Rows[0][0]));
            File.WriteAllBytes(fi.FullName, contenu);
            return fi;
        }

        public void ajouteDocument(BRIDATOEnrDoc_arbo_adr daa, string fichier, BRIDATOEnumModeAjout mode) => Ajouter(daa, fichier, false);

        public void ajouteDocumentCrypte(BRIDATOEnrDoc_arbo_adr daa, string fichier, BRIDATOEnumModeAjout mode) => Ajouter(daa, fichier, true);

        /// <summary>Stores the document, its place in the plan (which must exist), its criteria and its file; fills daa.idId.</summary>
        private void Ajouter(BRIDATOEnrDoc_arbo_adr daa, string fichier, bool crypte)
        {
            byte[] contenu = File.ReadAllBytes(fichier);
            Noeud(daa.idArboged);
            if (crypte)
            {
                contenu = System.Text.Encoding.ASCII.GetBytes(BRIDATOCryptographie.Crypter(Convert.ToBase64String(contenu), BRIDATOCryptographie.CleParDefaut));
            }
            if (string.IsNullOrEmpty(daa.oDocument.dhDateCreat)) daa.oDocument.dhDateCreat = DateTime.Now.ToString("ddMMyyyyHHmm");
            new BRIDATOTable<BRIDATOEnrDocument>(cnx).Sauver(daa.oDocument);
            daas.Sauver(daa);
            foreach (BRIDATOEnrDoc_crit c in daa.criteres ?? new BRIDATOEnrDoc_crit[0])
            {
                c.oDoc_arbo_adr = daa;
                new BRIDATOTable<BRIDATOEnrDoc_crit>(cnx).Sauver(c);
            }
            cnx.Execute("INSERT INTO doc_fichier (idDoc, sExtension, bCrypte, bContenu) VALUES (@p0,@p1,@p2,@p3)", daa.oDocument.idId, Path.GetExtension(fichier), crypte, contenu);
        }

        public BRIDATOEnrDoc_arbo_adr[] recupereListeDocument(long adrId, BRIDATOGedFiltre filtre, object contexte = null) => Liste(adrId, null, filtre);

        /// <summary>The documents in the node or its sub-nodes.</summary>
        public BRIDATOEnrDoc_arbo_adr[] recupereListeDocument(long adrId, BRIDATOEnrArboged noeud, BRIDATOGedFiltre filtre) => Liste(adrId, Ids(noeud), filtre);

        private BRIDATOEnrDoc_arbo_adr[] Liste(long adrId, IEnumerable<long> ids, BRIDATOGedFiltre f)
        {
            var args = new List<object> { adrId };
            var cond = new List<string> { "idAdr=@p0" };
            string P(object v) { args.Add(v); return "@p" + (args.Count - 1); }
            string Dans(IEnumerable<long> l) => "idArboged IN (" + string.Join(",", l.Select(i => P(i)).DefaultIfEmpty("NULL")) + ")";
            if (ids != null) cond.Add(Dans(ids));
            if (f?.filtreSpecifique?.arbogedIds != null) cond.Add(Dans(f.filtreSpecifique.arbogedIds));
            if (f?.filtrePDC != null) cond.Add(Dans(f.filtrePDC.arbogedIds.SelectMany(a => a.Value ? Ids(RecupererPlanDeClassement(a.Key)) : new[] { a.Key }).ToList()));
            if (!string.IsNullOrEmpty(f?.sExoCode)) cond.Add("sExoCode=" + P(f.sExoCode));
            foreach (var c in f?.filtreAvance?.filtreCritere?.criteres ?? new BRIDATOGedFiltreCritere.BRIDATOGedConditionCritere[0])
            {
                cond.Add("idId IN (SELECT oDoc_arbo_adr FROM doc_crit WHERE oCritged=" + P(c.codeCritere) + " AND sValeur IN (" + string.Join(",", c.valeurs.Select(v => P(v))) + "))");
            }
            List<BRIDATOEnrDoc_arbo_adr> liste = daas.Select(string.Join(" AND ", cond) + " ORDER BY idId", args.ToArray());
            if (f != null && f.Criteres) liste.ForEach(d => d.criteres = Criteres(d.idId));
            return liste.ToArray();
        }

        /// <summary>Deletes the document's place, its criteria, and the document with its file once no place holds it.</summary>
        public bool supprimeDocument(long id)
        {
            BRIDATOEnrDoc_arbo_adr daa = daas.Lire(id);
            if (daa == null) return false;
            cnx.Execute("DELETE FROM doc_crit WHERE oDoc_arbo_adr=@p0", id);
            daas.Supprimer(id);
            if (daa.oDocument != null && Convert.ToInt64(cnx.Scalar("SELECT COUNT(*) FROM doc_arbo_adr WHERE oDocument=@p0", daa.oDocument.idId)) == 0)
            {
                cnx.Execute("DELETE FROM doc_fichier WHERE idDoc=@p0", daa.oDocument.idId);
                new BRIDATOTable<BRIDATOEnrDocument>(cnx).Supprimer(daa.oDocument.idId);
            }
            return true;
        }

        public void SauvegarderDocument(BRIDATOEnrDoc_arbo_adr daa)
        {
            new BRIDATOTable<BRIDATOEnrDocument>(cnx).Sauver(daa.oDocument);
            daas.Sauver(daa);
        }

        /// <summary>Gives each document the criterion's value; the criterion and the documents must exist.</summary>
        public void affecteCritere(long[] ids, string code, string valeur)
        {
            BRIDATOEnrCritged crit = new BRIDATOTable<BRIDATOEnrCritged>(cnx).Lire(code) ?? throw new BRIDATOException("Critère " + code + " inexistant");
            foreach (long id in ids)
            {
                if (daas.Lire(id) == null) throw new BRIDATOException("Document " + id + " inexistant");
                SupprimerCritere(new[] { id }, crit.sCode);
                cnx.Execute("INSERT INTO doc_crit (oDoc_arbo_adr, oCritged, sValeur) VALUES (@p0,@p1,@p2)", id, crit.sCode, valeur);
            }
        }

        public void SupprimerCritere(long[] ids, string code)
        {
            foreach (long id in ids) cnx.Execute("DELETE FROM doc_crit WHERE oDoc_arbo_adr=@p0 AND oCritged=@p1", id, code);
        }

        /// <summary>Creates the criteria, or updates those whose code exists.</summary>
        public void CreeModifCriteres(BRIDATOEnrCritged[] criteres)
        {
            foreach (BRIDATOEnrCritged c in criteres) new BRIDATOTable<BRIDATOEnrCritged>(cnx).Sauver(c);
        }

        public BRIDATOEnrCritged[] RecupererCriteres() => new BRIDATOTable<BRIDATOEnrCritged>(cnx).Select().ToArray();
    }
}
