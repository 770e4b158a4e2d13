/*
 * Shows open payments in an owner-drawn, multi-select list box, grouped by receiver type, and lets
 * the user act on them through a context menu. Assigning PaymentsDictionary copies the groups, and
 * InitializeList turns them into rows: for each group a header row, its sorted payments and a
 * subtotal row, then one grand-total row at the end. The mouse handlers keep header, subtotal and
 * grand-total rows selected in step with the payments around them, and listBox_DrawItem paints
 * each kind of row into the columns set by the header labels. Menu commands either change a
 * payment and save it through Lohn24.Instance, remove rows and recalculate the sums, or raise
 * PaymentExecuteRequest with a dictionary built from the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using System.Drawing;
using Lanravan.UI.Controls;
using Lanravan.UI;
using Lanravan.Lohn24.EventArgs;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI.News
{
    using EventArgs = System.EventArgs;
    public partial class PaymentListForm : Lanravan.Lohn24.UI.ContentForm
    {
        /// <summary>
        /// The form's own copy of the groups. The dictionary and its lists are new objects, but the
        /// Payment objects are shared with the caller, so edits to a payment show there while
        /// removals do not.
        /// </summary>
        private Dictionary<Payment.ReceiverType, List<Payment>> m_PaymentsDictionary;
        /// <summary>
        /// Top row index saved on a left click and restored by listBox_MouseUp. A right click sets
        /// it to -1, which turns the restore off.
        /// </summary>
        private int m_ScrollPosition;
        /// <summary>
        /// Row index of the last right click. The single-payment menu commands read their payment
        /// from this row, not from the current selection.
        /// </summary>
        private int m_ContextMenuCallerIndex;
        /// <summary>
        /// True sorts each group by Name, false by Number, in both cases after Year and Month.
        /// </summary>
        protected bool m_SortByName;

        /// <summary>
        /// Subtotal row placed after each group's payments. Type is the dictionary key that
        /// RecalculateSums uses to find the group again.
        /// </summary>
        public struct SumReceiverType
        {
            public Payment.ReceiverType Type;
            public decimal Sum;
        }

        /// <summary>
        /// Grand-total row, added as the last row only when there is at least one group. Several
        /// methods cast the last row to this type, and Count feeds the open-payment count in the
        /// block header.
        /// </summary>
        public struct SumOfAll
        {
            public int Count;
            public decimal Sum;
        }

        public bool SortByName
        {
            get { return m_SortByName; }
            set
            {
                // Rebuilds only on a real change and only when rows exist. An empty list picks up
                // the new order on the next assignment of PaymentsDictionary.
                if (m_SortByName != value)
                {
                    m_SortByName = value;
                    if (listBox.Items.Count > 0)
                        InitializeList();
                }
            }
        }

        /// <summary>
        /// Raised on every left click on a row. It carries the clicked payment when that row is a
        /// selected payment, otherwise null.
        /// </summary>
        public event EventHandler<PaymentEventArg> RequestDocumentForPayment;

        /// <summary>
        /// Raised with a newly built dictionary that holds only the payments to execute, grouped by
        /// ReceiverTypeValue.
        /// </summary>
        public event EventHandler<PaymentListEventArg> PaymentExecuteRequest;

        public Dictionary<Payment.ReceiverType, List<Payment>> PaymentsDictionary
        {
            get { return m_PaymentsDictionary; }
            set
            {
                // Copies the dictionary and each list so that deleting rows here leaves the
                // caller's lists alone. The value must not be null, since it is enumerated
                // directly.
                m_PaymentsDictionary = new Dictionary<Payment.ReceiverType, List<Payment>>();
                foreach (KeyValuePair<Payment.ReceiverType, List<Payment>> entry in value)
                    m_PaymentsDictionary.Add(entry.Key, new List<Payment>(entry.Value));
                // Every assignment rebuilds the rows using the current sort order.
                InitializeList();
            }
        }

        public PaymentListForm()
        {
            InitializeComponent();
            // Matches the Name sort item, which the designer sets as checked.
            this.m_SortByName = true;
        }

        /// <summary>
        /// Rebuilds every row from m_PaymentsDictionary in dictionary order and writes the count of
        /// all payments into the block header.
        /// </summary>
        private void InitializeList()
        {
            listBox.BeginUpdate();

            listBox.Items.Clear();

            // With no dictionary the list stays empty and the block header is not updated.
            if (m_PaymentsDictionary == null)
                return;

            // The stripe flag runs over all payments and is not reset per group. With 3 payments
            // in the first group they get true, false, true, and the next group starts with false.
            bool alternativeBackColor = true;

            var sumOfAll = new SumOfAll();

            foreach (KeyValuePair<Payment.ReceiverType, List<Payment>> entry in m_PaymentsDictionary)
            {
                listBox.Items.Add(entry.Key);

                SumReceiverType sumReceiverType = new SumReceiverType();

                List<Payment> list = entry.Value;

                // Sorting makes a new list used for display only, so the order inside
                // m_PaymentsDictionary stays as assigned.
                if (m_SortByName)
                    list = entry.Value.OrderBy(pm => pm.Year).ThenBy(pm => pm.Month).ThenBy(pm => pm.Name).ToList();
                else
                    list = entry.Value.OrderBy(pm => pm.Year).ThenBy(pm => pm.Month).ThenBy(pm => pm.Number).ToList();

                foreach (Payment payment in list)
                {
                    listBox.Items.Add(payment);
                    payment.AlternativeBackColor = alternativeBackColor;
                    alternativeBackColor = !alternativeBackColor;
                    sumReceiverType.Sum += payment.Amount;
                    sumOfAll.Count++;
                }

                sumReceiverType.Type = entry.Key;

                // A group with an empty list still gets a header row and a subtotal row of 0.
                listBox.Items.Add(sumReceiverType);

                sumOfAll.Sum += sumReceiverType.Sum;
            }

            // The grand-total row exists only when there is at least one group. An empty
            // dictionary leaves no rows and the header shows 0.
            if (m_PaymentsDictionary.Count > 0)
                listBox.Items.Add(sumOfAll);

            blockHeader.TextRight = string.Format(Lanravan.Lohn24.Properties.Resources.IDS_OPEN_PAYMENTS, sumOfAll.Count);

            listBox.EndUpdate();
        }

        private void SelectionChange()
        {
        }

        /// <summary>
        /// Removes the selected rows from the list and their payments from m_PaymentsDictionary,
        /// then refreshes the count and the totals. No save call is made here, so a caller that
        /// must persist a change does it first, as menuItemMarkAsPayed_Click does.
        /// </summary>
        private void DeleteSelectedItems()
        {
            if (listBox.SelectedItems.Count == 0)
                return;

            // Rows are collected first because removing by index would shift the indices still to
            // be visited.
            var itemsToDelete = new List<object>();

            foreach (int index in listBox.SelectedIndices)
                itemsToDelete.Add(listBox.Items[index]);

            listBox.BeginUpdate();

            // Reads the grand total from the last row. A non-empty selection means rows exist, and
            // the code expects the last one to be a SumOfAll.
            SumOfAll sumAll = (SumOfAll)listBox.Items[listBox.Items.Count - 1];

            foreach (object itemToDelete in itemsToDelete)
            {
                // Selected header, subtotal and total rows are removed the same way as payments;
                // only payments touch the dictionary and the count.
                listBox.Items.Remove(itemToDelete);

                if (itemToDelete is Payment)
                {
                    // Each payment sits in one group list, so the search stops at the first list
                    // that held it.
                    foreach (KeyValuePair<Payment.ReceiverType, List<Payment>> entry in m_PaymentsDictionary)
                        if (entry.Value.Remove((Payment)itemToDelete))
                            break;

                    sumAll.Count--;
                }
            }

            // SumOfAll is a struct, so the decremented copy has to be written back into the list
            // to take effect.
            if (listBox.Items.Count > 0)
                listBox.Items[listBox.Items.Count - 1] = sumAll;

            // Amounts come from the dictionary, not from the rows, so the subtotals reflect what
            // was removed.
            RecalculateSums();

            listBox.EndUpdate();

            UpdateBlockHeader();
        }

        /// <summary>
        /// Sets each subtotal row to the sum of its group's remaining amounts and the grand total
        /// to the sum over all groups. Each struct copy is assigned back to its row so the list
        /// holds the new value. A group emptied by deletion sums to 0.
        /// </summary>
        private void RecalculateSums()
        {
            for (int i = 0; i < listBox.Items.Count; i++)
            {
                if (listBox.Items[i] is SumReceiverType)
                {
                    SumReceiverType sumReceiverType = (SumReceiverType)listBox.Items[i];
                    // The key comes from a row built from this dictionary, and no code here
                    // removes keys, so the lookup finds its group.
                    sumReceiverType.Sum = m_PaymentsDictionary[sumReceiverType.Type].Sum(pm => pm.Amount);
                    listBox.Items[i] = sumReceiverType;
                }
                else if (listBox.Items[i] is SumOfAll)
                {
                    SumOfAll sumOfAll = (SumOfAll)listBox.Items[i];
                    sumOfAll.Sum = m_PaymentsDictionary.Values.Sum(list => list.Sum(pm => pm.Amount));
                    listBox.Items[i] = sumOfAll;
                }
            }
        }

        /// <summary>
        /// Shows the count kept in the grand-total row, or 0 when the list is empty.
        /// </summary>
        private void UpdateBlockHeader()
        {
            int countItems = 0;

            if (listBox.Items.Count > 0)
                countItems = ((SumOfAll)listBox.Items[listBox.Items.Count - 1]).Count;

            blockHeader.TextRight = string.Format(Lanravan.Lohn24.Properties.Resources.IDS_OPEN_PAYMENTS, countItems);
        }

        /// <summary>
        /// The shorter overloads fill in offset 0, near alignment and a black brush, and all of
        /// them end in the full version below.
        /// </summary>
        private void DrawStringOfItem(DrawItemEventArgs e, string text, Label header, Brush brush)
        {
            DrawStringOfItem(e, text, header, 0, StringAlignment.Near, brush);
        }

        private void DrawStringOfItem(DrawItemEventArgs e, string text, Label header)
        {
            DrawStringOfItem(e, text, header, StringAlignment.Near);
        }

        private void DrawStringOfItem(DrawItemEventArgs e, string text, Label header, StringAlignment alignment)
        {
            DrawStringOfItem(e, text, header, 0, alignment);
        }

        private void DrawStringOfItem(DrawItemEventArgs e, string text, Label header, int offset, StringAlignment alignment)
        {
            DrawStringOfItem(e, text, header, offset, alignment, Brushes.Black);
        }

        /// <summary>
        /// Places text in the column of a header label, so the list columns line up with the labels
        /// above the list. Near draws from the label's left edge plus the offset and clips to the
        /// label's width and height, which cuts long text. Far and centered measure the text first
        /// and are not clipped. For the amount column at X 0 and width 93, a value 40 pixels wide
        /// starts at 53 when far and at 26.5 when centered.
        /// </summary>
        private void DrawStringOfItem(DrawItemEventArgs e, string text, Label header, int offset, StringAlignment alignment, Brush brush)
        {
            RectangleF rect;

            if (alignment == StringAlignment.Near)
            {
                rect = new RectangleF(header.Location.X + offset, e.Bounds.Y + 1, header.Width, header.Height);

                e.Graphics.SetClip(rect);

                e.Graphics.DrawString(text, listBox.Font, brush, header.Location.X + offset, e.Bounds.Y + 1);

                e.Graphics.ResetClip();
            }
            else if (alignment == StringAlignment.Far)
            {
                Size size = TextRenderer.MeasureText(e.Graphics, text, listBox.Font);
                e.Graphics.DrawString(text, listBox.Font, brush, header.Location.X + header.Width - size.Width, e.Bounds.Y + 1);
            }
            else
            {
                Size size = TextRenderer.MeasureText(e.Graphics, text, listBox.Font);
                e.Graphics.DrawString(text, listBox.Font, brush, header.Location.X + (header.Width - size.Width) / 2f, e.Bounds.Y + 1);
            }
        }

        /// <summary>
        /// Stretches the list to the form's width and down to the bottom below its top, and widens
        /// the purpose label to the right edge, so the last column grows with the form.
        /// </summary>
        private void PaymentListForm_ClientSizeChanged(object sender, EventArgs e)
        {
            this.listBox.Size = new Size(this.Width, this.Height-listBox.Top);
            this.labelText.Width = this.Width - this.labelText.Left;
        }

        /// <summary>
        /// Paints one row according to the type of its item: payment, subtotal, group header or
        /// grand total. Selected rows get the selection color when selection is enabled; otherwise
        /// each kind of row has its own background.
        /// </summary>
        private void listBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // No item to paint, so nothing is drawn.
            if (e.Index == -1)
                return;

            Color paymentBackColor = Color.White;
            Color paymentSeperatorLineColor = Color.LightGray;
            Color receiverTypeBackColor = Color.FromArgb(236, 255, 236);
            Color selectionColor = Color.LightSalmon;
            Color sumBackColor = Color.LightYellow;
            Color sumOfAllBackColor = Color.FromArgb(236, 255, 236);
            Color sumOfAllSeperatorLineColor = Color.FromArgb(127, 146, 160);
            Color sumSeperatorLineColor = Color.Yellow;

            Rectangle rect = e.Bounds;

            Graphics graphics = e.Graphics;


            // The background spans from the left edge over the list width plus the horizontal
            // extent, so it also covers the part scrolled out of view.
            rect.X = 0;
            rect.Width = listBox.Width + listBox.HorizontalExtent;

            graphics.DrawString(".", listBox.Font, Brushes.White, 0f, 0f);

            try
            {
                if (listBox.Items[e.Index] is Payment)
                {
                    Payment payment = (Payment)listBox.Items[e.Index];

                    if ((e.State & DrawItemState.Selected) == DrawItemState.Selected && listBox.SelectionMode != SelectionMode.None)
                    {
                        graphics.FillRectangle(new SolidBrush(selectionColor), rect);
                    }
                    else
                    {
                        graphics.FillRectangle(new SolidBrush(paymentBackColor), rect);
                    }


                    DrawStringOfItem(e, payment.MaturityDate.ToString("dd.MM.yy"), labelMaturityDate, StringAlignment.Far);

                    DrawStringOfItem(e, payment.Amount.ToString("F2"), labelAmount, StringAlignment.Far);

                    // The else belongs to the inner if. A payment without a type leaves the column
                    // empty, and a DTA payment without an IBAN shows its type in red.
                    if (payment.PaymentType.HasValue)
                        if (payment.PaymentType.Value == Employee.PaymentTypeEnum.DTA && string.IsNullOrEmpty(payment.BankIBAN))
                            DrawStringOfItem(e, Lohn24.ResManager.GetString("PaymentType" + payment.PaymentType), labelPaymentType, Brushes.Red);
                        else
                            DrawStringOfItem(e, Lohn24.ResManager.GetString("PaymentType" + payment.PaymentType), labelPaymentType);

                    DrawStringOfItem(e, payment.BankReceiver, labelReceiver);

                    // The purpose text is drawn without clipping because it is the last column and
                    // may run past the visible width.
                    graphics.DrawString(payment.BankTransferReason, listBox.Font, Brushes.Black, labelText.Location.X, e.Bounds.Y + 1);

                    Size size = TextRenderer.MeasureText(e.Graphics, payment.BankTransferReason, listBox.Font);

                    // Grows the horizontal scroll extent to fit the widest purpose drawn so far
                    // and never shrinks it. A text 300 pixels wide at X 386 makes the extent at
                    // least 686.
                    if (listBox.HorizontalExtent < labelText.Location.X + size.Width)
                        listBox.HorizontalExtent = labelText.Location.X + size.Width;

                    Pen seperatorLinePen = new Pen(paymentSeperatorLineColor);
                    seperatorLinePen.Width = 1;
                    graphics.DrawLine(seperatorLinePen, 0, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
                }
                else if (listBox.Items[e.Index] is SumReceiverType)
                {
                    SumReceiverType sumReceiverType = (SumReceiverType)listBox.Items[e.Index];

                    if ((e.State & DrawItemState.Selected) == DrawItemState.Selected && listBox.SelectionMode != SelectionMode.None)
                    {
                        graphics.FillRectangle(new SolidBrush(selectionColor), rect);
                    }
                    else
                    {
                        graphics.FillRectangle(new SolidBrush(sumBackColor), rect);
                    }

                    DrawStringOfItem(e, sumReceiverType.Sum.ToString("F2"), labelAmount, StringAlignment.Far);
                    DrawStringOfItem(e, "Summe " + Lohn24.ResManager.GetString("ReceiverType" + sumReceiverType.Type.ToString()), labelReceiver);

                    Pen seperatorLinePen = new Pen(sumSeperatorLineColor);
                    seperatorLinePen.Width = 2;
                    // The subtotal line runs along the top of its row, closing off the group
                    // above.
                    graphics.DrawLine(seperatorLinePen, 0, rect.Top + 1, rect.Width, rect.Top + 1);
                }
                else if (listBox.Items[e.Index] is Payment.ReceiverType)
                {
                    Payment.ReceiverType receiverType = (Payment.ReceiverType)listBox.Items[e.Index];

                    if ((e.State & DrawItemState.Selected) == DrawItemState.Selected && listBox.SelectionMode != SelectionMode.None)
                    {       
                        graphics.FillRectangle(new SolidBrush(selectionColor), rect);
                    }
                    else
                    {
                        graphics.FillRectangle(new SolidBrush(receiverTypeBackColor), rect);
                    }

                    // Header rows draw the group title in bold at a fixed left inset of 8 pixels.
                    Font font = new Font(listBox.Font, FontStyle.Bold);
                    graphics.DrawString("Zahlungen " + Lohn24.ResManager.GetString("ReceiverType" + receiverType.ToString()), font, Brushes.Black, 8, rect.Y + 1);
                }
                else if (listBox.Items[e.Index] is SumOfAll)
                {
                    SumOfAll sumOfAll = (SumOfAll)listBox.Items[e.Index];

                    if ((e.State & DrawItemState.Selected) == DrawItemState.Selected && listBox.SelectionMode != SelectionMode.None)
                    {
                        graphics.FillRectangle(new SolidBrush(selectionColor), rect);
                    }
                    else
                    {
                        graphics.FillRectangle(new SolidBrush(sumOfAllBackColor), rect);
                    }

                    Font font = new Font(listBox.Font, FontStyle.Bold);
                    Size size = TextRenderer.MeasureText(graphics, sumOfAll.Sum.ToString("F2"), font);
                    // The total is bold, so it is measured with the bold font before being
                    // right-aligned at the amount column's right edge.
                    graphics.DrawString(sumOfAll.Sum.ToString("F2"), font, Brushes.Black, labelAmount.Location.X + labelAmount.Width - size.Width, rect.Y + 2);

                    DrawStringOfItem(e, Lanravan.Lohn24.Properties.Resources.IDS_SUM_OF_ALL, labelReceiver);

                    Pen seperatorLinePen = new Pen(sumOfAllSeperatorLineColor);
                    seperatorLinePen.Width = 2;
                    e.Graphics.DrawLine(seperatorLinePen, 0, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Left clicks keep the group rows in step with the payments, and right clicks prepare the
        /// selection and the context menu. The clicked row's selection state, as read here, decides
        /// whether its group is added or removed.
        /// </summary>
        private void listBox_MouseDown(object sender, MouseEventArgs e)
        {
            int index = listBox.IndexFromPoint(e.X, e.Y);

            // A point with no row gives -1, and ushort.MaxValue is handled the same way. Both
            // clear the selection when selection is enabled.
            if (index == -1 || index == ushort.MaxValue)
            {
                if (listBox.SelectionMode != SelectionMode.None)
                    listBox.SelectedIndex = -1;
                return;
            }

            if (listBox.SelectionMode != SelectionMode.None && e.Button == MouseButtons.Left)
            {
                using (new WaitCursor())
                {
                    Payment selectedPayment = null;

                    if (listBox.SelectedIndices.Contains(index) && listBox.Items[index] is Payment)
                        selectedPayment = (Payment)listBox.Items[index];

                    // The event is raised before the group rows are adjusted below.
                    if (RequestDocumentForPayment != null)
                        RequestDocumentForPayment(this, new PaymentEventArg(selectedPayment));

                    listBox.BeginUpdate();

                    // Saved so that listBox_MouseUp can restore the top row after the selection
                    // changes.
                    this.m_ScrollPosition = listBox.TopIndex;

                    // Header row: its state spreads to every payment of the group and to its
                    // subtotal. Clearing it also clears the grand total.
                    if (listBox.Items[index] is Payment.ReceiverType)
                    {
                        if (listBox.SelectedIndices.Contains(index))
                        {
                            for (int i = index + 1; i < listBox.Items.Count; i++)
                            {
                                if (listBox.Items[i] is SumReceiverType)
                                {
                                    listBox.SelectedIndices.Add(i);
                                    break;
                                }
                                else
                                {
                                    listBox.SelectedIndices.Add(i);
                                }
                            }
                        }
                        else
                        {
                            for (int i = index + 1; i < listBox.Items.Count; i++)
                            {
                                if (listBox.Items[i] is SumReceiverType)
                                {
                                    listBox.SelectedIndices.Remove(i);
                                    break;
                                }
                                else
                                {
                                    listBox.SelectedIndices.Remove(i);
                                }
                            }

                            listBox.SelectedIndices.Remove(listBox.Items.Count - 1);
                        }
                    }
                    else if (listBox.Items[index] is SumReceiverType)
                    {
                        // Subtotal row: walks back to the previous subtotal or to the start, so
                        // the group's payments and header follow its state. Clearing it also
                        // clears the grand total.
                        if (listBox.SelectedIndices.Contains(index))
                        {
                            for (int i = index - 1; i >= 0; i--)
                            {
                                if (listBox.Items[i] is SumReceiverType)
                                {
                                    break;
                                }
                                else
                                {
                                    listBox.SelectedIndices.Add(i);
                                }
                            }
                        }
                        else
                        {
                            for (int i = index - 1; i >= 0; i--)
                            {
                                if (listBox.Items[i] is SumReceiverType)
                                {
                                    break;
                                }
                                else
                                {
                                    listBox.SelectedIndices.Remove(i);
                                }
                            }

                            listBox.SelectedIndices.Remove(listBox.Items.Count - 1);
                        }
                    }
                    else if (listBox.Items[index] is SumOfAll)
                    {
                        // Grand-total row: selects or clears every row.
                        if (listBox.SelectedIndices.Contains(index))
                        {
                            for (int i = 0; i < listBox.Items.Count; i++)
                                listBox.SelectedIndices.Add(i);
                        }
                        else
                        {
                            for (int i = 0; i < listBox.Items.Count; i++)
                                listBox.SelectedIndices.Remove(i);
                        }
                    }
                    else if (listBox.Items[index] is Payment)
                    {
                        int i;
                        bool oneOrMoreItemsAreNotSelected = false;

                        // Relies on a header before the payment and a subtotal after it. The walk
                        // back stops at the header and the walk forward at the subtotal. With rows
                        // 0 header, 1 and 2 payments, 3 subtotal and 4 total, clicking row 2 gives
                        // from 0 and to 3.
                        for (i = index - 1; listBox.Items[i] is Payment; i--)
                        {
                            if (!listBox.SelectedIndices.Contains(i))
                                oneOrMoreItemsAreNotSelected = true;
                        }

                        int from = i;

                        for (i = index; listBox.Items[i] is Payment; i++)
                        {
                            if (!listBox.SelectedIndices.Contains(i))
                                oneOrMoreItemsAreNotSelected = true;
                        }

                        int to = i;

                        // If any payment of the group is unselected, the header, subtotal and
                        // grand total are cleared. If all of them are selected, the header and
                        // subtotal are added.
                        if (oneOrMoreItemsAreNotSelected)
                        {
                            listBox.SelectedIndices.Remove(from);
                            listBox.SelectedIndices.Remove(to);

                            listBox.SelectedIndices.Remove(listBox.Items.Count - 1);
                        }
                        else
                        {
                            listBox.SelectedIndices.Add(from);
                            listBox.SelectedIndices.Add(to);
                        }
                    }

                    // When exactly one row is left unselected, the last row, the grand total, is
                    // added. In the example above, rows 0 to 3 selected means 4 of 5, so row 4 is
                    // added.
                    if (listBox.SelectedIndices.Count == listBox.Items.Count - 1)
                        listBox.SelectedIndices.Add(listBox.Items.Count - 1);

                    listBox.EndUpdate();
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Only payment rows set selectedPayment; header and sum rows leave it null.
                Payment selectedPayment = listBox.Items[index] is Payment ? (Payment)listBox.Items[index] : null;
                
                // -1 stops listBox_MouseUp from moving the top row after a right click.
                m_ScrollPosition = -1;

                m_ContextMenuCallerIndex = index;

                // A click on an unselected row replaces the selection. A click inside the
                // selection keeps it, so the menu commands act on all selected rows.
                if (!listBox.SelectedIndices.Contains(index))
                {
                    listBox.SelectedIndices.Clear();

                    if (selectedPayment != null)
                    {
                        listBox.SelectedIndices.Add(index);

                        // A payment alone in its group also takes its header and subtotal. If it
                        // is also at row 1 with the grand total two rows below, it is the only
                        // payment in the list, and the total is selected as well.
                        if (listBox.Items[index + 1] is SumReceiverType && listBox.Items[index - 1] is Payment.ReceiverType)
                        {
                            listBox.SelectedIndices.Add(index - 1);
                            listBox.SelectedIndices.Add(index + 1);
                        }

                        if (listBox.Items[index + 2] is SumOfAll && index == 1)
                        {
                            listBox.SelectedIndices.Add(index + 2);
                        }
                    }
                }

                // Commands that act on one payment need the clicked row to be a payment; the
                // others need any selection.
                menuItemShowDocument.Enabled = selectedPayment != null;

                menuItemChangePaymentType.Enabled = listBox.SelectedIndices.Count > 0;
                menuItemChangeAmount.Enabled = selectedPayment != null;
                menuItemEditBankAccount.Enabled = selectedPayment != null;

                menuItemSingleExecute.Enabled = selectedPayment != null;
                menuItemPaySelected.Enabled = listBox.SelectedIndices.Count > 0;
                menuItemMarkAsPayed.Enabled = listBox.SelectedIndices.Count > 0;
                menuItemUnselect.Enabled = listBox.SelectedIndices.Count > 0;
                menuItemDelete.Enabled = listBox.SelectedIndices.Count > 0;

                contextMenuStrip.Show(listBox, e.X, e.Y);
            }

            SelectionChange();
        }

        private void listBox_MouseUp(object sender, MouseEventArgs e)
        {
            // -1 comes from right clicks. Otherwise this restores the top row saved in
            // listBox_MouseDown.
            if (m_ScrollPosition != -1)
                listBox.TopIndex = m_ScrollPosition;
        }

        private void listBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                DeleteSelectedItems();
        }

        private void menuItemShowDocument_Click(object sender, EventArgs e)
        {
            // Like the other menu handlers here, it carries on only when Util.Assert returns
            // false. It then shows the payment's documents, or a message when Lohn24.Instance
            // returns none.
            if (Util.Assert(listBox.Items[m_ContextMenuCallerIndex] is Payment))
                return;

            Payment payment = (Payment)listBox.Items[m_ContextMenuCallerIndex];

            string[] documents = Lohn24.Instance.GetDocumentsForPayment(payment);

            if (documents == null || documents.Length == 0)
            {
                Lanravan.UI.MessageBoxEx.Show(this, Lanravan.Lohn24.Properties.Resources.IDS_NO_DOCUMENT_FOR_PAYMENT_FOUND, Lanravan.Lohn24.Properties.Resources.IDS_INFORMATION, MessageBoxIcon.Asterisk);
                return;
            }

            Lohn24.Instance.ShowDocuments(documents, false);
        }

        private void menuItemCash_Click(object sender, EventArgs e)
        {
            ChangePaymentType(Employee.PaymentTypeEnum.Cash);
        }

        private void menuItemTransfer_Click(object sender, EventArgs e)
        {
            ChangePaymentType(Employee.PaymentTypeEnum.Transfer);
        }

        private void menuItemCheck_Click(object sender, EventArgs e)
        {
            ChangePaymentType(Employee.PaymentTypeEnum.Check);
        }

        private void menuItemDTA_Click(object sender, EventArgs e)
        {
            ChangePaymentType(Employee.PaymentTypeEnum.DTA);
        }

        private void ChangePaymentType(Employee.PaymentTypeEnum type)
        {
            // Sets the type on each selected payment whose type differs or is unset, saves it at
            // once and redraws its row. Header and sum rows in the selection are skipped, and
            // payments that already have the type are neither saved nor redrawn.
            if (Util.Assert(listBox.SelectedItems.Count > 0))
                return;

            foreach (int index in listBox.SelectedIndices)
            {
                if (listBox.Items[index] is Payment)
                {
                    Payment payment = (Payment)listBox.Items[index];

                    if (!payment.PaymentType.HasValue || payment.PaymentType.Value != type)
                    {
                        payment.PaymentType = type;

                        Lohn24.Instance.SavePaymentsPaymentType(payment);

                        // Redrawing updates the type text and its red marking for DTA payments
                        // without an IBAN.
                        Util.UpdateListBoxItem(listBox, index);
                    }
                }
            }
        }

        private void menuItemEditBankAccount_Click(object sender, EventArgs e)
        {
            if (Util.Assert(listBox.Items[m_ContextMenuCallerIndex] is Payment))
                return;

            Payment payment = (Payment)listBox.Items[m_ContextMenuCallerIndex];

            // The dialog gets the payment's name, IBAN and BIC; the two other arguments are passed
            // as null.
            ChangeBankAccountDialog dialog = new ChangeBankAccountDialog(payment.Name, null, null, payment.BankIBAN, payment.BankBIC);

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                payment.BankIBAN = dialog.BankIBAN;
                payment.BankBIC = dialog.BankBIC;

                Lohn24.Instance.SavePaymentsBankAccount(payment);

                // Redrawing the row updates the red mark that DTA payments without an IBAN get.
                Util.UpdateListBoxItem(listBox, m_ContextMenuCallerIndex);
            }
        }

        private void menuItemSingleExecute_Click(object sender, EventArgs e)
        {
            if (Util.Assert(listBox.Items[m_ContextMenuCallerIndex] is Payment))
                return;

            if (Util.Assert(PaymentExecuteRequest != null))
                return;

            Payment payment = (Payment)listBox.Items[m_ContextMenuCallerIndex];

            // Only this payment is sent, keyed by its own receiver type. The list itself is left
            // unchanged.
            Dictionary<Payment.ReceiverType, List<Payment>> dictionary = new Dictionary<Payment.ReceiverType, List<Payment>>(1);

            List<Payment> list = new List<Payment>();

            list.Add(payment);

            dictionary.Add(payment.ReceiverTypeValue, list);

            PaymentExecuteRequest(this, new PaymentListEventArg(dictionary));
        }

        private void menuItemPaySelected_Click(object sender, EventArgs e)
        {
            if (Util.Assert(listBox.SelectedIndices.Count > 0))
                return;

            if (Util.Assert(PaymentExecuteRequest != null))
                return;

            Dictionary<Payment.ReceiverType, List<Payment>> dictionary = new Dictionary<Payment.ReceiverType, List<Payment>>();

            // Groups the selected payments by receiver type in ascending row order. Header and sum
            // rows are skipped, so a selection without payments raises the event with an empty
            // dictionary.
            foreach (int index in listBox.SelectedIndices)
            {
                if (listBox.Items[index] is Payment)
                {
                    Payment payment = (Payment)listBox.Items[index];

                    if (dictionary.ContainsKey(payment.ReceiverTypeValue))
                    {
                        dictionary[payment.ReceiverTypeValue].Add(payment);
                    }
                    else
                    {
                        List<Payment> list = new List<Payment>();

                        list.Add(payment);

                        dictionary.Add(payment.ReceiverTypeValue, list);
                    }
                }
            }

            PaymentExecuteRequest(this, new PaymentListEventArg(dictionary));
        }

        private void menuItemMarkAsPayed_Click(object sender, EventArgs e)
        {
            if (Util.Assert(listBox.SelectedItems.Count > 0))
                return;

            // Answering no leaves the payments and the list untouched.
            if (Lanravan.UI.MessageBoxEx.Show(this, Lanravan.Lohn24.Properties.Resources.IDS_MARK_SELECTED_PAYMENTS_AS_PAYED_QUESTION, Lanravan.Lohn24.Properties.Resources.IDS_QUESTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            List<Payment> payments = new List<Payment>();

            foreach (int index in listBox.SelectedIndices)
                if (listBox.Items[index] is Payment)
                    payments.Add((Payment)listBox.Items[index]);

            Lohn24.Instance.MarkPaymentsAsPayed(payments);

            // The payments are marked first, then every selected row is removed, including any
            // selected header, subtotal or total rows, and the sums are updated.
            DeleteSelectedItems();
        }

        private void menuItemUnselect_Click(object sender, EventArgs e)
        {
            listBox.ClearSelected();
        }

        private void menuItemDelete_Click(object sender, EventArgs e)
        {
            DeleteSelectedItems();
        }

        private void menuItemChangeAmount_Click(object sender, EventArgs e)
        {
            if (Util.Assert(listBox.Items[m_ContextMenuCallerIndex] is Payment))
                return;

            Payment payment = (Payment)listBox.Items[m_ContextMenuCallerIndex];

            ChangeAmountDialog dialog = new ChangeAmountDialog(payment);

            // On OK it stores the new amount, saves it and redraws the row. The sums are then
            // recalculated from the dictionary, which holds the same Payment object.
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                payment.Amount = dialog.Amount;

                Lohn24.Instance.SavePaymentsAmount(payment);

                Util.UpdateListBoxItem(listBox, m_ContextMenuCallerIndex);

                RecalculateSums();
            }
        }

        protected virtual void toolStripMenuItemSortName_Click(object sender, EventArgs e)
        {
            // Both sort handlers set the check marks so that exactly one is checked, then pass the
            // Name item's state to SortByName, which rebuilds the list only when the order
            // changes.
            this.toolStripMenuItemSortNumber.Checked = false;
            this.toolStripMenuItemSortName.Checked = true;
            this.SortByName = this.toolStripMenuItemSortName.Checked;
        }

        protected virtual void toolStripMenuItemSortNumber_Click(object sender, EventArgs e)
        {
            this.toolStripMenuItemSortNumber.Checked = true;
            this.toolStripMenuItemSortName.Checked = false;
            this.SortByName = this.toolStripMenuItemSortName.Checked;
        }
    }
}
