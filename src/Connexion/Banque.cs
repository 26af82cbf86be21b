/*
 * Exposes one bank record of a client to COM callers as read-only properties. The instance wraps a
 * BRIDATOModeleBanqueClient passed in by code of the same assembly, and each getter returns the
 * matching member of that record with no conversion, check or default. Dates such as dDateRum and
 * dDateFrst come back in whatever string form the record holds.
 */
using System.Runtime.InteropServices;
using BRIDATO.DiaClient.Gestion;


namespace NordaVex.Connexion
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated, so COM clients reach these
    /// members only through IACDBanque.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class Banque : IACDBanque
    {
        #region Constructor
        /// <summary>
        /// Set once by the constructor and read by every property, so a null record makes each
        /// getter throw NullReferenceException.
        /// </summary>
        private BRIDATOModeleBanqueClient _bank;

        internal Banque(BRIDATOModeleBanqueClient bank)
        {
            this._bank = bank;
        }
        #endregion

        /// <summary>
        /// Maps the record's Rel_ID; the name differs but the value is passed through unchanged.
        /// </summary>
        public long relationId
        {
            get
            {
                return _bank.Rel_ID;
            }
        }

        public string libelle
        {
            get
            {
                return _bank.Libelle;
            }
        }

        public string domiciliation
        {
            get
            {
                return _bank.Domiciliation;
            }
        }

        public string RIB
        {
            get
            {
                return _bank.RIB;
            }
        }

        public string IBAN
        {
            get
            {
                return _bank.IBAN;
            }
        }

        public string BIC
        {
            get
            {
                return _bank.BIC;
            }
        }

        public string ville
        {
            get
            {
                return _bank.Ville;
            }
        }

        public string adresse1
        {
            get
            {
                return _bank.Adresse1;
            }
        }

        public string adresse2
        {
            get
            {
                return _bank.Adresse2;
            }
        }

        public string adresse3
        {
            get
            {
                return _bank.Adresse3;
            }
        }

        public string codePostal
        {
            get
            {
                return _bank.CodePostal;
            }
        }

        public string RelTypeLibelle
        {
            get
            {
                return _bank.RelTypeLibelle;
            }
        }

        public string RelTypeCode
        {
            get
            {
                return _bank.RelTypeCode;
            }
        }

        public string RUM
        {
            get
            {
                return _bank.RUM;
            }
        }

        public string dDateRum
        {
            get
            {
                return _bank.dDateRum;
            }
        }

        public string dDateFrst
        {
            get
            {
                return _bank.dDateFrst;
            }
        }

        public string pays
        {
            get
            {
                return _bank.Pays;
            }
        }

        /// <summary>
        /// Returned as stored; this class computes none of its flags itself.
        /// </summary>
        public bool isDefaut
        {
            get
            {
                return _bank.isDefaut;
            }
        }

        /// <summary>
        /// Like isDefaut, passed through from the record as is.
        /// </summary>
        public bool isBanqueClient
        {
            get
            {
                return _bank.isBanqueClient;
            }
        }
    }
}
