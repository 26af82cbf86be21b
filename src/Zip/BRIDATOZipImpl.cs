/*
 * Wraps SharpZipLib for a COM caller in two modes: reading an existing archive, and building one
 * from a queue of files. setZipFile picks the archive and empties the queue; the comment and
 * password given by addCommentaire and addPasssword persist across archives and apply both to
 * creation and to opening. Each reading method opens the archive anew through Ouvrir and closes it
 * before returning, so no handle stays open between calls. Errors do not propagate: they fill
 * errmsg and errmsgcomplet, and the method returns false, 0, null or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using NordaVex.Meg;

namespace NordaVex.Zip
{
    /// <summary>
    /// Entry descriptor handed back to COM callers; it carries only the name read by getFichier.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOZipFile : IACDZipFile
    {
        public BRIDATOZipFile(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Name of the entry in the archive, with its path ("dossier/fichier.txt").
        /// </summary>
        public string name { get; }
    }

    /// <summary>
    /// Reads, extracts and creates zip archives (SharpZipLib). A password encrypts the entries in
    /// AES-256 on creation and opens them on extraction. The gauge is Meg/FProgressBar.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOZip : BRIDATOCommon, IACDZip
    {
        private string fichierZip;
        private string commentaire = "";
        private string motDePasse;
        /// <summary>
        /// Queue for creeZip: the full path of each file and whether that path is kept in the entry
        /// name.
        /// </summary>
        private readonly List<KeyValuePair<string, bool>> fichiers = new List<KeyValuePair<string, bool>>();
        /// <summary>
        /// Screen area of the parent window, set by setHwndParent and used to centre the gauge.
        /// </summary>
        private Rectangle? zoneParent;

        public void setZipFile(string zipfile)
        {
            razError();
            fichierZip = zipfile;
            fichiers.Clear();
        }

        private ZipFile Ouvrir()
        {
            ZipFile zf = new ZipFile(fichierZip);
            if (!string.IsNullOrEmpty(motDePasse))
            {
                zf.Password = motDePasse;
            }
            return zf;
        }

        private void Erreur(string message, Exception e)
        {
            _errmsg = message;
            _errmsgcomplet = e.Message;
        }

        public int getnbFichiers()
        {
            razError();
            try
            {
                using (ZipFile zf = Ouvrir())
                {
                    return (int)zf.Count;
                }
            }
            catch (Exception e)
            {
                Erreur("Impossible de lire l'archive " + fichierZip, e);
                // 0 is also the result for an empty archive; errmsg tells the two apart.
                return 0;
            }
        }

        public BRIDATOZipFile getFichier(int indice)
        {
            razError();
            try
            {
                using (ZipFile zf = Ouvrir())
                {
                    // indice is zero-based; an index out of range throws and gives null.
                    return new BRIDATOZipFile(zf[indice].Name);
                }
            }
            catch (Exception e)
            {
                Erreur("Impossible de lire le fichier " + indice + " de l'archive " + fichierZip, e);
                return null;
            }
        }

        public bool extraitFichier(int iposition, string repertoire, bool conserveChemin = true, bool bavecjauge = false)
        {
            return Extraire(iposition, repertoire, conserveChemin, bavecjauge);
        }

        public bool extraitTout(string repertoire, bool bavecjauge = false)
        {
            return Extraire(-1, repertoire, true, bavecjauge);
        }

        /// <summary>
        /// Extracts the entry at <paramref name="position"/>, or every entry when it is -1. An
        /// entry whose path leads out of <paramref name="repertoire"/> stops the extraction.
        /// </summary>
        private bool Extraire(int position, string repertoire, bool conserveChemin, bool bavecjauge)
        {
            razError();
            FProgressBar jauge = null;
            try
            {
                using (ZipFile zf = Ouvrir())
                {
                    // -1 takes every entry in archive order; any other value reads just that one,
                    // an invalid index going to the catch.
                    List<ZipEntry> entrees = position < 0 ? zf.Cast<ZipEntry>().ToList() : new List<ZipEntry> { zf[position] };
                    // The trailing separator makes the prefix test strict: with root C:\out\, an
                    // entry resolving to C:\outside\a.txt does not match.
                    string racine = Path.GetFullPath(repertoire).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    // total counts uncompressed sizes, and fait runs across all entries, so the
                    // gauge shows the progress of the whole extraction.
                    long total = entrees.Sum(z => z.Size), fait = 0;
                    jauge = Jauge(bavecjauge, "Extraction de " + Path.GetFileName(fichierZip));
                    foreach (ZipEntry z in entrees)
                    {
                        // Without kept paths, folder entries are skipped and every file lands
                        // directly in the root, where a later file of the same name overwrites an
                        // earlier one.
                        if (z.IsDirectory && !conserveChemin)
                        {
                            continue;
                        }
                        // GetFullPath resolves "..", so a name like "../x.txt" ends outside the
                        // root and fails the test below, stopping the whole extraction.
                        string cible = Path.GetFullPath(Path.Combine(racine, conserveChemin ? z.Name : Path.GetFileName(z.Name)));
                        if (!cible.StartsWith(racine))
                        {
                            throw new IOException("Le fichier " + z.Name + " sort du répertoire " + repertoire);
                        }
                        // Creates the folder itself for a folder entry, otherwise the parent
                        // folder of the file.
                        Directory.CreateDirectory(z.IsDirectory ? cible : Path.GetDirectoryName(cible));
                        if (z.IsFile)
                        {
                            using (Stream entree = zf.GetInputStream(z))
                            using (FileStream sortie = File.Create(cible))
                            {
                                fait = Copier(entree, sortie, fait, total, jauge);
                            }
                        }
                    }
                }
                // Files written before a failure are left on disk.
                return true;
            }
            catch (Exception e)
            {
                Erreur("Erreur lors de l'extraction de l'archive " + fichierZip, e);
                return false;
            }
            finally
            {
                // The gauge is closed on success and on failure alike.
                jauge?.Close();
            }
        }

        public bool ajouteFichier(string fichier, bool conserveChemin = false)
        {
            razError();
            if (!File.Exists(fichier))
            {
                _errmsg = "Fichier inexistant (" + fichier + ")";
                return false;
            }
            // Stored as a full path so that a later change of current directory does not alter it;
            // existence is checked only here.
            fichiers.Add(new KeyValuePair<string, bool>(Path.GetFullPath(fichier), conserveChemin));
            return true;
        }

        /// <summary>
        /// Writes the queued files into the archive, with the comment and the password given
        /// before, then empties the queue.
        /// </summary>
        public bool creeZip(bool bavecjauge = false)
        {
            razError();
            FProgressBar jauge = null;
            try
            {
                // The sizes are read again at creation, so a file removed since ajouteFichier
                // makes the whole creation fail.
                long total = fichiers.Sum(f => new FileInfo(f.Key).Length), fait = 0;
                jauge = Jauge(bavecjauge, "Création de " + Path.GetFileName(fichierZip));
                // File.Create replaces an existing archive of that name.
                using (ZipOutputStream zip = new ZipOutputStream(File.Create(fichierZip)))
                {
                    zip.SetComment(commentaire);
                    if (!string.IsNullOrEmpty(motDePasse))
                    {
                        zip.Password = motDePasse;
                    }
                    foreach (KeyValuePair<string, bool> f in fichiers)
                    {
                        // With a kept path, CleanName turns the full path into a relative entry
                        // name; otherwise only the file name is stored.
                        ZipEntry z = new ZipEntry(f.Value ? ZipEntry.CleanName(f.Key) : Path.GetFileName(f.Key)) { DateTime = File.GetLastWriteTime(f.Key) };
                        if (!string.IsNullOrEmpty(motDePasse))
                        {
                            // Each entry is encrypted in AES-256 when a password is set.
                            z.AESKeySize = 256;
                        }
                        zip.PutNextEntry(z);
                        using (FileStream entree = File.OpenRead(f.Key))
                        {
                            fait = Copier(entree, zip, fait, total, jauge);
                        }
                        zip.CloseEntry();
                    }
                }
                // The queue is emptied only after success; after a failure it stays for another
                // try.
                fichiers.Clear();
                return true;
            }
            catch (Exception e)
            {
                Erreur("Erreur lors de la création de l'archive " + fichierZip, e);
                return false;
            }
            finally
            {
                jauge?.Close();
            }
        }

        /// <summary>
        /// Copies in 80 KB blocks and returns the running byte count. Example: with total 200000,
        /// after two blocks fait is 163840 and the bar shows 81; DoEvents lets the gauge repaint
        /// during the copy.
        /// </summary>
        private static long Copier(Stream entree, Stream sortie, long fait, long total, FProgressBar jauge)
        {
            byte[] tampon = new byte[81920];
            int lu;
            while ((lu = entree.Read(tampon, 0, tampon.Length)) > 0)
            {
                sortie.Write(tampon, 0, lu);
                fait += lu;
                if (jauge != null && total > 0)
                {
                    jauge.updateValueBridatoBar((int)(fait * 100 / total), 100);
                    Application.DoEvents();
                }
            }
            return fait;
        }

        /// <summary>
        /// Opens the gauge, centred on the parent window's area when setHwndParent gave one.
        /// </summary>
        private FProgressBar Jauge(bool avecJauge, string libelle)
        {
            if (!avecJauge)
            {
                return null;
            }
            FProgressBar jauge = new FProgressBar(libelle);
            jauge.StartPosition = FormStartPosition.CenterScreen;
            if (zoneParent.HasValue)
            {
                jauge.StartPosition = FormStartPosition.Manual;
                // Example: an area with left 100 and width 800 and a gauge 400 wide give left 300;
                // top is computed the same way.
                jauge.Location = new Point(zoneParent.Value.Left + (zoneParent.Value.Width - jauge.Width) / 2, zoneParent.Value.Top + (zoneParent.Value.Height - jauge.Height) / 2);
            }
            jauge.Show();
            Application.DoEvents();
            return jauge;
        }

        public bool addCommentaire(string commentaire)
        {
            // A null comment is stored as empty.
            this.commentaire = commentaire ?? "";
            return true;
        }

        public bool addPasssword(string password)
        {
            motDePasse = password;
            return true;
        }

        /// <summary>
        /// The order here is top before left, while Rectangle takes left then top.
        /// </summary>
        public void setHwndParent(int hwnd, int top, int left, int largeur, int hauteur)
        {
            SetHandleFenetreParent(hwnd.ToString());
            zoneParent = new Rectangle(left, top, largeur, hauteur);
        }

        /// <summary>
        /// The comment of the archive when it exists, else the one given for its creation.
        /// </summary>
        public string getCommentaire()
        {
            razError();
            if (!File.Exists(fichierZip))
            {
                // No archive yet: the comment that creeZip would write.
                return commentaire;
            }
            try
            {
                using (ZipFile zf = Ouvrir())
                {
                    return zf.ZipFileComment;
                }
            }
            catch (Exception e)
            {
                Erreur("Impossible de lire l'archive " + fichierZip, e);
                return "";
            }
        }

        public bool isPassworded()
        {
            razError();
            try
            {
                using (ZipFile zf = Ouvrir())
                {
                    // True as soon as one entry is encrypted; an archive with no entries gives
                    // false.
                    return zf.Cast<ZipEntry>().Any(z => z.IsCrypted);
                }
            }
            catch (Exception e)
            {
                Erreur("Impossible de lire l'archive " + fichierZip, e);
                return false;
            }
        }
    }
}
