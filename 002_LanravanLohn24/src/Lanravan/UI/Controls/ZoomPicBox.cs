using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Lanravan.UI.Controls
{
    /// <summary>
    /// Shows a picture scaled by Zoom, centred while it is smaller than the control and scrolled
    /// (with AutoScroll) while it is larger. ZoomToFit makes the picture, and each picture set
    /// after it, fit the control until Zoom is set again.
    /// </summary>
    public class ZoomPicBox : ScrollableControl
    {
        private Image picture;
        private float zoom = 1;
        private bool fit;
        private InterpolationMode interpolMode = InterpolationMode.High;

        public ZoomPicBox()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        public Image Picture
        {
            get { return picture; }
            set { picture = value; UpdateScrollSize(); Invalidate(); }
        }

        /// <summary>
        /// The scale the picture is shown in (1: its own size); while fitting, the fitting scale.
        /// </summary>
        public float Zoom
        {
            get { return fit ? FitZoom() : zoom; }
            set
            {
                if (value > 0)
                    zoom = value;
                fit = false;
                UpdateScrollSize();
                Invalidate();
            }
        }

        public InterpolationMode InterpolMode
        {
            get { return interpolMode; }
            set { interpolMode = value; Invalidate(); }
        }

        /// <summary>
        /// A logo is never shown larger than its own size when fitted.
        /// </summary>
        public bool IsLogo { get; set; }

        public void ZoomToFit()
        {
            fit = true;
            UpdateScrollSize();
            Invalidate();
        }

        /// <summary>
        /// Also takes a changed picture size, e.g. after the picture was rotated.
        /// </summary>
        public override void Refresh()
        {
            UpdateScrollSize();
            base.Refresh();
        }

        private float FitZoom()
        {
            if (picture == null || picture.Width == 0 || picture.Height == 0)
                return 1;
            float scale = Math.Min((float)ClientSize.Width / picture.Width, (float)ClientSize.Height / picture.Height);
            if (scale <= 0)
                return 1;
            return IsLogo ? Math.Min(scale, 1) : scale;
        }

        private Size ScaledSize()
        {
            float scale = Zoom;
            return picture == null ? Size.Empty : new Size((int)(picture.Width * scale), (int)(picture.Height * scale));
        }

        private void UpdateScrollSize()
        {
            AutoScrollMinSize = fit ? Size.Empty : ScaledSize();
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            if (fit)
                Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (picture == null)
                return;
            Size size = ScaledSize();
            int x = size.Width < ClientSize.Width ? (ClientSize.Width - size.Width) / 2 : AutoScrollPosition.X;
            int y = size.Height < ClientSize.Height ? (ClientSize.Height - size.Height) / 2 : AutoScrollPosition.Y;
            e.Graphics.InterpolationMode = interpolMode;
            e.Graphics.DrawImage(picture, new Rectangle(x, y, size.Width, size.Height));
        }
    }
}
