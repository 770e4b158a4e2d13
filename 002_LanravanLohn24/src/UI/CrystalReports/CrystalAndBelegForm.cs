/*
 * Shows one of two embedded viewers in a single window, a report viewer and a document viewer, by
 * swapping which child form sits in Controls. The constructor builds both as docked, non-top-level
 * children and starts with the document viewer shown. If creating the report viewer throws, it
 * logs the error, shows an install dialog and aborts construction with IgnoreException. Print
 * events from either child are re-raised as this form's own DocumentPrinted, and Dispose unhooks
 * those handlers.
 */
using System;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI.CrystalReports
{
    public partial class CrystalAndBelegForm : ContentForm
    {
        private bool m_fullScreen;
        public event Lanravan.Lohn24.Delegates.FileEventHandler DocumentPrinted;
        private CrystalReportsForm m_hCrystalForm;
        private BelegForm m_hBelegForm;

        public bool FullScreen
        {
            get { return m_fullScreen; }
            set { m_fullScreen = value; }
        }

        public CrystalAndBelegForm()
        {
            InitializeComponent();
            try
            {
                // TopLevel must be false before the child form can be added to this form's
                // Controls.
                m_hCrystalForm = new CrystalReportsForm();
                m_hCrystalForm.Dock = DockStyle.Fill;
                m_hCrystalForm.TopLevel = false;
                m_hCrystalForm.DocumentPrinted += OnReportPrinted;
            }
            catch (Exception hEx)
            {
                Util.LogException(hEx);
                InstallCrystalReportsDialog hDialog = new InstallCrystalReportsDialog();
                hDialog.ShowDialog();
                throw new IgnoreException();
            }
            m_hBelegForm = new BelegForm();
            m_hBelegForm.Dock = DockStyle.Fill;
            m_hBelegForm.TopLevel = false;
            m_hBelegForm.DocumentPrinted += OnReportPrinted;
            this.Controls.Add(m_hBelegForm);
            m_hBelegForm.Show();
        }

        protected override void Dispose(bool disposing)
        {
            if (m_hCrystalForm != null)
            {
                m_hCrystalForm.IsInFullscreen = false;
                m_hCrystalForm.DocumentPrinted -= OnReportPrinted;
            }
            if (m_hBelegForm != null)
            {
                m_hBelegForm.DocumentPrinted -= OnReportPrinted;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public override bool CanClose()
        {
            // Closing is allowed only when every present child agrees; a null report viewer counts
            // as agreeing.
            return (m_hCrystalForm == null || m_hCrystalForm.CanClose()) && m_hBelegForm.CanClose();
        }

        protected void OnReportPrinted(object sender, Lanravan.Lohn24.EventArgs.EventArgs<string> e)
        {
			// The sender becomes this form, so subscribers see the container rather than the
			// child; with no subscribers nothing is raised.
			DocumentPrinted?.Invoke(this, e);
		}

        public void ShowCurrentReport(CrystalReportsDocument report)
        {
            if (m_hCrystalForm == null)
            {
                return;
            }
            // When the report viewer is already displayed, only the report changes and no swap
            // takes place.
            if (this.Controls.Contains(m_hCrystalForm))
            {
                m_hCrystalForm.ShowCurrentReport(report);
                return;
            }
            // The document viewer is removed and hidden before the report viewer is added, so only
            // one child fills the client area.
            this.Controls.Remove(m_hBelegForm);
            m_hBelegForm.Hide();
            this.Controls.Add(m_hCrystalForm);
            m_hCrystalForm.Show();
            m_hCrystalForm.ShowCurrentReport(report);
        }

        public void ShowDocuments(string[] files)
        {
            // Documents open as editable unless the two-argument overload is used.
            ShowDocuments(files, true);
        }

        public void ShowDocuments(string[] files, bool editable)
        {
            if (this.Controls.Contains(m_hBelegForm))
            {
                m_hBelegForm.ShowDocuments(files, editable);
                return;
            }
            if (m_hCrystalForm != null)
            {
                this.Controls.Remove(m_hCrystalForm);
                m_hCrystalForm.Hide();
            }
            this.Controls.Add(m_hBelegForm);
            m_hBelegForm.Show();
            m_hBelegForm.ShowDocuments(files, editable);
        }

        private void CrystalAndBelegForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        private void CrystalAndBelegForm_Load(object sender, System.EventArgs e)
        {
            if (this.Parent == null)
            {
                this.FormBorderStyle = FormBorderStyle.Sizable;
                this.ControlBox = true;
            }
            // Standing alone, with no parent, the form opens maximized with a sizable border and
            // control box; embedded in a parent, it keeps its normal size.
            this.WindowState = this.Parent == null ? FormWindowState.Maximized : FormWindowState.Normal;
            // Mono's modal loop disables every other form with a handle, the two views in this one too
            if (m_hCrystalForm != null)
                m_hCrystalForm.Enabled = true;
            m_hBelegForm.Enabled = true;
        }
    }
}
