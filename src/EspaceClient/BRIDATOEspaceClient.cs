/*
 * Sends client information to the client area and queries it for program versions. Entries are
 * gathered with RemplirListeInfoEspaceClient and then sent in one call along with a program and
 * base type. Version lookups go through a BRIDATOMetierVersion created on first use from cnxDia
 * and reused. Connect must succeed before sending or querying, except for RecupererIdProgramme,
 * which checks no connection. The sending and lookup methods catch exceptions raised in their work
 * and report them through _errmsg and _errmsgcomplet with a null, false or empty result.
 */
using System;
using System.Collections.Generic;
using NordaVex.Connexion;
using BRIDATO.Util;
using System.Runtime.InteropServices;
using BRIDATO.DiaClient.Metier.EspaceClient;
using System.Threading.Tasks;
using System.Linq;
using BRIDATO.DiaClient.Metier.EspaceClient.Model.API.Retour;

namespace NordaVex.EspaceClient
{
    /// <summary>
    /// Class de gestion des informations de l'espace client
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOEspaceClient : BRIDATOCommon, IACDEspaceClient
    {
        /// <summary>
        /// Created lazily by RecupererDerniereVersion or TesterCompatibilite and shared by both
        /// afterwards.
        /// </summary>
        internal BRIDATOMetierVersion metierVersion;

        /// <summary>
        /// Accumulates entries across calls; nothing in this class empties it, so a later send
        /// includes every entry added since the object was created.
        /// </summary>
        List<BRIDATO.Util.BRIDATOInformationClient.DataRubriqueValeur> _listeRubriques;
        /// <summary>
        /// Constructeur
        /// </summary>
        public BRIDATOEspaceClient()
        {
        }

        public override bool Connect(string psUser, string psPass, string psServeur, string psBase)
        {
            return base.Connect(psUser, psPass, psServeur, psBase);
        }

        #region BRIDATOInformationClient
        public void RemplirListeInfoEspaceClient(BRIDATOInfoRubrique valeurInfoRubrique)
        {
            if (_listeRubriques == null)
            {
                _listeRubriques = new List<BRIDATO.Util.BRIDATOInformationClient.DataRubriqueValeur>();
            }
            BRIDATO.Util.BRIDATOInformationClient.DataRubriqueValeur values = new BRIDATO.Util.BRIDATOInformationClient.DataRubriqueValeur();
            // Both values are copied into a new entry, so changing the BRIDATOInfoRubrique
            // afterwards leaves the list untouched; a null argument throws NullReferenceException.
            values.rubrique = valeurInfoRubrique.rubrique;
            values.valeur = valeurInfoRubrique.valeur;
            _listeRubriques.Add(values);
        }

        public bool EnvoyerInfoEspaceClient(BRIDATOConnexion.CodeProduit codeProduitAppelant, int valeurTypeBase)
        {
            // convertion type base
            BRIDATO.Util.BRIDATOInformationClient.TypeBase valTypeBase;
            // Maps the numeric base type: 1 is MATERKIT, 2 TEST, 3 DTR, and any other value, such
            // as 0 or -1, CLIENT.
            switch (valeurTypeBase)
            {
                case 1:
                    valTypeBase = BRIDATO.Util.BRIDATOInformationClient.TypeBase.MATERKIT;
                    break;
                case 2:
                    valTypeBase = BRIDATO.Util.BRIDATOInformationClient.TypeBase.TEST;
                    break;
                case 3:
                    valTypeBase = BRIDATO.Util.BRIDATOInformationClient.TypeBase.DTR;
                    break;
                default:
                    valTypeBase = BRIDATO.Util.BRIDATOInformationClient.TypeBase.CLIENT;
                    break;
            }
            // Convertion du programme
            BRIDATO.Util.BRIDATOInformationClient.BRIDATOEnumProgramme programme = BRIDATO.Util.BRIDATOInformationClient.BRIDATOEnumProgramme.youraccountingoffice;
            // The program defaults to youraccountingoffice and is replaced only for the three
            // product codes tested below.
            if (codeProduitAppelant == BRIDATOConnexion.CodeProduit.SalaireExpert)
            {
                programme = BRIDATO.Util.BRIDATOInformationClient.BRIDATOEnumProgramme.suitepaieexpert;
            }
            else if (codeProduitAppelant == BRIDATOConnexion.CodeProduit.ComptaExpert)
            {
                programme = BRIDATO.Util.BRIDATOInformationClient.BRIDATOEnumProgramme.suitecomptaexpert;
            }
            else if (codeProduitAppelant == BRIDATOConnexion.CodeProduit.DiaPaie)
            {
                programme = BRIDATO.Util.BRIDATOInformationClient.BRIDATOEnumProgramme.diapaieweb;
            }
            try
            {
                razError();
                // Checked through bConnect here, while the version methods call isConnecte().
                if (!bConnect)
                {
                    _errmsg = "Non connecté";
                    return false;
                }
                // The client-area address comes from the NORDAVEX_ESPACECLIENT_URL environment
                // variable, with a built-in default when it is unset. If nothing was added
                // beforehand, _listeRubriques is still null when passed on.
                BRIDATOMetierInfosClients infoPgMetier = new BRIDATOMetierInfosClients(cnxDia, Environment.GetEnvironmentVariable("NORDAVEX_ESPACECLIENT_URL") ?? "https://www.portail-client.example/");
                infoPgMetier.MajInfoEspaceClient(programme, valTypeBase, _listeRubriques);
                return true;
            }
            catch (Exception exception_)
            {
                _errmsg = "Erreur de récupération";
                _errmsgcomplet = exception_.Message;
            }
            return false;
        }
        #endregion

        #region BRIDATOMetierVersion

        public BRIDATODerniereVersion RecupererDerniereVersion(String idProgramme)
        {
            ecritLog("BRIDATOEspaceClient : RecupererDerniereVersion");
            if (!isConnecte())
            {
                _errmsg = "Aucune connexion";
                return null;
            }

            try
            {
                if (this.metierVersion == null)
                {
                    this.metierVersion = new BRIDATOMetierVersion(cnxDia);
                }
                // The asynchronous lookup runs on the thread pool, and Wait blocks until it
                // finishes. The program identifier is parsed and the contract number is read from
                // parameter INSTALL/NUMERO_CONTRAT inside the task, so an identifier such as abc
                // fails inside it.
                var _task = Task.Run(() =>
                {
                    return this.metierVersion.RecupererDerniereVersion(long.Parse(idProgramme), cnxDia.parametres.getParam("INSTALL", "NUMERO_CONTRAT", false));
                });
                _task.Wait();

                DerniereVersion resultat = _task.Result;
                if (resultat == null)
                {
                    // Thrown outside the task, so it reaches the catch unwrapped and its own text
                    // lands in _errmsgcomplet.
                    throw new Exception("Aucun résultat.");
                }
                return new BRIDATODerniereVersion(resultat);
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de la récupération de la dernière version du programme.";
                // Wait wraps task failures in an AggregateException; its inner exception carries
                // the real cause, such as the FormatException from a non-numeric identifier.
                if (ex.InnerException != null)
                {
                    _errmsgcomplet = ex.InnerException.Message;
                }
                else
                {
                    _errmsgcomplet = ex.Message;
                }
                return null;
            }
        }

        public BRIDATOComptabiliteVersions TesterCompatibilite(BRIDATOVersions versions)
        {
            ecritLog("BRIDATOEspaceClient : TesterCompatibilite");
            if (!isConnecte())
            {
                _errmsg = "Aucune connexion";
                return null;
            }

            if (versions == null || versions.VersionProgrammes == null)
            {
                _errmsg = "Aucune version à tester";
                return null;
            }

            try
            {
                if (this.metierVersion == null)
                {
                    this.metierVersion = new BRIDATOMetierVersion(cnxDia);
                }

                // Identifiers are parsed here, before the task starts, so a non-numeric
                // IdProgramme or a null entry throws directly and the catch uses ex.Message.
                List<BRIDATO.DiaClient.Metier.EspaceClient.Model.VersionProgramme> versionsProgrammes =
                    versions.VersionProgrammes.Select((T) =>
                        {
                            return new BRIDATO.DiaClient.Metier.EspaceClient.Model.VersionProgramme
                            {
                                IdProgramme = long.Parse(T.IdProgramme),
                                Version = T.Version
                            };
                        }).ToList();

                var _task = Task.Run(() =>
                {
                    return this.metierVersion.TesterCompatibilite(versionsProgrammes);
                });
                _task.Wait();

                ComptabiliteVersions resultat = _task.Result;
                // A null result makes the constructor throw, which the catch turns into a null
                // return.
                return new BRIDATOComptabiliteVersions(resultat);
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors du test de compatibilité.";
                if (ex.InnerException != null)
                {
                    _errmsgcomplet = ex.InnerException.Message;
                }
                else
                {
                    _errmsgcomplet = ex.Message;
                }
                return null;
            }
        }

        public string RecupererIdProgramme(string nomProgramme)
        {
            ecritLog("BRIDATOEspaceClient : RecupererIdProgramme");
            try
            {
                BRIDATO.Util.BRIDATOEspaceClient util = new BRIDATO.Util.BRIDATOEspaceClient("", "/v1/espace-client");
                // Only the first program returned is used; a null or empty answer is turned into
                // an exception.
                var programmes = util.RecupererIdProgrammes(new[] { nomProgramme });
                if (programmes == null || programmes.Length == 0)
                {
                    throw new Exception("Aucun programme trouvé");
                }

                return programmes[0].idProgramme.ToString();
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de la récupération de l'identifiant du programme.";
                _errmsgcomplet = ex.Message;
                // Returns an empty string on failure, unlike the other lookups, which return null.
                return "";
            }
        }


        #endregion
    }
}
