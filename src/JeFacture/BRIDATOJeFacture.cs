using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Metier;
using NordaVex.Connexion;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NordaVex.JeFacture
{
    [ClassInterface(ClassInterfaceType.None)]
    /// <summary>
    /// Classe einvoice
    /// Permet d'interagir avec jeFacture.
    /// </summary>
    public class BRIDATOJeFacture : BRIDATOCommon, IACDJeFacture
    {
        private BRIDATOMetierJeFacture metier;
        private FacturePropriete[] _facturesPropriete;

        /// <summary>
        /// Message d'erreur.
        /// </summary>
        public string errmsg
        {
            get
            {
                // The local message, set by the connection and dossier checks, takes precedence;
                // otherwise, once connected, the business object's message is returned.
                return metier != null && string.IsNullOrEmpty(_errmsg) ? metier.errmsg : _errmsg;
            }
        }

        /// <summary>
        /// Nombre de facture. Permet de boucler pour lire les factures.
        /// </summary>
        /// <returns></returns>
        public int nbfacturesPropriete()
        {
            // Reading facturesPropriete here also rebuilds the cache that
            // facturePropriete(position) reads.
            return facturesPropriete.Length;
        }

        /// <summary>
        /// retourne toutes les factures au sein d'un tableau.
        /// </summary>
        public FacturePropriete[] facturesPropriete
        {
            get
            {
                // Every read rebuilds new wrappers from metier and replaces the cache. metier is
                // only created by a successful Connect or ConnectService.
                List<FacturePropriete> factures = new List<FacturePropriete>();
                foreach (BRIDATO.DiaClient.Metier.FacturePropriete f in metier.facturesPropriete)
                {
                    factures.Add(new FacturePropriete(f));
                }
                _facturesPropriete = factures.ToArray();
                return _facturesPropriete;
            }
        }

        /// <summary>
        /// Retourner la facture avec la position désirée.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public FacturePropriete facturePropriete(int position)
        {
            // Returns null until facturesPropriete or nbfacturesPropriete has filled the cache,
            // and for any position outside 0 to Length-1.
            if (_facturesPropriete != null)
            {
                if (position >= 0 && position < _facturesPropriete.Length)
                {
                    return _facturesPropriete[position];
                }
            }
            return null;
        }
        /// <summary>
        /// Constructeur
        /// </summary>
        public BRIDATOJeFacture() { }

        /// <summary>
        /// Connexion user.
        /// </summary>
        /// <param name="psUser"></param>
        /// <param name="psPass"></param>
        /// <param name="psServeur"></param>
        /// <param name="psBase"></param>
        /// <returns></returns>
        public override bool Connect(string psUser, string psPass, string psServeur, string psBase)
        {
            if (base.Connect(psUser, psPass, psServeur, psBase))
            {
                // The version check runs after the base connection has succeeded. On failure
                // metier is not created, so the members that rely on it cannot be used.
                if (!checkVersion(400))
                {
                    _errmsg = "La version de DiaClient installée n'est pas compatible. Version 8.000 Minimum";
                    _errmsgcomplet = _errmsg;
                    return false;
                }
                metier = new BRIDATOMetierJeFacture(cnxDia);
                metier.Connect();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Connexion SYS interne.
        /// </summary>
        /// <param name="psUserBridatoSys"></param>
        /// <param name="psPassBridatoSys"></param>
        /// <param name="psServeur"></param>
        /// <param name="psBase"></param>
        /// <returns></returns>
        public override bool ConnectService(string psUserBridatoSys, string psPassBridatoSys, string psServeur, string psBase)
        {
            if (base.ConnectService(psUserBridatoSys, psPassBridatoSys, psServeur, psBase))
            {
                // Same check and outcome as in Connect.
                if (!checkVersion(400))
                {
                    _errmsg = "La version de DiaClient installée n'est pas compatible. Version 8.000 Minimum";
                    _errmsgcomplet = _errmsg;
                    return false;
                }
                metier = new BRIDATOMetierJeFacture(cnxDia);
                metier.Connect();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Charger la liste des factures d'un dossier.
        /// </summary>
        /// <param name="adrcode"></param>
        /// <returns></returns>
        public bool chargerListeFacture(string adrcode)
        {
            razError();
            // An unknown code sets both messages and returns false without changing the current
            // dossier.
            BRIDATOEnrAdresse adresse = new BRIDATOMetierDossier(cnxDia).getDossier(adrcode);
            if (adresse == null)
            {
                _errmsg = "Le dossier n'existe pas dans DiaClient";
                _errmsgcomplet = _errmsg;
                return false;
            }

            // Set before the business call, so this dossier remains current after the method
            // returns, whatever the result.
            cnxDia.adresseEnCours = adresse;
            return metier.chargerListeFacture(adresse);
        }

        /// <summary>
        /// Stocker la facture dans la table.
        /// </summary>
        /// <param name="adrcode"></param> Code du dossier.
        /// <param name="id"></param> id de la facture.
        /// <param name="taille"></param> Taille de la facture.
        /// <param name="typeFacture"></param> Type de la facture.
        /// <param name="status"></param> Status de la facture.
        /// <returns></returns>
        public bool stockerFacture(string adrcode, string id, int taille, int typeFacture, int status)
        {
            razError();
            BRIDATOEnrAdresse adresse = new BRIDATOMetierDossier(cnxDia).getDossier(adrcode);
            if (adresse == null)
            {
                _errmsg = "Le dossier n'existe pas dans DiaClient";
                _errmsgcomplet = _errmsg;
                return false;
            }

            // Set before the business call, as in chargerListeFacture.
            cnxDia.adresseEnCours = adresse;
            return metier.stockerFacture(adresse, id, taille, typeFacture,status);
        }

        /// <summary>
        /// Facture existe en base.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool factureExiste(string id)
        {
            // Relies on metier, so Connect or ConnectService must have succeeded first.
            return metier.factureExiste(id);
        }
        /// <summary>
        /// Recalculer dates.
        /// </summary>
        /// <returns></returns>
        public bool affecterDatesRecup()
        {
            return metier.affecterDatesRecup();
        }
    }
}
