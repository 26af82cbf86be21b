// Replacement for the vendor's iPaie business classes (BRIDATO.iPaie.Metier): the current dossier's
// payroll base (table `paie_dossier`) and its employees (table `paie_employe`).
using System;
using BRIDATO.DiaClient.Metier;

namespace BRIDATO.iPaie.Metier
{
    public partial class BRIDATOMetierPaie
    {
        protected readonly BRIDATOBddDiaClientCnx cnx;

        /// <summary>Throws when the current dossier has no payroll base.</summary>
        public BRIDATOMetierPaie(BRIDATOBddDiaClientCnx cnx)
        {
            this.cnx = cnx;
            if (cnx.GetConnexionPaieAdresseEnCours() == null)
            {
                throw new Exception("Le dossier " + cnx.adresseEnCours?.sCode + " n'a pas de base de paie");
            }
        }
    }

    public partial class BRIDATOMetierEmployeActivite : BRIDATOMetierPaie
    {
        public BRIDATOMetierEmployeActivite(BRIDATOBddDiaClientCnx cnx) : base(cnx) { }

        /// <summary>True when the employee of the current dossier may use iPaieWeb; throws when the code is unknown.</summary>
        public bool isEmpPaieWebUser(string codePaie)
        {
            object v = cnx.Scalar("SELECT bWebUser FROM paie_employe WHERE idAdr=@p0 AND sCodePaie=@p1", cnx.adresseEnCours.idId, codePaie);
            if (v == null)
            {
                throw new Exception("Employé " + codePaie + " inexistant");
            }
            return Convert.ToInt32(v) != 0;
        }
    }
}
