/*
 * Two COM-exposed wrappers around a relation record, one from the correspondent side and one from
 * the dossier side. Each is built by an internal constructor from a connection and a record. The
 * record's fields are exposed as read-only strings. Both classes also build a relation business
 * object from the same connection.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NordaVex.Connexion
{
    /// <summary>
    /// Gestion d'une relation
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATORelationCorrespondant : IACDRelationCorrespondant
    {
        private BRIDATO.DiaClient.Metier.BRIDATOBddDiaClientCnx cnxDia;
        internal BRIDATO.DiaClient.Gestion.BRIDATOEnrRelation relation = null;
        private BRIDATO.DiaClient.Metier.BRIDATOMetierRelation metierRelation = null;

        /// <summary>
        /// There is no null check, so relation and its oCorrespID must be non-null when this is
        /// read.
        /// </summary>
        public string CorId { get { return this.relation.oCorrespID.idId.ToString(); } }
        public string NbParts { get { return this.relation.rMNbpart.ToString(); } }


        /// <summary>
        /// The record is stored as given, so getters read any later changes made to it.
        /// </summary>
        internal BRIDATORelationCorrespondant(BRIDATO.DiaClient.Metier.BRIDATOBddDiaClientCnx cnx, BRIDATO.DiaClient.Gestion.BRIDATOEnrRelation rel)
        {
            this.relation = rel;
            this.cnxDia = cnx;
            // This object is built from cnxDia, so that field must be assigned before this line.
            this.metierRelation = new BRIDATO.DiaClient.Metier.BRIDATOMetierRelation(this.cnxDia);
        }
    }

    /// <summary>
    /// Gestion d'une relation
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATORelationDossier : IACDRelationDossier
    {
        private BRIDATO.DiaClient.Metier.BRIDATOBddDiaClientCnx cnxDia;
        internal BRIDATO.DiaClient.Gestion.BRIDATOEnrRelation relation = null;
        private BRIDATO.DiaClient.Metier.BRIDATOMetierRelation metierRelation = null;

        /// <summary>
        /// This returns the address's code string, not a numeric id. It needs relation and
        /// oAdresseID to be non-null.
        /// </summary>
        public string AdrId { get { return this.relation.oAdresseID.sCode.ToString(); } }
        public string NbParts { get { return this.relation.rMNbpart.ToString(); } }


        internal BRIDATORelationDossier(BRIDATO.DiaClient.Metier.BRIDATOBddDiaClientCnx cnx, BRIDATO.DiaClient.Gestion.BRIDATOEnrRelation rel)
        {
            this.relation = rel;
            this.cnxDia = cnx;
            this.metierRelation = new BRIDATO.DiaClient.Metier.BRIDATOMetierRelation(this.cnxDia);
        }
    }
}
