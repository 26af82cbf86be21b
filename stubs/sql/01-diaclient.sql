-- Schema of the stand-in DiaClient database (connection area). Tables are named after the records
-- (BRIDATOEnrXxx -> xxx) and columns after their members; see stubs/BRIDATO.DiaClient.TB/BRIDATOTable.cs.
CREATE TABLE `adresse` (
  UNIQUE KEY (sCode),
  s1 VARCHAR(100),
  s2 VARCHAR(100),
  s3 VARCHAR(100),
  sCabCompta VARCHAR(100),
  sCabPaie VARCHAR(100),
  bLienCompta TINYINT(1),
  bLienPaie TINYINT(1),
  bDecadReg TINYINT(1),
  bFinmoisReg TINYINT(1),
  bMorale TINYINT(1),
  bSortieTvaGroupe TINYINT(1),
  bSsf TINYINT(1),
  dDateCreat VARCHAR(100),
  dDateEntree VARCHAR(100),
  dDateModif VARCHAR(100),
  dDateSortie VARCHAR(100),
  dDatenaiss VARCHAR(100),
  dOga VARCHAR(100),
  dhDateheureModif VARCHAR(100),
  iArretActivite INT,
  iAvac INT,
  iDelareg INT,
  iNbechReg INT,
  iPeriodeReg INT,
  iTvaGroupe INT,
  iTypeintFisc INT,
  idAssujettiTvaGroupe BIGINT,
  idConseil BIGINT,
  idFact BIGINT,
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  idOga BIGINT,
  idPresc BIGINT,
  idSie BIGINT,
  idTypeint BIGINT,
  oGenre VARCHAR(50),
  oSociete VARCHAR(50),
  oTitre VARCHAR(50),
  sActCode VARCHAR(100),
  sAd1fact VARCHAR(100),
  sAd2fact VARCHAR(100),
  sAd3fact VARCHAR(100),
  sAdr1 VARCHAR(100),
  sAdr2 VARCHAR(100),
  sAdr3 VARCHAR(100),
  sCdi VARCHAR(100),
  sClicodeGescom VARCHAR(100),
  sCode VARCHAR(50),
  sCodePaysfact VARCHAR(100),
  sCodeTitrefact VARCHAR(100),
  sColCodeCreat VARCHAR(100),
  sColCodeModif VARCHAR(100),
  sCollectif VARCHAR(100),
  sCommunenaiss VARCHAR(100),
  sCpostalfact VARCHAR(100),
  sDeptnaiss VARCHAR(100),
  sDosscpta VARCHAR(100),
  sDosspaie VARCHAR(100),
  sEmail VARCHAR(100),
  sFax VARCHAR(100),
  sFrp VARCHAR(100),
  sGrpCode VARCHAR(100),
  sImposition VARCHAR(100),
  sInseeCommune VARCHAR(100),
  sInseeCommunenaiss VARCHAR(100),
  sInsp VARCHAR(100),
  sIntFiscale VARCHAR(100),
  sJFactauto VARCHAR(100),
  sJoursReg VARCHAR(100),
  sJurCode VARCHAR(100),
  sJurCodeInsee VARCHAR(100),
  sMotifSortie VARCHAR(100),
  sNafCode VARCHAR(100),
  sNif VARCHAR(100),
  sNom VARCHAR(100),
  sNomMarital VARCHAR(100),
  sNomfact VARCHAR(100),
  sNomphon VARCHAR(100),
  sNumTvaGroupe VARCHAR(100),
  sNumcompte VARCHAR(100),
  sNumrc VARCHAR(100),
  sNumtva VARCHAR(100),
  sNumtvaFact VARCHAR(100),
  sOgaAnnee VARCHAR(100),
  sOgaNumadhr VARCHAR(100),
  sOgaNumagrement VARCHAR(100),
  sPaysCode VARCHAR(100),
  sPaysnaiss VARCHAR(100),
  sPostalCode VARCHAR(100),
  sPrenom VARCHAR(100),
  sProfession VARCHAR(100),
  sQualite VARCHAR(100),
  sRegCode VARCHAR(100),
  sRegFiscal VARCHAR(100),
  sRegionCode VARCHAR(100),
  sSiret VARCHAR(100),
  sTarifCode VARCHAR(100),
  sTel1 VARCHAR(100),
  sTel2 VARCHAR(100),
  sTenue VARCHAR(100),
  sTresorerie VARCHAR(100),
  sTvaReg VARCHAR(100),
  sTvacliCode VARCHAR(100),
  sTypReg VARCHAR(100),
  sVentcliCode VARCHAR(100),
  sVille VARCHAR(100),
  sVillefact VARCHAR(100),
  sWeb VARCHAR(100),
  rMNbpart DOUBLE
);
CREATE TABLE `societe` (
  s VARCHAR(100),
  sCode VARCHAR(50) PRIMARY KEY,
  sNom VARCHAR(100),
  oTitre VARCHAR(50),
  sAdr1 VARCHAR(100),
  sAdr2 VARCHAR(100),
  sAdr3 VARCHAR(100),
  sPostalCode VARCHAR(100),
  sVille VARCHAR(100),
  sEmail VARCHAR(100),
  sFax VARCHAR(100),
  sTel1 VARCHAR(100),
  sTel2 VARCHAR(100),
  sWeb VARCHAR(100),
  sJurCode VARCHAR(100),
  sNaf VARCHAR(100),
  sNumrc VARCHAR(100),
  sNumtva VARCHAR(100),
  sSiret VARCHAR(100),
  sResponsabl VARCHAR(100),
  sEnvProdcpta VARCHAR(100),
  sEnvProdpaie VARCHAR(100),
  sPrefixeCpta VARCHAR(100),
  sPrefixeGi VARCHAR(100),
  sPrefixePaie VARCHAR(100),
  iProdcpta INT,
  iProdpaie INT,
  idAdrProduction BIGINT,
  iAvac INT
);
CREATE TABLE `collab` (
  sCode VARCHAR(50) PRIMARY KEY,
  sNom VARCHAR(100),
  sPrenom VARCHAR(100),
  oTitre VARCHAR(50),
  oFonction VARCHAR(50),
  oSociete VARCHAR(50),
  sEmail VARCHAR(100),
  sFax VARCHAR(100),
  sTel1 VARCHAR(100),
  sTel2 VARCHAR(100),
  sPoste VARCHAR(100),
  sServCode VARCHAR(100),
  sMotpasseCrypte VARCHAR(100),
  sSecuCompta VARCHAR(100),
  sSecuGescom VARCHAR(100),
  sSecuPaie VARCHAR(100),
  sCodeGi VARCHAR(100),
  iNiveau INT,
  bActif TINYINT(1)
);
CREATE TABLE `corresp` (
  s VARCHAR(100),
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  sCode VARCHAR(50),
  oTitre VARCHAR(50),
  sNom VARCHAR(100),
  sPrenom VARCHAR(100),
  sNomMarital VARCHAR(100),
  sAdr1 VARCHAR(100),
  sAdr2 VARCHAR(100),
  sAdr3 VARCHAR(100),
  sPostalCode VARCHAR(100),
  sVille VARCHAR(100),
  sPaysCode VARCHAR(100),
  sEmail VARCHAR(100),
  sFax VARCHAR(100),
  sGsm VARCHAR(100),
  sTel1 VARCHAR(100),
  sTel2 VARCHAR(100),
  sWeb VARCHAR(100),
  sNif VARCHAR(100),
  dDateNaissance VARCHAR(100),
  sDeptnaiss VARCHAR(100),
  sCommunenaiss VARCHAR(100),
  sInseeCommunenaiss VARCHAR(100),
  sPaysCodeNaissance VARCHAR(100),
  sListe1 VARCHAR(100),
  sListe2 VARCHAR(100),
  sListe3 VARCHAR(100),
  sListe4 VARCHAR(100),
  sTexte1 VARCHAR(100),
  sTexte2 VARCHAR(100),
  sTexte3 VARCHAR(100),
  sTexte4 VARCHAR(100),
  rChiffre1 DECIMAL(18,4),
  rChiffre2 DECIMAL(18,4),
  dDate1 VARCHAR(100),
  dDate2 VARCHAR(100)
);
CREATE TABLE `exercice` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  sCode VARCHAR(50),
  idAdr BIGINT,
  dDateDeb VARCHAR(100),
  dDateFin VARCHAR(100),
  dDateCloture VARCHAR(100),
  bCloture TINYINT(1),
  bCourant TINYINT(1),
  sCodePrecedent VARCHAR(100)
);
CREATE TABLE `activite` (
  sCode VARCHAR(50) PRIMARY KEY,
  sLibelle VARCHAR(100)
);
CREATE TABLE `service` (
  sCode VARCHAR(50) PRIMARY KEY,
  sLibelle VARCHAR(100)
);
CREATE TABLE `titre` (
  sCode VARCHAR(50) PRIMARY KEY,
  sCourt VARCHAR(100),
  sLong VARCHAR(100)
);
CREATE TABLE `genre` (
  sCode VARCHAR(50) PRIMARY KEY,
  sLibelle VARCHAR(100)
);
CREATE TABLE `fonction` (
  sCode VARCHAR(50) PRIMARY KEY,
  sLibelle VARCHAR(100)
);
CREATE TABLE `pays` (
  sCode VARCHAR(50) PRIMARY KEY,
  sCodea2 VARCHAR(100),
  sLibelle VARCHAR(100)
);
CREATE TABLE `region` (
  sCode VARCHAR(50) PRIMARY KEY,
  sLibelle VARCHAR(100)
);
CREATE TABLE `profilfct_arbo` (
  sCode VARCHAR(50) PRIMARY KEY,
  sLibelle VARCHAR(100)
);
CREATE TABLE `profilfct_collab` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  sColCode VARCHAR(100),
  oProfilfct_arbo VARCHAR(50)
);
CREATE TABLE `relation` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  idAdr BIGINT,
  oCorrespID BIGINT,
  oAdresseID BIGINT,
  rMNbpart DOUBLE
);
CREATE TABLE `environnement` (
  sCode VARCHAR(50) PRIMARY KEY,
  sLibelle VARCHAR(100),
  sSrvdata VARCHAR(100),
  sSrvcommun VARCHAR(100),
  sSrvdataAcdpaie VARCHAR(100),
  sSrvcommunAcdpaie VARCHAR(100),
  sJsnSup VARCHAR(100)
);
CREATE TABLE `liaison_externe` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  iTypeTable INT,
  iTypeLiaison INT,
  sRubriqueExterne VARCHAR(100),
  sValeur VARCHAR(100)
);
CREATE TABLE `banqueclient` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  idAdr BIGINT,
  Rel_ID BIGINT,
  Libelle VARCHAR(100),
  Domiciliation VARCHAR(100),
  RIB VARCHAR(100),
  IBAN VARCHAR(100),
  BIC VARCHAR(100),
  RUM VARCHAR(100),
  dDateRum VARCHAR(100),
  dDateFrst VARCHAR(100),
  Adresse1 VARCHAR(100),
  Adresse2 VARCHAR(100),
  Adresse3 VARCHAR(100),
  CodePostal VARCHAR(100),
  Ville VARCHAR(100),
  Pays VARCHAR(100),
  RelTypeCode VARCHAR(100),
  RelTypeLibelle VARCHAR(100),
  isBanqueClient TINYINT(1),
  isDefaut TINYINT(1)
);
CREATE TABLE `pp_tbord` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  iOrigine INT,
  idAdr BIGINT
);
-- Parameters: general (sColCode '') or per collaborator.
CREATE TABLE `parametre` (
  sSection VARCHAR(100) NOT NULL,
  sCle VARCHAR(100) NOT NULL,
  sColCode VARCHAR(50) NOT NULL DEFAULT '',
  sValeur VARCHAR(1000),
  sMemo TEXT,
  PRIMARY KEY (sSection, sCle, sColCode)
);
CREATE TABLE `parametre_web` (
  sSection VARCHAR(100) NOT NULL,
  sCle VARCHAR(100) NOT NULL,
  sSocCode VARCHAR(50) NOT NULL DEFAULT '',
  sValeur VARCHAR(1000),
  PRIMARY KEY (sSection, sCle, sSocCode)
);
CREATE TABLE `terminologie_defaut` (
  sCode VARCHAR(50) PRIMARY KEY,
  sSingulier VARCHAR(100),
  sPluriel VARCHAR(100)
);
-- Firms a collaborator is authorised for.
CREATE TABLE `autorisation` (
  sColCode VARCHAR(50) NOT NULL,
  sSocCode VARCHAR(50) NOT NULL,
  PRIMARY KEY (sColCode, sSocCode)
);
-- Production portfolios: iProduit 1 ComptaExpert, 2 SalaireExpert, 3 DiaPaie, 4 BridatoPaie.
CREATE TABLE `portefeuille` (
  sColCode VARCHAR(50) NOT NULL,
  idAdr BIGINT NOT NULL,
  iProduit INT NOT NULL,
  PRIMARY KEY (sColCode, idAdr, iProduit)
);
CREATE TABLE `affectation_collab` (
  idAdr BIGINT NOT NULL,
  iNiveau INT NOT NULL,
  sColCode VARCHAR(50) NOT NULL,
  PRIMARY KEY (idAdr, iNiveau)
);
CREATE TABLE `adresse_corresp` (
  idAdr BIGINT NOT NULL,
  idCorresp BIGINT NOT NULL,
  iType INT NOT NULL,
  PRIMARY KEY (idAdr, idCorresp, iType)
);
CREATE TABLE `adresse_mission` (
  idAdr BIGINT NOT NULL,
  sMisCode VARCHAR(50) NOT NULL,
  PRIMARY KEY (idAdr, sMisCode)
);
CREATE TABLE `liste_dia` (
  idListe INT NOT NULL,
  idAdr BIGINT NOT NULL,
  PRIMARY KEY (idListe, idAdr)
);
CREATE TABLE `synchro` (
  idAdr BIGINT NOT NULL,
  iProduction INT NOT NULL,
  PRIMARY KEY (idAdr, iProduction)
);
CREATE TABLE `collab_photo` (
  sColCode VARCHAR(50) PRIMARY KEY,
  bPhoto LONGBLOB
);
-- Every DiaClient base holds this table (the login dialog lists the bases that have it).
CREATE TABLE `DOCBLOB` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  bContenu LONGBLOB
);
