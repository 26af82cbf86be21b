using System.Runtime.InteropServices;
using BRIDATO.DiaClient.Gestion;


namespace NordaVex.Connexion
{
    [ClassInterface(ClassInterfaceType.None)]
    public class Societe : IACDSociete
    {
        #region constructeurs

        private BRIDATOEnrSociete _societe;

        /// <summary>
        /// With no argument, wraps an empty record, so every getter returns the record's default
        /// values instead of throwing.
        /// </summary>
        internal Societe()
        {
            _societe = new BRIDATOEnrSociete();
        }

        internal Societe(BRIDATOEnrSociete societe)
        {
            _societe = societe;
        }

        #endregion


        /// <summary>
        /// Le code de la société
        /// </summary>
        public string code
        {
            get { return _societe.sCode; }
        }

        /// <summary>
        /// Le code du titre
        /// </summary>
        public string codeTitre
        {
            // Returns "" when no title is set.
            get { return (_societe.oTitre != null) ? _societe.oTitre.sCode : ""; }
        }

        /// <summary>
        /// La raison sociale
        /// </summary>
        public string nom
        {
            get
            {
                return _societe.sNom;
            }
        }

        /// <summary>
        /// La ligne d'adresse 1
        /// </summary>
        public string adresse1
        {
            get
            {
                return _societe.sAdr1;
            }
        }


        /// <summary>
        /// La ligne d'adresse 2
        /// </summary>
        public string adresse2
        {
            get
            {
                return _societe.sAdr2;
            }
        }


        /// <summary>
        /// La ligne d'adresse 3
        /// </summary>
        public string adresse3
        {
            get
            {
                return _societe.sAdr3;
            }
        }


        /// <summary>
        /// Le code postal
        /// </summary>
        public string codePostal
        {
            get
            {
                return _societe.sPostalCode;
            }
        }


        /// <summary>
        /// La ville
        /// </summary>
        public string ville
        {
            get
            {
                return _societe.sVille;
            }
        }


        /// <summary>
        /// Le responsable
        /// </summary>
        public string responsable
        {
            get
            {
                return _societe.sResponsabl;
            }
        }


        /// <summary>
        /// Telephone 1
        /// </summary>
        public string telephone1
        {
            get
            {
                return _societe.sTel1;
            }
        }


        /// <summary>
        ///  Le téléphone 2
        /// </summary>
        public string telephone2
        {
            get
            {
                return _societe.sTel2;
            }
        }


        /// <summary>
        /// Le fax
        /// </summary>
        public string fax
        {
            get
            {
                return _societe.sFax;
            }
        }


        /// <summary>
        /// L'email
        /// </summary>
        public string email
        {
            get
            {
                return _societe.sEmail;
            }
        }


        /// <summary>
        /// Le site web
        /// </summary>
        public string web
        {
            get
            {
                return _societe.sWeb;
            }
        }


        /// <summary>
        /// Le memo
        /// </summary>
        public string memo
        {
            get
            {
                return _societe.s;
            }
        }


        /// <summary>
        /// Le code NAF
        /// </summary>
        public string codeNAF
        {
            get
            {
                return _societe.sNaf;
            }
        }


        /// <summary>
        /// Le code Juridique
        /// </summary>
        public string codeJuridique
        {
            get
            {
                return _societe.sJurCode;
            }
        }


        /// <summary>
        /// Le SIRET
        /// </summary>
        public string SIRET
        {
            get
            {
                return _societe.sSiret;
            }
        }


        /// <summary>
        /// Le NUMRC
        /// </summary>
        public string NUMRC
        {
            get
            {
                return _societe.sNumrc;
            }
        }


        /// <summary>
        /// Le Numero de TVA
        /// </summary>
        public string NumeroTVA
        {
            get
            {
                return _societe.sNumtva;
            }
        }


        /// <summary>
        /// Indicateur d'envoi en production comptabilité
        /// </summary>
        public string EnvProdCpta
        {
            get
            {
                return _societe.sEnvProdcpta;
            }
        }


        /// <summary>
        /// Indicateur d'envoi en production paie
        /// </summary>
        public string EnvProdPaie
        {
            get
            {
                return _societe.sEnvProdpaie;
            }
        }


        /// <summary>
        /// Le code de production en comptabilité
        /// </summary>
        public string codeProductionCompta
        {
            get
            {
                return _societe.sPrefixeCpta;
            }
        }


        /// <summary>
        /// Le code de production en paie
        /// </summary>
        public string codeProductionPaie
        {
            get
            {
                return _societe.sPrefixePaie;
            }
        }


        /// <summary>
        /// Le code de production dans le GI
        /// </summary>
        public string codeProductionGi
        {
            get
            {
                return _societe.sPrefixeGi;
            }
        }
    }
}
