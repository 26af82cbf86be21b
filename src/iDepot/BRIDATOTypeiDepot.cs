/*
 * Wraps a document-type record for iDepot and exposes its identifier as text, its label, and its
 * family as an int.
 */
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Metier;
using System.Runtime.InteropServices;

namespace NordaVex.iDepot
{
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOTypeiDepot : IACDTypeiDepot
    {
        internal BRIDATOEnrType_idepot enr;
        public BRIDATOTypeiDepot(BRIDATO.DiaClient.Gestion.BRIDATOEnrType_idepot enr)
        {
            this.enr = enr;
        }

        /// <summary>
        /// The setter parses with long.Parse, so non-numeric text throws FormatException.
        /// </summary>
        public string id { get => enr.idId.ToString(); set => enr.idId= long.Parse(value); }

        public string Libelle => enr.sLibelle;

        /// <summary>
        /// The family enum is cast to its underlying number, so callers compare it against numeric
        /// values.
        /// </summary>
        public int Famille => (int)enr.famille;
    }
}
