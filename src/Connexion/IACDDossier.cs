using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace NordaVex.Connexion
{
    /// <summary>
    /// Interface du dossier   
    /// </summary>
    [Guid("E4CF4BCC-860A-4026-85F0-7381E0C92EAE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDDossier
    {
        /// <summary>
        /// retourne le code du dossier
        /// </summary>
        string code
        {
            // Dossier code, the value taken by getDossier.
            get;
        }

        /// <summary>
        /// retourne l'id de ADRESSE du dossier
        /// </summary>
        string adrid
        {
            // Key taken by isDossierJFE, isDossierNetEntreprise and isDossierJeDeclare.
            get;
        }
        /// <summary>
        /// retourne le code pour la paie du dossier s'il fonctionne avec cette option 
        /// </summary>
        string codePaie
        {
            // Present only when the dossier uses payroll, per the summary. Expect it to be empty
            // otherwise.
            get;
        }

        /// <summary>
        /// retourne le code production pour la compta du dossier
        /// </summary>
        string codeCompta
        {
            // Production code for accounting.
            get;
        }

        /// <summary>
        /// retourne un tableau des options l'Isuite du dossier
        /// </summary>
        string[] optionIsuite
        {
            // Returns a string array, which COM passes as a SAFEARRAY of BSTR.
            get;
        }


        /// <summary>
        /// retourne BRIDATO ENTREPRISE ou non
        /// </summary>
        bool morale
        {
            // true when the dossier is a legal entity.
            get;
        }

        /// <summary>
        /// retourne le code pour la gestion commerciale du dossier s'il fonctionne avec cette option 
        /// </summary>
        string codeGesCom
        {
            // Present only when the dossier uses commercial management, per the summary.
            get;
        }

        /// <summary>
        /// retourne les informations relative à la societe
        /// </summary>
        Societe societe
        {
            // Returns the full Societe object, not just its code.
            get;
        }

        /// <summary>
        /// Retourne le code du titre du dossier
        /// </summary>
        string codeTitre
        {
            get;
        }
        /// <summary>
        /// Retourne le libellé du titre du dossier
        /// </summary>
        string libTitre
        {
            get;
        }

        /// <summary>
        /// Retourne le libellé du titre de l'entreprise ou du dossier
        /// </summary>
        string libTitreLong
        {
            get;
        }
        /// <summary>
        /// Retourne le nom du dossier
        /// </summary>
        string nom
        {
            get;
        }
        /// <summary>
        /// Retourne le prénom
        /// </summary>
        string prenom
        {
            get;
        }

        /// <summary>
        /// Retourne le nom phonétique du dossier
        /// </summary>
        string nomPhonique
        {
            get;
        }

        /// <summary>
        /// Retourne le code genre du dossier
        /// </summary>
        string codeGenre
        {
            get;
        }
        /// <summary>
        /// Retourne le libellé du genre du dossier
        /// </summary>
        string libGenre
        {
            get;
        }

        /// <summary>
        /// Retourne la 1ère ligne de l'adresse du dossier
        /// </summary>
        string adresse1
        {
            get;
        }
        /// <summary>
        /// Retourne la 2ème ligne de l'adresse du dossier
        /// </summary>
        string adresse2
        {
            get;
        }
        /// <summary>
        /// Retourne la 3ème ligne de l'adresse du dossier
        /// </summary>
        string adresse3
        {
            get;
        }
        /// <summary>
        /// Retourne la ville du dossier
        /// </summary>
        string ville
        {
            get;
        }
        /// <summary>
        /// Retourne le code postal de l'adresse ou du dossier
        /// </summary>
        string codePostal
        {
            get;
        }
        /// <summary>
        /// Retourne le code du pays du dossier
        /// </summary>
        string codePays
        {
            get;
        }
        /// <summary>
        /// Retourne le code 2 pour le pays
        /// </summary>
        string codeA2Pays
        {
            get;
        }
        /// <summary>
        /// Retourne le libéligé du pays
        /// </summary>
        string libPays
        {
            get;
        }

        /// <summary>
        /// Retourne le code de la région du dossier
        /// </summary>
        string codeRegion
        {
            get;
        }

        /// <summary>
        /// Retourne le libellé de la région
        /// </summary>
        string libRegion
        {
            get;
        }

        /// <summary>
        /// Retourne le code prescripteur
        /// </summary>
        Dossier prescripteur
        {
            // Returns a whole Dossier despite the summary speaking of a code. Check it for null
            // when there is no referrer.
            get;
        }

        /// <summary>
        /// Retourne le téléphone1
        /// </summary>
        string telephone1
        {
            get;
        }

        /// <summary>
        /// Retourne le téléphone2
        /// </summary>
        string telephone2
        {
            get;
        }

        /// <summary>
        /// Retourne le fax
        /// </summary>
        string fax
        {
            get;
        }

        /// <summary>
        /// Retourne le mail
        /// </summary>
        string email
        {
            get;
        }

        /// <summary>
        /// Retourne le web
        /// </summary>
        string web
        {
            get;
        }

        /// <summary>
        /// Retourne le memo1 du dossier
        /// </summary>
        string memo1
        {
            get;
        }

        /// <summary>
        /// Retourne le memo2 du dossier
        /// </summary>
        string memo2
        {
            get;
        }

        /// <summary>
        /// Retourne le memo3 du dossier
        /// </summary>
        string memo3
        {
            get;
        }




        /// <summary>
        /// Retourne le code de l'activité du dossier
        /// </summary>
        string codeActivite
        {
            get;
        }

        /// <summary>
        /// Retourne le libellé de l'activité du dossier
        /// </summary>
        string libActivite
        {
            get;
        }

        /// <summary>
        /// Retourne le code NAF du dossier
        /// </summary>
        string codeNAF
        {
            get;
        }
        /// <summary>
        /// Retourne le code juridique du dossier
        /// </summary>
        string codeJuridique
        {
            get;
        }

        /// <summary>
        /// Retourne le SIRET du dossier
        /// </summary>
        string SIRET
        {
            get;
        }

        /// <summary>
        /// Retourne le N° RC du dossier
        /// </summary>
        string NUMRC
        {
            get;
        }
        /// <summary>
        /// Retourne le N° de TVA du dossier
        /// </summary>
        string numeroTVA
        {
            get;
        }

        /// <summary>
        /// Retourne un N° de compte (Axalput, ANCV, C.I ou autres...)
        /// </summary>
        string numeroCompte
        {
            get;
        }
        /// <summary>
        /// Retourn le collaborateur tarificateur
        /// </summary>
        Collaborateur getcollaborateur(int niveau);

        /// <summary>
        /// Retourne un tableau des correspondants avec ou sans casquette en c#
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_DISPATCH, SafeArrayUserDefinedSubType = typeof(Correpondant))]
        Correpondant[] getcorrespondants(int casquette);

        /// <summary>
        /// CorId matches IACDCorrespondant.id.
        /// </summary>
        Correpondant getcorrespondant(string CorId);

        /// <summary>
        /// Same key as getcorrespondant, but resolved through a relation.
        /// </summary>
        Correpondant getcorrespondantRelation(string CorId);

        /// <summary>
        /// Retourner un dossier relation.
        /// </summary>
        Dossier getdossierRelation(string AdrCode);

        /// <summary>
        /// Finds a correspondant by identity fields rather than by id. The birth date is passed as
        /// a string.
        /// </summary>
        Correpondant getcorrespondantCivilite(string CorNom, string CorPrenom, string CorNomMarital, string CorDateNaiss);


        /// <summary>
        /// Retourne le code du tarif compta du dossier
        /// </summary>
        string codeTarif
        { get; }

        /// <summary>
        /// Retourne le code de la TVA Client
        /// </summary>
        string codeTVAClient
        { get; }

        /// <summary>
        /// Retourne la périodicité du reglement
        /// </summary>
        int periodeReglement
        { get; }

        /// <summary>
        /// retourne le délai de réglement
        /// </summary>
        int delaiReglement
        { get; }

        /// <summary>
        /// retourne vrai si le réglement est fin de mois
        /// </summary>
        bool reglementFindemois
        { get; }

        /// <summary>
        /// retourne true si periodicité reglement est "jour" et readonly
        /// </summary>
        string jourFindemois
        { get; }

        /// <summary>
        /// retourne le nombre d'échéances de réglement
        /// </summary>
        int nombreEcheanceReglement
        { get; }

        /// <summary>
        /// retourne true si réglement décadaire
        /// </summary>
        bool reglementDecadaire
        { get; }

        /// <summary>
        /// retourne le jour de la facturatin auto
        /// </summary>
        string jourFacturationAuto
        { get; }

        /// <summary>
        /// retourne le code réglement MHONORAIRE à récupérer sur le scontroles
        /// </summary>
        string codeReglement
        { get; }

        /// <summary>
        /// Retourne un tableau de banque du client
        /// </summary>
        Banque[] banques
        {
            // Returns an array. No count-and-index pair exists for banks.
            get;
        }

        /// <summary>
        /// Retourne le compte général OHIO du dossier
        /// </summary>
        string collectif
        { get; }

        /// <summary>
        /// Retourne la date d'entrée du dossier
        /// </summary>
        string dateEntree
        {
            // Dates on this interface are strings, not DateTime, so their format is fixed on the
            // component side.
            get;
        }

        /// <summary>
        /// Retourne la date de sortie du dossier
        /// </summary>
        string dateSortie
        {
            // Empty while the dossier has not left.
            get;
        }

        /// <summary>
        /// Retourne le motif de sortie du dossier
        /// </summary>
        string motifSortie
        {
            // Goes with dateSortie.
            get;
        }

        /// <summary>
        /// Retourne le code ventilation du client
        /// </summary>
        string codeVentilation
        { get; }

        /// <summary>
        /// Retourne le code groupe
        /// </summary>
        string codeGroupe
        { get; }

        /// <summary>
        /// Retourne le code titre de personne bonifié en auto ou en manuel
        /// </summary>
        string codeTitreFact
        {
            // The Fact members hold the invoicing identity and can differ from the main address
            // fields.
            get;
        }

        /// <summary>
        /// Retourne le nom bonifié en auto ou en manuel
        /// </summary>
        string nomFact
        {
            get;
        }
        /// <summary>
        /// Retourne la 1ère ligne d'adress bonifié en auto ou en manuel
        /// </summary>
        string adresse1Fact
        {
            get;
        }
        /// <summary>
        /// Retourne la 2ème ligne d'adress bonifié en auto ou en manuel
        /// </summary>
        string adresse2Fact
        {
            get;
        }
        /// <summary>
        /// Retourne la 3ème ligne d'adress bonifié en auto ou en manuel
        /// </summary>
        string adresse3Fact
        {
            get;
        }
        /// <summary>
        /// Retourne la ville bonifié en auto ou en manuel
        /// </summary>
        string villeFact
        {
            get;
        }
        /// <summary>
        /// Retourne le code postale bonifié en auto ou en manuel
        /// </summary>
        string codePostalFact
        {
            get;
        }
        /// <summary>
        /// Retourne le code pays bonifié en auto ou en manuel
        /// </summary>
        string codePaysFact
        {
            get;
        }

        /// <summary>
        /// Invoicing counterpart of codeA2Pays.
        /// </summary>
        string codeA2PaysFact
        {
            get;
        }

        /// <summary>
        /// Retourne le Libellé pays bonifié en auto ou en manuel
        /// </summary>
        string libPaysFact
        {
            get;
        }
        /// <summary>
        /// Retourne le code TVA bonifié en auto ou en manuel
        /// </summary>
        string numeroTVAFact
        {
            get;
        }

        /// <summary>
        /// Retourne le collaborateur qui a créer l'entreprise
        /// </summary>
        string collaborateurCreat
        { get; }

        /// <summary>
        /// Retourne le collaborateur qui a modifié le dossier
        /// </summary>
        string collaborateurModif
        { get; }
        /// <summary>
        /// Retourne la date de création du dossier
        /// </summary>
        string dateCreat
        { get; }

        /// <summary>
        /// Retourne la date de modification du dossier
        /// </summary>
        string dateModif
        { get; }

        /// <summary>
        /// Retourne le régime d'imposition, le nouveau nom est regime fiscal
        /// </summary>
        string regimeImposition
        { get; set; }

        /// <summary>
        /// Retourne le nom définitif du régime fiscal à la place de regime d'imposition
        /// </summary>
        string regimeFiscal
        { get; set; }

        /// <summary>
        /// retourne le régime fiscal de base REEL / SIMPLIFIE / MICRO / PARTICULIER / BNC / SALAIRE
        /// </summary>
        string typeRegimeFiscal
        { get; set; }


        /// <summary>
        /// Retourne la FRP du dossier   
        /// </summary>
        string FRP
        {
            // Read-only, unlike the regime properties above it, which also have setters.
            get;
        }

        /// <summary>
        /// Retourne le code du CDI du dossier
        /// </summary>
        string codeCDI
        {
            get;
        }


        /// <summary>
        /// Retourne la date de situation du patrimoine du dossier
        /// </summary>
        string INSP
        {
            get;
        }

        /// <summary>
        /// Retourne le type d'intégration fiscale du dossier
        /// </summary>
        string typeIntegrationFiscale
        {
            get;
        }
        /// <summary>
        /// Retourne le dossier de la société Mère
        /// </summary>
        Dossier societeMere
        {
            // Returns a Dossier, so a caller can walk up to the parent company.
            get;
        }
        /// <summary>
        /// Retourne si le dossier est une SSF
        /// </summary>
        bool SSF
        {
            // Boolean flag.
            get;
        }
        /// <summary>
        /// Retourne le dossier de la société SIE du dossier
        /// </summary>
        Dossier SIE
        {
            // These links return Dossier objects, which may be absent when nothing is linked.
            get;
        }

        /// <summary>
        /// Retourne le dossier du Conseil du dossier
        /// </summary>
        Dossier Conseil
        {
            get;
        }

        /// <summary>
        /// Retourne le dossier de l'OGA
        /// </summary>
        Dossier OGA
        {
            get;
        }

        /// <summary>
        /// Retourne le N° adhérent à l'OGA
        /// </summary>
        string numeroAdherentOGA
        {
            get;
        }

        /// <summary>
        /// Retourne l'année du suivi de l'OGA
        /// </summary>
        string anneeOGA
        {
            get;
        }

        /// <summary>
        /// retourne la date du suivi OGA
        /// </summary>
        string dateOGA
        {
            get;
        }


        /// <summary>
        /// retourne le numéro de l'agrément de l'OGA
        /// </summary>
        string numeroAgrementOGA
        {
            get;
        }

        /// <summary>
        /// Retourne le régime de la TVA
        /// </summary>
        string regimeTva
        { get; set; }

        /// <summary>
        /// Retourne la qualité pour la demande de location du logiciel d'un particulier.
        /// </summary>
        string qualite
        {
            // Read-only string.
            get;
        }

        /// <summary>
        /// Retourne la date/heure de modification
        /// </summary>
        string dateHeureModif
        {
            get;
        }

        /// <summary>
        /// Retourne la profession client
        /// </summary>
        string profession
        {
            get;
        }

        /// <summary>
        /// Retourne le nombre de part fiscales
        /// </summary>
        double nombrePart
        {
            // A double, because fiscal parts can be fractional, for example 2.5.
            get;
        }

        /// <summary>
        /// Retourne le code insee pour la commune
        /// </summary>
        string codeINSEE
        {
            get;
        }
        /// <summary>
        /// Retourne le nom marital pour un particulier
        /// </summary>
        string nomMarital
        {
            get;
        }

        /// <summary>
        /// Retourne le nom du département de naissance
        /// </summary>
        string departementNaissance
        {
            get;
        }

        /// <summary>
        /// Retourne le nom de la commune de naissance
        /// </summary>
        string communeNaissance
        {
            get;
        }
        /// <summary>
        /// Retourne le code insee de naissance
        /// </summary>
        string codeINSEENaissance
        {
            get;
        }

        /// <summary>
        /// Retourne la date de naissance
        /// </summary>
        string dateNaissance
        {
            get;
        }

        /// <summary>
        /// Retourne le code pays de naissance
        /// </summary>
        string codePaysNaissance
        {
            get;
        }


        /// <summary>
        /// Retourne le code A2 du pays de naissance
        /// </summary>
        string codeA2PaysNaissance
        {
            get;
        }

        /// <summary>
        /// Retourne le libellé du pays de naissance
        /// </summary>
        string libPaysNaissance
        {
            get;
        }

        /// <summary>
        /// Retourne le nombre de mois d'arrèt d'activité CDI
        /// </summary>
        int arretActivite
        {
            // Count of months.
            get;
        }

        /// <summary>
        /// Retourne l'exercice courant du dossier
        /// </summary>
        Exercice exerciceCourant
        {
            // Returns an Exercice object with dates and closing state.
            get;
        }

        /// <summary>
        /// Retourne si le dossier est tenu par BRIDATO
        /// </summary>
        string tenue
        { get; set; }


        /// <summary>
        /// Retourne si le dossier est dépens, recette ou recette non incédente
        /// </summary>
        string depenseRecette
        { get; set; }

        /// <summary>
        /// Retourne si le dossier peut être regroupé dans une histoire fiscale
        /// </summary>
        string integrationFiscale
        { get; set; }

        /// <summary>
        /// Retourne s'il y a besoin d emettre un synchroProd pour ce dossier
        /// </summary>
        bool isSynchroNecessaire(int iProduction);


        /// <summary>
        /// met à jpour la date de synchro du dossier
        /// </summary>
        void MajSynchro(int iProduction);

        /// <summary>
        /// Retourne si le dossier est un dossier AVAC
        /// </summary>
        bool isAvac
        {
            // Per-dossier form of IACDConnexion.IsAvac.
            get;
        }

        /// <summary>
        /// Retourne le code INSEE du pays du code postal du dossier
        /// </summary>
        string jurCodeInsee
        {
            // One of the few members that is both readable and writable.
            get;
            // The setter lets a caller change the stored INSEE code.
            set;
        }

        /// <summary>
        /// replique le dossier setup de BRIDATO WEB PILOT TDVIR
        /// retourne le nif du dossier
        /// </summary>
        string nif
        {
            // Same name as IACDCorrespondant.nif.
            get;
        }
        /// <summary>
        /// retourne le type d'assujetti pour OPTIMA TDVIR
        /// </summary>
        int typeAssujettiUnique
        {
            // Numeric code.
            get;
        }

        /// <summary>
        /// retourne le numéro de TVA intracomunautaire des dossier OPTIMA TDVIR
        /// </summary>

        string numTvaIntraAssujettiUnique
        {
            // A string, so leading characters are kept.
            get;
        }

        /// <summary>
        /// Retourne la date de sortie du dossier OPTIMA TDVIR
        /// </summary>
        bool sortieAssujettiUnique
        {
            // A bool even though the summary speaks of a date.
            get;
        }


        /// <summary>
        /// retourne le dossier de référence pour le calcul avec lequel la déclaration doit se remplir auto 
        /// </summary>
        Dossier dossierAssujettiUnique
        {
            // Dossier used as the reference for the declaration.
            get;
        }

        /// <summary>
        /// retourne le régime d'imposition pour le dossier  : REEL / SIMPLIFIE / MICRO / BNC / SALAIRES / PARTICULIER  
        /// </summary>
        string regimeTvaAssujettiUnique
        {
            // Same value set as typeRegimeFiscal.
            get;
        }
        /// <summary>
        ///  retourne la forme juridique de l'entreprise SARL, SA, SCP etc...
        /// </summary>
        string formeJuridiqueAssujettiUnique
        {
            // A free string, for example SARL.
            get;
        }

        /// <summary>
        /// Retourne le tableau des BRIDATORelationCorrespondant correspondants d'un dossier associé
        /// </summary>
        BRIDATORelationCorrespondant[] GetCorrespondantsAssocies
        {
            // Array form. getNbRelCorrespondant and getRelCorrespondant give the same data by
            // index.
            get;
        }

        /// <summary>
        /// retourne le nombre d'élement du tableau des relations correspondant
        /// </summary>
        int getNbRelCorrespondant
        {
            // Upper bound for getRelCorrespondant.
            get;
        }

        /// <summary>
        /// retourne le relation d'un correspondant à un dossier ayant l'item en paramètre
        /// </summary>
        BRIDATORelationCorrespondant getRelCorrespondant(int iPosition);

        /// <summary>
        /// Retourne le tableau des BRIDATORelationDossier dossiers associé d'un dossier
        /// </summary>
        BRIDATORelationDossier[] GetDossiersAssocies
        {
            // Array form. getNbRelDossier and getRelDossier give the same data by index.
            get;
        }

        /// <summary>
        /// retourne le nombre d'élement du tableau des relations dossier
        /// </summary>
        int getNbRelDossier
        {
            // Upper bound for getRelDossier.
            get;
        }

        /// <summary>
        /// retourne le relation d'un dossier associé à un dossier ayant l'item en paramètre
        /// </summary>
        BRIDATORelationDossier getRelDossier(int iPosition);

        /// <summary>
        /// Retourne le libelle du pays avec le code pays passé en paramètre
        /// </summary>
        string GetLibPays(string CodePays);

        /// <summary>
        /// Retourne le libelle du pays avec le code pays passé en paramètre
        /// </summary>
        string GetLibPays2(string CodePays);


        /// <summary>
        /// Retourner l'exercice de la compta avec son code
        /// </summary>
        Exercice RecupererExerciceParCode(string ExoCode);

        /// <summary>
        /// Récupère le code exercice en fonction d'une date
        /// </summary>
        string[] RecupererExoCodeDossier(string date);

    }
}
