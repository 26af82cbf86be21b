// Replacement for the vendor's payroll business classes of the DiaClient base
// (BRIDATO.DiaClient.Metier.BridatoPaie[.Securite]): access profiles (table `paie_profil_dossier`) and the
// payroll calculation service of an environment (table `servicebridatopaiecalcul`).
using System.Linq;
using BRIDATO.BaseSysteme.Gestion.Parametres.Modele;
using BRIDATO.DiaClient.TB;

namespace BRIDATO.DiaClient.Metier.BridatoPaie
{
    public partial class BRIDATOMetierParamServiceBRIDATOPaie
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetierParamServiceBRIDATOPaie(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        /// <summary>The calculation service of the environment <paramref name="codeEnvironnement"/>, or null.</summary>
        public BRIDATOModeleServiceBRIDATOPaieCalcul RecupererModeleServiceBRIDATOPaieCalcul(string codeEnvironnement) =>
            new BRIDATOTable<BRIDATOModeleServiceBRIDATOPaieCalcul>(cnx).Lire(codeEnvironnement);
    }
}

namespace BRIDATO.DiaClient.Metier.BridatoPaie.Securite
{
    public partial class BRIDATOObjetProfil
    {
        public string Libelle { get; set; }
    }

    public partial class BRIDATOMetierSecurite
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetierSecurite(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        /// <summary>The payroll access profile of the current dossier, or null when none is given.</summary>
        public BRIDATOObjetProfil RecupererProfilDossierCourant()
        {
            object libelle = cnx.Scalar("SELECT sLibelle FROM paie_profil_dossier WHERE idAdr=@p0", cnx.adresseEnCours.idId);
            return libelle == null ? null : new BRIDATOObjetProfil { Libelle = libelle.ToString() };
        }
    }
}

namespace BRIDATO.BaseSysteme.Gestion.Parametres.Modele
{
    /// <summary>Row of `servicebridatopaiecalcul`, keyed by the environment code.</summary>
    public partial class BRIDATOModeleServiceBRIDATOPaieCalcul
    {
        public string sCode { get; set; }
        public string Serveur { get; set; }
        public string Version { get; set; }
        public string VersionParametrage { get; set; }
    }
}
