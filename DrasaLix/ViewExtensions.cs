using System;
using Xamarin.Forms;

namespace DrasaLix
{
    public static class ViewExtensions
    {
        /// <summary>
        /// Runs an animation of length ms that hands callback each colour between fromColor and
        /// toColor, ending on toColor.
        /// </summary>
        public static void ColorTo(this VisualElement self, Color fromColor, Color toColor, Action<Color> callback, uint length = 250, Easing easing = null)
        {
            Color between(double t) => Color.FromRgba(fromColor.R + t * (toColor.R - fromColor.R),
                                                      fromColor.G + t * (toColor.G - fromColor.G),
                                                      fromColor.B + t * (toColor.B - fromColor.B),
                                                      fromColor.A + t * (toColor.A - fromColor.A));
            new Animation(t => callback(between(t))).Commit(self, nameof(ColorTo), 16, length, easing, (t, c) => callback(toColor));
        }
    }
}
