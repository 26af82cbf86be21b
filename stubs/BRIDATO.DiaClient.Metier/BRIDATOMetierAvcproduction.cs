// Replacement for the vendor's production-tracking business class (BRIDATO.DiaClient.Metier): controls and
// saves families, codes, values and their ACS/ARS recipients, and deletes them (tables avcproduction*).
// A value entered by hand (no synchronisation stamp dDateSynchro) is "forcée": deleting its code keeps it,
// and SupprimerValeurs keeps it when asked to (garderValeurForce).
using System;
using System.Collections.Generic;
using System.Linq;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.TB;
using BRIDATO.Util;

namespace BRIDATO.DiaClient.Metier
{
    public partial class BRIDATOMetierAvcproduction
    {
        public class ExceptionCodeInexistant : BRIDATOException { public ExceptionCodeInexistant(string m) : base(m) { } }
        public class ExceptionRubriquemanquante : BRIDATOException { public ExceptionRubriquemanquante(string m) : base(m) { } }
        public class ExceptionValeurInterdite : BRIDATOException { public ExceptionValeurInterdite(string m) : base(m) { } }

        private readonly BRIDATOBddDiaClientCnx cnx;
        private readonly BRIDATOTable<BRIDATOEnrAvcproductionfamille> familles;
        private readonly BRIDATOTable<BRIDATOEnrAvcproduction> codes;
        private readonly BRIDATOTable<BRIDATOEnrAvcproductionadr> valeurs;

        public BRIDATOMetierAvcproduction(BRIDATOBddDiaClientCnx cnx)
        {
            this.cnx = cnx;
            familles = new BRIDATOTable<BRIDATOEnrAvcproductionfamille>(cnx);
            codes = new BRIDATOTable<BRIDATOEnrAvcproduction>(cnx);
            valeurs = new BRIDATOTable<BRIDATOEnrAvcproductionadr>(cnx);
        }

        private static bool Vide(string s) => string.IsNullOrWhiteSpace(s);

