using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Metier;
using System.Runtime.InteropServices;

namespace NordaVex.iDepot
{
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOFiltreDociDepot : IACDFiltreDociDepot
    {
        /// <summary>
        /// Created with the wrapper, so every write-only setter below has a filter to update.
        /// Criteria never set keep the filter's defaults.
        /// </summary>
        internal BRIDATOFiltrePaniere_doc filtremetier;
        public BRIDATOFiltreDociDepot()
        {
            filtremetier = new BRIDATOFiltrePaniere_doc();
        }

        /// <summary>
        /// Filtre avec id dossier 
        /// </summary>
        public long adrid { set { filtremetier.adrId=value; } }
        
        /// <summary>
        /// Filtre avec un type de document déposé 
        /// </summary>
        public BRIDATOTypeiDepot type { set { filtremetier.idtypeIdepot = long.Parse(value.id); }  }

        /// <summary>
        /// Filtre avec sur les documents reserve ou non
        /// </summary>
        public bool reserve 
        { 
            set 
            {
                // Once set, the criterion can only switch between Reservé and NonReservé.
                if (value)
                    filtremetier.reservés = BRIDATOEnumEtatReservation.Reservé;
                else
                    filtremetier.reservés = BRIDATOEnumEtatReservation.NonReservé;
            }
        }
        /// <summary>
        /// Filtre sur les documents prisEnCompte
        /// </summary>
        public bool prisEnCompte { set { filtremetier.bAvecPrisEnCompte = value; } }

    }
}
