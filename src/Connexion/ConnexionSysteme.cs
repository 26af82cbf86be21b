/*
 * Holds a login and password pair. The pair is set once by the constructor and exposed read-only
 * through the login and password properties.
 */
using System.Runtime.InteropServices;

namespace NordaVex.Connexion
{
    /// <summary>
    /// Gestion de la connexion Dia.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class ConnexionSysteme : IACDConnexionSysteme
    {
        private string _slogin;
        private string _spass;

        public ConnexionSysteme(string login, string pass)
        {
            this._slogin = login;
            this._spass = pass;
        }

        public string login { get { return this._slogin; } }
        public string password { get { return this._spass; } }
    }
}
