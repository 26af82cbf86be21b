/*
 * Lets the user complete and store one document in the GED: the constructor fills the fields from
 * the document and from the classification plan of the current dossier. Valider checks the plan
 * and the dossier, copies the fields back into document and calls ajouteDocument. The caller reads
 * DialogResult, which is OK only after a successful store.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Metier;

namespace NordaVex.Ged
{
    /// <summary>
    /// Dialog of the manual store: shows the document's fields for the user to complete (name,
    /// plan node, fiscal year, subject, comment, keywords, and the dossier when multidossier),
    /// then stores it in the GED. On cancel the document is left unstored (daa.idId 0).
    /// </summary>
    public class FCreationDocument : Form
    {
        private readonly BRIDATOGed ged;
        internal BRIDATODocumentStockage document;
        /// <summary>
        /// Plan node ids in the order of the cboPlan items, so an item's index is also the index of
        /// its id.
        /// </summary>
        private readonly List<long> idsPlan = new List<long>();

        private TextBox txtDossier;
        private TextBox txtNom;
        private ComboBox cboPlan;
        private TextBox txtExercice;
        private TextBox txtSujet;
        private TextBox txtCommentaire;
        private TextBox txtMotsClefs;
        private Label lblErreur;
        private Button btnValider;
        private Button btnAnnuler;

        public FCreationDocument(BRIDATOGed ged, BRIDATODocumentStockage document, bool multidossier)
        {
            this.ged = ged;
            this.document = document;
            InitializeComponent();
            txtDossier.Text = ged.oadresse.sCode;
            txtDossier.Enabled = multidossier;
            txtNom.Text = document.DocNom;
            txtExercice.Text = document.ExoCode;
            txtSujet.Text = document.Sujet;
            txtCommentaire.Text = document.Commentaire;
            txtMotsClefs.Text = document.MotsClefs;
            // Empty plan nodes are listed too; the root itself is not shown, only its descendants.
            AjoutePlan(ged.metier.recuperePlanDeClassementDossier(ged.oadresse.idId, new BRIDATO.DiaClient.Gestion.GED.Modele.BRIDATOGedParamPlanDeClassement() { bAffichePlanDeClassementVide = true }), "");
            // IndexOf gives -1 when the document's node is not in the plan, leaving no selection,
            // which Valider then refuses.
            cboPlan.SelectedIndex = idsPlan.IndexOf(document.daa.idArboged);
        }

        /// <summary>
        /// Depth-first, each level adding three spaces: a node A with a child B lists "A" then "
        /// B", and the id list grows in step.
        /// </summary>
        private void AjoutePlan(BRIDATOEnrArboged noeud, string retrait)
        {
            foreach (BRIDATOEnrArboged fils in noeud.fils ?? new BRIDATOEnrArboged[0])
            {
                idsPlan.Add(fils.idId);
                cboPlan.Items.Add(retrait + fils.sLibelle);
                AjoutePlan(fils, retrait + "   ");
            }
        }

        private void btnValider_Click(object sender, EventArgs e)
        {
            lblErreur.Text = "";
            if (cboPlan.SelectedIndex < 0)
            {
                lblErreur.Text = "Choisissez un plan de classement.";
                return;
            }
            BRIDATOEnrAdresse adresse = ged.oadresse;
            // The dossier box can only differ when multidossier enabled it; the new code is looked
            // up, and an unknown code keeps the dialog open.
            if (txtDossier.Text != ged.oadresse.sCode)
            {
                adresse = new BRIDATOMetierDossier(ged.cnxDia).getDossier(txtDossier.Text, false);
                if (adresse == null)
                {
                    lblErreur.Text = "Dossier " + txtDossier.Text + " inexistant.";
                    return;
                }
            }
            // The fields are written into document before the store, so after a failed store they
            // stay changed and the user can retry.
            document.daa.idAdr = adresse.idId;
            document.daa.idArboged = idsPlan[cboPlan.SelectedIndex];
            document.DocNom = txtNom.Text;
            document.ExoCode = txtExercice.Text;
            document.Sujet = txtSujet.Text;
            document.Commentaire = txtCommentaire.Text;
            document.MotsClefs = txtMotsClefs.Text;
            try
            {
                ged.metier.ajouteDocument(document.daa, document._Fichier, BRIDATO.DiaClient.Gestion.GED.Enum.BRIDATOEnumModeAjout.Normal);
            }
            catch (Exception err)
            {
                lblErreur.Text = err.Message;
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            string[] libelles = { "Dossier", "Nom", "Plan de classement", "Exercice", "Sujet", "Commentaire", "Mots clefs" };
            txtDossier = new TextBox { Name = "txtDossier" };
            txtNom = new TextBox { Name = "txtNom" };
            cboPlan = new ComboBox { Name = "cboPlan", DropDownStyle = ComboBoxStyle.DropDownList };
            txtExercice = new TextBox { Name = "txtExercice" };
            txtSujet = new TextBox { Name = "txtSujet" };
            txtCommentaire = new TextBox { Name = "txtCommentaire" };
            txtMotsClefs = new TextBox { Name = "txtMotsClefs" };
            Control[] champs = { txtDossier, txtNom, cboPlan, txtExercice, txtSujet, txtCommentaire, txtMotsClefs };
            SuspendLayout();
            for (int i = 0; i < champs.Length; i++)
            {
                Controls.Add(new Label { Text = libelles[i], Location = new Point(12, 15 + i * 28), Size = new Size(120, 20) });
                champs[i].Location = new Point(140, 12 + i * 28);
                champs[i].Size = new Size(300, 20);
                champs[i].TabIndex = i;
                Controls.Add(champs[i]);
            }
            lblErreur = new Label { Name = "lblErreur", ForeColor = Color.Red, Location = new Point(12, 212), Size = new Size(428, 20) };
            btnValider = new Button { Name = "btnValider", Text = "Valider", Location = new Point(284, 240), Size = new Size(75, 23), TabIndex = 7 };
            btnAnnuler = new Button { Name = "btnAnnuler", Text = "Annuler", Location = new Point(365, 240), Size = new Size(75, 23), TabIndex = 8, DialogResult = DialogResult.Cancel };
            btnValider.Click += btnValider_Click;
            Controls.Add(lblErreur);
            Controls.Add(btnValider);
            Controls.Add(btnAnnuler);
            AcceptButton = btnValider;
            CancelButton = btnAnnuler;
            ClientSize = new Size(452, 275);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Name = "FCreationDocument";
            Text = "Création d'un document";
            ResumeLayout(false);
        }
    }
}
