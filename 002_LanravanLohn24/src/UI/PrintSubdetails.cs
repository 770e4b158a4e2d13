using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Lanravan.Lohn24.UI
{
    /// <summary>
    /// Stellt eine Liste von PrintDetailForm's dar. Es kann immer nur eines dieser Formulare angzeigt werden.
    /// Für die angezeigten Formulare wird ein Titel angezeigt, der die Namen der Formulare wiedergibt.
    /// </summary>
    public partial class PrintSubdetails : PrintDetailForm
    {
        #region public members

        /// <summary>
        /// Initialisiert die Instanz mit dem Titel und den "Kind" - Formularen angezeigt.
        /// </summary>
        /// <param name="description">Der Titel der großen Überschrift.</param>
        /// <param name="forms">Die PrintDetailForm, bei denen das Drucken ausgewählt werden kann.</param>
        public PrintSubdetails(string description, PrintDetailForm[] forms)
        {
            InitializeComponent();
            // The caller's title replaces the designer's text, and PrintTabPage shows this text in
            // its "Details zu:" label.
            this.Text = description;
            foreach (PrintDetailForm form in forms)
            {
                // The forms themselves are the items, and DrawItem, DetailOK and ReportDocument
                // cast them back.
                listBox1.Items.Add(form); // listnbox.items is an ObjectCollection
                form.FormOnESC = this;
            }
        }

        #endregion

        #region event handlers for PrintSubDetails

        /// <summary>
        /// Schaltet eine evtuell vorhandene Detailanzeige via SwitchDetail() ein.
        /// </summary>
        /// <param name="sender">Muss vom Typ ListBox sein</param>
        /// <param name="e"></param>
        private void listBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListBox box = (ListBox)sender;
            int lastIndex = box.IndexFromPoint(e.X, e.Y);
                
            if (lastIndex >= 0)
            {
                Point mousePoint = new Point(e.X, e.Y);
                // IndexFromPoint can return a nearby entry for a point below the last one. Only a
                // click inside the entry's own rectangle counts.
                if (box.GetItemRectangle(lastIndex).Contains(mousePoint))
                {
                    box.SelectedIndex = lastIndex;

                    // SwitchDetail stays null until PrintTabPage selects this form. Before that, a
                    // double-click only selects the entry.
                    if (this.SwitchDetail != null)
                    {
                        PrintDetailForm form2 = box.SelectedItem as PrintDetailForm;
                        // Only entries with ShowDetail, the ones drawn with "...", open in the
                        // detail area.
                        if ((form2 != null) && (form2.ShowDetail))
                        {
                            this.SwitchDetail(form2);
                            form2.Focus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Zeichnet den Text des jeweiligen Elements der Liste. "markiert" schreibt es zusätzlich helle Farbe auf einem dunkleren Hintergrund.
        /// </summary>
        /// <param name="sender">Muss vom Typ ListBox sein.</param>
        /// <param name="e">Für GDI notwendige Angaben über den Index, den Style.</param>
        private void listBox1_DrawItem(object sender, DrawItemEventArgs e)
        {
            ListBox box = sender as ListBox;

            if (box == null)
                return;

            // DrawItem can arrive with index -1 or an index past the end. Such calls draw nothing.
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
                // Odd rows are white and even rows light blue, so row 0 is blue here but white in
                // PrintTabPage.
                if ((e.Index & 1) == 1)
                    brushColor = System.Drawing.Color.White;
                else
                    brushColor = System.Drawing.Color.FromArgb(255, 241, 245, 250);
            }

            using (SolidBrush brush = new SolidBrush(brushColor))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }

            PrintDetailForm form = box.Items[e.Index] as PrintDetailForm;
            // Uses the parent's font, so drawing needs a parent.
            Font font = this.Parent.Font;
            Brush brush2 = ((e.State & DrawItemState.Selected) == DrawItemState.Selected) ? Brushes.White : Brushes.Black;
            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            e.Graphics.DrawString(" " + form.Text, font, brush2, (RectangleF) e.Bounds, format);
            if (form.ShowDetail)
            {
                Rectangle rect = e.Bounds;
                // The "..." marker takes the last 15 pixels. For example, with bounds X 0 and
                // width 475 it starts at X 460.
                rect.X += rect.Width - 15;
                e.Graphics.DrawString("...", font, brush2, (RectangleF) rect, format);
            }

        }
        #endregion

        #region PrintDetailForm Members

        /// <summary>
        /// True, wenn ein Detail Formular ausgewählt wurde. 
        /// </summary>
        public override bool DetailOK
        {
            get
            {
                // False when nothing is selected.
                return this.listBox1.SelectedItem is PrintDetailForm;
            }
        }

        /// <summary>
        /// Das Dokument des ausgewählten Detail Formulars, wenn eines ausgewählt wurde.
        /// </summary>
        /// <returns></returns>
        internal override CrystalReportsDocument ReportDocument()
        {
            PrintDetailForm form = this.listBox1.SelectedItem as PrintDetailForm;
            // Null when nothing is selected. Otherwise the chosen child builds the document.
            return form?.ReportDocument();
        }

        #endregion
    }
}
