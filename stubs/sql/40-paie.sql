-- Payroll, payroll-accounting link and net-entreprises stand-ins (issue 7).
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
