/*
 * Shows a borderless, centred dialog with a title strip, a task label and bar, and a sub-task
 * label and bar beneath them. The public properties read and write those controls directly. The
 * private handlers take an event value, store it through the matching property, then call
 * Application.DoEvents so the dialog repaints while work runs on the same UI thread. When a
 * maximum changes, the handler first zeroes the bar's value and then applies the new maximum, so
 * each new range starts empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.EventArgs;

namespace Lanravan.Lohn24.UI;

public class ProgressDialog : Form
{
	private IContainer components;

	private ProgressBar progressBarSubTask;

	private Label labelTask;

	private ProgressBar progressBarTask;

	private Label labelTitle;

	private Label labelSubTask;

	private TableLayoutPanel tableLayoutPanelTitle;

	public string Task
	{
		get
		{
			return labelTask.Text;
		}
		set
		{
			labelTask.Text = value;
		}
	}

	public string SubTask
	{
		get
		{
			return labelSubTask.Text;
		}
		set
		{
			labelSubTask.Text = value;
		}
	}

	/// <summary>
	/// ProgressBar throws ArgumentOutOfRangeException for a value outside its Minimum..Maximum
	/// range. Callers must therefore keep the value within 0..SubTaskProgressMaximum; the same
	/// applies to TaskProgress.
	/// </summary>
	public int SubTaskProgress
	{
		get
		{
			return progressBarSubTask.Value;
		}
		set
		{
			progressBarSubTask.Value = value;
		}
	}

	public int TaskProgress
	{
		get
		{
			return progressBarTask.Value;
		}
		set
		{
			progressBarTask.Value = value;
		}
	}

	public int SubTaskProgressMaximum
	{
		get
		{
			return progressBarSubTask.Maximum;
		}
		set
		{
			progressBarSubTask.Maximum = value;
		}
	}

	public int TaskProgressMaximum
	{
		get
		{
			return progressBarTask.Maximum;
		}
		set
		{
			progressBarTask.Maximum = value;
		}
	}

	public ProgressDialog()
	{
		InitializeComponent();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void OnTaskChanged(object sender, Lanravan.Lohn24.EventArgs.EventArgs<string> e)
	{
		Task = e.Value;
		// Without pumping messages here, label and bar changes would not paint until the caller's
		// loop returns control to the message loop.
		Application.DoEvents();
	}

	private void OnSubTaskChanged(object sender, Lanravan.Lohn24.EventArgs.EventArgs<string> e)
	{
		SubTask = e.Value;
		Application.DoEvents();
	}

	private void OnSubTaskProgressChanged(object sender, Lanravan.Lohn24.EventArgs.EventArgs<int> e)
	{
		SubTaskProgress = e.Value;
		Application.DoEvents();
	}

	private void OnTaskProgressChanged(object sender, Lanravan.Lohn24.EventArgs.EventArgs<int> e)
	{
		TaskProgress = e.Value;
		Application.DoEvents();
	}

	private void OnSubTaskProgressMaximumChanged(object sender, Lanravan.Lohn24.EventArgs.EventArgs<int> e)
	{
		// Zeroing first means the bar starts the new range empty, whatever value was left over
		// from the previous range.
		SubTaskProgress = 0;
		SubTaskProgressMaximum = e.Value;
		Application.DoEvents();
	}

	private void OnTaskProgressMaximumChanged(object sender, Lanravan.Lohn24.EventArgs.EventArgs<int> e)
	{
		TaskProgress = 0;
		TaskProgressMaximum = e.Value;
		Application.DoEvents();
	}

	private void InitializeComponent()
	{
		this.progressBarSubTask = new System.Windows.Forms.ProgressBar();
		this.labelTask = new System.Windows.Forms.Label();
		this.progressBarTask = new System.Windows.Forms.ProgressBar();
		this.labelTitle = new System.Windows.Forms.Label();
		this.labelSubTask = new System.Windows.Forms.Label();
		this.tableLayoutPanelTitle = new System.Windows.Forms.TableLayoutPanel();
		this.tableLayoutPanelTitle.SuspendLayout();
		this.SuspendLayout();
		this.progressBarSubTask.Location = new System.Drawing.Point(13, 141);
		this.progressBarSubTask.Name = "progressBarSubTask";
		this.progressBarSubTask.Size = new System.Drawing.Size(527, 23);
		this.progressBarSubTask.TabIndex = 21;
		this.labelTask.Location = new System.Drawing.Point(13, 45);
		this.labelTask.Name = "labelTask";
		this.labelTask.Size = new System.Drawing.Size(527, 17);
		this.labelTask.TabIndex = 20;
		this.progressBarTask.Location = new System.Drawing.Point(13, 65);
		this.progressBarTask.Name = "progressBarTask";
		this.progressBarTask.Size = new System.Drawing.Size(527, 23);
		this.progressBarTask.TabIndex = 19;
		this.labelTitle.AutoSize = true;
		this.labelTitle.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
		this.labelTitle.Dock = System.Windows.Forms.DockStyle.Fill;
		this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		this.labelTitle.ForeColor = System.Drawing.Color.White;
		this.labelTitle.Location = new System.Drawing.Point(9, 0);
		this.labelTitle.Margin = new System.Windows.Forms.Padding(9, 0, 3, 0);
		this.labelTitle.Name = "labelTitle";
		this.labelTitle.Size = new System.Drawing.Size(535, 21);
		this.labelTitle.TabIndex = 10;
		this.labelTitle.Text = "Fortschrittsanzeige";
		this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.labelSubTask.Location = new System.Drawing.Point(13, 121);
		this.labelSubTask.Name = "labelSubTask";
		this.labelSubTask.Size = new System.Drawing.Size(527, 17);
		this.labelSubTask.TabIndex = 22;
		this.tableLayoutPanelTitle.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
		this.tableLayoutPanelTitle.ColumnCount = 1;
		this.tableLayoutPanelTitle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
		this.tableLayoutPanelTitle.Controls.Add(this.labelTitle, 0, 0);
		this.tableLayoutPanelTitle.Dock = System.Windows.Forms.DockStyle.Top;
		this.tableLayoutPanelTitle.Location = new System.Drawing.Point(1, 1);
		this.tableLayoutPanelTitle.Name = "tableLayoutPanelTitle";
		this.tableLayoutPanelTitle.RowCount = 1;
		this.tableLayoutPanelTitle.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21f));
		this.tableLayoutPanelTitle.Size = new System.Drawing.Size(547, 21);
		this.tableLayoutPanelTitle.TabIndex = 18;
		this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.Color.FromArgb(189, 207, 222);
		this.ClientSize = new System.Drawing.Size(549, 180);
		this.Controls.Add(this.progressBarSubTask);
		this.Controls.Add(this.labelTask);
		this.Controls.Add(this.progressBarTask);
		this.Controls.Add(this.labelSubTask);
		this.Controls.Add(this.tableLayoutPanelTitle);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		this.Name = "ProgressDialog";
		this.Padding = new System.Windows.Forms.Padding(1);
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "ProgressDialog";
		this.tableLayoutPanelTitle.ResumeLayout(false);
		this.tableLayoutPanelTitle.PerformLayout();
		this.ResumeLayout(false);
	}
}
