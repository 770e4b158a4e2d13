/*
 * Shows the payments of one month in a dialog, grouped by receiver type in an owner-drawn list
 * box. Setting PaymentsDictionary copies the groups and InitializeList rebuilds the rows. Each
 * group gets a header row, its payment rows, and a sum row, and a grand-total row follows all
 * groups. Mouse handlers keep selection consistent within a group, and the context menu marks the
 * selected payments as unpaid through Lohn24.Instance. DeleteSelectedItems then removes the rows,
 * keeps the dictionary in step with the list box, and recomputes the sums.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lanravan.UI;

namespace Lanravan.Lohn24.UI.News
{
	using EventArgs = System.EventArgs;
	public class OldPaymentDialog : Dialog
	{
		public OldPaymentDialog()
			: base()
		{
			InitializeComponent();
			// Starts on day 1 of the application's current year and month.
			monthSelector.Date = new DateTime(Lohn24.Instance.CurrentYear, Lohn24.Instance.CurrentMonth, 1);
		}

		/// <summary>
		/// The setter builds a new dictionary with a new list per key, so removals in
		/// DeleteSelectedItems change only these copies, not the caller's lists; the Payment
		/// objects themselves are shared. The getter returns the internal dictionary itself.
		/// </summary>
		public Dictionary<Payment.ReceiverType, List<Payment>> PaymentsDictionary
		{
			set
			{
				m_PaymentsDictionary = new Dictionary<Payment.ReceiverType, List<Payment>>();
				foreach (KeyValuePair<Payment.ReceiverType, List<Payment>> pair in value)
					m_PaymentsDictionary.Add(pair.Key, new List<Payment>(pair.Value));
				InitializeList();
			}
			get
			{
				return m_PaymentsDictionary;
			}
		}
		Dictionary<Payment.ReceiverType, List<Payment>> m_PaymentsDictionary;

		readonly Color m_PaymentBackColor = Color.White;
		readonly Color m_PaymentSeperatorLineColor = Color.LightGray;
		readonly Color m_ReceiverTypeBackColor = Color.FromArgb(236, 255, 236);
		readonly Color m_SelectionColor = Color.LightSalmon;
		readonly Color m_SumBackColor = Color.LightYellow;
		readonly Color m_SumOfAllBackColor = Color.FromArgb(236, 255, 236);
		readonly Color m_SumOfAllSeperatorLineColor = Color.FromArgb(127, 146, 160);
		readonly Color m_SumSeperatorLineColor = Color.Yellow;

		/// <summary>
		/// Rebuilds all rows in dictionary order. Example: group A with 2 payments and group B with
		/// 1 gives rows A, p, p, SumA, B, p, SumB, SumOfAll, which is 8 rows with the grand total
		/// at index 7.
		/// </summary>
		void InitializeList()
		{
			listBox.BeginUpdate();
			listBox.Items.Clear();
			if (m_PaymentsDictionary == null)
				return;
			// The alternating flag is not reset per group, so the alternation continues across
			// group boundaries.
			var alternateColor = true;
			var sumOfAll = new SumOfAll();
			foreach (KeyValuePair<Payment.ReceiverType, List<Payment>> pair in m_PaymentsDictionary) {
				listBox.Items.Add(pair.Key);
				var sumReceiverType = new SumReceiverType();
				// Sorting happens on a copy for display only; the order of the dictionary's lists
				// stays unchanged.
				foreach (Payment payment in pair.Value.OrderBy(pm => pm.Year).ThenBy(pm => pm.Month).ThenBy(pm => pm.Name).ToList()) {
					listBox.Items.Add(payment);
					payment.AlternativeBackColor = alternateColor;
					alternateColor = !alternateColor;
					sumReceiverType.Sum += payment.Amount;
					sumOfAll.Count++;
				}
				sumReceiverType.Type = pair.Key;
				listBox.Items.Add(sumReceiverType);
				sumOfAll.Sum += sumReceiverType.Sum;
			}
			// An empty dictionary produces no rows at all, not even a grand total.
			if (m_PaymentsDictionary.Count > 0)
				listBox.Items.Add(sumOfAll);
			listBox.EndUpdate();
		} //end of private void InitializeList(){

		void DeleteSelectedItems()
		{
			if (listBox.SelectedItems.Count == 0)
				return;
			// Items are collected first because removing rows while iterating SelectedIndices
			// would shift the indices.
			var selected = new List<Object>();
			foreach (int index in listBox.SelectedIndices)
				selected.Add(listBox.Items[index]);
			listBox.BeginUpdate();
			// Assumes the grand total is always the last row. SumOfAll is a struct, so this is a
			// copy. Its Count and Sum are changed here and have to be written back below.
			var sumOfAll = (SumOfAll)listBox.Items[listBox.Items.Count - 1];
			// Selected header and sum rows are removed from the list box too, but only Payment
			// rows are removed from the dictionary and subtracted from the grand total.
			foreach (Object item in selected) {
				listBox.Items.Remove(item);
				if (item is Payment) {
					foreach (KeyValuePair<Payment.ReceiverType, List<Payment>> pair in m_PaymentsDictionary) {
						// Stops at the first group list whose Remove succeeds.
						if (pair.Value.Remove((Payment)item))
							break;
					}
					sumOfAll.Count--;
					sumOfAll.Sum -= ((Payment)item).Amount;
				} //end of if (item is Payment){
			} //end of foreach (Object item in selected){
			// Group sums are recomputed from the dictionary rather than adjusted. SumReceiverType
			// is a struct, so the modified copy must be stored back into Items. The type keys are
			// never removed, so the indexer lookup finds them.
			for (int i = 0; i < listBox.Items.Count; i++)
				if (listBox.Items[i] is SumReceiverType) {
					var sumReceiverType = (SumReceiverType)listBox.Items[i];
					sumReceiverType.Sum = m_PaymentsDictionary[sumReceiverType.Type].Sum(pm => pm.Amount);
					listBox.Items[i] = sumReceiverType;
				}
			if (listBox.Items.Count > 0)
				listBox.Items[listBox.Items.Count - 1] = sumOfAll;
			listBox.EndUpdate();
		} //end of private void DeleteSelectedItems(){

		void DrawStringOfItem(DrawItemEventArgs e, string text, Label header, Brush brush)
		{
			DrawStringOfItem(e, text, header, 0, StringAlignment.Near, brush);
		}

		void DrawStringOfItem(DrawItemEventArgs e, string text, Label header)
		{
			DrawStringOfItem(e, text, header, StringAlignment.Near);
		}

		void DrawStringOfItem(DrawItemEventArgs e, string text, Label header, StringAlignment alignment)
		{
			DrawStringOfItem(e, text, header, 0, alignment);
		}

		void DrawStringOfItem(DrawItemEventArgs e, string text, Label header, int offset, StringAlignment alignment)
		{
			DrawStringOfItem(e, text, header, offset, alignment, Brushes.Black);
		}

		/// <summary>
		/// Near clips the text to the header column's rectangle, shifted by offset. Far
		/// right-aligns the measured text to the header's right edge; e.g. labelAmount at X 10,
		/// width 93 and a text 40 wide draws at 63. Any other alignment centres the text in the
		/// column.
		/// </summary>
		void DrawStringOfItem(DrawItemEventArgs e, string text, Label header, int offset, StringAlignment alignment, Brush brush)
		{
			if (alignment == StringAlignment.Near) {
				var rectangle = new RectangleF(header.Location.X + offset, e.Bounds.Y + 1, header.Width, header.Height);
				e.Graphics.SetClip(rectangle);
				e.Graphics.DrawString(text, listBox.Font, brush, header.Location.X + offset, e.Bounds.Y + 1);
				e.Graphics.ResetClip();
			}
			else if (alignment == StringAlignment.Far) {
				Size size = TextRenderer.MeasureText(e.Graphics, text, listBox.Font);
				e.Graphics.DrawString(text, listBox.Font, brush, header.Location.X + header.Width - size.Width, e.Bounds.Y + 1);
			}
			else {
				var size = TextRenderer.MeasureText(e.Graphics, text, listBox.Font);
				e.Graphics.DrawString(text, listBox.Font, brush, header.Location.X + (header.Width - size.Width) / 2f, e.Bounds.Y + 1);
			}
		}

		/// <summary>
		/// Draws one row according to its item type, using the header labels' X positions as column
		/// positions.
		/// </summary>
		private void listBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (e.Index == -1)
				return;
			var rectangle = e.Bounds;
			Graphics graphics = e.Graphics;
			// The background spans from x 0 across the list width plus the horizontal extent, so
			// scrolled-in areas are filled as well.
			rectangle.X = 0;
			rectangle.Width = listBox.Width + listBox.HorizontalExtent;
			graphics.DrawString(".", listBox.Font, Brushes.White, 0, 0);
			try {
				if (listBox.Items[e.Index] is Payment) {
					var payment = (Payment)listBox.Items[e.Index];
					if ((e.State & DrawItemState.Selected) == DrawItemState.Selected && listBox.SelectionMode != SelectionMode.None)
						graphics.FillRectangle(new SolidBrush(m_SelectionColor), rectangle);
					else
						graphics.FillRectangle(new SolidBrush(m_PaymentBackColor), rectangle);
					DrawStringOfItem(e, payment.MaturityDate.ToString("dd.MM.yy"), labelMaturityDate, StringAlignment.Far);
					DrawStringOfItem(e, payment.Amount.ToString("F2"), labelAmount, StringAlignment.Far);
					if (payment.PaymentType.HasValue) {
						// A DTA payment without an IBAN has its payment type drawn in red.
						if (payment.PaymentType.Value == Employee.PaymentTypeEnum.DTA && string.IsNullOrEmpty(payment.BankIBAN))
							DrawStringOfItem(e, Lohn24.ResManager.GetString("PaymentType" + payment.PaymentType.ToString()), labelPaymentType, Brushes.Red);
						else
							DrawStringOfItem(e, Lohn24.ResManager.GetString("PaymentType" + payment.PaymentType.ToString()), labelPaymentType);
					}
					DrawStringOfItem(e, payment.BankReceiver, labelReceiver);
					// The transfer reason is drawn without clipping. The horizontal extent then
					// grows to fit the widest reason drawn so far, which enables scrolling to it.
					graphics.DrawString(payment.BankTransferReason, listBox.Font, Brushes.Black, labelText.Location.X, e.Bounds.Y + 1);
					Size size = TextRenderer.MeasureText(e.Graphics, payment.BankTransferReason, listBox.Font);
					if (listBox.HorizontalExtent < labelText.Location.X + size.Width)
						listBox.HorizontalExtent = labelText.Location.X + size.Width;
					var pen = new Pen(m_PaymentSeperatorLineColor);
					pen.Width = 1;
					graphics.DrawLine(pen, 0, rectangle.Bottom - 1, rectangle.Right, rectangle.Bottom - 1);
				} //end of if(listBox.Items[e.Index] is Payment){
				else if (listBox.Items[e.Index] is SumReceiverType) {
					var sumReceiverType = (SumReceiverType)listBox.Items[e.Index];
					if ((e.State & DrawItemState.Selected) == DrawItemState.Selected && listBox.SelectionMode != SelectionMode.None)
						graphics.FillRectangle(new SolidBrush(m_SelectionColor), rectangle);
					else
						graphics.FillRectangle(new SolidBrush(m_SumBackColor), rectangle);
					DrawStringOfItem(e, sumReceiverType.Sum.ToString("F2"), labelAmount, StringAlignment.Far);
					DrawStringOfItem(e, "Summe " + Lohn24.ResManager.GetString("ReceiverType" + sumReceiverType.Type.ToString()), labelReceiver);
					var pen = new Pen(m_SumSeperatorLineColor);
					pen.Width = 2;
					// A sum row draws its 2-pixel line at the top, which separates it from the
					// payments above.
					graphics.DrawLine(pen, 0, rectangle.Top + 1, rectangle.Width, rectangle.Top + 1);
				}//end of else if (listBox.Items[e.Index] is SumReceiverType){
				else if (listBox.Items[e.Index] is Payment.ReceiverType) {
					var rType = (Payment.ReceiverType)listBox.Items[e.Index];
					if ((e.State & DrawItemState.Selected) == DrawItemState.Selected && listBox.SelectionMode != SelectionMode.None)
						graphics.FillRectangle(new SolidBrush(m_SelectionColor), rectangle);
					else
						graphics.FillRectangle(new SolidBrush(m_ReceiverTypeBackColor), rectangle);
					var font = new Font(listBox.Font, FontStyle.Bold);
					graphics.DrawString("Zahlungen " + Lohn24.ResManager.GetString("ReceiverType" + rType.ToString()), font, Brushes.Black, 8, rectangle.Y + 1);
				} //end of else if (listBox.Items[e.Index] is Payment.ReceiverType){
				else if (listBox.Items[e.Index] is SumOfAll) {
					var sumOfAll = (SumOfAll)listBox.Items[e.Index];
					if ((e.State & DrawItemState.Selected) == DrawItemState.Selected && listBox.SelectionMode != SelectionMode.None)
						graphics.FillRectangle(new SolidBrush(m_SelectionColor), rectangle);
					else
						graphics.FillRectangle(new SolidBrush(m_SumOfAllBackColor), rectangle);
					var font = new Font(listBox.Font, FontStyle.Bold);
					// The grand total is right-aligned by hand because it uses a bold font, while
					// DrawStringOfItem measures with the list font.
					Size size = TextRenderer.MeasureText(graphics, sumOfAll.Sum.ToString("F2"), font);
					graphics.DrawString(sumOfAll.Sum.ToString("F2"), font, Brushes.Black, labelAmount.Location.X + labelAmount.Width - size.Width, rectangle.Y + 2);
					DrawStringOfItem(e, Properties.Resources.IDS_SUM_OF_ALL, labelReceiver);
					var pen = new Pen(m_SumOfAllSeperatorLineColor);
					pen.Width = 2;
					e.Graphics.DrawLine(pen, 0, rectangle.Bottom - 1, rectangle.Right, rectangle.Bottom - 1);
				} //end of else if (listBox.Items[e.Index] is SumOfAll){
			}
			catch (Exception) {
			}
		} //end of private void listBox_DrawItem(object sender, DrawItemEventArgs e){

		/// <summary>
		/// A value type, so a copy taken from Items must be written back after a change.
		/// </summary>
		public struct SumReceiverType
		{
			public decimal Sum;
			public Payment.ReceiverType Type;
		}

		public struct SumOfAll 
		{
			public int Count;
			public decimal Sum;
		}

		/// <summary>
		/// Holds TopIndex saved on a left click, for MouseUp to restore; -1 after a right click
		/// means no restore.
		/// </summary>
		int m_ScrollPosition;
		/// <summary>
		/// Index of the row last right-clicked.
		/// </summary>
		int m_ContextMenuCallerIndex;

		private void listBox_MouseDown(object sender, MouseEventArgs e)
		{
			var index = listBox.IndexFromPoint(e.X, e.Y);
			// Both -1 and 65535 are treated as a click outside any row, which clears the
			// selection.
			if (index == -1 || index == 65535) {
				if (listBox.SelectionMode != SelectionMode.None)
					listBox.SelectedIndex = -1;
				return;
			}

			// Spreads the clicked row's selected state to the related rows, relying on the
			// MultiSimple mode set in InitializeComponent.
			if (listBox.SelectionMode != SelectionMode.None && e.Button == MouseButtons.Left) {
				using (new WaitCursor()) {
					listBox.BeginUpdate();
					m_ScrollPosition = listBox.TopIndex;
					// A header row selects or deselects every row down to and including its
					// group's sum row. Deselecting also drops the grand total.
					if (listBox.Items[index] is Payment.ReceiverType) {
						if (listBox.SelectedIndices.Contains(index)) {
							int i = index + 1;
							while (i < listBox.Items.Count && !(listBox.Items[i] is SumReceiverType)) {
								listBox.SelectedIndices.Add(i);
								i++;
							}
							listBox.SelectedIndices.Add(i);
						}
						else {
							int i = index + 1;
							while (i < listBox.Items.Count && !(listBox.Items[i] is SumReceiverType)) {
								listBox.SelectedIndices.Remove(i);
								i++;
							}
							listBox.SelectedIndices.Remove(i);
							listBox.SelectedIndices.Remove(listBox.Items.Count - 1);
						}
					}
					else if (listBox.Items[index] is SumReceiverType) {
						if (listBox.SelectedIndices.Contains(index)) {
							int i = index - 1;
							while (i >= 0 && !(listBox.Items[i] is SumReceiverType)) {
								listBox.SelectedIndices.Add(i);
								i--;
							}
						}
						else {
							int i = index - 1;
							while (i >= 0 && !(listBox.Items[i] is SumReceiverType)) {
								listBox.SelectedIndices.Remove(i);
								i--;
							}
							listBox.SelectedIndices.Remove(listBox.Items.Count - 1);
						}
					}
					else if (listBox.Items[index] is SumOfAll) {
						if (listBox.SelectedIndices.Contains(index)) {
							for (int i = 0; i < listBox.Items.Count; i++) {
								listBox.SelectedIndices.Add(i);
							}
						}
						else {
							for (int i = 0; i < listBox.Items.Count; i++) {
								listBox.SelectedIndices.Remove(i);
							}
						}
					}
					else if (listBox.Items[index] is Payment) {
						var flag = false;
						var i = index - 1;
						while (listBox.Items[i] is Payment) {
							if (!listBox.SelectedIndices.Contains(i))
								flag = true;
							i--;
						}
						// After the upward scan, i is the header's index.
						var lowestPOIndex = (int)i;
						i = index;
						while (listBox.Items[i] is Payment) {
							if (!listBox.SelectedIndices.Contains(i))
								flag = true;
							i++;
						}
						if (flag) {
							listBox.SelectedIndices.Remove(lowestPOIndex);
							listBox.SelectedIndices.Remove(i);
							listBox.SelectedIndices.Remove(listBox.Items.Count - 1);
						}
						else {
							listBox.SelectedIndices.Add(lowestPOIndex);
							listBox.SelectedIndices.Add(i);
						}
					}
					// If every row except one is selected, the last row (the grand total) is
					// added. Example: with 8 rows and 7 selected, row 7 gets selected.
					if (listBox.SelectedIndices.Count == listBox.Items.Count - 1)
						listBox.SelectedIndices.Add(listBox.Items.Count - 1);
					listBox.EndUpdate();
				}
				return;
			}
			else if (e.Button == MouseButtons.Right) {
				// A right click on an unselected row replaces the selection. A payment that is
				// alone in its group also pulls in the group's header and sum row.
				var payment = listBox.Items[index] is Payment ? (Payment)listBox.Items[index] : null;
				m_ScrollPosition = -1;
				m_ContextMenuCallerIndex = index;
				if (!listBox.SelectedIndices.Contains(index)) {
					listBox.SelectedIndices.Clear();
					if (payment != null) {
						listBox.SelectedIndices.Add(index);
						if (listBox.Items[index + 1] is SumReceiverType && listBox.Items[index - 1] is Payment.ReceiverType) {
							listBox.SelectedIndices.Add(index - 1);
							listBox.SelectedIndices.Add(index + 1);
						}
						// Index 1 with the grand total two rows below means the only payment of
						// the only group, so everything gets selected.
						if (listBox.Items[index + 2] is SumOfAll && index == 1) {
							listBox.SelectedIndices.Add(index + 2);
						}
					}
				}
				menuItemMarkAsUnPayed.Enabled = (listBox.SelectedIndices.Count > 0);
				contextMenuStrip.Show(listBox, e.X, e.Y);
			}
		} //end of private void listBox_MouseDown(object sender, MouseEventArgs e){

		private void menuItemMarkAsUnPayed_Click(object sender, EventArgs e)
		{
			if (Util.Assert(listBox.SelectedItems.Count > 0))
				return;
			if (MessageBoxEx.Show(this, Properties.Resources.IDS_UNMARK_SELECTED_PAYMENTS_AS_PAYED_QUESTION, Properties.Resources.IDS_QUESTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return;
			// Only Payment rows are passed on; the header and sum rows are just removed from the
			// view afterwards.
			var paymentsToBeMarked = new List<Payment>();
			foreach (int index in listBox.SelectedIndices)
				if (listBox.Items[index] is Payment)
					paymentsToBeMarked.Add((Payment)listBox.Items[index]);
			Lohn24.Instance.MarkPaymentsAsUnPayed(paymentsToBeMarked);
			DeleteSelectedItems();
		} //end of private void menuItemMarkAsUnPayed_Click(object sender, EventArgs e){

		private void listBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (m_ScrollPosition != -1)
				listBox.TopIndex = m_ScrollPosition;
		}

		/// <summary>
		/// Delete removes the selected rows from the dialog and its dictionary copy without calling
		/// MarkPaymentsAsUnPayed.
		/// </summary>
		private void listBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
				DeleteSelectedItems();
		}

		private void monthSelector_DateChanged(object sender, EventArgs e)
		{
			// Goes through the setter, so the list is rebuilt for the chosen month.
			PaymentsDictionary = Lohn24.Instance.GetPaymentsDictionary(monthSelector.Date.Year, monthSelector.Date.Month);
		}

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}


		#region InitializeComponent
		#region InitializeComponent
		private IContainer components;
		ContextMenuStrip contextMenuStrip;
		ToolStripMenuItem menuItemMarkAsUnPayed;
		Lanravan.Lohn24.Controls.MonthSelector monthSelector;
		ListBox listBox;
		Label labelPaymentType;
		Label labelText;
		Label labelReceiver;
		Label labelMaturityDate;
		Label labelAmount;
		Button buttonCancel;

		/// <summary>
		/// The header labels' positions and widths act as the column layout for DrawStringOfItem
		/// and listBox_DrawItem.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.monthSelector = new Lanravan.Lohn24.Controls.MonthSelector();
			this.listBox = new System.Windows.Forms.ListBox();
			this.labelPaymentType = new System.Windows.Forms.Label();
			this.labelText = new System.Windows.Forms.Label();
			this.labelReceiver = new System.Windows.Forms.Label();
			this.labelMaturityDate = new System.Windows.Forms.Label();
			this.labelAmount = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuItemMarkAsUnPayed = new System.Windows.Forms.ToolStripMenuItem();
			this.SuspendLayout();
			// 
			// monthSelector
			// 
			this.monthSelector.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
			this.monthSelector.Date = new System.DateTime(2009, 5, 13, 17, 8, 59, 109);
			this.monthSelector.Dock = System.Windows.Forms.DockStyle.Top;
			this.monthSelector.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.monthSelector.Location = new System.Drawing.Point(1, 25);
			this.monthSelector.Margin = new System.Windows.Forms.Padding(0);
			this.monthSelector.Name = "monthSelector";
			this.monthSelector.Size = new System.Drawing.Size(696, 30);
			this.monthSelector.TabIndex = 55;
			this.monthSelector.DateChanged += new System.EventHandler(this.monthSelector_DateChanged);
			// 
			// listBox
			// 
			this.listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.listBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.listBox.FormattingEnabled = true;
			this.listBox.HorizontalScrollbar = true;
			this.listBox.IntegralHeight = false;
			this.listBox.ItemHeight = 22;
			this.listBox.Location = new System.Drawing.Point(13, 88);
			this.listBox.Margin = new System.Windows.Forms.Padding(0);
			this.listBox.Name = "listBox";
			this.listBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.listBox.Size = new System.Drawing.Size(669, 302);
			this.listBox.TabIndex = 56;
			this.listBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox_DrawItem);
			this.listBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBox_KeyDown);
			this.listBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBox_MouseDown);
			this.listBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBox_MouseUp);
			// 
			// labelPaymentType
			// 
			this.labelPaymentType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
			this.labelPaymentType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.labelPaymentType.Location = new System.Drawing.Point(182, 67);
			this.labelPaymentType.Name = "labelPaymentType";
			this.labelPaymentType.Size = new System.Drawing.Size(76, 21);
			this.labelPaymentType.TabIndex = 61;
			this.labelPaymentType.Text = "Zahlungsart";
			this.labelPaymentType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelText
			// 
			this.labelText.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
			this.labelText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.labelText.Location = new System.Drawing.Point(446, 67);
			this.labelText.Name = "labelText";
			this.labelText.Size = new System.Drawing.Size(236, 21);
			this.labelText.TabIndex = 60;
			this.labelText.Text = "Verwendungszweck";
			this.labelText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelReceiver
			// 
			this.labelReceiver.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
			this.labelReceiver.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.labelReceiver.Location = new System.Drawing.Point(264, 67);
			this.labelReceiver.Name = "labelReceiver";
			this.labelReceiver.Size = new System.Drawing.Size(176, 21);
			this.labelReceiver.TabIndex = 59;
			this.labelReceiver.Text = "Empfänger";
			this.labelReceiver.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemMarkAsUnPayed});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(277, 214);
			// 
			// menuItemMarkAsUnPayed
			// 
			this.menuItemMarkAsUnPayed.Name = "menuItemMarkAsUnPayed";
			this.menuItemMarkAsUnPayed.Size = new System.Drawing.Size(276, 22);
			this.menuItemMarkAsUnPayed.Text = "Als unbezahlt &markieren";
			this.menuItemMarkAsUnPayed.Click += new System.EventHandler(this.menuItemMarkAsUnPayed_Click);
			// 
			// labelMaturityDate
			// 
			this.labelMaturityDate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
			this.labelMaturityDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.labelMaturityDate.Location = new System.Drawing.Point(109, 67);
			this.labelMaturityDate.Name = "labelMaturityDate";
			this.labelMaturityDate.Size = new System.Drawing.Size(67, 21);
			this.labelMaturityDate.TabIndex = 58;
			this.labelMaturityDate.Text = "Fällig";
			this.labelMaturityDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelAmount
			// 
			this.labelAmount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
			this.labelAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.labelAmount.Location = new System.Drawing.Point(10, 67);
			this.labelAmount.Name = "labelAmount";
			this.labelAmount.Size = new System.Drawing.Size(93, 21);
			this.labelAmount.TabIndex = 57;
			this.labelAmount.Text = " Betrag";
			this.labelAmount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatAppearance.BorderSize = 0;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.ForeColor = System.Drawing.Color.White;
			this.buttonCancel.Location = new System.Drawing.Point(582, 465);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(100, 25);
			this.buttonCancel.TabIndex = 62;
			this.buttonCancel.Text = "&Schließen";
			this.buttonCancel.UseVisualStyleBackColor = false;
			// 
			// OldPaymentDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(698, 500);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.listBox);
			this.Controls.Add(this.labelPaymentType);
			this.Controls.Add(this.labelText);
			this.Controls.Add(this.labelReceiver);
			this.Controls.Add(this.labelMaturityDate);
			this.Controls.Add(this.labelAmount);
			this.Controls.Add(this.monthSelector);
			this.Name = "OldPaymentDialog";
			this.Text = "Alte Zahlungen";
			this.Controls.SetChildIndex(this.monthSelector, 0);
			this.Controls.SetChildIndex(this.labelAmount, 0);
			this.Controls.SetChildIndex(this.labelMaturityDate, 0);
			this.Controls.SetChildIndex(this.labelReceiver, 0);
			this.Controls.SetChildIndex(this.labelText, 0);
			this.Controls.SetChildIndex(this.labelPaymentType, 0);
			this.Controls.SetChildIndex(this.listBox, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);

		} //end of private void InitializeComponent(){
		#endregion
		#endregion

		#endregion // Dispose
	}
}
