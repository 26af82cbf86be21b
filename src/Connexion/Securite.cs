/*
 * Wraps a collaborator's security profile and exposes its code and label to COM callers.
 */
using System.Runtime.InteropServices;
using BRIDATO.DiaClient.Gestion;

namespace NordaVex.Connexion
{
    /// <summary>
    /// Structure renseignant un profil de sécurité
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class Securite : IACDSecurite
    {
        #region variables
        private BRIDATOEnrProfilfct_arbo securite;
        #endregion

        public Securite(BRIDATOEnrProfilfct_collab securite)
        {
            // When no profile is attached, a new profile coded ADMIN is created, so Code returns
            // ADMIN and Libelle that new record's default.
            this.securite = securite.oProfilfct_arbo == null ? new BRIDATOEnrProfilfct_arbo() { sCode = "ADMIN" } : securite.oProfilfct_arbo;
        }

        public string Code
        {
            get { return this.securite.sCode; }
        }

        public string Libelle
        {
            get { return this.securite.sLibelle; }
        }
       
    }
}
