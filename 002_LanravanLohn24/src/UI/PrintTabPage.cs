using System;
using System.Windows.Forms;
using System.Drawing;

namespace Lanravan.Lohn24.UI
{
    /// <summary>
    /// Zeigt eine TabPage mit einer Auswahlmöglichkeit von Direktdruck, Druck, Vorschau für Details Formulare.
    /// </summary>
    public partial class PrintTabPage : TabPage
    {
        /// <summary>
        /// Wird aufgerufen, wenn ein anderes Detailformular ausgewählt wurde.
        /// </summary>
        public EventHandler ChangedPrintDetails;

        /// <summary>
        /// Erstellt eine TabPage mit der Liste der Detailformulare (ganz nach links gerückter Text).
        /// </summary>
        /// <param name="name">Die neue TabPage.Name</param>
        /// <param name="tabDetailForms">Die Formulare, welche eine Druckvorlage für die Pritn-Methode bieten.</param>
        public PrintTabPage(string name, PrintDetailForm[] tabDetailForms)
        {
            InitializeComponent();
            this.Text = name;
            AddDetailForms(tabDetailForms);
            // Focus is passed on to the list so keyboard input reaches it.
            this.GotFocus += new System.EventHandler(PrintTabPage_GotFocus);
        }

        /// <summary>
        /// The selected print form. This is the form that is displayed in the detail window.
        /// </summary>
        /// <returns>the print form</returns>
        public PrintDetailForm GetPrintForm()
        {
            // Null when nothing is selected.
            if (this.listBoxPrinting.SelectedIndex < 0)
                return null;

            return (Lanravan.Lohn24.UI.PrintDetailForm)this.listBoxPrinting.SelectedItem;
        }

        /// <summary>
        /// Fügt die Detailformulare als Liste dar.
        /// Wählt das erste Formular aus.
        /// </summary>
        /// <param name="tabDetailForms"></param>
        private void AddDetailForms(PrintDetailForm[] tabDetailForms)
        {
            this.listBoxPrinting.Items.Clear();
            this.listBoxPrinting.Items.AddRange(tabDetailForms);
            if (this.listBoxPrinting.Items.Count > 0)
            {
                // Selecting entry 0 raises SelectedIndexChanged, so the first form is already
                // shown below the list when the constructor returns. ChangedPrintDetails cannot
                // have a handler yet at that point. An empty array leaves the detail area empty.
                this.listBoxPrinting.SelectedIndex = 0;
            }
        }

        private void PrintTabPage_GotFocus(object sender, System.EventArgs e)
        {
            this.listBoxPrinting.Focus();
        }

        /// <summary>
        /// Zeigt in der unteren Hälfte die Detailsview des Druckformulars, das in der ListBox ausgewählt wurde.
        /// </summary>
        /// <param name="form">Das Formular, zu dem der Detail View angezeigt werden soll.</param>
        private void switchDetail(PrintDetailForm form)
        {
            this.labelDetail.Text = "Details zu: " + form.Text;

            // A zero size plus Dock.Fill lets the table cell alone set the form's size.
            form.Size = new System.Drawing.Size(0, 0);
            form.BackColor = Color.White;
            form.Margin = new Padding(0, 0, 0, 0);
            form.Dock = DockStyle.Fill;
            // A Form must not be top level to be added as a child control.
            form.TopLevel = false;
            form.Visible = true;

            // Cell (0,2) holds the current detail form and is empty on the first call. The old
            // form is only removed, not disposed, so it stays in the list and can be shown again.
            Control oldForm = this.tableLayoutPanel2.GetControlFromPosition(0,2);
            this.tableLayoutPanel2.Controls.Remove(oldForm);
            this.tableLayoutPanel2.Controls.Add(form, 0, 2);
        }

        /// <summary>
        /// Wählt das Detailformulare aus, welches mit der Liste ausgewählt wurde
        /// </summary>
        /// <param name="sender">Muss eine List sein.</param>
        /// <param name="e"></param>
        private void listBoxPrinting_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ListBox box = (ListBox)sender;

            int selectedIndex = box.SelectedIndex;
            
            if (selectedIndex >= 0)
            {
                PrintDetailForm form = box.Items[selectedIndex] as PrintDetailForm;
                if (form != null)
                {
                    // A form gets the callback once it is selected here, and it is reassigned on
                    // every selection. A PrintSubdetails uses it to put one of its children into
                    // the same cell.
                    form.SwitchDetail = new PrintDetailForm.EventSwitchDetail(switchDetail);
                    this.switchDetail(form);
                    // Raised with a null sender.
                    Util.InvokeEventHandler(this.ChangedPrintDetails, new object[] { null, System.EventArgs.Empty });
                }
            }
        }

        /// <summary>
        /// Zeichnet die Einträge abwechselnd weiß und hellblau hinterlegt, den markierten Eintrag weiß auf grau.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBoxPrinting_DrawItem(object sender, DrawItemEventArgs e)
        {
            ListBox box = sender as ListBox;
            if (box == null)
                return;

            if ((e.Index < 0) || (e.Index > box.Items.Count - 1))
                return;

            // grauer Hinterrund für markierten Eintrag
            Color brushColor;

            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                brushColor = Color.FromArgb(255, 127, 146, 160);
            }
            else
            {

                // Even rows are white and odd rows light blue, the reverse of PrintSubdetails.
                if ((e.Index & 1) == 0)
                    brushColor = System.Drawing.Color.White;
                else
                    brushColor = Color.FromArgb(255, 241, 245, 250);
            }
            SolidBrush brush = new SolidBrush(brushColor);
            e.Graphics.FillRectangle(brush, e.Bounds);
            brush.Dispose();


            PrintDetailForm form = box.Items[e.Index] as PrintDetailForm;
            // Uses the parent's font, not the list's own 9 pt font, so drawing needs a parent.
            Font font = this.Parent.Font;
            Brush brush1 = ((e.State & DrawItemState.Selected) == DrawItemState.Selected) ? Brushes.White : Brushes.Black;
            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            // With no leading space, the text starts flush left.
            e.Graphics.DrawString(form.Text, font, brush1, (RectangleF) e.Bounds, format);
        }
    }
}
