using BRIDATO.DiaClient.Metier;
using BRIDATO.Util;
using NordaVex.Connexion;
using System.Collections.Generic;
using System.Linq;

namespace NordaVex.Licence
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    /// <summary>
    /// Classe Licence
    /// </summary>
    public class BRIDATOLicence : BRIDATOCommon,IACDLicence
    {
        /// <summary>
        /// enum des types de licences
        /// </summary>
        public enum BRIDATOEnumLicence
        {
            /// <summary>
            /// Licence de production
            /// </summary>
            Production = 1
        }

        /// <summary>
        /// Retourne la ou les licences en fonction du type demandé
        /// </summary>
        /// <param name="licence"></param>
        /// <returns></returns>
        public string[] RecupererLicence(BRIDATOEnumLicence licence)
        {
            // Stays empty, and no message is set here, when the connection is not open.
            List<string> listelicence = new List<string>();
            if (isConnecte())
            {
                if (licence == BRIDATOEnumLicence.Production)
                {
                    // The three values come back in a fixed order: raison sociale, expert, then
                    // nom. Their position is the only thing that tells them apart.
                    listelicence.Add(cnxDia.parametres.getParam("LICENCE", "LICENCE_EXPERTRAISONSOCIALE"));
                    listelicence.Add(cnxDia.parametres.getParam("LICENCE", "LICENCE_EXPERT"));
                    listelicence.Add(cnxDia.parametres.getParam("LICENCE", "NOM_LICENCE"));
                }
                else

                    _errmsg = "Aucune licence ne correspond au parametre";
            }
            return listelicence.ToArray();
        }
    }
}
