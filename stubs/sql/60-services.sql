-- Services (issue 9): e-invoicing platform statuses, Qonto tokens and transactions.
CREATE TABLE `facture_statut` (
  sId VARCHAR(36) PRIMARY KEY,
  idAdr BIGINT,
  sUuidFacture VARCHAR(36),
  iCycleDeVie INT,
  dhDateCdv DATETIME,
  iDaaId INT
);
CREATE TABLE `qonto_jeton` (
  idAdr BIGINT PRIMARY KEY,
  sJeton VARCHAR(1000)
);
CREATE TABLE `qonto_transaction` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  idAdr BIGINT,
  sCompte VARCHAR(50),
  sId VARCHAR(100),
  sLibelle VARCHAR(255),
  rMontant DECIMAL(18,2),
  dhReglement DATETIME
);
