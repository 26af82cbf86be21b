/*
 * A mutable name and value pair handed to BRIDATOEspaceClient.RemplirListeInfoEspaceClient, which
 * copies both values into its own list entry.
 */
using System.Runtime.InteropServices;


namespace NordaVex.EspaceClient
{
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOInfoRubrique : IACDInfoRubrique
    {
        private string _rubrique;
        private string _valeur;

        /// <summary>
        /// Lets COM clients create the object empty and set rubrique and valeur afterwards; both
        /// remain null until set.
        /// </summary>
        public BRIDATOInfoRubrique() { }

        public BRIDATOInfoRubrique(string rubrique, string valeur)
        {
            _rubrique = rubrique;
            _valeur = valeur;
        }

        public string rubrique
        {
            get
            {
                return _rubrique;
            }
            set
            {
                _rubrique = value;
            }
        }

        public string valeur
        {
            get
            {
                return _valeur;
            }
            set
            {
                _valeur = value;
            }
        }
    }
}
