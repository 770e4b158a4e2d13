/*
 * Builds a horizontal strip of Label menu entries, placed left to right as AddMenu is called, with
 * each label's Tag holding its menu number. Entries numbered -1 are white headings: they cannot be
 * focused, and clicking one forwards to the next real entry. SelectMenu marks one entry white and
 * remembers it. Hover, Space, Enter and Alt+digit move or use the keyboard selection. Every
 * activation ends in OnMouseClick, which raises OnSubMenuButtonClick with the chosen menu number.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.EventArgs;

namespace Lanravan.Lohn24.UI;

public class SubMenuForm : ContentForm
{
	public delegate void OnSubMenuButtonClickHandler(object sender, Lanravan.Lohn24.EventArgs.EventArgs<int> e);

	/// <summary>
	/// Index into Controls of the entry the keyboard acts on, not a menu number.
	/// </summary>
	private int m_Selection;

	/// <summary>
	/// Menu number (Tag) of the highlighted entry. Starting at -2 means the first SelectMenu
	/// normally finds no label to un-highlight.
	/// </summary>
	private int m_CurrentSelection = -2;

	/// <summary>
	/// X position for the next label. Entries are separated by a 14-pixel gap.
	/// </summary>
	private int m_RightMostPosition = 15;

	private IContainer components;

	public event OnSubMenuButtonClickHandler OnSubMenuButtonClick;

	public SubMenuForm()
	{
		InitializeComponent();
	}

	public void Clear()
	{
		// Only the layout cursor and labels are reset; the selection fields keep their old values.
		m_RightMostPosition = 15;
		Controls.Clear();
	}

	public void AddMenu(int iMenuNr, string strText)
	{
		AddMenu(iMenuNr, strText, null);
	}

	public void AddMenu(int iMenuNr, string strText, string strTooltip)
	{
		SuspendLayout();
		Label label = new Label();
		label.AutoSize = true;
		label.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
		label.Margin = new Padding(0);
		label.TabIndex = Controls.Count;
		label.Text = strText;
		// Headings never get a tooltip. For menu numbers below 10 the hint shows the number plus
		// one, e.g. menu 0 becomes "[Alt-1]".
		if (strTooltip != null && Lanravan.Lohn24.Lohn24.UserOptions.ShowTooltips && iMenuNr != -1)
		{
			if (iMenuNr < 10)
			{
				toolTip.SetToolTip(label, strTooltip + " [Alt-" + (iMenuNr + 1) + "]");
			}
			else if (iMenuNr == 10)
			{
				toolTip.SetToolTip(label, strTooltip + " [Alt-0]");
			}
			else
			{
				toolTip.SetToolTip(label, strTooltip);
			}
		}
		if (iMenuNr != -1)
		{
			label.Location = new Point(m_RightMostPosition, 6);
			label.ForeColor = Color.FromArgb(189, 207, 222);
			label.TabStop = true;
			label.Tag = iMenuNr;
			label.MouseLeave += OnMouseLeave;
			label.MouseEnter += OnMouseEnter;
			label.MouseClick += OnMouseClick;
			label.Cursor = Cursors.Hand;
			Controls.Add(label);
			ResumeLayout(performLayout: false);
			PerformLayout();
			// Width is read after PerformLayout because AutoSize only sizes the label during
			// layout.
			m_RightMostPosition += label.Size.Width + 14;
		}
		else
		{
			// A heading gets a 14-pixel gap before it unless it is the first label, and no gap
			// after it.
			if (m_RightMostPosition != 15)
			{
				m_RightMostPosition += 14;
			}
			label.Location = new Point(m_RightMostPosition, 6);
			label.ForeColor = Color.White;
			label.TabStop = false;
			label.Tag = -1;
			label.MouseClick += OnMouseClick;
			Controls.Add(label);
			ResumeLayout(performLayout: false);
			PerformLayout();
			m_RightMostPosition += label.Size.Width;
		}
	}

	public void SelectMenu(int iMenuNr)
	{
		System.Collections.IEnumerator enumerator = Controls.GetEnumerator();
		if (enumerator == null)
		{
			return;
		}
		enumerator.Reset();
		while (enumerator.MoveNext())
		{
			Control control = (Control)enumerator.Current;
			// The (int) cast requires every child control to carry an int Tag, as labels from
			// AddMenu do.
			if (control != null && (int)control.Tag == m_CurrentSelection)
			{
				control.ForeColor = Color.FromArgb(189, 207, 222);
				break;
			}
		}
		enumerator.Reset();
		m_Selection = iMenuNr;
		while (enumerator.MoveNext())
		{
			Control control2 = (Control)enumerator.Current;
			if (control2 != null && (int)control2.Tag == iMenuNr)
			{
				control2.ForeColor = Color.White;
				// If no label carries iMenuNr, m_Selection is left holding iMenuNr itself.
				m_Selection = Controls.IndexOf(control2);
				break;
			}
		}
		m_CurrentSelection = iMenuNr;
	}

	public override void KeyDownParent(object sender, KeyEventArgs e)
	{
		base.KeyDownParent(sender, e);
		if (e.Alt && e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9)
		{
			int num = 0;
			// Key 1 maps to menu 0 and key 9 to menu 8, while key 0 maps to menu 9.
			switch (e.KeyCode)
			{
			case Keys.D9:
			case Keys.NumPad9:
				num = 8;
				break;
			case Keys.D8:
			case Keys.NumPad8:
				num = 7;
				break;
			case Keys.D7:
			case Keys.NumPad7:
				num = 6;
				break;
			case Keys.D6:
			case Keys.NumPad6:
				num = 5;
				break;
			case Keys.D5:
			case Keys.NumPad5:
				num = 4;
				break;
			case Keys.D4:
			case Keys.NumPad4:
				num = 3;
				break;
			case Keys.D3:
			case Keys.NumPad3:
				num = 2;
				break;
			case Keys.D2:
			case Keys.NumPad2:
				num = 1;
				break;
			case Keys.D1:
			case Keys.NumPad1:
				num = 0;
				break;
			case Keys.D0:
			case Keys.NumPad0:
				num = 9;
				break;
			}
			int num2 = -1;
			for (int i = 0; i < Controls.Count; i++)
			{
				if ((int)Controls[i].Tag == num)
				{
					num2 = i;
					break;
				}
			}
			if (num2 != -1)
			{
				OnMouseClick(Controls[num2], new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
			}
			// The key is marked handled even when no entry has the matching number.
			e.Handled = true;
		}
	}

	public override bool CanClose()
	{
		return true;
	}

	private void SubMenuForm_KeyDown(object sender, KeyEventArgs e)
	{
		// Guards against a stale index, for example after Clear has emptied the strip.
		if (Controls.Count <= m_Selection)
		{
			return;
		}
		// Headings pass through OnMouseLeave harmlessly, because it ignores -1 tags.
		OnMouseLeave(Controls[m_Selection], System.EventArgs.Empty);
		if (e.KeyCode == Keys.Space)
		{
			// The loop is bounded by Count, so a strip made only of headings cannot spin forever.
			// Example: with 3 controls and selection 2, the next index is (2+1)%3 = 0.
			for (int i = 0; i < Controls.Count; i++)
			{
				m_Selection = (m_Selection + 1) % Controls.Count;
				if ((int)Controls[m_Selection].Tag != -1)
				{
					break;
				}
			}
			OnMouseEnter(Controls[m_Selection], System.EventArgs.Empty);
		}
		else if (e.KeyCode == Keys.Return)
		{
			OnMouseClick(Controls[m_Selection], new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
		}
	}

	private void OnMouseEnter(object sender, System.EventArgs e)
	{
		Label label = (Label)sender;
		if ((int)label.Tag != m_CurrentSelection)
		{
			label.ForeColor = Color.FromArgb(230, 237, 242);
		}
		PushStatusText(toolTip.GetToolTip(label));
	}

	private void OnMouseLeave(object sender, System.EventArgs e)
	{
		Label label = (Label)sender;
		// Headings never push status text, so they must not pop it, which keeps the push/pop pairs
		// balanced.
		if ((int)label.Tag != -1)
		{
			if ((int)label.Tag != m_CurrentSelection)
			{
				label.ForeColor = Color.FromArgb(189, 207, 222);
			}
			PopStatusText();
		}
	}

	private void OnMouseClick(object sender, MouseEventArgs e)
	{
		Label label = (Label)sender;
		int num = (int)label.Tag;
		if (num == -1)
		{
			Label label2;
			// Walks forward in tab order to the first non-heading label. If none exists, no event
			// is raised.
			for (label2 = (Label)GetNextControl(label, forward: true); label2 != null && (int)label2.Tag == -1; label2 = (Label)GetNextControl(label2, forward: true))
			{
			}
			if (label2 == null)
			{
				return;
			}
			num = (int)label2.Tag;
		}
		Lanravan.Lohn24.EventArgs.EventArgs<int> e2 = new Lanravan.Lohn24.EventArgs.EventArgs<int>(num);
		this.OnSubMenuButtonClick(this, e2);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.SuspendLayout();
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(292, 266);
		base.Name = "SubMenuForm";
		this.Text = "SubMenuForm";
		base.KeyDown += new System.Windows.Forms.KeyEventHandler(SubMenuForm_KeyDown);
		this.ResumeLayout(performLayout: false);
	}
}
