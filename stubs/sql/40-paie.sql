-- Payroll, payroll-accounting link and net-entreprises stand-ins (issue 7).
-- GED tables that the payroll reads and writes; the GED schema may create them first, so they are created
-- only when missing and the columns the payroll needs are added when missing.
CREATE TABLE IF NOT EXISTS `document` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY
);
ALTER TABLE `document`
  ADD COLUMN IF NOT EXISTS sNom VARCHAR(255),
  ADD COLUMN IF NOT EXISTS sOrigine VARCHAR(1000),
  ADD COLUMN IF NOT EXISTS sSujet VARCHAR(255),
  ADD COLUMN IF NOT EXISTS sComment TEXT,
  ADD COLUMN IF NOT EXISTS sMotsclef VARCHAR(255),
  ADD COLUMN IF NOT EXISTS dhDateCreat VARCHAR(12),
  ADD COLUMN IF NOT EXISTS dDateCnx VARCHAR(8),
  ADD COLUMN IF NOT EXISTS hHeureCnx VARCHAR(6),
  ADD COLUMN IF NOT EXISTS sColCodeCnx VARCHAR(50),
  ADD COLUMN IF NOT EXISTS iNiveauArchive INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS iTypeSignature INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS rChiffre1 DECIMAL(18,2) NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS bDiffusable TINYINT(1) NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS bNomade TINYINT(1) NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS oCollab VARCHAR(50),
  ADD COLUMN IF NOT EXISTS bContenu LONGBLOB;
CREATE TABLE IF NOT EXISTS `doc_arbo_adr` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY
);
ALTER TABLE `doc_arbo_adr`
  ADD COLUMN IF NOT EXISTS idAdr BIGINT,
  ADD COLUMN IF NOT EXISTS idArboged BIGINT,
  ADD COLUMN IF NOT EXISTS idVersionning BIGINT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS sExoCode VARCHAR(50),
  ADD COLUMN IF NOT EXISTS oDocument BIGINT;
CREATE TABLE IF NOT EXISTS `critged` (
  sCode VARCHAR(50) PRIMARY KEY
);
ALTER TABLE `critged`
  ADD COLUMN IF NOT EXISTS sLibelle VARCHAR(100),
  ADD COLUMN IF NOT EXISTS iMode INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS sGenreCode VARCHAR(50);
CREATE TABLE IF NOT EXISTS `doc_crit` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY
);
ALTER TABLE `doc_crit`
  ADD COLUMN IF NOT EXISTS oDoc_arbo_adr BIGINT,
  ADD COLUMN IF NOT EXISTS oCritged VARCHAR(50),
  ADD COLUMN IF NOT EXISTS sCodeCritere VARCHAR(50),
  ADD COLUMN IF NOT EXISTS sValeur VARCHAR(255);
-- A dossier's payroll base: first period (yyyyMM) and schema version.
CREATE TABLE `paie_dossier` (
  idAdr BIGINT PRIMARY KEY,
  sPeriode VARCHAR(6),
  iVersion INT NOT NULL DEFAULT 0
);
CREATE TABLE `paie_employe` (
  idAdr BIGINT NOT NULL,
  sCodePaie VARCHAR(50) NOT NULL,
  bWebUser TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (idAdr, sCodePaie)
);
CREATE TABLE `paie_profil_dossier` (
  idAdr BIGINT PRIMARY KEY,
  sLibelle VARCHAR(100)
);
-- Payroll calculation service of an environment (sCode = environment code).
CREATE TABLE `servicebridatopaiecalcul` (
  sCode VARCHAR(50) PRIMARY KEY,
  Serveur VARCHAR(255),
  Version VARCHAR(50),
  VersionParametrage VARCHAR(50)
);
CREATE TABLE `paie_taux_pas` (
  idAdr BIGINT NOT NULL,
  sPeriode VARCHAR(6) NOT NULL,
  sNir VARCHAR(15) NOT NULL,
  rTaux DECIMAL(6,3),
  PRIMARY KEY (idAdr, sPeriode, sNir)
);
CREATE TABLE `dsn_dsn` (
  idId INT PRIMARY KEY,
  idAdr BIGINT,
  sIdFlux VARCHAR(50)
);
CREATE TABLE `oppus_jeton` (
  sJeton VARCHAR(100) PRIMARY KEY,
  dhExpiration DATETIME
);
CREATE TABLE `oppus_document` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  iEtabId INT,
  sNom VARCHAR(255),
  bContenu LONGBLOB
);
-- Payroll-accounting link: establishments, their OD lines (iType 1 salaries, 2 charges), employees' accounts.
CREATE TABLE `paie_etablissement` (
  idId INT PRIMARY KEY,
  idAdr BIGINT,
  sMatricule VARCHAR(50),
  sJournalOD VARCHAR(10),
  sJournalBanque VARCHAR(10),
  sCompteBanque VARCHAR(20),
  dDernierTransfert DATE
);
CREATE TABLE `paie_od` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  iEtabId INT,
  dDate DATE,
  iType INT,
  sCompte VARCHAR(20),
  sLibelleCompte VARCHAR(100),
  rDebit DECIMAL(18,2) NOT NULL DEFAULT 0,
  rCredit DECIMAL(18,2) NOT NULL DEFAULT 0,
  sLibelle VARCHAR(255)
);
CREATE TABLE `paie_salarie` (
  idId INT PRIMARY KEY,
  iEtabId INT,
  sNom VARCHAR(100),
  sCompte VARCHAR(20)
);
CREATE TABLE `compta_dossier` (
  idAdr BIGINT PRIMARY KEY,
  iLongueurCompte INT
);
CREATE TABLE `compta_ecriture` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  idAdr BIGINT,
  sJournal VARCHAR(10),
  dDate DATE,
  sCompte VARCHAR(20),
  sLibelle VARCHAR(255),
  rDebit DECIMAL(18,2),
  rCredit DECIMAL(18,2)
);