        private static bool Egal(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        /// <summary>The dossier of that code the collaborator may see, or null.</summary>
        public BRIDATOEnrAdresse DossierExiste(string code) => new BRIDATOMetierDossier(cnx).getDossier(code, false);

        /// <summary>The code's family must be stored or among <paramref name="famillesAjoutees"/>.</summary>
        public void ControleCode(BRIDATOEnrAvcproduction code, BRIDATOEnrAvcproductionfamille[] famillesAjoutees)
        {
            string famille = code.oAvcproductionfamille?.sCode;
            if (Vide(famille) || (!famillesAjoutees.Any(f => Egal(f.sCode, famille)) && familles.Lire(famille) == null))
                throw new ExceptionCodeInexistant("Le code famille " + famille + " est inexistant");
        }

        /// <summary>The value's code must be stored or among <paramref name="codesAjoutes"/>; the period and the grouping keys the code asks for are required.</summary>
        public void ControleValeur(BRIDATOEnrAvcproductionadr valeur, BRIDATOEnrAvcproduction[] codesAjoutes)
        {
            string sCode = valeur.oAvcproduction?.sCode;
            BRIDATOEnrAvcproduction code = Vide(sCode) ? null : codesAjoutes.LastOrDefault(c => Egal(c.sCode, sCode)) ?? codes.Lire(sCode);
            if (code == null) throw new ExceptionCodeInexistant("Le code production " + sCode + " est inexistant");
            if (Vide(valeur.sAaaamm)) throw new ExceptionRubriquemanquante("La période AAAAMM est obligatoire");
            if (code.bRegroup && Vide(valeur.sRegroup)) throw new ExceptionRubriquemanquante("Le NIC est obligatoire pour le code " + code.sCode);
            if (code.bRegroup2 && Vide(valeur.sRegroup2)) throw new ExceptionRubriquemanquante("Le journal est obligatoire pour le code " + code.sCode);
        }

        public bool ControleSuiviLog(BRIDATOEnrAvcproductionsuivilog log)
        {
            if (Vide(log.oAvcproductionsuivi?.sInfent) || Vide(log.oAvcproductionsuivi?.sDestinataire))
                throw new ExceptionRubriquemanquante("L'identifiant et le destinataire du suivi sont obligatoires");
            if (!Enum.IsDefined(typeof(BRIDATOEnumAvcTypeSuivi), log.iTypeSuivi))
                throw new ExceptionValeurInterdite("Type de suivi interdit : " + log.iTypeSuivi);
            if (!Enum.IsDefined(typeof(BRIDATOEnumAvcEtatSuivi), log.iEtatSuivi))
                throw new ExceptionValeurInterdite("Etat de suivi interdit : " + log.iEtatSuivi);
            return true;
        }

        public void sauvegardeCodesFamilleavecControle(BRIDATOEnrAvcproductionfamille[] tab)
        {
            if (tab.Any(f => Vide(f.sCode))) throw new ExceptionRubriquemanquante("Le code famille est obligatoire");
            foreach (BRIDATOEnrAvcproductionfamille f in tab) familles.Sauver(f);
        }

        public void sauvegardeCodesavecControle(BRIDATOEnrAvcproduction[] tab)
        {
            foreach (BRIDATOEnrAvcproduction c in tab)
            {
                if (Vide(c.sCode)) throw new ExceptionRubriquemanquante("Le code production est obligatoire");
                ControleCode(c, new BRIDATOEnrAvcproductionfamille[0]);
                codes.Sauver(c);
            }
        }

        /// <summary>A value replaces the stored one of the same dossier, code, period and grouping keys; its recipients are saved with it.</summary>
        public void sauvegardeValeursavecControle(BRIDATOEnrAvcproductionadr[] tab)
        {
            foreach (BRIDATOEnrAvcproductionadr v in tab)
            {
                ControleValeur(v, new BRIDATOEnrAvcproduction[0]);
                v.sRegroup = v.sRegroup ?? "";
                v.sRegroup2 = v.sRegroup2 ?? "";
                v.idId = Convert.ToInt64(cnx.Scalar("SELECT idId FROM avcproductionadr WHERE idAdr=@p0 AND oAvcproduction=@p1 AND sAaaamm=@p2 AND sRegroup=@p3 AND sRegroup2=@p4",
                    v.idAdr, v.oAvcproduction.sCode, v.sAaaamm, v.sRegroup, v.sRegroup2) ?? 0L);
                valeurs.Sauver(v);
                foreach (BRIDATOEnrAvcproductionsuivilog log in v.tblSuiviLog ?? new BRIDATOEnrAvcproductionsuivilog[0])
                {
                    BRIDATOEnrAvcproductionsuivi s = new BRIDATOTable<BRIDATOEnrAvcproductionsuivi>(cnx)
                        .Select("sInfent=@p0 AND sDestinataire=@p1", log.oAvcproductionsuivi.sInfent, log.oAvcproductionsuivi.sDestinataire).FirstOrDefault();
                    if (s == null) new BRIDATOTable<BRIDATOEnrAvcproductionsuivi>(cnx).Sauver(s = log.oAvcproductionsuivi);
                    log.oAvcproductionsuivi = s;
                    log.idAvcproductionadr = v.idId;
                    log.idId = Convert.ToInt64(cnx.Scalar("SELECT idId FROM avcproductionsuivilog WHERE idAvcproductionadr=@p0 AND oAvcproductionsuivi=@p1 AND iTypeSuivi=@p2",
                        v.idId, s.idId, log.iTypeSuivi) ?? 0L);
                    new BRIDATOTable<BRIDATOEnrAvcproductionsuivilog>(cnx).Sauver(log);
                }
            }
        }

        /// <summary>Sets the state and information of the recipient's follow-up of that type; throws when there is none.</summary>
        public void setEtatSuiviLog(string idInfent, string destinataire, string info, BRIDATOEnumAvcTypeSuivi type, BRIDATOEnumAvcEtatSuivi etat)
        {
            int n = cnx.Execute("UPDATE avcproductionsuivilog l JOIN avcproductionsuivi s ON s.idId=l.oAvcproductionsuivi SET l.iEtatSuivi=@p0, l.sInfo=@p1"
                + " WHERE s.sInfent=@p2 AND s.sDestinataire=@p3 AND l.iTypeSuivi=@p4", (int)etat, info, idInfent, destinataire, (int)type);
            if (n == 0) throw new BRIDATOException("Aucun suivi " + type + " pour " + idInfent + " et " + destinataire);
        }

        public void supprimeDestinataire(BRIDATOAvcSuiviFiltre f)
        {
            var args = new List<object> { f.iAdrId };
            var cond = new List<string> { "l.idAvcproductionadr IN (SELECT idId FROM avcproductionadr WHERE idAdr=@p0)" };
            void Critere(string colonne, object v)
            {
                if (v == null || v as string == "") return;
                args.Add(v);
                cond.Add(colonne + "=@p" + (args.Count - 1));
            }
            Critere("s.sInfent", f.idInfent);
            Critere("s.sDestinataire", f.Destinataire);
            Critere("l.iTypeSuivi", (int?)f.TypeSuivi);
            Critere("l.iEtatSuivi", (int?)f.EtatSuivi);
            cnx.Execute("DELETE l FROM avcproductionsuivilog l JOIN avcproductionsuivi s ON s.idId=l.oAvcproductionsuivi WHERE " + string.Join(" AND ", cond), args.ToArray());
            SupprimerSuivisOrphelins();
        }

        private void SupprimerSuivisOrphelins() =>
            cnx.Execute("DELETE FROM avcproductionsuivi WHERE NOT EXISTS (SELECT 1 FROM avcproductionsuivilog l WHERE l.oAvcproductionsuivi=avcproductionsuivi.idId)");

        private static bool Forcee(BRIDATOEnrAvcproductionadr v) => string.IsNullOrEmpty(v.dDateSynchro);

        private void Supprimer(IEnumerable<BRIDATOEnrAvcproductionadr> liste)
        {
            foreach (BRIDATOEnrAvcproductionadr v in liste)
            {
                cnx.Execute("DELETE FROM avcproductionsuivilog WHERE idAvcproductionadr=@p0", v.idId);
                valeurs.Supprimer(v.idId);
            }
            SupprimerSuivisOrphelins();
        }

        /// <summary>Deletes the stored value of the same dossier, code, period and grouping keys; false when there is none.</summary>
        public bool SupprimerValeur(BRIDATOEnrAvcproductionadr v)
        {
            List<BRIDATOEnrAvcproductionadr> liste = valeurs.Select("idAdr=@p0 AND oAvcproduction=@p1 AND sAaaamm=@p2 AND sRegroup=@p3 AND sRegroup2=@p4",
                v.idAdr, v.oAvcproduction?.sCode, v.sAaaamm, v.sRegroup ?? "", v.sRegroup2 ?? "");
            Supprimer(liste);
            return liste.Count > 0;
        }

        /// <summary>Deletes the code and its values; values entered by hand are kept (and so is the code), and given back.</summary>
        public IEnumerable<BRIDATOEnrAvcproductionadr> SupprimerCode(BRIDATOEnrAvcproduction code)
        {
            List<BRIDATOEnrAvcproductionadr> liste = valeurs.Select("oAvcproduction=@p0", code.sCode);
            List<BRIDATOEnrAvcproductionadr> gardees = liste.Where(Forcee).ToList();
            Supprimer(liste.Except(gardees));
            if (gardees.Count == 0) codes.Supprimer(code.sCode);
            return gardees;
        }

        public IEnumerable<BRIDATOEnrAvcproductionadr> SupprimerCodeFamille(BRIDATOEnrAvcproductionfamille famille)
        {
            List<BRIDATOEnrAvcproductionadr> gardees = codes.Select("oAvcproductionfamille=@p0", famille.sCode).SelectMany(SupprimerCode).ToList();
            if (gardees.Count == 0) familles.Supprimer(famille.sCode);
            return gardees;
        }

        /// <summary>Deletes the values matching the filter; those entered by hand are kept when garderValeurForce, and given back.</summary>
        public IEnumerable<BRIDATOEnrAvcproductionadr> SupprimerValeurs(BRIDATOAvcFiltre f)
        {
            var args = new List<object>();
            var cond = new List<string>();
            void Critere(string condition, object v)
            {
                if (v == null || v as string == "") return;
                args.Add(v);
                cond.Add(condition.Replace("@p", "@p" + (args.Count - 1)));
            }
            if (f.tabadrid != null)
            {
                cond.Add(f.tabadrid.Length == 0 ? "0=1" : "idAdr IN (" + string.Join(",", f.tabadrid.Select(id => { args.Add(id); return "@p" + (args.Count - 1); })) + ")");
            }
            Critere("oAvcproduction=@p", f.codeProd);
            Critere("oAvcproduction IN (SELECT sCode FROM avcproduction WHERE oAvcproductionfamille=@p)", f.codeFamille);
            Critere("sAaaamm>=@p", f.debut?.ToString("yyyyMM"));
            Critere("sAaaamm<=@p", f.fin?.ToString("yyyyMM"));
            List<BRIDATOEnrAvcproductionadr> liste = valeurs.Select(cond.Count == 0 ? null : string.Join(" AND ", cond), args.ToArray());
            List<BRIDATOEnrAvcproductionadr> gardees = f.garderValeurForce ? liste.Where(Forcee).ToList() : new List<BRIDATOEnrAvcproductionadr>();
            Supprimer(liste.Except(gardees));
            return gardees;
        }
    }
}
