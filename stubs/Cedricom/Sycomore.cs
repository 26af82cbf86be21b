// Stand-in for the Sycomore bank-statement service (Cedricom). No remote service here: the "server"
// is a local folder (the url given to the constructor, a path or a file:// address) holding one
// sub-folder per subscription, whose files are the statements offered for download.
using System;
using System.IO;
using System.Linq;

namespace Cedricom
{
    public partial class Sycomore
    {
        public enum TypeFichier { BAL750_sortie }

        public class FichierRecu
        {
            public string Nom { get; set; }
            public string Chemin { get; set; }
        }

        private readonly string racine;
        private string utilisateur;

        public Sycomore(string url)
        {
            racine = Uri.TryCreate(url, UriKind.Absolute, out Uri u) && u.IsFile ? u.LocalPath : url;
        }

        /// <summary>Fails when the service's folder does not exist; otherwise keeps the user.</summary>
        public void Connexion(string user, string password)
        {
            if (string.IsNullOrEmpty(racine) || !Directory.Exists(racine))
            {
                throw new InvalidOperationException("Service Sycomore injoignable : " + racine);
            }
            utilisateur = user;
        }

        private string Abonnement(string refAbonnement)
        {
            if (utilisateur == null) throw new InvalidOperationException("Non connecté au service Sycomore");
            string dossier = Path.Combine(racine, refAbonnement ?? "");
            if (!Directory.Exists(dossier)) throw new InvalidOperationException("Abonnement inconnu : " + refAbonnement);
            return dossier;
        }

        /// <summary>The statement files of the subscription, by name.</summary>
        public FichierRecu[] ListsdesFichiersReleve(string refAbonnement, TypeFichier type) =>
            Directory.GetFiles(Abonnement(refAbonnement)).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => new FichierRecu { Nom = Path.GetFileName(f), Chemin = f }).ToArray();

        /// <summary>Copies the statement into <paramref name="repertoire"/>.</summary>
        public void RecupFichiers(string repertoire, FichierRecu fichier, string refAbonnement, TypeFichier type)
        {
            Abonnement(refAbonnement);
            File.Copy(fichier.Chemin, Path.Combine(repertoire, fichier.Nom), true);
        }
    }
}
