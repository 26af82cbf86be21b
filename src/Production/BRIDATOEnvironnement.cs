/*
 * Exposes a BRIDATOEnrEnvironnement record as COM-visible properties. The first seven properties
 * read and write the wrapped record directly, so their changes reach
 * BRIDATOProduction.setEnvironnement through myEnv. The last five are auto-properties held only in
 * this wrapper.
 */
using BRIDATO.DiaClient.Gestion;
using System.Runtime.InteropServices;

namespace NordaVex.Production
{
    #region BRIDATOEnvironnement  +++++++++++++++++++++++++++++++++


    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOEnvironnement : IACDEnvironnement
    {
        internal BRIDATOEnrEnvironnement myEnv;

        /// <summary>
        /// Wraps the given record without copying it; BRIDATOProduction uses this to wrap records
        /// read from the connection.
        /// </summary>
        public BRIDATOEnvironnement(BRIDATOEnrEnvironnement env)
        {
            this.myEnv = env;
        }
        public BRIDATOEnvironnement()
        {
            this.myEnv = new BRIDATOEnrEnvironnement();
        }
        public string code { get => myEnv.sCode; set => myEnv.sCode = value; }
        public string libelle { get => myEnv.sLibelle; set => myEnv.sLibelle = value; }
        public string srvCommun { get => myEnv.sSrvcommun; set => myEnv.sSrvcommun = value; }
        public string srvData { get => myEnv.sSrvdata; set => myEnv.sSrvdata = value; }
        public string jsnSup { get => myEnv.sJsnSup; set => myEnv.sJsnSup = value; }
        public string srvCommunBRIDATOPaie { get => myEnv.sSrvcommunAcdpaie; set => myEnv.sSrvcommunAcdpaie = value; }
        public string srvDataBRIDATOPaie { get => myEnv.sSrvdataAcdpaie; set => myEnv.sSrvdataAcdpaie = value; }
        /// <summary>
        /// These five values live only on the wrapper and are not in myEnv, so setEnvironnement
        /// does not save them.
        /// </summary>
        public string cheminEnvDiaPaie { get; set; }
        public int codeProductionCompta { get; set; }
        public int codeProductionPaie { get; set; }
        public string codeCabinetCompta { get; set; }
        public string codeCabinetPaie { get; set; }
    }

    #endregion BRIDATOEnvironnement  +++++++++++++++++++++++++++++++++

}
