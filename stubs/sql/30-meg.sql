-- Stand-in for the remote Meg service (stubs/BRIDATO.DiaClient.Metier/BRIDATOMetierMeg.cs): what the
-- service knows and what it is sent, kept in the stand-in database.
-- Firms set up for Meg.
CREATE TABLE `meg_societe` (
  sSocCode VARCHAR(50) PRIMARY KEY
);
-- Dossiers that exist on the Meg server.
CREATE TABLE `meg_dossier` (
  idAdr BIGINT PRIMARY KEY
);
-- Chart of accounts sent by sauvegardePlanComptable.
CREATE TABLE `meg_compte` (
  idAdr BIGINT NOT NULL,
  sCompte VARCHAR(50) NOT NULL,
  sLibelle VARCHAR(100),
  PRIMARY KEY (idAdr, sCompte)
);
-- Exports made on the Meg server, with their entries, lines and attachments.
CREATE TABLE `meg_export` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  idAdr BIGINT NOT NULL,
  dDateExport DATETIME(3) NOT NULL,
  sErreur VARCHAR(1000)
);
CREATE TABLE `meg_ecriture` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  idExport BIGINT NOT NULL,
  sCodeJournal VARCHAR(50),
  sLibelleApplication VARCHAR(100),
  dDate DATETIME,
  sNumPiece VARCHAR(50)
);
CREATE TABLE `meg_ligne` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  idEcriture BIGINT NOT NULL,
  sCompte VARCHAR(50),
  sCompteAuxiliaire VARCHAR(50),
  sLibelle VARCHAR(100),
  rMontant DOUBLE,
  bDebit TINYINT(1),
  dDate DATETIME
);
CREATE TABLE `meg_piece` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  idEcriture BIGINT NOT NULL,
  sNom VARCHAR(255),
  bContenu LONGBLOB,
  sErreur VARCHAR(1000)
);
-- Last-export marker of each dossier (setExportDate / getExportDate).
CREATE TABLE `meg_date_export` (
  idAdr BIGINT PRIMARY KEY,
  dDateExport DATETIME(3) NOT NULL
);
