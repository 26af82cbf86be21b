// Stand-in for the vendor's Outlook mail sender: no Outlook here, so each mail is written as an .eml
// file (with its attachments' names) into the outbox folder NORDAVEX_BOITE_ENVOI (default: temp/NordaVexOutbox).
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace BRIDATO.Outlook
{
    public class BRIDATOOutlook
    {
        public static string BoiteEnvoi => Environment.GetEnvironmentVariable("NORDAVEX_BOITE_ENVOI") ?? Path.Combine(Path.GetTempPath(), "NordaVexOutbox");

        public void SendEmail(string sujet, string html, string[] a, string[] cc, string[] cci, FileInfo[] pieces, bool visible, bool signature)
        {
            if (a == null || a.Length == 0) throw new ArgumentException("Aucun destinataire");
            // Every attachment is checked before the outbox folder or file is touched, so a
            // missing one leaves no partial mail behind; null pieces count as no attachment.
            foreach (FileInfo f in pieces ?? new FileInfo[0])
            {
                if (!f.Exists) throw new FileNotFoundException("Pièce jointe introuvable", f.FullName);
            }
            Directory.CreateDirectory(BoiteEnvoi);
            var eml = new StringBuilder();
            eml.AppendLine("To: " + string.Join(", ", a));
            if (cc?.Length > 0) eml.AppendLine("Cc: " + string.Join(", ", cc));
            if (cci?.Length > 0) eml.AppendLine("Bcc: " + string.Join(", ", cci));
            eml.AppendLine("Subject: " + sujet);
            foreach (FileInfo f in pieces ?? new FileInfo[0]) eml.AppendLine("X-Attachment: " + f.Name);
            eml.AppendLine("Content-Type: text/html; charset=utf-8");
            eml.AppendLine();
            eml.AppendLine(html);
            File.WriteAllText(Path.Combine(BoiteEnvoi, DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".eml"), eml.ToString());
        }
    }
}
