// Stand-in for the vendor's payroll engine (BRIDATO.PaieExpert.Metier): creating or upgrading a dossier's
// payroll base is one row of `paie_dossier` (first period, schema version); the base structure file is
// read from disk.
using System;
using System.Globalization;
using System.IO;
using BRIDATO.DiaClient.Metier;
using BRIDATO.DiaClient.Metier.BridatoPaie;

namespace BRIDATO.PaieExpert.Metier
{
    public partial class BRIDATOMetierPaieExpert
    {
        /// <summary>Schema version that a created or upgraded payroll base is brought to.</summary>
        public const int VersionBase = 4;

        /// <summary>Creates the current dossier's payroll base from <paramref name="periode"/> (yyyyMM), or upgrades it.</summary>
        public BRIDATOMetierPaieExpert(BRIDATOBddDiaClientCnx cnx, string periode)
        {
            long adrId = cnx.adresseEnCours.idId;
            if (cnx.GetConnexionPaieAdresseEnCours() != null)
            {
                cnx.Execute("UPDATE paie_dossier SET iVersion=@p0 WHERE idAdr=@p1", VersionBase, adrId);
                return;
            }
            if (!DateTime.TryParseExact(periode ?? "", "yyyyMM", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
            {
                throw new ArgumentException("La période de création (AAAAMM) est obligatoire : '" + periode + "'");
            }
            cnx.Execute("INSERT INTO paie_dossier (idAdr, sPeriode, iVersion) VALUES (@p0, @p1, @p2)", adrId, periode, VersionBase);
        }
    }

    public partial class BRIDATOMetierCommun
    {
        private readonly BRIDATOBddPaieCnx cnx;
        public BRIDATOMetierCommun(BRIDATOBddPaieCnx cnx) { this.cnx = cnx; }

        public string RecupererFichierStructDalBasePaie(string repertoire, string nomFichier) => File.ReadAllText(Path.Combine(repertoire, nomFichier));
    }
}
