-- Schema of the small components: production tracking (Avancement), jeFacture invoices, iSuite web users and
-- single-sign-on tokens. Tables and columns are named after the records (see BRIDATOTable.cs).
CREATE TABLE `avcproductionfamille` (
  sCode VARCHAR(50) PRIMARY KEY,
  sLibelle VARCHAR(100),
  iType INT,
  iStype INT
);
CREATE TABLE `avcproduction` (
  sCode VARCHAR(50) PRIMARY KEY,
  sLibelle VARCHAR(100),
  sDescription VARCHAR(1000),
  bRegroup TINYINT(1),
  bRegroup2 TINYINT(1),
  bVisible TINYINT(1),
  oAvcproductionfamille VARCHAR(50)
);
-- A value per dossier, code, period (AAAAMM) and grouping keys (NIC, journal; '' when unused).
CREATE TABLE `avcproductionadr` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  idAdr BIGINT,
  oAvcproduction VARCHAR(50),
  sAaaamm VARCHAR(6),
  sRegroup VARCHAR(50) NOT NULL DEFAULT '',
  sRegroup2 VARCHAR(50) NOT NULL DEFAULT '',
  rReal DECIMAL(18,4),
  dDatePrev VARCHAR(20),
  dDateReal VARCHAR(20),
  dDateSynchro VARCHAR(20),
  sColCodeSynchro VARCHAR(50),
  UNIQUE KEY (idAdr, oAvcproduction, sAaaamm, sRegroup, sRegroup2)
);
CREATE TABLE `avcproductionsuivi` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  sInfent VARCHAR(100),
  sDestinataire VARCHAR(100),
  UNIQUE KEY (sInfent, sDestinataire)
);
-- The ACS/ARS follow-up of a recipient for a value.
CREATE TABLE `avcproductionsuivilog` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  idAvcproductionadr BIGINT,
  oAvcproductionsuivi BIGINT,
  iTypeSuivi INT,
  iEtatSuivi INT,
  sInfo VARCHAR(1000)
);
ALTER TABLE `collab` ADD COLUMN iModecnxweb INT NOT NULL DEFAULT 0;
CREATE TABLE `jefacture_facture` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  idAdr BIGINT,
  sId VARCHAR(100) NOT NULL,
  iTaille INT,
  iTypeFact INT,
  iStatus INT,
  dDateRecup VARCHAR(8),
  UNIQUE KEY (sId)
);
CREATE TABLE `webuser_isuite` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  sEmail VARCHAR(200),
  sNom VARCHAR(100),
  sPrenom VARCHAR(100)
);
-- Single-sign-on tokens: sType collab/dossier/webuser, sCible its code or id, idAdr the current dossier.
CREATE TABLE `sessionweb` (
  sUuid CHAR(36) PRIMARY KEY,
  sType VARCHAR(20),
  sCible VARCHAR(100),
  idAdr BIGINT,
  sColCode VARCHAR(50),
  dhCreation DATETIME
);
CREATE TABLE `sessionweb_variable` (
  sUuid CHAR(36) NOT NULL,
  sNom VARCHAR(100) NOT NULL,
  sValeur VARCHAR(1000),
  PRIMARY KEY (sUuid, sNom)
);
