-- GED: classification plan, documents placed in a dossier's plan, their criteria and files.
CREATE TABLE `arboged` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  idParent BIGINT NOT NULL DEFAULT 0,
  sLibelle VARCHAR(200)
);
CREATE TABLE `document` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  sNom VARCHAR(255),
  sOrigine VARCHAR(255),
  sSujet VARCHAR(255),
  sComment TEXT,
  sMotsclef VARCHAR(255),
  dhDateCreat VARCHAR(12),
  dDateCnx VARCHAR(8),
  hHeureCnx VARCHAR(6),
  sColCodeCnx VARCHAR(50),
  iNiveauArchive INT,
  iTypeSignature INT,
  rChiffre1 DECIMAL(15,2),
  bDiffusable TINYINT(1),
  bNomade TINYINT(1),
  oCollab VARCHAR(50)
);
CREATE TABLE `doc_arbo_adr` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  idAdr BIGINT,
  idArboged BIGINT,
  idVersionning BIGINT NOT NULL DEFAULT 0,
  sExoCode VARCHAR(50),
  oDocument BIGINT
);
CREATE TABLE `critged` (
  sCode VARCHAR(50) PRIMARY KEY,
  sLibelle VARCHAR(100),
  iMode INT,
  sGenreCode VARCHAR(50)
);
CREATE TABLE `doc_crit` (
  idId BIGINT AUTO_INCREMENT PRIMARY KEY,
  oDoc_arbo_adr BIGINT,
  oCritged VARCHAR(50),
  sValeur VARCHAR(255)
);
-- The file of a document, encrypted (bCrypte) or not.
CREATE TABLE `doc_fichier` (
  idDoc BIGINT PRIMARY KEY,
  sExtension VARCHAR(20),
  bCrypte TINYINT(1),
  bContenu LONGBLOB
);
