/*
 * Provides an abstract content form whose TableLayoutPanel has two columns and three rows. The
 * first column's absolute width is set by a draggable 5-pixel separator label. On Load, the saved
 * position from GetSeperatorPostition is clamped and applied, and the separator's mouse handlers
 * are attached. Dragging moves only the label. Releasing it applies the position to the column,
 * hands it to SaveSeperatorPostition and saves the user options. Subclasses supply content through
 * SetContent(char); the protected helpers pass this form's table to ContentForm's view methods.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI;

public abstract class ThreeSplitForm : ContentForm
{
	/// <summary>
	/// Created after InitializeComponent, so it is still null if SizeChanged fires during
	/// InitializeComponent.
	/// </summary>
	protected Label m_LabelSeperator;

	/// <summary>
	/// True only between MouseDown and MouseUp on the separator, so plain hovering does not move
	/// it.
	/// </summary>
	protected bool m_MovingSeperator;

	/// <summary>
	/// Mouse X inside the separator at MouseDown, used as the drag offset.
	/// </summary>
	protected int m_StartX;

	private IContainer components;

	protected TableLayoutPanel tableLayoutPanel;

	public abstract void SetContent(char cMenuNr);

	protected abstract void SaveSeperatorPostition(int seperatorPostition);

	protected abstract int GetSeperatorPostition();

	public ThreeSplitForm()
	{
		InitializeComponent();
		m_LabelSeperator = new Label();
		base.KeyPreview = false;
	}

	protected void RemoveViewFromTableLayout(ref ContentForm form)
	{
		RemoveViewFromTableLayout(tableLayoutPanel, ref form);
	}

	protected void RemoveViewFromTableLayoutWithoutNulling(ContentForm form)
	{
		RemoveViewFromTableLayoutWithoutNulling(tableLayoutPanel, form);
	}

	protected void RemoveViewFromTableLayoutWithoutClosing(ContentForm form)
	{
		if (form != null)
		{
			// destroy: false removes the view from the table without destroying it, and a null
			// form is skipped.
			RemoveViewFromTableLayout(tableLayoutPanel, ref form, destroy: false);
		}
	}

	protected void AddViewToTableLayout(ContentForm form, int column, int columnSpan, int row, int rowSpan)
	{
		AddViewToTableLayout(tableLayoutPanel, form, column, columnSpan, row, rowSpan);
	}

	protected void AddViewToTableLayout(ContentForm form, int column, int row, Padding margin)
	{
		AddViewToTableLayout(tableLayoutPanel, form, column, row, margin);
	}

	protected void AddViewToTableLayout(ContentForm form, int column, int row)
	{
		AddViewToTableLayout(tableLayoutPanel, form, column, row);
	}

	protected void AddViewToTableLayout(ContentForm form, int column, int columnSpan, int row, int rowSpan, Padding margin)
	{
		AddViewToTableLayout(tableLayoutPanel, form, column, columnSpan, row, rowSpan, margin);
	}

	protected void DisableSeperator()
	{
		EnableSeperator(value: false);
	}

	protected void EnableSeperator()
	{
		EnableSeperator(value: true);
	}

	protected void EnableSeperator(bool value)
	{
		m_LabelSeperator.Visible = value;
	}

	protected void OnMouseDownSeperator(object sender, MouseEventArgs e)
	{
		// e.X is relative to the separator, so later moves add (e.X - m_StartX) to its left edge.
		m_StartX = e.X;
		m_MovingSeperator = true;
		m_LabelSeperator.BackColor = Color.FromArgb(64, 64, 64);
	}

	protected void OnMouseMoveSeperator(object sender, MouseEventArgs e)
	{
		if (!m_MovingSeperator)
		{
			return;
		}
		// The minimum scales with AutoScaleFactor. Example at factor 1 and Width 1004: a target of
		// 500 snaps to 557, 700 follows the mouse, and anything from 904 up snaps to 999 (Width -
		// 5).
		if (m_LabelSeperator.Location.X + e.X - m_StartX < 557f * base.AutoScaleFactor.Width)
		{
			m_LabelSeperator.Location = new Point((int)(557f * base.AutoScaleFactor.Width), 30);
		}
		else if (m_LabelSeperator.Location.X + e.X - m_StartX < Width - 100)
		{
			m_LabelSeperator.Location = new Point(m_LabelSeperator.Location.X + e.X - m_StartX, 30);
		}
		else
		{
			m_LabelSeperator.Location = new Point(Width - 5, 30);
		}
	}

	protected void OnMouseUpSeperator(object sender, MouseEventArgs e)
	{
		m_MovingSeperator = false;
		if (tableLayoutPanel.GetControlFromPosition(1, 1) != null)
		{
			// When the separator sits at the far right edge, the view at column 1, row 1 is
			// hidden; any other position shows it again.
			tableLayoutPanel.GetControlFromPosition(1, 1).Visible = m_LabelSeperator.Location != new Point(Width - 5, 30);
		}
		// Only at release does the column width follow, so dragging does not relayout the table on
		// every move.
		tableLayoutPanel.ColumnStyles[0].Width = m_LabelSeperator.Location.X;
		m_LabelSeperator.BackColor = Color.Transparent;
		SaveSeperatorPostition(m_LabelSeperator.Location.X);
		Lanravan.Lohn24.Lohn24.UserOptions.Save();
	}

	public override void SetContent(char menuNr, char subMenuNr)
	{
		// Only the sub-menu number is used; menuNr is ignored.
		SetContent(subMenuNr);
	}

	public virtual void SetContent(int menuNr)
	{
		SetContent((char)menuNr);
	}

	private void ThreeSplitForm_SizeChanged(object sender, System.EventArgs e)
	{
		if (m_LabelSeperator != null)
		{
			// The separator starts at y 30, so Height - 30 keeps it reaching the bottom after a
			// resize.
			m_LabelSeperator.Size = new Size(5, Height - 30);
		}
	}

	private void ThreeSplitForm_Load(object sender, System.EventArgs e)
	{
		SuspendLayout();
		tableLayoutPanel.SuspendLayout();
		// The saved value is clamped to the same range the drag allows: at least 557 scaled, at
		// most Width - 5.
		float num = GetSeperatorPostition();
		if (num < 557f * base.AutoScaleFactor.Width)
		{
			num = 557f * base.AutoScaleFactor.Width;
		}
		else if (num > (float)(Width - 5))
		{
			num = Width - 5;
		}
		tableLayoutPanel.ColumnStyles[0].Width = num;
		m_LabelSeperator.Location = new Point((int)tableLayoutPanel.ColumnStyles[0].Width, 30);
		m_LabelSeperator.Size = new Size(5, Height - 30);
		m_LabelSeperator.TabStop = false;
		m_LabelSeperator.Cursor = Cursors.SizeWE;
		m_LabelSeperator.MouseMove += OnMouseMoveSeperator;
		m_LabelSeperator.MouseDown += OnMouseDownSeperator;
		m_LabelSeperator.MouseUp += OnMouseUpSeperator;
		// Re-adding the table after the separator puts the separator earlier in Controls and so in
		// front of the table, where it can receive the mouse.
		Controls.Remove(tableLayoutPanel);
		Controls.Add(m_LabelSeperator);
		Controls.Add(tableLayoutPanel);
		ResumeLayout();
		tableLayoutPanel.ResumeLayout();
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
		this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
		this.SuspendLayout();
		this.tableLayoutPanel.ColumnCount = 2;
		this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 557f));
		this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
		this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
		this.tableLayoutPanel.Name = "tableLayoutPanel";
		this.tableLayoutPanel.RowCount = 3;
		this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29f));
		this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 312f));
		this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
		this.tableLayoutPanel.Size = new System.Drawing.Size(1004, 686);
		this.tableLayoutPanel.TabIndex = 4;
		this.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(1004, 686);
		this.Controls.Add(this.tableLayoutPanel);
		this.Name = "ThreeSplitForm";
		this.Text = "ThreeSplitForm";
		this.Load += new System.EventHandler(ThreeSplitForm_Load);
		this.SizeChanged += new System.EventHandler(ThreeSplitForm_SizeChanged);
		this.ResumeLayout(false);
	}
}
