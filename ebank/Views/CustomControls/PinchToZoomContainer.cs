/*
 * Lets the user pinch to scale the content between 1x and 4x around the point where the pinch
 * began.
 */
using System;
using Xamarin.Forms;

namespace ebank.Views.CustomControls
{
    public class PinchToZoomContainer : ContentView
    {
        const double MinScale = 1;
        const double MaxScale = 4;

        /// <summary>
        /// The content's scale when the current pinch started; it weights each incremental update.
        /// </summary>
        double _startScale = 1;

        public PinchToZoomContainer()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (Content == null)
            {
                return;
            }
            switch (e.Status)
            {
                case GestureStatus.Started:
                    _startScale = Content.Scale;
                    Content.AnchorX = e.ScaleOrigin.X;
                    Content.AnchorY = e.ScaleOrigin.Y;
                    break;
                case GestureStatus.Running:
                    // e.Scale is the change since the last update, so each step adds (e.Scale - 1)
                    // times the starting scale. Starting at 2 with e.Scale 1.1 adds 0.2, so
                    // content at 2 becomes 2.2.
                    var scale = Content.Scale + (e.Scale - 1) * _startScale;
                    // Clamped to 1–4; completed and canceled pinches keep the last value.
                    Content.Scale = Math.Max(MinScale, Math.Min(MaxScale, scale));
                    break;
            }
        }
    }
}
