/*
 * Runs a caller-supplied method on a background thread while a single, borderless modal form shows
 * one or more progress bars, each with an optional caption and an estimated remaining time.
 * StartProgressThreadDialog prepares the form and blocks in ShowDialog. The Shown handler starts
 * the worker thread, and the worker's return value or exception closes the form. Any thread can
 * call the static Raise* methods; each marshals onto the UI thread before it touches controls.
 * After the form closes, the caller either gets the worker's exception rethrown or, on success,
 * the chosen follow-up action is run.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;
using System.ComponentModel;
namespace Lanravan.Lohn24.UI
{
    using EventArgs = System.EventArgs;
    /// <summary>
    /// Only one instance exists, reached through Instance. Its private constructor and the check on
    /// Visible at start mean only one run can be shown at a time.
    /// </summary>
    public class ProgressThreadDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Done is the state before any run and after a normal finish. Running is set when the form
        /// is shown. Cancel comes from the button and Error from a worker exception.
        /// </summary>
        public enum ProgressThreadStatus
        {
            Running,
            Done,
            Cancel,
            Error,
        }

        /// <summary>
        /// The worker signature: it receives the paramList given to StartProgressThreadDialog, and
        /// its result is kept as ReturnValue.
        /// </summary>
        public delegate object ProgressDialogStart(params object[] paramList);

        private delegate ProgressThreadStatus StateGetDelegate();
        private delegate void StateSetDelegate(ProgressThreadStatus status);
        private delegate object ReturnValueGetDelegate();
        private delegate void ReturnValueSetDelegate(object status);
        private delegate void UpdateProgress(object sender, UpdateProgressEventArgs e);
        private delegate void ShowShutdownOptions(object sender, ShowShutdownOptionsEventArgs e);
        private delegate void ShowCancel(object sender, ShowCancelEventArgs e);

        /// <summary>
        /// Created lazily by Instance and reused for every later run, so the fields below carry
        /// over between runs unless StartProgressThreadDialog resets them.
        /// </summary>
        private static ProgressThreadDialog m_Instance;
        private ProgressDialogStart m_StartMethod;
        private object[] m_ParamList;
        private object m_ReturnValue;
        private ProgressThreadStatus m_Status;
        public static event System.EventHandler StatusChanged;

        /// <summary>
        /// These four arrays are indexed by bar id and are sized together with the controls
        /// whenever the bar count changes. They hold the update count, the largest single percent
        /// jump, the tick at the 0% update, and whole seconds from that tick to the latest update.
        /// </summary>
        private int[] m_UpdateCounter;
        private int[] m_HighestUpdateJump;
        private long[] m_FirstUpdateTimer;
        private long[] m_RunningTime;

        /// <summary>
        /// Thresholds for timerRemaining_Tick. The estimate needs more than 4 updates and no jump
        /// of 10 points or more, and it is shown only when the projected total exceeds 60 seconds.
        /// </summary>
        private const int START_REMAINING_CALCULATION_AFTER_X_UPDATES = 4;
        private const int STOP_REMAINING_CALCULATION_FOR_UPDATE_JUMPS = 10;
        private const int SHOW_REMAINING_TIME_IF_CALCULATION_GREATER_X_SECONDS = 60;

        private Label[] m_Labels;
        private Label[] m_RemainingTimeLabels;
        private ProgressBar[] m_ProgressBars;

        /// <summary>
        /// -1 means no bar controls exist yet, so the first start always builds them and the
        /// removal loop runs zero times.
        /// </summary>
        private int m_BarCount = -1;

        private Exception m_ExceptionThrown;
        private delegate void ExceptionDelegate(Exception e);

        /// <summary>
        /// When set before a start, the combo box offers only the first three entries, so the
        /// hibernate, stand-by and power-off cases can't be selected.
        /// </summary>
        public static bool NoShutdown = false;

        private IContainer components;
        private Label labelTitle;
        private Button buttonCancel;
        private Label labelFinalize;
        private ComboBox comboBoxFinalize;
        private System.Windows.Forms.Timer timerRemaining;

        /// <summary>
        /// On first access it also wires the private events to their handlers, so the static Raise*
        /// methods work only through this property.
        /// </summary>
        public static ProgressThreadDialog Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new ProgressThreadDialog();
                    m_Instance.OnUpdateProgress += new UpdateProgress(m_Instance.UpdateProgressHandler);
                    m_Instance.OnShowShutdownOptions += new ShowShutdownOptions(m_Instance.ShowShutdownOptionsHandler);
                    m_Instance.OnShowCancel += new ShowCancel(m_Instance.ShowCancelHandler);
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Reads and writes are marshalled to the UI thread with Invoke, so the worker and the UI
        /// see one value. StatusChanged is raised afterwards on the calling thread.
        /// </summary>
        private ProgressThreadStatus mStatus
        {
            get
            {
                if (this.InvokeRequired)
                {
                    StateGetDelegate dlg = delegate()
                    {
                        return m_Status;
                    };
                    return (ProgressThreadStatus)this.Invoke(dlg);
                }
                else
                {
                    return m_Status;
                }
            }
            set
            {
                if (this.InvokeRequired)
                {
                    StateSetDelegate dlg = delegate(ProgressThreadStatus status)
                    {
                        m_Status = status;
                    };
                    this.Invoke(dlg, value);
                }
                else
                {
                    m_Status = value;
                }
                if (StatusChanged != null)
                {
                    StatusChanged(this, new EventArgs());
                }
            }
        }

        private object mReturnValue
        {
            get
            {
                if (this.InvokeRequired)
                {
                    ReturnValueGetDelegate dlg = delegate()
                    {
                        return m_ReturnValue;
                    };
                    return this.Invoke(dlg);
                }
                else
                {
                    return m_ReturnValue;
                }
            }
            // Setting the value is the worker's completion signal. On the UI thread it stores the
            // result, turns Running into Done (Cancel or Error stay as they are), stops the
            // estimate timer and closes the form, which ends ShowDialog.
            set
            {
                if (this.InvokeRequired)
                {
                    ReturnValueSetDelegate dlg = delegate(object returnValue)
                    {
                        m_ReturnValue = returnValue;
                        if (mStatus == ProgressThreadStatus.Running)
                        {
                            mStatus = ProgressThreadStatus.Done;
                        }
                        timerRemaining.Enabled = false;
                        this.Close();
                    };
                    this.Invoke(dlg, value);
                }
                else
                {
                    m_ReturnValue = value;
                    if (mStatus == ProgressThreadStatus.Running)
                    {
                        mStatus = ProgressThreadStatus.Done;
                    }
                    timerRemaining.Enabled = false;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Public and static, so the worker and other code can poll it; for example, it reads
        /// Cancel after the button is pressed.
        /// </summary>
        public static ProgressThreadStatus Status
        {
            get
            {
                return Instance.mStatus;
            }
        }

        public static object ReturnValue
        {
            get
            {
                return Instance.mReturnValue;
            }
        }

        private ProgressThreadDialog()
        {
            InitializeComponent();
            // Assigns the field directly, so no StatusChanged event fires during construction.
            m_Status = ProgressThreadStatus.Done;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Blocks the calling thread until the worker finishes. It throws if no start method is
        /// given or if a run is already visible. A negative or zero bar count falls to 1 when
        /// Util.Assert returns true.
        /// </summary>
        public static void StartProgressThreadDialog(int progressBarCount, bool cancelable, bool showShutdownOptions, ProgressDialogStart startMethod, params object[] paramList)
        {
            if (startMethod == null)
            {
                throw new NullReferenceException("A start method must be provided");
            }
            if (Util.Assert(progressBarCount > 0))
            {
                progressBarCount = 1;
            }
            if (Instance.Visible)
            {
                throw new Exception("Doppelter ProgessThreadDialog gestartet!");
            }
            Instance.m_StartMethod = startMethod;
            Instance.m_ParamList = paramList;

            // The item order fixes the meaning of the indices used after the dialog closes: 0
            // continue, 1 exit the program, 2 log off, 3 hibernate, 4 stand-by, 5 shut down.
            Instance.comboBoxFinalize.Items.Clear();
            Instance.comboBoxFinalize.Items.AddRange(new object[] { 
                "Fortfahren", 
                "Programm beenden", 
                "Abmelden" });
            if (!NoShutdown)
            {
                Instance.comboBoxFinalize.Items.AddRange(new object[] { 
                    "Rechner in Ruhezustand",
                    "Rechner in Stand-By",
                    "Rechner herunter fahren" });
            }

            // Controls are rebuilt only when the count changes; otherwise the existing ones are
            // reused and just reset below.
            if (progressBarCount != Instance.m_BarCount)
            {
                for (int i = 0; i < Instance.m_BarCount; i++)
                {
                    Instance.Controls.Remove(Instance.m_Labels[i]);
                    Instance.Controls.Remove(Instance.m_RemainingTimeLabels[i]);
                    Instance.Controls.Remove(Instance.m_ProgressBars[i]);
                }
                Instance.m_Labels = new Label[progressBarCount];
                Instance.m_ProgressBars = new ProgressBar[progressBarCount];
                Instance.m_UpdateCounter = new int[progressBarCount];
                Instance.m_HighestUpdateJump = new int[progressBarCount];
                Instance.m_FirstUpdateTimer = new long[progressBarCount];
                Instance.m_RunningTime = new long[progressBarCount];
                Instance.m_RemainingTimeLabels = new Label[progressBarCount];
                // Each bar takes a 50-pixel row: the caption at y = 30 + 50·i, the bar 20 pixels
                // lower, and the right-aligned remaining-time label beside the caption. For i = 1
                // these are y = 80 and y = 100.
                for (int i = 0; i < progressBarCount; i++)
                {
                    Label label = new Label();
                    label.Location = new System.Drawing.Point(13, 30 + i * 50);
                    label.Size = new System.Drawing.Size(424, 17);
                    Instance.m_Labels[i] = label;
                    Instance.Controls.Add(label);

                    ProgressBar progressBar = new ProgressBar();
                    progressBar.Location = new System.Drawing.Point(10, 50 + i * 50);
                    progressBar.Size = new System.Drawing.Size(527, 23);
                    Instance.m_ProgressBars[i] = progressBar;
                    Instance.Controls.Add(progressBar);

                    label = new Label();
                    label.Location = new System.Drawing.Point(437, 30 + i * 50);
                    label.TextAlign = ContentAlignment.MiddleRight;
                    label.Size = new System.Drawing.Size(100, 17);
                    Instance.m_RemainingTimeLabels[i] = label;
                    Instance.Controls.Add(label);
                }
                Instance.m_BarCount = progressBarCount;
            }

            for (int i = 0; i < Instance.m_BarCount; i++)
            {
                Instance.m_Labels[i].Text = "";
                Instance.m_RemainingTimeLabels[i].Text = "";
                Instance.m_ProgressBars[i].Value = 0;
                // -1 marks "no 0% update yet". The 0% update sets the counter to 0 and the start
                // tick, and it must come first for the time estimate to mean anything.
                Instance.m_UpdateCounter[i] = -1;
                Instance.m_RunningTime[i] = 0;
            }
            // Example: 2 bars with cancel: 30 + 100 + 10 + 35 = 175. The button then sits at 140,
            // and the finalize row is aligned to the same bottom edge.
            Instance.Height = 30 + (Instance.m_BarCount * 50) + STOP_REMAINING_CALCULATION_FOR_UPDATE_JUMPS + (cancelable ? 35 : 0);
            Instance.buttonCancel.Enabled = true;
            Instance.buttonCancel.Text = Resources.IDS_CANCEL_BUTTON_TEXT;
            Instance.buttonCancel.Top = Instance.Height - 35;
            Instance.buttonCancel.Visible = cancelable;
            
            Instance.labelFinalize.Top = Instance.Height - 29;
            Instance.comboBoxFinalize.Top = Instance.Height - 32;
            Instance.comboBoxFinalize.SelectedIndex = 0;
            Instance.labelFinalize.Visible = showShutdownOptions;
            Instance.comboBoxFinalize.Visible = showShutdownOptions;
            
            // Returns when something calls Close: the return-value setter or ExceptionThrown.
            Instance.ShowDialog();
            // A worker exception surfaces to the caller here, on the caller's thread, instead of
            // on the worker thread.
            if (Instance.m_ExceptionThrown != null)
            {
                throw Instance.m_ExceptionThrown;
            }
            // The follow-up action runs only after a normal finish. After Cancel or Error the
            // selection is ignored.
            if (Status == ProgressThreadStatus.Done)
            {
                try
                {
                    switch (Instance.comboBoxFinalize.SelectedIndex)
                    {
                        case 1:
                            Environment.Exit(0);
                            break;
                        case 2:
                            // The Windows shutdown tool: /l logs off, /s powers off, and /t 0
                            // removes the delay.
                            System.Diagnostics.Process.Start("shutdown", "/l /t 0");
                            break;
                        case 3:
                            // The force argument is true, so applications are not asked before the
                            // machine suspends. The last argument leaves wake events enabled.
                            Application.SetSuspendState(System.Windows.Forms.PowerState.Hibernate, true, false);
                            break;
                        case 4:
                            Application.SetSuspendState(System.Windows.Forms.PowerState.Suspend, true, false);
                            break;
                        case 5:
                            System.Diagnostics.Process.Start("shutdown", "/s /t 0");
                            break;
                    }
                }
                catch (Exception)
                {
                    // Any failure of these calls ends in an error message box rather than an
                    // exception to the caller.
                    MessageBoxEx.Show(Resources.IDS_SHUTDOWN_ERROR, Resources.IDS_ERROR, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke from the worker. It stores the exception for
        /// StartProgressThreadDialog to rethrow, then closes the form.
        /// </summary>
        private void ExceptionThrown(Exception exception)
        {
            mStatus = ProgressThreadStatus.Error;
            m_ExceptionThrown = exception;
            timerRemaining.Enabled = false;
            Instance.Close();
        }

        /// <summary>
        /// Starting the worker only after the form is shown ensures its handle exists, so the
        /// Invoke calls made by the worker and the Raise* methods have a target.
        /// </summary>
        private void ProgressThreadDialog_Shown(object sender, EventArgs e)
        {
            // The field is set directly; no StatusChanged event fires when a run begins.
            m_Status = ProgressThreadStatus.Running;
            m_ExceptionThrown = null;
            Thread t = new Thread(delegate()
            {
                try
                {
                    // The assignment goes through the property setter, which marshals to the UI
                    // thread and closes the dialog.
                    mReturnValue = m_StartMethod(m_ParamList);
                }
                catch (Exception ex)
                {
                    Util.LogException(ex);
                    // Aufruf parent window, nicht sich selbst
                    Instance.Invoke(new ExceptionDelegate(this.ExceptionThrown), ex);
                }
            });
            t.Start();
        }

        /// <summary>
        /// Only records the request and disables the button. The worker keeps running until it
        /// checks Status and returns.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            mStatus = ProgressThreadStatus.Cancel;
            buttonCancel.Enabled = false;
            buttonCancel.Text = Resources.IDS_CANCEL_IN_PROGRESS;
        }

        private event UpdateProgress OnUpdateProgress;
        private sealed class UpdateProgressEventArgs : EventArgs
        {
            public readonly int BarId;
            public readonly string Text;
            public readonly int Percent;
            public UpdateProgressEventArgs(int barId, string text, int percent)
            {
                Text = text;
                Percent = percent;
                BarId = barId;
            }
        }

        public static void RaiseUpdateProgress(int barId, long value, long max)
        {
            RaiseUpdateProgress(barId, null, value, max);
        }

        public static void RaiseUpdateProgress(int barId, int percent)
        {
            RaiseUpdateProgress(barId, null, percent);
        }

        /// <summary>
        /// Clamps the value into 0..max whenever Util.Assert returns true, then turns it into a
        /// truncated percentage. Example: 3 of 8 gives 37.5, so 37. A max of 0 counts as 100%.
        /// </summary>
        public static void RaiseUpdateProgress(int barId, string text, long value, long max)
        {
            if (Util.Assert(value >= 0))
            {
                value = 0;
            }
            if (Util.Assert(value <= max))
            {
                value = max;
            }
            int percent = max == 0 ? 100 : (int)((double)value / (double)max * 100);
            RaiseUpdateProgress(barId, text, percent);
        }

        /// <summary>
        /// Fires the private event wired in Instance. The percent is not range-checked here, and
        /// ProgressBar rejects values outside 0..100.
        /// </summary>
        public static void RaiseUpdateProgress(int barId, string text, int percent)
        {
            Instance.OnUpdateProgress(Instance, new UpdateProgressEventArgs(barId, text, percent));
        }

        private delegate void ProgressSetDelegate(object sender, UpdateProgressEventArgs e);
        /// <summary>
        /// The bar id checks run before the thread switch, so a call from the worker runs them once
        /// there and again after the Invoke re-entry.
        /// </summary>
        private void UpdateProgressHandler(object sender, UpdateProgressEventArgs e)
        {
            // Updates that arrive when Util.Assert returns true, for example after the run has
            // finished, are dropped.
            if (Util.Assert(mStatus != ProgressThreadStatus.Done))
            {
                return;
            }
            int barId = e.BarId;
            if (Util.Assert(barId >= 0))
            {
                barId = 0;
            }
            if (Util.Assert(barId < m_BarCount))
            {
                barId = m_BarCount - 1;
            }
            if (this.InvokeRequired)
            {
                this.Invoke(new ProgressSetDelegate(UpdateProgressHandler), this, e);
                return;
            }
            else
            {
                if (e.Text != null)
                {
                    m_Labels[barId].Text = e.Text;
                }

                // The jump is measured against the bar's previous value. One jump of 10 or more
                // points turns the time estimate off for this bar until the next 0% update.
                int jump = e.Percent - m_ProgressBars[barId].Value;
                m_ProgressBars[barId].Value = e.Percent;

                if (e.Percent == 0)
                {
                    m_UpdateCounter[barId] = 0;
                    m_FirstUpdateTimer[barId] = DateTime.Now.Ticks;
                    m_HighestUpdateJump[barId] = 0;
                }
                else if (e.Percent == 100)
                {
                    m_RemainingTimeLabels[barId].Text = "";
                }
                if (jump > m_HighestUpdateJump[barId])
                {
                    m_HighestUpdateJump[barId] = jump;
                }
                m_UpdateCounter[barId]++;
                // Ticks are 100-nanosecond units, so dividing by 10,000,000 gives whole seconds
                // since the 0% update.
                m_RunningTime[barId] = (DateTime.Now.Ticks - m_FirstUpdateTimer[barId]) / 10000000;
                // Each update starts the once-per-second estimate timer again; completion or an
                // error turns it off.
                timerRemaining.Enabled = true;
            }
        }

        private event ShowShutdownOptions OnShowShutdownOptions;
        private sealed class ShowShutdownOptionsEventArgs : EventArgs
        {
            public readonly bool Show;
            public ShowShutdownOptionsEventArgs(bool show)
            {
                Show = show;
            }
        }

        public static void RaiseShowShutdownOptions()
        {
            RaiseShowShutdownOptions(true);
        }

        public static void RaiseShowShutdownOptions(bool show)
        {
            Instance.OnShowShutdownOptions(Instance, new ShowShutdownOptionsEventArgs(show));
        }

        private delegate void ShowShutdownOptionsDelegate(object sender, ShowShutdownOptionsEventArgs e);
        /// <summary>
        /// Runs only while the worker is running. It resets the selection to "continue" each time,
        /// so a choice made earlier in the run is dropped.
        /// </summary>
        private void ShowShutdownOptionsHandler(object sender, ShowShutdownOptionsEventArgs e)
        {
            if (Util.Assert(mStatus == ProgressThreadStatus.Running))
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.Invoke(new ShowShutdownOptionsDelegate(ShowShutdownOptionsHandler), this, e);
                return;
            }
            else
            {
                Instance.comboBoxFinalize.SelectedIndex = 0;
                Instance.labelFinalize.Visible = e.Show;
                Instance.comboBoxFinalize.Visible = e.Show;
            }
        }

        private event ShowCancel OnShowCancel;
        private sealed class ShowCancelEventArgs : EventArgs
        {
            public readonly bool Show;
            public ShowCancelEventArgs(bool show)
            {
                Show = show;
            }
        }

        public static void RaiseShowCancel()
        {
            RaiseShowCancel(true);
        }

        public static void RaiseShowCancel(bool show)
        {
            Instance.OnShowCancel(Instance, new ShowCancelEventArgs(show));
        }

        private delegate void ShowCancelDelegate(object sender, ShowCancelEventArgs e);
        /// <summary>
        /// Same guard and marshalling as the shutdown-options handler. It only toggles the button's
        /// visibility, so its enabled state and text stay as they are.
        /// </summary>
        private void ShowCancelHandler(object sender, ShowCancelEventArgs e)
        {
            if (Util.Assert(mStatus == ProgressThreadStatus.Running))
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.Invoke(new ShowCancelDelegate(ShowCancelHandler), this, e);
                return;
            }
            else
            {
                Instance.buttonCancel.Visible = e.Show;
            }
        }

        /// <summary>
        /// Draws a one-pixel white frame. The form has no border, and its 1-pixel padding keeps the
        /// docked title inside the frame.
        /// </summary>
        private void ProgressThreadDialog_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Pen grayPen = new Pen(Color.White);
            e.Graphics.DrawRectangle(grayPen, 0, 0, this.Width-1, this.Height-1);
        }

        /// <summary>
        /// For each bar, projects the total duration from the time up to the last update. It
        /// subtracts the time already run and the time since that update, then shows the rest as
        /// minutes:seconds.
        /// </summary>
        private void timerRemaining_Tick(object sender, EventArgs e)
        {
            DateTime remainingTimerTick = DateTime.Now;
            for (int i = 0; i < m_BarCount; i++)
            {
                // Schätzung der verbleibenden Zeit nach 4 Updates durchführen
                if (m_UpdateCounter[i] > START_REMAINING_CALCULATION_AFTER_X_UPDATES
                    // keine Schätzung verbleibender Zeit bei besonders großen Sprüngen
                    && m_HighestUpdateJump[i] < STOP_REMAINING_CALCULATION_FOR_UPDATE_JUMPS
                    && m_ProgressBars[i].Value < 99)
                {
                    // Whole seconds from the 0% update to this tick. Subtracting the running time
                    // of the latest update gives the seconds since that update.
                    long startTime = (remainingTimerTick.Ticks - m_FirstUpdateTimer[i]) / 10000000;
                    long runTime = startTime - m_RunningTime[i];      // Dauer seit letztem Update in Sekunden

                    // Schätze verbleibende Zeit
                    long percent = (m_RunningTime[i] * 100) / m_ProgressBars[i].Value;
                    // Example: at 20% after 30 s the projected total is 30·100/20 = 150. With 5 s
                    // since the last update, 150 − 30 − 5 = 115, shown as 1:55. A negative result
                    // leaves the old label text.
                    long roughTime = percent - m_RunningTime[i] - runTime;
                    if (roughTime >= 0 && percent > SHOW_REMAINING_TIME_IF_CALCULATION_GREATER_X_SECONDS)
                    {
                        m_RemainingTimeLabels[i].Text = String.Format("verbl. Zeit: {0}:{1:D2}", roughTime / 60, roughTime % 60);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the fixed controls. Bar rows are added at run time by StartProgressThreadDialog.
        /// The timer starts enabled with a 1-second interval.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.labelTitle = new Label();
            this.buttonCancel = new Button();
            this.labelFinalize = new Label();
            this.comboBoxFinalize = new ComboBox();
            this.timerRemaining = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = Color.FromArgb(127, 146, 160);
            this.labelTitle.Dock = DockStyle.Top;
            this.labelTitle.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.ForeColor = Color.White;
            this.labelTitle.Location = new System.Drawing.Point(1, 1);
            this.labelTitle.Margin = new Padding(9, 0, 3, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(547, 23);
            this.labelTitle.TabIndex = 10;
            this.labelTitle.Text = "Fortschrittsanzeige";
            this.labelTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = Color.FromArgb(127, 146, 160);
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatStyle = FlatStyle.Flat;
            this.buttonCancel.ForeColor = Color.White;
            this.buttonCancel.Location = new System.Drawing.Point(437, 145);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 25);
            this.buttonCancel.TabIndex = 23;
            this.buttonCancel.Text = "&Abbrechen";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelFinalize
            // 
            this.labelFinalize.AutoSize = true;
            this.labelFinalize.Location = new System.Drawing.Point(10, 151);
            this.labelFinalize.Name = "labelFinalize";
            this.labelFinalize.Size = new System.Drawing.Size(153, 13);
            this.labelFinalize.TabIndex = 24;
            this.labelFinalize.Text = "Nach erfolgreichem Abschluss:";
            // 
            // comboBoxFinalize
            // 
            this.comboBoxFinalize.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxFinalize.FormattingEnabled = true;
            this.comboBoxFinalize.Location = new System.Drawing.Point(169, 148);
            this.comboBoxFinalize.Name = "comboBoxFinalize";
            this.comboBoxFinalize.Size = new System.Drawing.Size(179, 21);
            this.comboBoxFinalize.TabIndex = 25;
            // 
            // timerRemaining
            // 
            this.timerRemaining.Enabled = true;
            this.timerRemaining.Interval = 1000;
            this.timerRemaining.Tick += new System.EventHandler(this.timerRemaining_Tick);
            // 
            // ProgressThreadDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(189, 207, 222);
            this.ClientSize = new System.Drawing.Size(549, 180);
            this.ControlBox = false;
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.comboBoxFinalize);
            this.Controls.Add(this.labelFinalize);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ProgressThreadDialog";
            this.Padding = new Padding(1);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Paint += new PaintEventHandler(this.ProgressThreadDialog_Paint);
            this.Shown += new System.EventHandler(this.ProgressThreadDialog_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
