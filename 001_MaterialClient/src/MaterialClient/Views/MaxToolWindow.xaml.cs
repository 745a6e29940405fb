/*
 * When the window loads, the items in OrbitCanvas fly out from its centre onto a ring. Clicking
 * any of three buttons swaps the main grid for a restore grid whose arc takes that button's
 * colour.
 */
namespace MaterialClient.Views
{
    using BrineNix.Material.Control;
    using System;
    using System.Windows;
    using System.Windows.Media.Animation;

    public partial class MaxToolWindow : Window
    {
        public MaxToolWindow()
        {
            InitializeComponent();
        }

        private void showItems(object sender, RoutedEventArgs e)
        {
            int count = OrbitCanvas.Children.Count;
            // With no children there is nothing to place, and the angle step would divide by zero.
            if (count < 1)
            {
                return;
            }

            Storyboard storyboard = new Storyboard();
            // The items are spread evenly, starting at π/2, which is the top because screen y
            // grows downward. With 4 children the step is π/2, which puts the items at the top,
            // left, bottom and right.
            double angle = Math.PI / 2d;
            double step = 360d / count * (Math.PI / 180d);
            // Each item overshoots to the outer ring at Width/2 and then settles on the inner ring
            // at Width/2.4. A 240-wide canvas gives 120 and then 100.
            double radiusX = OrbitCanvas.Width / 2.4;
            double radiusY = OrbitCanvas.Height / 2.4;
            double outerRadiusX = OrbitCanvas.Width / 2d;
            double outerRadiusY = OrbitCanvas.Height / 2d;

            foreach (UIElement item in OrbitCanvas.Children)
            {
                double halfWidth = item.DesiredSize.Width / 2d;
                double halfHeight = item.DesiredSize.Height / 2d;

                DoubleAnimationUsingKeyFrames topAnimation = new DoubleAnimationUsingKeyFrames();
                // Key times count from the start. The item begins at the centre at 0s, reaches the
                // outer ring at 0.3s and is back on the inner ring at 0.4s. Subtracting half the
                // item's size centres the item itself on each point.
                topAnimation.KeyFrames.Add(CreateKeyFrame(OrbitCanvas.Height / 2d - halfHeight, 0d));
                topAnimation.KeyFrames.Add(CreateKeyFrame(OrbitCanvas.Height / 2d - Math.Sin(angle) * outerRadiusY - halfHeight, 0.3));
                topAnimation.KeyFrames.Add(CreateKeyFrame(OrbitCanvas.Height / 2d - Math.Sin(angle) * radiusY - halfHeight, 0.4));
                Storyboard.SetTarget(topAnimation, item);
                Storyboard.SetTargetProperty(topAnimation, new PropertyPath(StringTable.aor(-1786551390), new object[0]));
                storyboard.Children.Add(topAnimation);

                DoubleAnimationUsingKeyFrames leftAnimation = new DoubleAnimationUsingKeyFrames();
                leftAnimation.KeyFrames.Add(CreateKeyFrame(OrbitCanvas.Width / 2d - halfWidth, 0d));
                leftAnimation.KeyFrames.Add(CreateKeyFrame(OrbitCanvas.Width / 2d + Math.Cos(angle) * outerRadiusX - halfWidth, 0.3));
                leftAnimation.KeyFrames.Add(CreateKeyFrame(OrbitCanvas.Width / 2d + Math.Cos(angle) * radiusX - halfWidth, 0.4));
                Storyboard.SetTarget(leftAnimation, item);
                Storyboard.SetTargetProperty(leftAnimation, new PropertyPath(StringTable.aor(-1786551343), new object[0]));
                storyboard.Children.Add(leftAnimation);

                // The fade runs alongside the first 0.3s of movement.
                DoubleAnimation fadeAnimation = new DoubleAnimation();
                fadeAnimation.From = 0d;
                fadeAnimation.To = 1d;
                fadeAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.3));
                Storyboard.SetTarget(fadeAnimation, item);
                Storyboard.SetTargetProperty(fadeAnimation, new PropertyPath(StringTable.aor(-1786551299), new object[0]));
                storyboard.Children.Add(fadeAnimation);

                angle += step;
            }

            // One call to Begin starts every item's animations together.
            storyboard.Begin(this);
        }

        /// <summary>
        /// Each keyframe eases in along a circular curve from the previous keyframe's value.
        /// </summary>
        private static EasingDoubleKeyFrame CreateKeyFrame(double value, double seconds)
        {
            CircleEase ease = new CircleEase();
            ease.EasingMode = EasingMode.EaseIn;
            return new EasingDoubleKeyFrame(value, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(seconds)), ease);
        }

        /// <summary>
        /// The clicked button's background becomes the arc's fill.
        /// </summary>
        private void setSketchedColor(object sender, RoutedEventArgs e)
        {
            CircleImageButton button = sender as CircleImageButton;
            MainGrid.Visibility = Visibility.Collapsed;
            HighlightArc.Fill = button.Background;
            RestoreGrid.Visibility = Visibility.Visible;
        }
    }
}
