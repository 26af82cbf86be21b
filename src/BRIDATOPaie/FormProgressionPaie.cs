using System;
using System.Threading;
using System.Windows.Forms;

namespace NordaVex.BRIDATOPaie
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class FormProgressionPaie : Form
    {
        /// <summary>
        /// Built in the constructor on the UI thread, so reports sent from worker threads run their
        /// callback on that thread and may touch the controls.
        /// </summary>
        public System.Progress<(int maximum, int value, string text)> Progress { get; private set; }
        public CancellationTokenSource Cancellation { get; }

        public FormProgressionPaie(bool autoriserAnnuler, ProgressBarStyle progressBarStyle = ProgressBarStyle.Continuous, string texteDefaut = "Traitement en cours...")
        {
            InitializeComponent();
            // Annuler (or Escape) only asks the task to stop; the dialog closes when the task ends.
            buttonAnnuler.DialogResult = DialogResult.None;

            // On termine le texte par des points de suspension
            if (!texteDefaut.EndsWith("..."))
            {
                texteDefaut += "...";
            }
            label.Text = texteDefaut;

            // On prépare les fonctions de callback
            Progress = new System.Progress<(int maximum, int value, string text)>((parametres) =>
            {
                // Once cancellation is requested, later reports are ignored so "Annulation en
                // cours..." stays on screen. Cancellation is null when cancel is not allowed.
                if (Cancellation?.IsCancellationRequested == true)
                {
                    return;
                }

                label.Text = parametres.text;
                // Maximum must be set before Value. With an old maximum of 10, the report (50, 30)
                // would throw if Value were set first. Value must still lie between the bar's
                // minimum and the new maximum.
                progressBar.Maximum = parametres.maximum;
                progressBar.Value = parametres.value;
            });

            // type de progress bar, continue par défaut
            progressBar.Style = progressBarStyle;

            // gestion de l'annulation
            Cancellation = autoriserAnnuler ? new CancellationTokenSource() : null;
            // Without cancel, the button is hidden and Cancellation stays null, so tasks get no
            // token from this form.
            buttonAnnuler.Visible = autoriserAnnuler;
        }

        private void buttonAnnuler_Click(object sender, EventArgs e)
        {
            // On ne peut tenter d'annuler les tâches qu'une seule fois
            buttonAnnuler.Enabled = false;

            // On montre à l'utilisateur que les choses bougent
            label.Text = "Annulation en cours...";
            // Marquee shows activity while the task winds down, because no further progress is
            // drawn.
            progressBar.Style = ProgressBarStyle.Marquee;

            // Le cancel peut échouer si la tâche a déjà fini
            Cancellation?.Cancel();
        }

        public void FaireUneTache(System.Threading.Tasks.Task task)
        {
            Exception erreur = null;

            // The task is awaited only once the dialog is shown. Close in finally ends ShowDialog
            // whether the task succeeds or fails. Call this once per form, since each call adds
            // another Shown handler.
            Shown += async (s, e) =>
            {
                try
                {
                    await task;
                }
                catch (Exception ex)
                {
                    erreur = ex;
                }
                finally
                {
                    Close();
                }
            };

            // On n'a pas le choix d'attendre à ce niveau, il n'y a pas de `DisposeForm`
            ShowDialog();

            // On balance l'exception par delà le await si elle a eu lieu
            if (erreur != null)
            {
                // The error is captured in the handler and raised here, on the caller's side,
                // after the dialog has closed.
                throw erreur;
            }
        }

        public T FaireUneTache<T>(System.Threading.Tasks.Task<T> task)
        {
            // Stays at the default value if the task fails. In that case the stored error is
            // thrown before it is returned.
            var retour = default(T);
            Exception erreur = null;

            Shown += async (s, e) =>
            {
                try
                {
                    retour = await task;
                }
                catch (Exception ex)
                {
                    erreur = ex;
                }
                finally
                {
                    Close();
                }
            };

            // On n'a pas le choix d'attendre à ce niveau, il n'y a pas de `DisposeForm`
            ShowDialog();

            // On balance l'exception par delà le await si elle a eu lieu
            if (erreur != null)
            {
                throw erreur;
            }

            return retour;
        }
    }
}
