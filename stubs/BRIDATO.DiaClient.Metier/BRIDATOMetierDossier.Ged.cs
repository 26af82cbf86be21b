// Replacement for the vendor's dossier business class (BRIDATO.DiaClient.Metier): fiscal years by date (table exercice), a dossier by code.
using System;
using System.Linq;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.TB;
using BRIDATO.Util;

namespace BRIDATO.DiaClient.Metier
{
    public partial class BRIDATOMetierDossier
    {
        /// <summary>The dossier's fiscal year holding the date, null when none.</summary>
        public BRIDATOEnrExercice RecupererExcerciceSelonDate(BRIDATOEnrAdresse adr, DateTime date) =>
            new BRIDATOTable<BRIDATOEnrExercice>(cnx).Select("idAdr=@p0 AND dDateDeb<=@p1 AND dDateFin>=@p1", adr.idId, date.ToString("yyyyMMdd")).FirstOrDefault();

        /// <summary>A fiscal year of twelve months ending on <paramref name="fin"/>.</summary>
        public BRIDATOEnrExercice creeExercicefromDateFin(BRIDATOEnrAdresse adr, DateTime fin) => creeExercicefromDateFin(adr, fin, fin.AddYears(-1).AddDays(1));

        /// <summary>Creates the fiscal year coded by the year of its end; it must not overlap another one.</summary>
        public BRIDATOEnrExercice creeExercicefromDateFin(BRIDATOEnrAdresse adr, DateTime fin, DateTime debut)
        {
            if (debut > fin) throw new BRIDATOException("La date de début de l'exercice est postérieure à sa date de fin");
            var table = new BRIDATOTable<BRIDATOEnrExercice>(cnx);
            if (table.Select("idAdr=@p0 AND dDateDeb<=@p1 AND dDateFin>=@p2", adr.idId, fin.ToString("yyyyMMdd"), debut.ToString("yyyyMMdd")).Count > 0)
            {
                throw new BRIDATOException("Un exercice existe déjà sur cette période");
            }
            var exo = new BRIDATOEnrExercice
            {
                idAdr = adr.idId,
                sCode = fin.ToString("yyyy"),
                dDateDeb = debut.ToString("yyyyMMdd"),
                dDateFin = fin.ToString("yyyyMMdd"),
                sCodePrecedent = table.Select("idAdr=@p0 AND dDateFin=@p1", adr.idId, debut.AddDays(-1).ToString("yyyyMMdd")).FirstOrDefault()?.sCode,
            };
            table.Sauver(exo);
            return exo;
        }
    }
}

namespace BRIDATO.DiaClient.Metier
{
    public partial class BRIDATOMetierDossier
    {
        public BRIDATO.DiaClient.Gestion.BRIDATOEnrAdresse getDossier(string code) => getDossier(code, false);
    }
}
