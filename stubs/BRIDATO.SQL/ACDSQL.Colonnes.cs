// Replacement for the vendor's SQL reader wrapper (BRIDATO.SQL.ACDSQL): columns by name and as numbers.
using System;

namespace BRIDATO.SQL
{
    public partial class ACDSQL
    {
        public int getIndexColonne(string nom) => resultat.Columns.IndexOf(nom);

        public int ColInt(int i) => Convert.ToInt32(resultat.Rows[position][i]);
    }
}
