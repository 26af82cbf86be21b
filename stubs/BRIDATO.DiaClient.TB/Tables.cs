// Replacement for the vendor's table classes (BRIDATO.DiaClient.TB) over BRIDATOTable<T>.
using System.Linq;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.SQL;

namespace BRIDATO.DiaClient.TB
{
    public partial class BRIDATOTableSociete : BRIDATOTable<BRIDATOEnrSociete>
    {
        public BRIDATOTableSociete(BRIDATOBddMySQLCnx cnx) : base(cnx) { }
    }

    public partial class BRIDATOTableLiaison_externe : BRIDATOTable<BRIDATOEnrLiaison_externe>
    {
        public BRIDATOTableLiaison_externe(BRIDATOBddMySQLCnx cnx) : base(cnx) { }

        public BRIDATOEnrLiaison_externe[] recupLiaisons(BRIDATOLiaisonExterneFiltre f) =>
            Select("iTypeTable=@p0 AND iTypeLiaison=@p1 AND (@p2 IS NULL OR sRubriqueExterne=@p2) AND (@p3 IS NULL OR sValeur=@p3)",
                (int)f.typeTable, (int)f.typeLiaison, f.rubriqueExterne, f.valeur).ToArray();
    }

    /// <summary>Table `terminologie_defaut` (sCode, sSingulier, sPluriel).</summary>
    public partial class BRIDATOTableTerminologie_defaut
    {
        private readonly BRIDATOBddMySQLCnx cnx;
        public BRIDATOTableTerminologie_defaut(BRIDATOBddMySQLCnx cnx) { this.cnx = cnx; }

        public BRIDATOTerminologie RecupererTerminologie(string code)
        {
            var dt = cnx.Select("SELECT sSingulier, sPluriel FROM terminologie_defaut WHERE sCode=@p0", code);
            return dt.Rows.Count == 0 ? null : new BRIDATOTerminologie { Singulier = dt.Rows[0][0].ToString(), Pluriel = dt.Rows[0][1].ToString() };
        }
    }
}
