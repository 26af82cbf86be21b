using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Gestion.Connexion.Enum;
using BRIDATO.DiaClient.Metier;
using BRIDATO.DiaClient.Metier.BridatoPaie.GED;
using BRIDATO.PaieExpert.Metier;
using BRIDATO.PaieExpert.Metier.API_Oppus;
using NordaVex.Ged;
using NordaVex.Paie;
using NordaVex.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordaVex.BRIDATOPaie
{
    /// <summary>
    /// Class réprésentant un DIA ayant qqch en rapport avec ACDPAIE pour des connexions dites ACDPAIE
    /// </summary>
    public class DiaBRIDATOPaie : BRIDATOPaieConnexion
    {
        /// <summary>
        /// code critère (c) de document qui sera toujours présent indépendament du code de document
        /// Il permet ecrtaines relations avec l'applciation Paie et pour l'heurre la ged
        /// </summary>
        public const string CODE_CRITERE_TYPEDOC = "TYPEDOC";
        /// <summary>
        /// code critère (c) de document qui sera toujours présent indépendament du code de document
        /// Il permet ecrtaines relations avec l'applciation Paie et pour l'heurre la ged
        /// </summary>
        public const string CODE_CRITERE_CTTACDPAIE = "CTTACDPAIE";

        /// <summary>
        /// Replaced by a new instance at the start of every document search below, so it only ever
        /// holds the instance built by the last search.
        /// </summary>
        internal BRIDATOMetierGed metier;

        #region pour gestion document dans la ged
        /// <summary> identifiant DSN_ID de critère gérant l'id d'une dsn</summary>
        public const string GED_ID_DSN = "DSN_ID";
        /// <summary> valeur à mettre dans le champ C_VALEUR du crit DSN_id désignant l'id dsn de la table dsn_dsn</summary>
        public const string GED_NE_ID_FLUX = "ID";
        /// <summary> valeur à mettre dans le champ C_VALEUR du crit STATUT</summary>
        public const string GED_NE_STATUT = "STATUT";
        /// <summary> valeur à mettre dans le champ C_VALEUR du crit CAISSE_ID</summary>
        public const string GED_NE_ID_CAISSE = "CAISSE_ID";
        ///<summary> évaluer à 1 pour OUI 0 pour non de type (N) </summary>
        public const string GED_NE_DELEGATAIRE = "DELEG";
        /// <summary> code nature de document de type (C) </summary>
        public const string GED_NE_CODE_NATURE = "NATURE";
        ///<summary> date à mettre dans le champ DATE_PUBL (D) </summary>
        public const string GED_NE_DATE_PUBL = "DATE_PUBL";
        ///<summary> Date production de document de type (D) </summary>
        public const string GED_NE_DATE_PROD = "DATE_PROD";
        #endregion

        #region Codes prédéfinis pour document de modèle
        /// <summary> Solde de tout compte </summary>
        public const string ModeleSoldeToutCompte = "SOLDE_TOUT_COMPTE";

        /// <summary> Document d'attestation de travail imprimé en fin de paie mais sans portabilité de prévoyance </summary>
        public const string ModeleCertificatTvl = "CERTIFICAT_TVL";

        /// <summary> Document d'attestation de travail imprimé en fin de paie avec portabilité de prévoyance </summary>
        public const string ModeleCertificatTvlPrevoyance = "CERTIFICAT_TVL_PREV";

        /// <summary> Document d'attestation de travail imprimé en fin de paie avec portabilité de complémentaire santé </summary>
        public const string ModeleCertificatTvlMutuelle = "CERTIFICAT_TVL_MUT";

        /// <summary> Document d'attestation de travail imprimé en fin de paie sans portabilité </summary>
        public const string ModeleCertificatTvlSansPortabilite = "CERTIFICAT_TVL_SANS_PORT";

        /// <summary> Document de contrat de travail à durée indéterminée à temps partiel </summary>
        public const string ModeleContratDureeInderTempsPartiel = "CONTRAT_CDI_TEMPS_PARTIEL";

        /// <summary> Document de contrat de travail à durée indéterminée à temps plein </summary>
        public const string ModeleContratDureeInderTempsPlein = "CONTRAT_CDI_TEMPS_PLEIN";

        /// <summary> Document de contrat de travail à durée déterminée à temps plein </summary>
        public const string ModeleContratDureeDerTempsPlein = "CONTRAT_CDD_TEMPS_PLEIN";

        /// <summary> Document de contrat de travail à durée déterminée à temps partiel </summary>
        public const string ModeleContratDureeDerTempsPartiel = "CONTRAT_CDD_TEMPS_PARTIEL";

        /// <summary> Courrier de reprise </summary>
        public const string ModeleCourrierReprise = "COURRIER_REPRISE";

        /// <summary> Permet de choisir le modele type cabinet pour la fonction RecupererModeleCabinet </summary>
        public const string PaieModeleCabinet = "CABINET";

        /// <summary> Permet de choisir le modele type dossier pour les fonctions RecupererModeleDossier et SauverModeleDossier </summary>
        public const string PaieModeleDossier = "DOSSIER";
        #endregion

        /// <summary>
        /// Supprimer les connexions SQL en attente pour ce processus
        /// </summary>
        public void SupprimerConnexionsEnAttente()
        {
            // Called through the type rather than this connection, so it acts on pending
            // connections of the whole process, not only on CnxDia.
            BRIDATO.SQL.BRIDATOBddMySQLCnx.SupprimerConnexionsEnAttente();
        }

        /// <summary>
        /// Récupération du profil d'accès sur BRIDATOPaie
        /// </summary>
        /// <param name="sadrcode">adresse à regarder</param>
        /// <returns>string</returns>
        public string RecupererProfilAcces(string sadrcode)
        {
            // Clears the previous error first, so an error read after this call belongs to this
            // call only.
            RazErreur();
            if (!EstConnecte)
            {
                // Not connected and failure both return an empty string, so callers cannot tell
                // them apart from the result alone.
                return "";
            }
            try
            {
                // Récupération des infos dossier et cabinet
                BRIDATOMetierDossier metierDossier = new(CnxDia);
                // Sets the current address on the shared connection before the profile lookup. It
                // stays set afterwards, and the GED methods in this class read
                // CnxDia.adresseEnCours.idId.
                CnxDia.adresseEnCours = metierDossier.getDossier(sadrcode, false);

                // Récupération du profil d'accès
                BRIDATO.DiaClient.Metier.BridatoPaie.Securite.BRIDATOObjetProfil profil = new BRIDATO.DiaClient.Metier.BridatoPaie.Securite.BRIDATOMetierSecurite(this.CnxDia).RecupererProfilDossierCourant();

                // A missing profile returns "AUCUN", so callers can tell it apart from the empty
                // string returned on error or when not connected.
                if (profil is null)
                {
                    return "AUCUN";
                }

                return profil.Libelle;
            }
            catch (Exception ex)
            {
                SetErreur($"Erreur lors de la récupération du profil d'accès du {CnxDia.RecupererTerminologie("ADRESSE", false).ToLower()}", ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Création ou la mise à jour de la base paie ds dossier par rapport.
        /// </summary>
        /// <param name="PeriodeSurCreation">Obligatoire lors de la première insertion</param>
        /// <returns></returns>
        public bool CreeMajBaseBRIDATOPaie(string PeriodeSurCreation)
        {
            RazErreur();
            if (!EstConnecte)
            {
                return false;
            }

            // Any exception from the steps below is reported through SetErreur and turns the
            // result into false.
            try
            {
                // Récupère les données de la base dossier si elle ne l'est pas déjà
                var cnx = CnxDia.GetConnexionPaieAdresseEnCours();
                // When there is no paie connection for the current address, this step is skipped
                // without error and the creation below still runs.
                cnx?.RecupererVersionBase(true);

                // Création/mise à jour de la base
                new BRIDATOMetierPaieExpert(CnxDia, PeriodeSurCreation);
                // True only means the constructor above finished without throwing. The created
                // object is not kept.
                return true;
            }
            catch (Exception e)
            {
                SetErreur("Erreur lors de la création ou de la mise à jour de la base paie_dossier", e.Message);
            }
            return false;
        }

        #region Gestion Option pour ACDPAIE
        /// <summary>
        /// Retourne si l'option Paie est disponible pour cet utilisateurs
        /// Dans le cas où la connexion n'est pas informée à sopn objet dia ou qu'elle est faite sur une
        /// connexion non pleine, aucune information ne sera vu
        /// </summary>
        /// <returns></returns>
        public bool IsOptionBRIDATOPaieDisponible()
        {
            RazErreur();
            if (!EstConnecte)
            {
                return false;
            }

            // Needs a live connection, checked just above; otherwise false is returned without any
            // error being set.
            return CnxDia.isOptionDisponible(BRIDATOEnumOption.PAIE_V4);
        }
        #endregion

        #region documents ds la ged

        /// <summary>
        /// Retourne les documents de la ged données la GED elle même datée par leur daa_id calculé à partir des critères
        /// </summary>
        /// <param name="filtreCritere">Critere(s) de recherche(s) des fichiers de CE DOSSIER</param>
        /// <returns>les valeurs du critère CTTACDPAIE des documents correspondant aux citères de la recherche</returns>
        public string[] GetDocumentsCritereCTTACDPAIE(BRIDATOFiltreCritere filtreCritere)
        {
            RazErreur();
            // A null filter, null conditions or an empty list returns null with an error. An empty
            // array means the search ran and matched nothing, or failed partway.
            if (filtreCritere?.conditions == null || filtreCritere.conditions.Count < 1)
            {
                SetErreur("Erreur le tableau de critères est vide", "");
                return null;
            }

            // Constution du filtre avancé
            BRIDATOGedFiltreCritere criteres = new()
            {
                criteres = [.. filtreCritere.conditions]
            };
            BRIDATOGedFiltre filtre = new()
            {
                filtreAvance = new BRIDATOGedFiltreAvance()
                {
                    filtreCritere = criteres
                }
            };

            // Values are collected here so a failure inside the loop still returns what was
            // gathered before it.
            List<string> retour = [];

            try
            {
                // Searches under CnxDia.adresseEnCours, so the current address must be set before
                // calling, for example through RecupererProfilAcces.
                metier = new BRIDATOMetierGed(CnxDia);

                // récupération la table des CRIT document pour en lire les infos après
                BRIDATOTableDoc_crit tableCritere = new(CnxDia);

                // récupération des documents pour contrôler que les 2 critères spécifiques sont seulement dans cet ensemble
                BRIDATOEnrDoc_arbo_adr[] documents = metier.recupereListeDocument(CnxDia.adresseEnCours.idId, filtre);

                // récupération les critères des documents, on les joint au plan de classement pour le prochain parcours "pour ne pas faire un nouveau parcours
                foreach (BRIDATOEnrDoc_arbo_adr d in documents)
                {
                    // récupération des crit du document
                    List<BRIDATOEnrDoc_crit> criteres1 = [];
                    // A criterion filled with only the document id selects every criterion of that
                    // one document. There is one query per document, so cost grows with the number
                    // of documents found.
                    BRIDATOEnrDoc_crit crit1 = new()
                    {
                        oDoc_arbo_adr = new BRIDATOEnrDoc_arbo_adr
                        {
                            idId = d.idId
                        }
                    };
                    criteres1.Add(crit1);
                    tableCritere.SQLSelectEnregistrements([.. criteres1]);
                    // The table object is reused for every document, so the criteria are read
                    // right after the select for this document and before the next one runs.
                    d.criteres = tableCritere.enregistrements;

                    // on commence à filtrer les documents valides pour la recherche de avance
                    foreach (BRIDATOEnrDoc_crit c in d.criteres)
                    {
                        // Every CTTACDPAIE criterion adds its value. A document with two such
                        // criteria adds two values, and duplicates across documents are kept.
                        if (c.sCodeCritere == CODE_CRITERE_CTTACDPAIE)
                        {
                            retour.Add(c.sValeur);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the values gathered so far are still returned, not null, and the
                // error is only visible through SetErreur.
                SetErreur($"Erreur lors de la récupération des documents", ex.Message);
            }

            return [.. retour];
        }

        /// <summary>
        /// Retourne les documents de la ged données la GED elle même datée par leur daa_id calculé à partir des critères
        /// </summary>
        /// <param name="filtreCritere">Critere(s) de recherche(s) des fichiers de CE DOSSIER</param>
        /// <returns>les daa_id des documents correspondant aux citères de la recherche et au contrat</returns>
        public string[] GetDocumentDaaIdAvecCritereCTTACDPAIE(BRIDATOFiltreCritere filtreCritere, int idContrat = 0)
        {
            // Same rule as above: null or empty conditions give null plus an error, while no match
            // gives an empty array.
            if (filtreCritere?.conditions == null || filtreCritere.conditions.Count < 1)
            {
                SetErreur("Erreur le tableau de critères est vide", "");
                return null;
            }

            // Constution du filtre avancé
            BRIDATOGedFiltreCritere criteres = new()
            {
                criteres = [.. filtreCritere.conditions]
            };
            BRIDATOGedFiltre filtre = new()
            {
                filtreAvance = new BRIDATOGedFiltreAvance()
                {
                    filtreCritere = criteres
                }
            };

            List<string> retour = [];

            try
            {
                metier = new BRIDATOMetierGed(CnxDia);

                // récupération la table des CRIT document pour en lire les infos après
                BRIDATOTableDoc_crit tableCritere = new(CnxDia);

                // récupération des documents pour contrôler que les 2 critères spécifiques sont seulement dans cet ensemble
                BRIDATOEnrDoc_arbo_adr[] documents = metier.recupereListeDocument(CnxDia.adresseEnCours.idId, filtre);

                // récupération les critères des documents, on les joint au plan de classement pour le prochain parcours "pour ne pas faire un nouveau parcours
                foreach (BRIDATOEnrDoc_arbo_adr d in documents)
                {
                    // récupération des crit du document
                    List<BRIDATOEnrDoc_crit> criteres1 = [];
                    BRIDATOEnrDoc_crit crit1 = new()
                    {
                        oDoc_arbo_adr = new BRIDATOEnrDoc_arbo_adr
                        {
                            idId = d.idId
                        }
                    };
                    criteres1.Add(crit1);
                    tableCritere.SQLSelectEnregistrements([.. criteres1]);
                    d.criteres = tableCritere.enregistrements;

                    // on commence à filtrer les documents valides pour la recherche de avance
                    foreach (BRIDATOEnrDoc_crit c in d.criteres)
                    {
                        // Plain string comparison with the contract id. With the default idContrat
                        // 0, only criteria whose value is exactly "0" match. For idContrat 12,
                        // "12" matches but "012" does not.
                        if (c.sCodeCritere == CODE_CRITERE_CTTACDPAIE && c.sValeur == idContrat.ToString())
                        {
                            // A document is added once per matching criterion, so the same id can
                            // appear more than once.
                            retour.Add(d.idId.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // As in the previous method, a failure returns the ids found so far.
                SetErreur($"Erreur lors de la récupération du daa_id du document", ex.Message);
            }

            return [.. retour];
        }
        #endregion
        #region param service BRIDATOPaie
        /// <summary>
        /// Récupération des paramètres du service BRIDATOPaie pour l'environnement de l'établissement
        /// </summary>
        /// <param name="codeCabinet"></param>
        /// <returns></returns>
        public BRIDATOPaieParametres RecupererParametres(string codeCabinet)
        {
            // env is used without a null check, so the cabinet code must resolve to an environment
            // or env.sCode throws to the caller. This method has no try/catch.
            BRIDATOEnrEnvironnement env = CnxDia.RecupererEnvironnementPaieSelonCabinet(codeCabinet);
            BRIDATO.BaseSysteme.Gestion.Parametres.Modele.BRIDATOModeleServiceBRIDATOPaieCalcul service = new BRIDATO.DiaClient.Metier.BridatoPaie.BRIDATOMetierParamServiceBRIDATOPaie(CnxDia).RecupererModeleServiceBRIDATOPaieCalcul(env.sCode);

            // With no service model, the three service fields stay null while both server
            // addresses are still filled from the environment.
            string url = service?.Serveur;
            string version = service?.Version;
            string versionParametrage = service?.VersionParametrage;

            return new BRIDATOPaieParametres()
            {
                AdresseServeurDossiers = env.sSrvdataAcdpaie,
                AdresseServeurCommuns = env.sSrvcommunAcdpaie,
                AdresseServiceCalcul = url,
                VersionService = version,
                VersionParametrage = versionParametrage
            };
        }
        #endregion

        #region ged teledeclaration
        /// <summary>Renvoi le PlanDeClassementAdrId </summary>
        /// <returns>PlanDeClassementAdrId en tant que string</returns>
        public string RecupererArbogedidRetoursCRMs()
        {
            RazErreur();

            BRIDATOMetierGedTeledeclarationDsn metier = new(CnxDia);

            // The id is turned into a string before it is returned to the caller.
            return metier.GetIdPlanDeClassementReceptions().ToString();
        }

        /// <summary>Renvoi le PlanDeClassementAdrId </summary>
        /// <returns>PlanDeClassementAdrId en tant que string</returns>
        public string RecupererArbogedIdDSNADeposer()
        {
            RazErreur();

            BRIDATOMetierGedTeledeclarationDsn metier = new(CnxDia);

            return metier.GetIdPlanDeClassementDsnADeposer().ToString();
        }

        /// <summary>Renvoi le PlanDeClassementAdrId </summary>
        /// <returns>PlanDeClassementAdrId en tant que string</returns>
        public string RecupererArbogedIdDSNHistoDepot()
        {
            RazErreur();

            BRIDATOMetierGedTeledeclarationDsn metier = new(CnxDia);

            return metier.GetIdPlanDeClassementDsnHistoDepot().ToString();
        }

        /// <summary>
        /// <para>Déplace un fichier DSN à déposer dans le répertoire HistoriqueAdrId de d'BRIDATOPaie_TeleDeclaration_DSN.</para>
        /// <para>Permet de nettoyer le répertoire de dépôt pour y remettre une autre DSN.</para>
        /// </summary>
        /// <param name="dsnId"></param>
        public void DeplacerFichierDsnDansHistoDepot(int dsnId)
        {
            RazErreur();

            BRIDATOMetierGedTeledeclarationDsn metier = new(CnxDia);

            // Looks up only the current address, so the DSN must belong to the dossier set in
            // CnxDia.adresseEnCours.
            BRIDATOEnrDoc_arbo_adr[] aDeposer = metier.RecupererDocumentsDsnADeposerParDsnId(new int[] { dsnId }, CnxDia.adresseEnCours.idId);

            // Nothing is moved when no document matches, and no error is set.
            if (aDeposer is not null && aDeposer.Any())
            {
                metier.DeplacerDsnsVersHistorique(aDeposer);
            }
        }

        /// <summary>
        /// <para>Récupère le fichier DSN à déposer dans le répertoire d'BRIDATOPaie_TeleDeclaration_DSN.</para>
        /// <para>Déplace un fichier à déposer de l'historique dans le répertoire ADéposer d'BRIDATOPaie_TeleDeclaration_DSN;</para>
        /// </summary>
        /// <param name="dsnId"></param>
        public void DeplacerFichierDsnDansDepot(int dsnId)
        {
            RazErreur();

            BRIDATOMetierGedTeledeclarationDsn metier = new(CnxDia);


            // Several history documents can match one DSN. Only the one with the highest idId is
            // moved back for filing.
            BRIDATOEnrDoc_arbo_adr aDeposer = metier
                .RecupererDocumentsDsnHistoriqueParDsnId(new int[] { dsnId }, CnxDia.adresseEnCours.idId)
                .OrderByDescending(d => d.idId)
                .FirstOrDefault();

            if (aDeposer is not null)
            {
                metier.DeplacerDsnADeposer(aDeposer);
            }
        }
        #endregion ged teledeclaration

        #region GED Paie modèles

        /// <summary>
        /// Récupérer un modèle en fonction du type du modèle dans la GED Paie pour le dossier en cours
        /// </summary>
        /// <param name="identifiantModele">Identifiant MODELE du document</param>
        /// <param name="PaieModele">Type de modèle à utiliser <see cref="PaieModeleDossier"/> OU <see cref="PaieModeleCabinet"/></param>
        /// <returns>Fichier de type Document, si le fichier demandé n'existe pas, renvoi null </returns>
        public BRIDATODocument RecupererModeleDossier(string identifiantModele, string PaieModele)
        {
            // Passes 0 as the contract, like SauverModeleDossier, so lookup and save address the
            // same model.
            BRIDATOEnrDoc_arbo_adr retour = new BRIDATOMetierGedPaieModeles(CnxDia).RecupererModele(CnxDia.adresseEnCours.idId, identifiantModele, PaieModele, 0);
            if (retour is not null)
            {
                // On renvoi le document trouvé
                return new BRIDATODocument(retour);
            }
            // Pas de document trouvé
            return null;
        }

        /// <summary>
        /// Récupérer un modèle en fonction du type du modèle dans la GED Paie pour le CABINET en cours
        /// </summary>
        /// <param name="adrIdDossierCabinet">adrId du dossier modèle contenant le dossier du document</param>
        /// <param name="identifiantModele">Identifiant MODELE du document</param>
        /// <param name="PaieModele">Type de modèle à utiliser <see cref="PaieModeleDossier"/> OU <see cref="PaieModeleCabinet"/></param>
        /// <returns>Fichier de type Document, si le fichier demandé n'existe pas, renvoi null </returns>
        public BRIDATODocument RecupererModeleCabinet(int adrIdDossierCabinet, string identifiantModele, string PaieModele)
        {
            // Uses the given address instead of adresseEnCours, so it does not depend on the
            // current dossier.
            BRIDATOEnrDoc_arbo_adr retour = new BRIDATOMetierGedPaieModeles(CnxDia).RecupererModele(adrIdDossierCabinet, identifiantModele, PaieModele, 0);
            if (retour is not null)
            {
                // On renvoi le document trouvé
                return new BRIDATODocument(retour);
            }
            // Pas de document trouvé
            return null;
        }

        /// <summary>
        /// Récupérer un modèle en fonction du type du modèle dans la GED Paie de contrat
        /// </summary>
        /// <param name="identifiantModele">Identifiant MODELE du document</param>
        /// <param name="PaieModele">Type de modèle à utiliser <see cref="PaieModeleDossier"/> OU <see cref="PaieModeleCabinet"/></param>
        /// <returns>Fichier de type Document, si le fichier demandé n'existe pas, renvoi null </returns>
        public BRIDATODocument RecupererModeleContrat(string identifiantModele, int idContrat, string PaieModele)
        {
            // With idContrat 0 this performs the same lookup as RecupererModeleDossier.
            BRIDATOEnrDoc_arbo_adr retour = new BRIDATOMetierGedPaieModeles(CnxDia).RecupererModele(CnxDia.adresseEnCours.idId, identifiantModele, PaieModele, idContrat);
            if (retour is not null)
            {
                // On renvoi le document trouvé
                return new BRIDATODocument(retour);
            }
            // Pas de document trouvé
            return null;
        }

        /// <summary>
        /// Sauvegarder un modèle dans la GED Paie pour le dossier en cours
        /// </summary>
        /// <param name="identifiantModele">Identifiant MODELE du document</param>
        /// <param name="fichier">Chemin du fichier du document</param>
        /// <param name="PaieModele">Type de modèle à utiliser <see cref="PaieModeleDossier"/> OU <see cref="PaieModeleCabinet"/></param>
        public void SauverModeleDossier(string identifiantModele, string fichier, string PaieModele)
        {
            // Saves under CnxDia.adresseEnCours with contract 0, the same key
            // RecupererModeleDossier reads.
            new BRIDATOMetierGedPaieModeles(CnxDia).SauverModele(CnxDia.adresseEnCours.idId, identifiantModele, fichier, PaieModele, 0);
        }

        /// <summary>
        /// Sauvegarder un modèle dans la GED Paie pour le CABINET en cours
        /// </summary>
        /// <param name="adrIdDossierCabinet">adrId du dossier modèle contenant le dossier du document</param>
        /// <param name="identifiantModele">Identifiant MODELE du document</param>
        /// <param name="fichier">Chemin du fichier du document</param>
        /// <param name="PaieModele">Type de modèle à utiliser <see cref="PaieModeleDossier"/> OU <see cref="PaieModeleCabinet"/></param>
        public void SauverModeleCabinet(int adrIdDossierCabinet, string identifiantModele, string fichier, string PaieModele)
        {
            // Saves under the given address, matching the key RecupererModeleCabinet reads.
            new BRIDATOMetierGedPaieModeles(CnxDia).SauverModele(adrIdDossierCabinet, identifiantModele, fichier, PaieModele, 0);
        }

        /// <summary>
        /// Sauvegarder un modèle dans la GED Paie d'un contrat
        /// </summary>
        /// <param name="identifiantModele">Identifiant MODELE du document</param>
        /// <param name="fichier">Chemin du fichier du document</param>
        /// <param name="idContrat">Id du contrat du modèle</param>
        /// <param name="PaieModele">Type de modèle à utiliser <see cref="PaieModeleDossier"/> OU <see cref="PaieModeleCabinet"/></param>
        public void SauverModeleContrat(string identifiantModele, string fichier, int idContrat, string PaieModele)
        {
            // Saves under the current address and this contract, the key RecupererModeleContrat
            // reads with the same idContrat.
            new BRIDATOMetierGedPaieModeles(CnxDia).SauverModele(CnxDia.adresseEnCours.idId, identifiantModele, fichier, PaieModele, idContrat);
        }
        #endregion GED Paie modèles

        #region BRIDATO.PaieExpert.Metier.API_Oppus
        /// <summary>
        /// Valider si le token est valide ou pas
        /// </summary>
        /// <param name="token">Token récupéré après la connexion à l'API</param>
        /// <returns>true si le token est valide</returns>
        public bool ValiderTokenAsync(string token)
        {
            BRIDATOMetierAPIOppusCommun metier = new BRIDATOMetierAPIOppusCommun(CnxDia);
            // Network setup runs on every call, after the business object is built and before the
            // request. Both API methods keep this order.
            BRIDATOReseau.Initialiser();

            // Despite the Async suffix, this blocks until the check completes and returns the
            // result directly.
            return metier.ValiderToken(token);
        }
        /// <summary>
        /// Télécharger la liste des fichiers liés de l'établissement selon l'application
        /// </summary>
        /// <param name="idEtab">ID de l'établissement</param>
        /// <param name="planClass">PlanDeClassement de la GED Paie, il défini dans quelle application on souhaite télécharger</param>
        /// <returns></returns>
        public string TelechargerDocumentsEtabOppus(int idEtab, int planClass)
        {
            BRIDATOMetierAPIOppus metier = new BRIDATOMetierAPIOppus(CnxDia);
            BRIDATOReseau.Initialiser();

            return metier.TelechargerDocumentsEtabOppus(idEtab, planClass);
        }
        #endregion

        /// <summary>
        /// Lire le fichier desc.dal du Sys
        /// </summary>
        /// <param name="repertoire"></param>
        /// <returns></returns>
        public string RecupererFichierStructDalBasePaie(string repertoire, string nomFichier)
        {
            // Goes through the common paie connection, not the dossier one, so it does not depend
            // on the current address.
            return new BRIDATOMetierCommun(CnxDia.getConnexionPaieCommun()).RecupererFichierStructDalBasePaie(repertoire, nomFichier);
        }
    }
}
