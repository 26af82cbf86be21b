/*
 * Tests the address-selection dialog FselectionAdresse against a test database. The constructor
 * seeds two genres and four dossiers spread over three cabinets, and authorises the connected user
 * on CAB1 and CAB2 only. It also gives D3 an exit date, links a correspondent to D1, then connects
 * and selects the collaborator. Each test opens the dialog modally through Ouvrir, drives its
 * controls by name from the callback, and reads the grid codes and the chosen row left in retour.
 * Dispose disconnects before disposing the database.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIDATO.DiaClient.Metier;
using NordaVex.APIGraphique.Fenetres;
using Telerik.WinControls.UI;
using Xunit;

namespace NordaVex.Tests
{
    public class APIGraphiqueTests : IDisposable
    {
        private readonly BaseDeTest db = new BaseDeTest();
        private readonly BRIDATOBddDiaClientCnx cnx = new BRIDATOBddDiaClientCnx();

        public APIGraphiqueTests()
        {
            string collab = BaseDeTest.Utilisateur.ToUpper();
            db.Exec("INSERT INTO genre (sCode, sLibelle) VALUES ('G1', 'Commerce'), ('G2', 'Libéral')");
            db.Dossier("D1", "Alpha", "CAB1");
            db.Dossier("D2", "Beta", "CAB2");
            db.Dossier("D3", "Alpha sortie", "CAB1");
            db.Dossier("D4", "Cachée", "CAB3");
            // D4 is the only dossier of CAB3, so removing every CAB3 authorisation means D4 must
            // never appear and CAB3 must not be offered in the Cabinet list.
            db.Exec("DELETE FROM autorisation WHERE sSocCode='CAB3'");
            db.Exec("UPDATE adresse SET oGenre='G1', sVille='Lyon' WHERE sCode IN ('D1','D3')");
            db.Exec("UPDATE adresse SET oGenre='G2' WHERE sCode='D2'");
            // D3 is the only dossier with an exit date, which lets the Etat filter split D1 from
            // D3 further down.
            db.Exec("UPDATE adresse SET dDateSortie='20250101' WHERE sCode='D3'");
            // INSERT IGNORE leaves any authorisation row that already exists untouched instead of
            // failing on it.
            db.Exec("INSERT IGNORE INTO autorisation (sColCode, sSocCode) VALUES (@p0, 'CAB1'), (@p0, 'CAB2')", collab);
            db.Exec("INSERT INTO corresp (idId, sNom, sPrenom) VALUES (1, 'Martin', 'Anne')");
            // Correspondent 1 is linked to D1 with type 4, and the test expects the grid to show
            // it as "Anne Martin" in column 3 of D1's row.
            db.Exec("INSERT INTO adresse_corresp (idAdr, idCorresp, iType) SELECT idId, 1, 4 FROM adresse WHERE sCode='D1'");
            cnx.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom);
            Assert.True(cnx.ConnecterCollaborateur(collab));
        }

        public void Dispose()
        {
            cnx.Deconnect();
            db.Dispose();
        }

        /// <summary>Opens the dialog and runs <paramref name="pilote"/> on it once it is shown.</summary>
        private FselectionAdresse Ouvrir(Action<FselectionAdresse> pilote)
        {
            var fenetre = new FselectionAdresse(cnx);
            // The callback runs while the modal dialog is up, and the window is returned once
            // ShowDialog ends so callers can read retour after it closes.
            BaseDeTest.Piloter(() => fenetre.ShowDialog(), pilote);
            return fenetre;
        }

        /// <summary>
        /// Only direct children of the form are found by name, and a missing name gives null.
        /// </summary>
        private static T Controle<T>(Form f, string nom) where T : Control => (T)f.Controls[nom];

        /// <summary>
        /// A row's code is the value of its first cell, in grid order.
        /// </summary>
        private static string[] Codes(Form f) =>
            Controle<RadGridView>(f, "dataGridView1").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray();

        [Fact]
        public void FselectionAdresse_cherche_par_texte_genre_cabinet_et_etat_puis_rend_la_ligne_choisie()
        {
            FselectionAdresse fenetre = Ouvrir(f =>
            {
                // Before any filter, D4 is hidden by the missing CAB3 authorisation.
                Assert.Equal(new[] { "D1", "D2", "D3" }, Codes(f));
                Controle<RadTextBox>(f, "CodeDossier").Text = "alpha";
                // The text filter is applied by the button and matches "Alpha" and "Alpha sortie"
                // whatever the case.
                Controle<RadButton>(f, "button3").PerformClick();
                Assert.Equal(new[] { "D1", "D3" }, Codes(f));
                Assert.Equal("Anne Martin", Controle<RadGridView>(f, "dataGridView1").Rows[0].Cells[3].Value);
                // Changing Etat refilters at once with no button click: index 2 keeps only D3
                // (exited), and index 1 only D1.
                Controle<RadDropDownList>(f, "Etat").SelectedIndex = 2;
                Assert.Equal(new[] { "D3" }, Codes(f));
                Controle<RadDropDownList>(f, "Etat").SelectedIndex = 1;
                Assert.Equal(new[] { "D1" }, Codes(f));
                // With Etat still on index 1, genre index 2 leaves no row, and button1 is then
                // expected to be disabled.
                Controle<RadDropDownList>(f, "Genre").SelectedIndex = 2;
                Assert.Empty(Codes(f));
                Assert.False(Controle<RadButton>(f, "button1").Enabled);
                // All filters are cleared before filtering by cabinet alone, whose index 2 is CAB2
                // and so keeps only D2.
                Controle<RadTextBox>(f, "CodeDossier").Text = "";
                Controle<RadDropDownList>(f, "Etat").SelectedIndex = 0;
                Controle<RadDropDownList>(f, "Genre").SelectedIndex = 0;
                var cabinet = Controle<RadDropDownList>(f, "Cabinet");
                Assert.Equal(new[] { "Tous", "CAB1", "CAB2" }, cabinet.Items.Cast<RadListDataItem>().Select(i => i.Text));
                cabinet.SelectedIndex = 2;
                Assert.Equal(new[] { "D2" }, Codes(f));
                var grille = Controle<RadGridView>(f, "dataGridView1");
                grille.CurrentCell = grille.Rows[0].Cells[0];
                // OnCellDoubleClick is protected, so it is called through reflection to act as a
                // double click on row 0, which is expected to fill retour and close the dialog.
                typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grille, new object[] { new DataGridViewCellEventArgs(0, 0) });
            });
            Assert.Equal("D2", fenetre.retour.sCode);
        }

        [Fact]
        public void FselectionAdresse_ferme_sans_choix_rend_null()
        {
            // Closing through radButton2 leaves no chosen row.
            Assert.Null(Ouvrir(f => Controle<RadButton>(f, "radButton2").PerformClick()).retour);
        }
    }
}
