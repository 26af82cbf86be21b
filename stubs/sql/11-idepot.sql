-- iDepot: the basket of documents deposited per dossier, their files and OCR files, the platform status rows.
CREATE TABLE `type_idepot` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  sLibelle VARCHAR(100),
  famille INT
);
CREATE TABLE `paniere_doc` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  idAdr BIGINT,
  sNomFichier VARCHAR(255),
  s TEXT,
  sColTraitement VARCHAR(50),
  oType_idepot BIGINT,
  iOrigine INT,
  iDecoupe INT,
  iFacturex INT,
  iAvac INT,
  iOcr INT,
  codeErreur INT,
  iNbPages INT,
  bReserve TINYINT(1),
  bPrisEnCompte TINYINT(1)
);
-- The file of a basket document and the recognition engine's analysis (OCR file) attached to it.
CREATE TABLE `paniere_fichier` (
  idPdoc BIGINT PRIMARY KEY,
  bContenu LONGBLOB,
  sNomOcr VARCHAR(255),
  bOcr LONGBLOB
);
CREATE TABLE `paniere_pdp` (
  PPDP_UUID_PIC VARCHAR(64),
  PPDP_I_STATUT_CODE_BRIDATO INT,
  PPDP_I_STATUT_CODE_PIC INT,
  PPDP_TIMESTP_DISPO DATETIME,
  PDOC_ID BIGINT,
  ADR_ID BIGINT
);
