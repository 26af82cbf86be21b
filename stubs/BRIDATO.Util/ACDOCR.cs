// Replacement for the OCR data model (characters, pages, documents, classification) with its line-based
// .MIR page files and its own XML document files, each read back as written.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace BRIDATO.Util
{
    public static partial class ACDOCR
    {
        public class OCRCaractere
        {
            public int nbocr { get; set; }
            public int left { get; set; }
            public int right { get; set; }
            public int top { get; set; }
            public int bottom { get; set; }
            public char text { get; set; }
            public bool isSuspicious { get; set; }

            public OCRCaractere() { }

            public OCRCaractere(int nbocr, int left, int right, int top, int bottom, char text, bool isSuspicious)
            {
                this.nbocr = nbocr; this.left = left; this.right = right; this.top = top; this.bottom = bottom;
                this.text = text; this.isSuspicious = isSuspicious;
            }
        }

        public class Classfication
        {
            public string siren { get; set; } = "";
            public int page { get; set; }
            public int confidenceSiren { get; set; }

            public Classfication() { }

            public Classfication(string siren, int page, int confidenceSiren)
            {
                this.siren = siren; this.page = page; this.confidenceSiren = confidenceSiren;
            }
        }

        public class OCRPage
        {
            private string _text;
            public Classfication informationsFacture { get; set; } = new Classfication();
            public int height { get; set; }
            public int width { get; set; }
            public int numeroPage { get; set; }
            public OCRCaractere[] caracteres { get; set; } = new OCRCaractere[0];

            /// <summary>The characters joined, unless a text was set.</summary>
            public string text
            {
                get { return _text ?? new string(caracteres.Select(c => c.text).ToArray()); }
                set { _text = value; }
            }

            public OCRPage() { }

            public OCRPage(Classfication informationsFacture, int height, int width, int numeroPage, OCRCaractere[] caracteres)
            {
                this.informationsFacture = informationsFacture ?? new Classfication();
                this.height = height; this.width = width; this.numeroPage = numeroPage;
                this.caracteres = caracteres ?? new OCRCaractere[0];
            }

            /// <summary>
            /// .MIR file: a first line "MIR;height;width;numeroPage;confidenceSiren;page;siren", then one
            /// line per character "nbocr;left;right;top;bottom;suspicious(0/1);character code".
            /// </summary>
            public void writeMirFile(FileInfo file)
            {
                var lignes = new List<string>();
                lignes.Add(string.Join(";", "MIR", height, width, numeroPage, informationsFacture.confidenceSiren, informationsFacture.page, informationsFacture.siren));
                foreach (var c in caracteres)
                {
                    lignes.Add(string.Join(";", c.nbocr, c.left, c.right, c.top, c.bottom, c.isSuspicious ? 1 : 0, (int)c.text));
                }
                File.WriteAllLines(file.FullName, lignes);
            }
        }

        public class OCRDocument
        {
            public OCRPage[] pages { get; set; } = new OCRPage[0];
            public string file { get; set; } = "";
            public bool documentModifié { get; set; }

            public OCRDocument() { }

            public OCRDocument(OCRPage[] pages, string file, bool documentModifié)
            {
                this.pages = pages ?? new OCRPage[0];
                this.file = file;
                this.documentModifié = documentModifié;
            }

            public void ajoutePage(OCRPage page)
            {
                pages = pages.Concat(new[] { page }).ToArray();
                documentModifié = true;
            }

            /// <summary>Removes the page at index <paramref name="page"/> (from 0).</summary>
            public void deletePage(int page)
            {
                var l = pages.ToList();
                l.RemoveAt(page);
                pages = l.ToArray();
                documentModifié = true;
            }

            /// <summary>Moves the page at index <paramref name="page1"/> to index <paramref name="page2"/> (from 0).</summary>
            public void deplacePage(int page1, int page2)
            {
                var l = pages.ToList();
                var p = l[page1];
                l.RemoveAt(page1);
                l.Insert(page2, p);
                pages = l.ToArray();
                documentModifié = true;
            }

            /// <summary>Writes the document as "&lt;file name&gt;.xml" (or "document.xml") in the folder.</summary>
            public void genereXml(DirectoryInfo dir)
            {
                string nom = string.IsNullOrEmpty(file) ? "document" : Path.GetFileNameWithoutExtension(file);
                var xml = new XElement("OCRDocument",
                    new XAttribute("file", file ?? ""),
                    new XAttribute("documentModifie", documentModifié),
                    pages.Select(p => new XElement("OCRPage",
                        new XAttribute("height", p.height), new XAttribute("width", p.width),
                        new XAttribute("numeroPage", p.numeroPage),
                        new XAttribute("siren", p.informationsFacture.siren ?? ""),
                        new XAttribute("page", p.informationsFacture.page),
                        new XAttribute("confidenceSiren", p.informationsFacture.confidenceSiren),
                        p.caracteres.Select(c => new XElement("c",
                            new XAttribute("n", c.nbocr), new XAttribute("l", c.left), new XAttribute("r", c.right),
                            new XAttribute("t", c.top), new XAttribute("b", c.bottom),
                            new XAttribute("s", c.isSuspicious), new XAttribute("v", (int)c.text))))));
                xml.Save(Path.Combine(dir.FullName, nom + ".xml"));
            }

            /// <summary>Reads a file written by genereXml; null for any other file.</summary>
            public static OCRDocument loadFromXML(FileInfo fichier)
            {
                XElement racine;
                try
                {
                    racine = XElement.Load(fichier.FullName);
                }
                catch (Exception)
                {
                    return null;
                }
                if (racine.Name.LocalName != "OCRDocument")
                {
                    return null;
                }
                Func<XElement, string, int> i = (e, n) => int.Parse((string)e.Attribute(n), CultureInfo.InvariantCulture);
                return new OCRDocument(racine.Elements("OCRPage").Select(p => new OCRPage(
                        new Classfication((string)p.Attribute("siren"), i(p, "page"), i(p, "confidenceSiren")),
                        i(p, "height"), i(p, "width"), i(p, "numeroPage"),
                        p.Elements("c").Select(c => new OCRCaractere(i(c, "n"), i(c, "l"), i(c, "r"), i(c, "t"), i(c, "b"), (char)i(c, "v"), (bool)c.Attribute("s"))).ToArray()))
                    .ToArray(), (string)racine.Attribute("file"), (bool)racine.Attribute("documentModifie"));
            }
        }

        /// <summary>Reads a page written by OCRPage.writeMirFile.</summary>
        public static OCRPage ChargeMir(FileInfo fichier)
        {
            string[] lignes = File.ReadAllLines(fichier.FullName);
            string[] entete = lignes.Length > 0 ? lignes[0].Split(new[] { ';' }, 7) : new string[0];
            if (entete.Length < 7 || entete[0] != "MIR")
            {
                throw new FormatException("Le fichier " + fichier.Name + " n'est pas un fichier MIR.");
            }
            var page = new OCRPage(new Classfication(entete[6], int.Parse(entete[5]), int.Parse(entete[4])),
                int.Parse(entete[1]), int.Parse(entete[2]), int.Parse(entete[3]),
                lignes.Skip(1).Where(l => l.Length > 0).Select(l => l.Split(';').Select(int.Parse).ToArray())
                    .Select(v => new OCRCaractere(v[0], v[1], v[2], v[3], v[4], (char)v[6], v[5] == 1)).ToArray());
            return page;
        }

        /// <summary>
        /// The document of a PDF from its page recognition files "&lt;pdf name&gt;-&lt;n&gt;.mir" (any letter
        /// case) in <paramref name="dir"/>, in page order.
        /// </summary>
        public static OCRDocument getDocument(FileInfo pdf, DirectoryInfo dir)
        {
            string nom = Path.GetFileNameWithoutExtension(pdf.Name);
            var motif = new Regex("^" + Regex.Escape(nom) + "-(\\d+)\\.mir$", RegexOptions.IgnoreCase);
            var fichiers = dir.GetFiles()
                .Select(f => new { f, m = motif.Match(f.Name) })
                .Where(x => x.m.Success)
                .OrderBy(x => int.Parse(x.m.Groups[1].Value))
                .Select(x => x.f).ToArray();
            if (fichiers.Length == 0)
            {
                throw new FileNotFoundException("Aucun fichier de reconnaissance pour " + pdf.Name + " dans " + dir.FullName);
            }
            return new OCRDocument(fichiers.Select(ChargeMir).ToArray(), pdf.FullName, false);
        }

        /// <summary>The pages of <paramref name="d1"/> then those of <paramref name="d2"/>.</summary>
        public static OCRDocument ConcateneDocument(OCRDocument d1, OCRDocument d2)
        {
            return new OCRDocument(d1.pages.Concat(d2.pages).ToArray(), d1.file, true);
        }
    }
}
