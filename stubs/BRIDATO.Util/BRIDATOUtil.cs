// Replacement for the vendor's small utilities (BRIDATO.Util): exception, files, ini files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BRIDATO.Util
{
    public class BRIDATOException : Exception
    {
        public BRIDATOException(string message) : base(message) { }
        public BRIDATOException(string message, Exception inner) : base(message, inner) { }
    }

    public static partial class BRIDATOFile
    {
        public static DirectoryInfo getRepertoireTemporaire() => new DirectoryInfo(Path.GetTempPath());

        /// <summary>The file name with every character that a file name cannot hold replaced by '_'.</summary>
        public static string valideNomFichier(string nom) =>
            new string((nom ?? "").Select(c => Path.GetInvalidFileNameChars().Contains(c) || c == '\\' || c == '/' || c == ':' ? '_' : c).ToArray());
    }

    /// <summary>An ini file; every change is written at once. Sections and keys ignore case.</summary>
    public partial class BRIDATOFichierIni
    {
        private readonly string chemin;
        private readonly List<KeyValuePair<string, List<KeyValuePair<string, string>>>> sections = new List<KeyValuePair<string, List<KeyValuePair<string, string>>>>();

        public BRIDATOFichierIni(string chemin)
        {
            this.chemin = chemin;
            if (!File.Exists(chemin)) return;
            List<KeyValuePair<string, string>> courante = null;
            foreach (string brute in File.ReadAllLines(chemin))
            {
                string ligne = brute.Trim();
                if (ligne.StartsWith("[") && ligne.EndsWith("]"))
                {
                    courante = Section(ligne.Substring(1, ligne.Length - 2), true);
                }
                else if (courante != null && ligne.Contains("=") && !ligne.StartsWith(";"))
                {
                    int i = ligne.IndexOf('=');
                    courante.Add(new KeyValuePair<string, string>(ligne.Substring(0, i).Trim(), ligne.Substring(i + 1).Trim()));
                }
            }
        }

        private List<KeyValuePair<string, string>> Section(string nom, bool creer)
        {
            var s = sections.FirstOrDefault(p => string.Equals(p.Key, nom, StringComparison.OrdinalIgnoreCase));
            if (s.Value == null && creer)
            {
                s = new KeyValuePair<string, List<KeyValuePair<string, string>>>(nom, new List<KeyValuePair<string, string>>());
                sections.Add(s);
            }
            return s.Value;
        }

        public string GetSetting(string section, string cle, string defaut = "")
        {
            var s = Section(section, false);
            var v = s?.FirstOrDefault(p => string.Equals(p.Key, cle, StringComparison.OrdinalIgnoreCase));
            return v?.Key == null ? defaut : v.Value.Value;
        }

        public void AddSetting(string section, string cle, string valeur)
        {
            var s = Section(section, true);
            s.RemoveAll(p => string.Equals(p.Key, cle, StringComparison.OrdinalIgnoreCase));
            s.Add(new KeyValuePair<string, string>(cle, valeur));
            Ecrire();
        }

        public void DeleteSetting(string section, string cle)
        {
            Section(section, false)?.RemoveAll(p => string.Equals(p.Key, cle, StringComparison.OrdinalIgnoreCase));
            Ecrire();
        }

        private void Ecrire()
        {
            string dossier = Path.GetDirectoryName(chemin);
            if (!string.IsNullOrEmpty(dossier)) Directory.CreateDirectory(dossier);
            File.WriteAllLines(chemin, sections.SelectMany(s => new[] { "[" + s.Key + "]" }.Concat(s.Value.Select(p => p.Key + "=" + p.Value))));
        }
    }
}
