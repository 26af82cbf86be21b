using System;
using System.Runtime.InteropServices;

namespace NordaVex.Connexion
{
    /// <summary>
    /// Interface de la société
    /// </summary>
    [Guid("E4CF4BCC-860A-4026-85F0-7381E0C92EAF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDSociete
    {
        /// <summary>
        /// retourne le code de la société
        /// </summary>
        string code
        {
            // All members are read-only company data.
            get;
        }
        /// <summary>
        /// retourne le code titre de la société
        /// </summary>
        string codeTitre
        {
            get;
        }
        /// <summary>
        /// retourne le nom de la société
        /// </summary>
        string nom
        {
            get;
        }
        /// <summary>
        /// retourne l'adresse ligne 1 de la société
        /// </summary>
        string adresse1
        {
            get;
        }
        /// <summary>
        /// retourne l'adresse ligne 2 de la société
        /// </summary>
        string adresse2
        {
            get;
        }
        /// <summary>
        /// retourne l'adresse ligne 3 de la société
        /// </summary>
        string adresse3
        {
            get;
        }
        /// <summary>
        /// retourne le code postal de la société
        /// </summary>
        string codePostal
        {
            get;
        }
        /// <summary>
        /// retourne la ville de la société
        /// </summary>
        string ville
        {
            get;
        }
        /// <summary>
        /// retourne le responsable de la société
        /// </summary>
        string responsable
        {
            get;
        }

        /// <summary>
        /// retournele telephone1 de la société
        /// </summary>
        string telephone1
        {
            get;
        }

        /// <summary>
        /// retournele telephone2 de la société
        /// </summary>
        string telephone2
        {
            get;
        }
        /// <summary>
        /// retourne le fax de la société
        /// </summary>
        string fax
        {
            get;
        }

        /// <summary>
        /// retourne le mail de la société
        /// </summary>
        string email
        {
            get;
        }

        /// <summary>
        /// retourne le web de la société
        /// </summary>
        string web
        {
            get;
        }
        /// <summary>
        /// retourne le mémo de la société
        /// </summary>
        string memo
        {
            get;
        }

        /// <summary>
        /// retourne le code NAF de la société
        /// </summary>
        string codeNAF
        {
            get;
        }
        /// <summary>
        /// retourne le code juridique de la société
        /// </summary>
        string codeJuridique
        {
            get;
        }
        /// <summary>
        /// retourne le numéro SIRET de la société
        /// </summary>
        string SIRET
        {
            get;
        }
        /// <summary>
        /// retourne le numéro RC de la société
        /// </summary>
        string NUMRC
        {
            get;
        }

        /// <summary>
        /// retourne le numéro de TVA de la société
        /// </summary>
        string NumeroTVA
        {
            get;
        }


        /// <summary>
        /// Retourne le mode d'envoi pour le social compta : 
        /// " " (défaut en fonction des environements historiques)
        /// ou "WEBSERVICE" en webservice si le produit est installé sur la société
        /// ou "PARCOURS" pour le parcours production si le produit est installé
        /// </summary>
        string EnvProdCpta
        {
            // Three values: a single blank " " for the default, "WEBSERVICE", or "PARCOURS".
            // Compare against the blank, not an empty string.
            get;
        }


        /// <summary>
        /// Retourne le mode d'envoi pour le social paie : 
        /// " " (défaut en fonction des environements historiques)
        /// ou "WEBSERVICE" en webservice si le produit est installé sur la société
        /// ou "PARCOURS" pour le parcours production si le produit est installé
        /// </summary>
        string EnvProdPaie
        {
            // Same three values as EnvProdCpta, but for payroll.
            get;
        }


        /// <summary>
        /// retourne le code pour la compta du dossier
        /// </summary>
        string codeProductionCompta
        {
            // Production code for accounting.
            get;
        }

        /// <summary>
        /// retourne le code pour le poste de la paie(scotypesduposte.ugtcode)
        /// </summary>
        string codeProductionPaie
        {
            // Production code for payroll.
            get;
        }

        /// <summary>
        /// retourne le code pour le logiciel dia(scotypesduposte.ugtcode)
        /// </summary>
        string codeProductionGi
        {
            // Production code for DiA.
            get;
        }

    }
}
