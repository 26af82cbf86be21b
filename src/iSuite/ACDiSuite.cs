/*
 * Connects to DiaClient with a minimum version check, then builds sign-in URLs for the
 * iSuiteExpert web portal for a collaborator, a dossier or a web user. Each generator checks the
 * connection and its input, reads the portal URL from the parameters, asks BRIDATOMetierSessionWeb
 * for a token and returns the URL with that token appended; any failure sets errmsg and returns an
 * empty string. Session variables added with ajouteVariableSession are kept in one dictionary and
 * passed to every token request until supprimeVariablesSession clears them.
 */
using System;
using System.Runtime.InteropServices;
using BRIDATO.Util;
using NordaVex.Connexion;
using BRIDATO.DiaClient.Metier;
using System.Collections.Generic;
using BRIDATO.DiaClient.Gestion;

namespace NordaVex.iSuite
{
    [ClassInterface(ClassInterfaceType.None)]
    public class ACDiSuite : BRIDATOCommon, IACDiSuite
    {
        private BRIDATOEnrAdresse oadresse;
        /// <summary>
        /// Created on the first ajouteVariableSession call and null until then; the generators pass
        /// it on as it is, null included.
        /// </summary>
        private Dictionary<string, string> VarSessionAajouter;

        public ACDiSuite() { }

