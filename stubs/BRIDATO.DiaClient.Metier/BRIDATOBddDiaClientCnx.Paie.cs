// Replacement for the payroll side of the vendor's DiaClient session (BRIDATO.DiaClient.Metier): the
// payroll base of the current dossier (rows of `paie_dossier`), the payroll option (licence: always
// refused), the process-wide clearing of pending connections.
using System;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Gestion.Connexion.Enum;
using BRIDATO.DiaClient.Metier.BridatoPaie;
using MySqlConnector;

namespace BRIDATO.DiaClient.Metier
{
    public partial class BRIDATOBddDiaClientCnx
    {
        /// <summary>Licence check: no licence data is held here, so no option is ever available.</summary>
        public bool isOptionDisponible(BRIDATOEnumOption option) => false;

        /// <summary>The payroll base of the current dossier; null while it has not been created.</summary>
        public BRIDATOBddPaieCnx GetConnexionPaieAdresseEnCours() =>
            adresseEnCours == null || Scalar("SELECT COUNT(*) FROM paie_dossier WHERE idAdr=@p0", adresseEnCours.idId).ToString() == "0"
                ? null : new BRIDATOBddPaieCnx(this, adresseEnCours.idId);

        /// <summary>The payroll base shared by every dossier.</summary>
        public BRIDATOBddPaieCnx getConnexionPaieCommun() => new BRIDATOBddPaieCnx(this, 0);
    }
}

namespace BRIDATO.DiaClient.Metier.BridatoPaie
{
    /// <summary>A payroll base: the rows of one dossier (0 = the common base) in the payroll tables.</summary>
    public partial class BRIDATOBddPaieCnx
    {
        public BRIDATOBddDiaClientCnx Cnx { get; }
        public long AdrId { get; }

        public BRIDATOBddPaieCnx(BRIDATOBddDiaClientCnx cnx, long adrId) { Cnx = cnx; AdrId = adrId; }

        /// <summary>The version of the dossier's payroll base (paie_dossier.iVersion).</summary>
        public int RecupererVersionBase(bool rafraichir) => Convert.ToInt32(Cnx.Scalar("SELECT iVersion FROM paie_dossier WHERE idAdr=@p0", AdrId) ?? 0);
    }
}

namespace BRIDATO.DiaClient.Gestion.Connexion.Enum
{
    public enum BRIDATOEnumOption { PAIE_V4 = 1 }
}

namespace BRIDATO.SQL
{
    public partial class BRIDATOBddMySQLCnx
    {
        /// <summary>Closes the idle pooled connections of this process.</summary>
        public static void SupprimerConnexionsEnAttente(bool toutLeProcessus = true) => MySqlConnection.ClearAllPools();
    }
}
