using System.Runtime.InteropServices;
using BRIDATO.DiaClient.Gestion;

namespace NordaVex.Connexion
{
    /// <summary>
    /// Read-only view of a fiscal year record; the dates are returned as strings exactly as the
    /// record holds them.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class Exercice : IACDExercice
    {
        #region variables

        private BRIDATOEnrExercice _exercice;

        #endregion

        #region Constructor

        /// <summary>
        /// The record is stored without a null check; the getters throw on a null record.
        /// </summary>
        internal Exercice(BRIDATOEnrExercice exercice)
        {
            this._exercice = exercice;
        }

        #endregion

        /// <summary>
        /// Le code de l'exercice comptable 
        /// </summary>
        public string code
        {
            get { return _exercice.sCode; }
        }


        /// <summary>
        /// La date de début
        /// </summary>
        public string dateDebut
        {
            get
            {
                return _exercice.dDateDeb;
            }
        }


        /// <summary>
        /// La date de fin
        /// </summary>
        public string dateFin
        {
            get
            {
                return _exercice.dDateFin;
            }
        }


        /// <summary>
        /// Booléen exercice clôturé
        /// </summary>
        public bool cloture
        {
            get
            {
                return _exercice.bCloture;
            }
        }


        /// <summary>
        /// Booléen exercice courant
        /// </summary>
        public bool courant
        {
            get
            {
                return _exercice.bCourant;
            }
        }


        /// <summary>
        /// Le Code de l'exercice précédent
        /// </summary>
        public string codePrecedent
        {
            get
            {
                return _exercice.sCodePrecedent;
            }
        }


        /// <summary>
        /// La date de clôture
        /// </summary>
        public string dateCloture
        {
            get
            {
                return _exercice.dDateCloture;
            }
        }
    }
}
