/*
 * Lets the user search dossiers by free text plus optional genre, cabinet and state filters, and
 * returns the chosen record in retour. The constructor seeds each dropdown with a "Tous" entry at
 * index 0, followed by the real values. button3_Click is the single search routine: filter
 * changes, the Return key and a preset search text at load all lead to it. It fills the grid and
 * the adresses array in the same order, and button1_Click relies on that order when it picks the
 * result and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Metier;
using BRIDATO.Util;

namespace NordaVex.APIGraphique.Fenetres
{
    public partial class FselectionAdresse : Form
    {
        /// <summary>
        /// Set only by button1_Click, so it stays null when the form is closed with Fermer.
        /// </summary>
        public BRIDATOEnrAdresse retour;
        private BRIDATOBddDiaClientCnx cnx;
        /// <summary>
        /// Holds the last search results in grid row order, so a row index maps straight back to a
        /// record.
        /// </summary>
        private BRIDATOEnrAdresse[] adresses;

        public FselectionAdresse(BRIDATOBddDiaClientCnx cnx)
        {
            InitializeComponent();
            this.cnx = cnx;

            // Remplir la dropdown des cabinets.
            var metierCabinet = new BRIDATOMetierCabinet(cnx);
            // A null-backed entry goes first so that index 0 means no cabinet filter;
            // button3_Click reads the bound société only when SelectedIndex is above 0.
            comboAdd(Cabinet, new CabinetBind(null));
            Cabinet.SelectedItem = Cabinet.Items[0];
            comboAddRange(Cabinet, metierCabinet.RecupererCabinetsAutorises().Select(T => new CabinetBind(T)).ToArray());

            // Remplir la dropdown des genres.
            var metierDossier = new BRIDATOMetierDossier(cnx);
            comboAdd(Genre, new GenreBind(null));
            Genre.SelectedItem = Genre.Items[0];
            comboAddRange(Genre, metierDossier.RecupererGenres().Select(T => new GenreBind(T)).ToArray());

            // Remplir la dropdown des états.
            Etat.Items.Add(new Telerik.WinControls.UI.RadListDataItem(EnumEtat.Tous.ToString(), EnumEtat.Tous));
            Etat.Items.Add(new Telerik.WinControls.UI.RadListDataItem(EnumEtat.Présent.ToString(), EnumEtat.Présent));
            Etat.Items.Add(new Telerik.WinControls.UI.RadListDataItem(EnumEtat.Sorti.ToString(), EnumEtat.Sorti));
            Etat.SelectedItem = Etat.Items[0];

            this.dataGridView1.SelectionMode = Telerik.WinControls.UI.GridViewSelectionMode.FullRowSelect;
        }

        /// <summary>
        /// The item's Value is the bind object itself, which lets button3_Click cast SelectedValue
        /// back to the bind type.
        /// </summary>
        private void comboAdd(Telerik.WinControls.UI.RadDropDownList obj, ComboBind data)
        {
            Telerik.WinControls.UI.RadListDataItem item = new Telerik.WinControls.UI.RadListDataItem();
            item.Value = data;
            item.Text = data.ToString();
            obj.Items.Add(item);
        }

        private void comboAddRange(Telerik.WinControls.UI.RadDropDownList obj, IEnumerable<ComboBind> data)
        {
            foreach (var comboBind in data)
            {
                Telerik.WinControls.UI.RadListDataItem item = new Telerik.WinControls.UI.RadListDataItem();
                item.Value = comboBind;
                item.Text = comboBind.ToString();
                obj.Items.Add(item);
            }
        }

        /// <summary>
        /// Empty base type so comboAdd and comboAddRange accept both GenreBind and CabinetBind.
        /// </summary>
        private class ComboBind
        {
        }
        private class GenreBind: ComboBind
        {
            public BRIDATOEnrGenre genre;
            public GenreBind(BRIDATOEnrGenre genre)
            {
                this.genre = genre;
            }

            public override String ToString()
            {
                // A null genre marks the "all" placeholder entry.
                if (genre == null) return "Tous";
                return genre.sLibelle;
            }
        }
        private class CabinetBind : ComboBind
        {
            public BRIDATOEnrSociete societe;
            public CabinetBind(BRIDATOEnrSociete societe)
            {
                this.societe = societe;
            }

            public override string ToString()
            {
                if (societe == null) return "Tous";
                return societe.getLibelle();
            }
        }
        private enum EnumEtat
        {
            Tous = 0,
            Présent = 1,
            Sorti = 2
        }

        private void button3_Click(object sender, EventArgs e)
        {
            BRIDATODossierFiltre filtre = new BRIDATODossierFiltre();
            filtre.Limit = 50;
            filtre.sRecherche = CodeDossier.Text;
            filtre.AvecCorresp = true;
            filtre.TypeCorresp = BRIDATOEnumTypeCorrespondant.FISCALISTE;
            // Index 0 is the "Tous" entry, so a filter field is set only for a real selection;
            // picking the second genre sets GenreCode to that genre's sCode.
            if (Genre.SelectedIndex > 0) {
                filtre.GenreCode = ((GenreBind)Genre.SelectedValue).genre.sCode;
            }
            if (Cabinet.SelectedIndex > 0) {
                filtre.SocCode = ((CabinetBind)Cabinet.SelectedValue).societe.sCode;
            }
            if (Etat.SelectedIndex > 0) {
                // SelectedValue holds a boxed EnumEtat; unboxing it to its underlying int gives 1
                // for Présent and 2 for Sorti.
                filtre.Etat = (int)Etat.SelectedValue;
            }

            BRIDATOMetierDossier metier = new BRIDATOMetierDossier(cnx);
            this.adresses = metier.getDossiers(filtre);
            // The grid is cleared before the refill so its rows line up with the new adresses
            // array.
            dataGridView1.Rows.Clear();
            foreach (BRIDATOEnrAdresse adr in this.adresses)
            {
                // The Responsable column shows the first fiscal correspondent's label, or an empty
                // string when the dossier has none.
                var corresp = adr.getCorresps(BRIDATOEnumTypeCorrespondant.FISCALISTE).FirstOrDefault();
                dataGridView1.Rows.Add(new object[] { adr.sCode, adr.sNom, adr.sVille, corresp == null ? "" : corresp.Correspondant.GetLibelle(), adr.sSiret }) ;
            }
            // Valider is enabled only when rows exist, because button1_Click needs a current row.
            this.button1.Enabled = (dataGridView1.RowCount > 0);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The current row's index is also its position in adresses, since both were filled in
            // the same loop.
            retour = this.adresses[dataGridView1.CurrentRow.Index];
            Close();
        }

        private void FselectionAdresse_Load(object sender, EventArgs e)
        {
            // CodeDossier is internal, so a caller can preset the search text, and a non-empty
            // value runs the search at once.
            if (this.CodeDossier.Text!="")
            {
                button3.PerformClick();
            }
        }

        private void Etat_SelectedIndexChanged(object sender, EventArgs e)
        {
            button3.PerformClick();
        }

        private void Cabinet_SelectedIndexChanged(object sender, EventArgs e)
        {
            button3.PerformClick();
        }

        private void Genre_SelectedIndexChanged(object sender, EventArgs e)
        {
            button3.PerformClick();
        }

        private void CodeDossier_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                button3.PerformClick();
            }
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double-clicking a row validates it, the same as the Valider button.
            button1.PerformClick();
        }

        private void radButton2_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
