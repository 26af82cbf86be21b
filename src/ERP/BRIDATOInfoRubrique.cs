/*
 * Holds a rubrique and its valeur as two read-write strings for COM clients, which reach them only
 * through the dispatch interface, since the class exposes no interface of its own.
 */
namespace NordaVex.ERP
{
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDInfoRubrique
    {
        string rubrique { get; set; }
        string valeur { get; set; }
    }

    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class BRIDATOInfoRubrique : IACDInfoRubrique
    {
        private string _rubrique;
        private string _valeur;

        /// <summary>
        /// Stores both arguments unchecked, null included.
        /// </summary>
        public BRIDATOInfoRubrique(string rubrique, string valeur)
        {
            _rubrique = rubrique;
            _valeur = valeur;
        }

        public string rubrique { get => _rubrique; set => _rubrique = value; }
        public string valeur { get => _valeur; set => _valeur = value; }
    }
}
