// Stand-in for the AI plan and service check: there is no AI service here, so the engine is unavailable
// unless the setting NORDAVEX_IA_URL names one, which is then asked with one bounded GET.
using System;
using System.Net.Http;
using BRIDATO.DiaClient.Gestion.IA.Modele;

namespace BRIDATO.DiaClient.Metier.IA
{
    public class BRIDATOMetierForfaitIA
    {
        private readonly BRIDATOBddDiaClientCnx cnx;

        public BRIDATOMetierForfaitIA(BRIDATOBddDiaClientCnx cnx, bool option)
        {
            this.cnx = cnx;
        }

        public BRIDATORetourIA EstIADisponible()
        {
            string url = Environment.GetEnvironmentVariable("NORDAVEX_IA_URL");
            if (string.IsNullOrEmpty(url))
            {
                return new BRIDATORetourIA { CodeRetour = BRIDATOEnumCodeRetourIA.MoteurIndisponible, Message = "Aucun service d'IA n'est configuré (NORDAVEX_IA_URL)." };
            }
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                using (var reponse = client.GetAsync(url).Result)
                {
                    return reponse.IsSuccessStatusCode
                        ? new BRIDATORetourIA { CodeRetour = BRIDATOEnumCodeRetourIA.Succes }
                        : new BRIDATORetourIA { CodeRetour = BRIDATOEnumCodeRetourIA.ErreurEnvoiAPI, Message = "Le service d'IA a répondu " + (int)reponse.StatusCode };
                }
            }
            catch (Exception ex)
            {
                return new BRIDATORetourIA { CodeRetour = BRIDATOEnumCodeRetourIA.ErreurEnvoiAPI, Message = ex.GetBaseException().Message };
            }
        }
    }
}
