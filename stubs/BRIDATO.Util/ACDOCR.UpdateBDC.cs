// Stand-in for the purchase-order (BDC) storage web service: no such service here, so a local folder
// (or a file:// address) takes the file, copied into its sub-folder named after the SIREN.
using System;
using System.IO;

namespace BRIDATO.Util
{
    public static partial class ACDOCR
    {
        public static void UpdateBDC(string url, string siren, FileInfo fichier)
        {
            if (!fichier.Exists)
            {
                throw new FileNotFoundException("Le fichier " + fichier.FullName + " est introuvable.", fichier.FullName);
            }
            string dossier = url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
            if (string.IsNullOrEmpty(dossier) || !Directory.Exists(dossier))
            {
                throw new InvalidOperationException("Le service " + url + " est indisponible.");
            }
            string cible = Path.Combine(dossier, siren);
            Directory.CreateDirectory(cible);
            fichier.CopyTo(Path.Combine(cible, fichier.Name), true);
        }
    }
}
