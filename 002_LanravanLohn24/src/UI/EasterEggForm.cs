/*
 * Runs a small paddle-and-ball game inside one label. A click starts a round, a 5 ms timer moves
 * the ball and the computer paddle and tests collisions on each tick, and the label's Paint
 * handler draws whatever m_GameState says. The first click plays an intro in which letter shapes
 * appear and the two paddles slide apart to their playing positions; later clicks start a rally
 * directly. The click, tick and paint handlers share the m_ fields. The mouse handler is attached
 * only while a rally runs, and scores build up across rounds in the form title.
 */
using Lanravan.Lohn24.Controls;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI
{
	public class EasterEggForm : Dialog
	{
		private System.ComponentModel.IContainer components;

		private Label labelGame;

		private readonly Timer m_Timer = new Timer();

		/// <summary>
		/// Ticks and paint branch on this, and clicks are ignored while it is Running or Intro.
		/// </summary>
		private GameState m_GameState;

		private int m_OwnScore;

		private int m_CpuScore;

		/// <summary>
		/// True means the ball moves right, toward the computer paddle.
		/// </summary>
		private bool m_DirectionX = true;

		/// <summary>
		/// True means the ball moves down, since Y grows downward in the label.
		/// </summary>
		private bool m_DirectionY = true;

		/// <summary>
		/// Ticks since the intro began; paint reads it to slide the paddles and to end the intro.
		/// </summary>
		private int m_IntroStep;

		private SolidBrush b;

		private Pen p;

		/// <summary>
		/// Ball centre; the ball is a 20 by 20 square, so collision tests add or subtract 10.
		/// </summary>
		private float m_BallX;

		private float m_BallY;

		private float m_BallSpeed;

		/// <summary>
		/// Scales vertical speed against m_BallSpeed; set from where the ball strikes the player's
		/// paddle.
		/// </summary>
		private float m_BallYMulti;

		/// <summary>
		/// Top edge of the player's 80-pixel paddle.
		/// </summary>
		private float m_PaddleHeight;

		private float m_CpuHeight;

		private readonly float m_CpuSkill;

		private int m_Hits;

		private enum GameState
		{
			Start = 0,
			Running = 1,
			Win = 2,
			Loose = 3,
			Intro = 4
		}

		public EasterEggForm()
		{
			InitializeComponent();
			b = new SolidBrush(Color.Red);
			p = new Pen(Color.White);
			// A Windows Forms timer raises Tick on the UI thread, so tick and paint never run at
			// the same time on these fields.
			m_Timer.Interval = 5;
			m_Timer.Tick += Timer_Tick;
			m_CpuSkill = 4f;
		}

		private void labelGame_Click(object sender, System.EventArgs e)
		{
			if (m_GameState != GameState.Running && m_GameState != GameState.Intro)
			{
				m_GameState = (m_GameState == GameState.Start) ? GameState.Intro : GameState.Running;
				m_IntroStep = 0;
				m_Hits = 0;
				// Every rally serves from 100 pixels inside the right edge, moving left and down,
				// so the player always makes the first return.
				m_BallX = labelGame.Width - 100;
				Random random = new Random();
				m_BallY = random.Next(1, 280);
				m_BallSpeed = 3.5f;
				m_DirectionY = true;
				m_DirectionX = false;
				m_BallYMulti = 1f;
				labelGame.Cursor = Cursors.IBeam;
				m_CpuHeight = labelGame.Height / 2f - 40f;
				m_Timer.Start();
				SetStyle(ControlStyles.UserPaint, value: true);
				SetStyle(ControlStyles.AllPaintingInWmPaint, value: true);
				SetStyle(ControlStyles.OptimizedDoubleBuffer, value: true);
				// Paired with the removal in EndGame, so the handler is attached once per rally.
				labelGame.MouseMove += labelGame_MouseMove;
			}
		}

		private void labelGame_MouseMove(object sender, MouseEventArgs e)
		{
			// Subtracting half the paddle height centres the paddle on the cursor.
			m_PaddleHeight = e.Y - 40;
		}

		private void Timer_Tick(object sender, System.EventArgs e)
		{
			if (m_GameState == GameState.Intro)
			{
				// Intro progress is counted here, but the Paint handler ends the intro by
				// switching to Running.
				m_IntroStep++;
				labelGame.Invalidate();
				return;
			}
			if (m_GameState != GameState.Running)
			{
				return;
			}
			// Bounces off the bottom and top of the label, using the ball's half-size of 10.
			if (m_BallY + 10f >=(float)labelGame.Height)
			{
				m_DirectionY = false;
			}
			if (m_BallY - 10f <= 1f)
			{
				m_DirectionY = true;
			}
			if (m_DirectionX)
			{
				m_BallX += m_BallSpeed;
			}
			if (m_DirectionY)
			{
				m_BallY += m_BallSpeed * m_BallYMulti;
			}
			if (!m_DirectionX)
			{
				m_BallX -= m_BallSpeed;
			}
			if (!m_DirectionY)
			{
				m_BallY -= m_BallSpeed * m_BallYMulti;
			}
			// The CPU paddle moves only once the ball crosses the midline, and it holds still
			// while the ball is 20 to 60 pixels below its top, so it aims to meet the ball with
			// its middle band.
			if ((double)m_BallX >= (double)labelGame.Width / 2.0)
			{
				if (m_CpuHeight + 60f <m_BallY)
				{
					m_CpuHeight += m_CpuSkill;
				}
				else if (m_CpuHeight + 20f > m_BallY)
				{
					m_CpuHeight -= m_CpuSkill;
				}
			}
			// The player's paddle spans x 5 to 75, so a leftward ball whose left edge reaches 75
			// while overlapping the paddle vertically is returned.
			if (!m_DirectionX && m_BallY + 10f > m_PaddleHeight && m_BallY - 10f < m_PaddleHeight + 80f && m_BallX - 10f <= 75f)
			{
				m_DirectionX = true;
				m_Hits++;
				// The multiplier is the distance from the paddle centre divided by 20. A hit at
				// the centre gives 0 and the ball flies flat; a ball 30 pixels below centre gets
				// 1.5 and heads down. Overlap allows at most 2.5.
				if (m_BallY > m_PaddleHeight + 40f)
				{
					m_DirectionY = true;
					m_BallYMulti = Math.Abs(m_PaddleHeight + 40f - m_BallY) / 20f;
				}
				else
				{
					m_DirectionY = false;
					m_BallYMulti = Math.Abs(m_PaddleHeight + 40f - m_BallY) / 20f;
				}
				// m_Hits counts both paddles. Speed goes from 3.5 to 5.9 by hit 11, then rises 0.2
				// per hit after 16.
				if (m_Hits == 3)
				{
					m_BallSpeed += 0.8f;
				}
				if (m_Hits == 7)
				{
					m_BallSpeed += 0.8f;
				}
				if (m_Hits == 11)
				{
					m_BallSpeed += 0.8f;
				}
				// Only player returns reach this block, and because the serve goes left they are
				// the odd hit counts. So 3, 7 and 11 are player returns, and the 0.2 steps come at
				// hits 17, 19, 21 and on.
				if (m_Hits > 16)
				{
					m_BallSpeed += 0.2f;
				}
			}
			// Same test for the CPU paddle, whose face is 75 pixels from the right edge; it
			// reverses X but keeps the vertical direction and multiplier.
			if (m_DirectionX && m_BallY + 10f > m_CpuHeight && m_BallY - 10f < m_CpuHeight + 80f && m_BallX + 10f >= labelGame.Width - 75)
			{
				m_DirectionX = false;
				m_Hits++;
			}
			// The losing lines sit 10 pixels behind each paddle face, at 65 against the face at
			// 75.
			if (m_BallX - 10f < 65f)
			{
				m_GameState = GameState.Loose;
				m_CpuScore++;
				EndGame();
			}
			if (m_BallX + 10f > labelGame.Width - 65)
			{
				m_GameState = GameState.Win;
				m_OwnScore++;
				EndGame();
			}
			labelGame.Invalidate();
		}

		private void EndGame()
		{
			m_Timer.Stop();
			// Scores persist across rounds because a click resets only the rally state.
			Text = "LANVITRA Tennis                                 " + m_OwnScore + " : " + m_CpuScore;
			labelGame.Cursor = Cursors.Hand;
			labelGame.MouseMove -= labelGame_MouseMove;
		}

		private void labelGame_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.PixelOffsetMode = PixelOffsetMode.HighQuality;
			if (m_GameState == GameState.Intro)
			{
				// For the first 100 steps nothing moves; after that each step slides both paddles
				// one pixel outward.
				int num = m_IntroStep - 100;
				if (num < 0)
				{
					num = 0;
				}
				DrawA(g, labelGame.Width / 2 - 125);
				DrawA(g, labelGame.Width / 2 + 20);
				DrawT(g, labelGame.Width / 2 - 35);
				DrawLeftPaddle(g, labelGame.Width - 145 - num, labelGame.Height / 2 - 40);
				DrawRightPanel(g, 145 + num, labelGame.Height / 2 - 40);
				// With the 535-pixel label this ends at step 485, when the offset is 385: the left
				// paddle is at 535 - 145 - 385 = 5 and the right one at 145 + 385 = 530, the x
				// values used during play.
				if (m_IntroStep >= labelGame.Width - 150 + 100)
				{
					// Moves the mouse pointer to the label centre so the player's paddle starts in
					// the middle.
					Cursor.Position = labelGame.PointToScreen(new Point(labelGame.Width / 2, labelGame.Height / 2));
					m_GameState = GameState.Running;
				}
			}
			else if (m_GameState == GameState.Running)
			{
				g.FillRectangle(b, m_BallX - 10f, m_BallY - 10f, 20f, 20f);
				DrawLeftPaddle(g, 5, (int)m_PaddleHeight);
				// DrawRightPanel extends leftward from x, so width minus 5 is its outer edge.
				DrawRightPanel(g, labelGame.Width - 5, (int)m_CpuHeight);
			}
			else
			{
				g.DrawString("LANVITRA Tennis", new Font(Font.FontFamily, 32f), b, new Point(100, 90), StringFormat.GenericDefault);
				if (m_GameState == GameState.Loose)
				{
					g.DrawString("Verloren :-(", new Font(Font.FontFamily, 32f), b, new Point(160, 150), StringFormat.GenericDefault);
				}
				if (m_GameState == GameState.Win)
				{
					g.DrawString("Gewonnen :-)", new Font(Font.FontFamily, 32f), b, new Point(135, 150), StringFormat.GenericDefault);
				}
				g.DrawString("Zum Starten klicken", new Font(Font.FontFamily, 12f), b, new Point(200, 230), StringFormat.GenericDefault);
			}
		}

		/// <summary>
		/// Builds a 70 by 80 shape: a flat top, a half-ellipse on the left, a flat bottom, and a
		/// notch cut in from the right between y+30 and y+50. The half-ellipse is built separately
		/// and reversed so that it runs top to bottom from the path's current end.
		/// </summary>
		private void DrawLeftPaddle(Graphics g, int x, int y)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddLine(x + 70, y, x + 40, y);
			GraphicsPath path2 = new GraphicsPath();
			path2.AddArc(x, y, 40, 80, 90f, 180f);
			path2.Reverse();
			path.AddPath(path2, connect: true);
			path.AddLine(x + 40, y + 80, x + 70, y + 80);
			path.AddLine(x + 70, y + 80, x + 70, y + 50);
			path.AddLine(x + 70, y + 50, x + 35, y + 50);
			path.AddArc(x + 25, y + 30, 10, 20, 90f, 180f);
			path.AddLine(x + 35, y + 30, x + 70, y + 30);
			path.AddLine(x + 70, y + 30, x + 70, y);
			g.FillPath(b, path);
			g.DrawPath(p, path);
		}

		/// <summary>
		/// Mirror image of DrawLeftPaddle, extending left from x; here the small notch arc is the
		/// piece reversed to keep the outline continuous.
		/// </summary>
		private void DrawRightPanel(Graphics g, int x, int y)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddLine(x - 70, y, x - 40, y);
			path.AddArc(x - 40, y, 40, 80, -90f, 180f);
			path.AddLine(x - 40, y + 80, x - 70, y + 80);
			path.AddLine(x - 70, y + 80, x - 70, y + 50);
			path.AddLine(x - 70, y + 50, x - 35, y + 50);
			GraphicsPath path2 = new GraphicsPath();
			path2.AddArc(x - 35, y + 30, 10, 20, -90f, 180f);
			path2.Reverse();
			path.AddPath(path2, connect: true);
			path.AddLine(x - 35, y + 30, x - 70, y + 30);
			path.AddLine(x - 70, y + 30, x - 70, y);
			g.FillPath(b, path);
			g.DrawPath(p, path);
		}

		/// <summary>
		/// Draws an A glyph 104 wide and 80 tall at the paddles' vertical centre, then reuses the
		/// path for the triangular hole, which is filled with the form background.
		/// </summary>
		private void DrawA(Graphics g, int x)
		{
			int height = labelGame.Height / 2 - 40;
			GraphicsPath path = new GraphicsPath();
			path.AddLine(x + 35, height, x + 68, height);
			path.AddLine(x + 68, height, x + 104, height + 80);
			path.AddLine(x + 104, height + 80, x + 74, height + 80);
			path.AddLine(x + 74, height + 80, x + 70, height + 75);
			path.AddLine(x + 70, height + 75, x + 35, height + 75);
			path.AddLine(x + 35, height + 75, x + 31, height + 80);
			path.AddLine(x + 31, height + 80, x, height + 80);
			path.AddLine(x, height + 80, x + 35, height);
			g.FillPath(b, path);
			g.DrawPath(p, path);
			path.Reset();
			path.AddLine(x + 45, height + 50, x + 50, height + 35);
			path.AddLine(x + 50, height + 35, x + 55, height + 50);
			path.AddLine(x + 55, height + 50, x + 45, height + 50);
			g.FillPath(new SolidBrush(BackColor), path);
			g.DrawPath(p, path);
		}

		/// <summary>
		/// Draws a T glyph 70 wide, with a 30-pixel bar and a stem from x+20 to x+50.
		/// </summary>
		private void DrawT(Graphics g, int x)
		{
			int height = labelGame.Height / 2 - 40;
			GraphicsPath path = new GraphicsPath();
			path.AddLine(x, height, x + 70, height);
			path.AddLine(x + 70, height, x + 70, height + 30);
			path.AddLine(x + 70, height + 30, x + 50, height + 30);
			path.AddLine(x + 50, height + 30, x + 50, height + 80);
			path.AddLine(x + 50, height + 80, x + 20, height + 80);
			path.AddLine(x + 20, height + 80, x + 20, height + 30);
			path.AddLine(x + 20, height + 30, x, height + 30);
			path.AddLine(x, height + 30, x, height);
			g.FillPath(b, path);
			g.DrawPath(p, path);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The 535 by 359 label is the whole playing field, and the game's bounds come from its
		/// size.
		/// </summary>
		private void InitializeComponent()
		{
			labelGame = new System.Windows.Forms.Label();
			SuspendLayout();
			labelGame.Cursor = System.Windows.Forms.Cursors.Hand;
			labelGame.Location = new System.Drawing.Point(1, 25);
			labelGame.Name = "labelGame";
			labelGame.Size = new System.Drawing.Size(535, 359);
			labelGame.TabIndex = 14;
			labelGame.Paint += labelGame_Paint;
			labelGame.Click += labelGame_Click;
			base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(537, 385);
			Controls.Add(labelGame);
			DoubleBuffered =true;
			MaximizeBox = false;
			Name = "EasterEggForm";
			Text = "LANVITRA Tennis                                 0 : 0";
			Controls.SetChildIndex(labelGame, 0);
			ResumeLayout(false);
		}
	}
}
