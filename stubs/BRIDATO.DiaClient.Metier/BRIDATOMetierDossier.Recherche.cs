// Replacement for the vendor's dossier search (BRIDATO.DiaClient.Metier): genres, and the dossier filter's
// free text (code, name, town or SIRET), state (1 present, 2 gone: a leaving date is set), contacts and limit.
using System.Collections.Generic;
using System.Linq;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.TB;

namespace BRIDATO.DiaClient.Metier
{
    public partial class BRIDATOMetierDossier
    {
        public IEnumerable<BRIDATOEnrGenre> RecupererGenres() => new BRIDATOTable<BRIDATOEnrGenre>(cnx).Select("1=1 ORDER BY sCode");

        private BRIDATOEnrAdresse[] Rechercher(BRIDATODossierFiltre f, List<string> cond, List<object> args)
        {
            if (!string.IsNullOrEmpty(f.sRecherche))
            {
                args.Add("%" + f.sRecherche + "%");
                string p = "@p" + (args.Count - 1);
                cond.Add("(sCode LIKE " + p + " OR sNom LIKE " + p + " OR sVille LIKE " + p + " OR sSiret LIKE " + p + ")");
            }
            if (f.Etat == 1) cond.Add("(dDateSortie IS NULL OR dDateSortie='')");
            if (f.Etat == 2) cond.Add("dDateSortie<>''");
            List<BRIDATOEnrAdresse> liste = Charger(cond, args, f.AvecCorresp);
            return (f.Limit > 0 ? liste.Take(f.Limit) : liste).ToArray();
        }
    }
}

namespace BRIDATO.DiaClient.Gestion
{
    public partial class BRIDATODossierFiltre
    {
        public string sRecherche { get; set; }
        /// <summary>0 all, 1 present, 2 gone.</summary>
        public int Etat { get; set; }
        public bool AvecCorresp { get; set; }
        public BRIDATOEnumTypeCorrespondant TypeCorresp { get; set; }
        /// <summary>Most dossiers returned; 0: no limit.</summary>
        public int Limit { get; set; }
    }

    public partial class BRIDATOEnrCorresp
    {
        public string GetLibelle() => ((sPrenom ?? "") + " " + (sNom ?? "")).Trim();
    }
}
