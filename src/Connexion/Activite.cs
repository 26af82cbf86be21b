/*
 * Exposes the label and code of a BRIDATOEnrActivite record as read-only strings, read from the
 * wrapped record on each access.
 */
using BRIDATO.DiaClient.Gestion;
using System;

namespace NordaVex.Connexion
{
    /// <summary>
    /// COM clients get no generated class interface for this type.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class Activite
    {


        private BRIDATOEnrActivite _activite;

        public String Libelle
        {
            get
            {
                return _activite.sLibelle;
            }
        }

        public String Code
        {
            get
            {
                return _activite.sCode;
            }
        }

        public Activite(BRIDATOEnrActivite activite)
        {
            _activite = activite;
        }

    }


}