        /// <summary>
        /// The base connection must succeed before the version check. If checkVersion(600) fails,
        /// the method returns false with a message even though the base connection was opened.
        /// </summary>
        public override bool Connect(string psUser, string psPass, string psServeur,string psBase)
        {
            if (base.Connect(psUser, psPass, psServeur, psBase))
            {
                if (!checkVersion(600))
                {
                    _errmsg = "La version de DiaClient installée n'est pas compatible. Version 14.000 Minimum";
                    _errmsgcomplet = _errmsg;
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up the dossier by code and makes it the connection's current dossier. When not
        /// connected, it returns false without setting a message.
        /// </summary>
        public bool SetCodeDossier(string sadrcode)
        {
            razError();
            if (!bConnect)
                return false;

            ecritLog("ACDiSuite : SetCodeDossier " + sadrcode);

            try
            {
                BRIDATOMetierDossier macd = new BRIDATOMetierDossier(cnxDia);
                // If no dossier matches and getDossier returns null, reading idId on the next line
                // throws, and the catch reports the failure.
                oadresse = macd.getDossier(sadrcode);
                cnxDia.changeDossierCourant(oadresse.idId);
                // The result is the connection state after the switch, not just whether the lookup
                // worked.
                return isConnecte();
            }
            catch (Exception ex)
            {
                // The message names the entity with the connection's terminology for ADRESSE, in
                // lower case; the exception text goes to errmsgcomplet.
                _errmsg = "Erreur lors de la recupération du " + cnxDia.RecupererTerminologie("ADRESSE").ToLower();
                _errmsgcomplet = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the portal URL with a token for the collaborator colcode, or an empty string
        /// with errmsg set.
        /// </summary>
        public string genereSessionCollab(string colcode)
        {
            try
            {
                razError();
                if (!bConnect)
                {
                    errmsg = "Non connecté";
                    return "";
                }

                if(string.IsNullOrEmpty(colcode))
                {
                    errmsg = "un code collaborateur est obligatoire";
                    return "";
                }

                BRIDATOEnrCollab collab = new BRIDATOMetierCollab(cnxDia).RecupererCollaborateur(colcode, true);

                if(collab!=null)
                {
                    // Web connection mode 1 refuses access, and mode 2 asks the user to redefine
                    // the password on the portal first; any other value goes on to token
                    // generation.
                    switch(collab. iModecnxweb)
                    {
                        case 1:
                            errmsg = "Vous n'êtes pas autorisé à vous connecter à iSuiteExpert. Veuillez contacter votre administrateur.";
                            return "";

                        case 2:
                            errmsg = "La connexion directe à iSuiteExpert n'est pas possible. \n Votre mot de passe vient de vous être attribué. Veuillez vous connecter directement sur iSuiteExpert afin de le rédéfinir puis ressayer .";
                            return "";
                    }
                }
                else
                {
                    errmsg = "le collaborateur "+colcode+ " n'est pas renseigné dans DiaClient";
                    return "";
                }

                string urlIsuite = new BRIDATOMetieriSuiteExpert(cnxDia).RecupererUrliSuiteExpert();
                if(String.IsNullOrEmpty(urlIsuite))
                {
                    errmsg = "Aucune url pour le portail SuiteExpert n'est définit dans les parametres. Veuillez la configurer via le menu administration configurer dans Diaclient.";
                    return "";
                }


                // The token is built for the collaborator record together with any pending session
                // variables.
                string uuid = new BRIDATOMetierSessionWeb(cnxDia).GenererJetonIdentification(collab, VarSessionAajouter);
                if (String.IsNullOrEmpty(uuid))
                {
                    errmsg = "Aucun uuid n'a été généré pour cette connexion";
                    return "";
                }

                // For a portal URL U and a token T, the result is U?uuid=T.
                return urlIsuite+"?uuid="+uuid;
            }
            catch (Exception ex)
            {
                errmsg = "Erreur lors de la récuperation de la session web pour le collaborateur.";
                errmsgcomplet = ex.Message;
                return "";
            }

        }

        /// <summary>
        /// Same sequence as genereSessionCollab, but for a dossier looked up by code; it checks no
        /// web connection mode and does not change the current dossier.
        /// </summary>
        public string genereSessionDossier(string adrcode)
        {
            try
            {
                razError();
                BRIDATOEnrAdresse dossier = null;
                if (!bConnect)
                {
                    errmsg = "Non connecté";
                    return "";
                }

                if (String.IsNullOrEmpty(adrcode))
                {
                    errmsg = "un code dossier est obligatoire";
                    return "";
                }

                dossier = new BRIDATOMetierDossier(cnxDia).getDossier(adrcode);

                if (dossier == null)
                {
                    errmsg = "Aucun dossier ne correspond à au code " + adrcode;
                    return "";
                }

                string urlIsuite = new BRIDATOMetieriSuiteExpert(cnxDia).RecupererUrliSuiteExpert();
                if (String.IsNullOrEmpty(urlIsuite))
                {
                    errmsg = "Aucune url isuite n'est définit dans les parametres. Veuillez la configurer via le menu administration configurer dans Diaclient.";
                    return "";
                }


                // The token is requested for the dossier record instead of a collaborator, with
                // the same pending session variables.
                string uuid = new BRIDATOMetierSessionWeb(cnxDia).GenererJetonIdentification( dossier, VarSessionAajouter);
                if (String.IsNullOrEmpty(uuid))
                {
                    errmsg = "Aucun uuid n'a été généré pour cette connexion";
                    return "";
                }

                return urlIsuite + "?uuid=" + uuid;
            }
            catch (Exception ex)
            {
                errmsg = "Erreur lors de la récuperation de la session web pour le dossier.";
                errmsgcomplet = ex.Message;
                return "";
            }
        }

        /// <summary>
        /// Builds the portal URL for a web user found by email, following the same steps as the
        /// other generators.
        /// </summary>
        public string genereSessionUser(string email)
        {
            try
            {
                razError();                
                if (!bConnect)
                {
                    errmsg = "Non connecté";
                    return "";
                }

                if (String.IsNullOrEmpty(email))
                {
                    errmsg = "un email utilisateur est obligatoire";
                    return "";
                }

                // Unlike the other two generators, this one needs a current dossier already set on
                // the connection and returns an empty string otherwise.
                if(cnxDia.adresseEnCours==null)
                {
                    errmsg = "un dossier en cours est obligatoire pour effectuer cette action";
                    return "";
                }

                BRIDATOEnrWebuser_isuite webuser = new BRIDATOMetierIAdmin(cnxDia).RecupererUtilisateur(email);

                if (webuser == null)
                {
                    errmsg = "Aucun webuser ne correspond à l'email "+email;
                    return "";
                }

                string urlIsuite = new BRIDATOMetieriSuiteExpert(cnxDia).RecupererUrliSuiteExpert();
                if (String.IsNullOrEmpty(urlIsuite))
                {
                    errmsg = "Aucune url isuite n'est définit dans les parametres. Veuillez la configurer via le menu administration configurer dans Diaclient.";
                    return "";
                }


                string uuid = new BRIDATOMetierSessionWeb(cnxDia).GenererJetonIdentification(webuser, VarSessionAajouter);
                if (String.IsNullOrEmpty(uuid))
                {
                    errmsg = "Aucun uuid n'a été généré pour cette connexion";
                    return "";
                }

                return urlIsuite + "?uuid=" + uuid;
            }
            catch (Exception ex)
            {
                errmsg = "Erreur lors de la récupération de la session web pour le webuser " + email;
                errmsgcomplet = ex.Message;
                return "";
            }
        }

        /// <summary>
        /// Adds one variable for later tokens, and both the name and the value must be non-empty.
        /// Dictionary.Add throws ArgumentException for a name already present and nothing here
        /// catches it, so a name can be added again only after supprimeVariablesSession. An earlier
        /// errmsg is not reset by this method.
        /// </summary>
        public bool ajouteVariableSession(string varibale, string valeur)
        {
            if (string.IsNullOrEmpty(varibale))
            {
                errmsg = "la variable est obligatoire.";
                return false;
            }
            if (string.IsNullOrEmpty(valeur))
            {
                errmsg = "la valeur est obligatoire.";
                return false;
            }
            if(VarSessionAajouter==null)
            {
                VarSessionAajouter = new Dictionary<string, string>();
            }
            VarSessionAajouter.Add(varibale, valeur);
            return true;
        }

        /// <summary>
        /// Empties the pending variables but keeps the dictionary, so it returns false only when no
        /// variable was ever added, and true on every later call even if the dictionary is already
        /// empty.
        /// </summary>
        public bool supprimeVariablesSession()
        {
            if(VarSessionAajouter!=null)
            {
                VarSessionAajouter.Clear();
                return true;
            }
            return false;
        }
    }
}
