// Replacement for the vendor's client-information types (BRIDATO.Util): the heading/value pairs sent to the
// client portal, the kinds of base and the programmes.
namespace BRIDATO.Util
{
    public static partial class BRIDATOInformationClient
    {
        public class DataRubriqueValeur
        {
            public string rubrique { get; set; }
            public string valeur { get; set; }
        }

        public enum TypeBase { CLIENT, MATERKIT, TEST, DTR }

        public enum BRIDATOEnumProgramme { youraccountingoffice, suitepaieexpert, suitecomptaexpert, diapaieweb }
    }
}
