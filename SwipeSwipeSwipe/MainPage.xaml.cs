/*
 * Lets the user drag a colored view around the page. When a swipe is recognized, the page and view
 * colors swap, a mask slides out in the swipe direction, and a per-direction counter on the app's
 * shared Memory object goes up. Pan updates make the view follow the finger, and it snaps back
 * when the gesture ends or is canceled. A combined pan handler keeps the previous pan offset. On
 * completion it turns an offset over 64 on the larger axis into a swipe and sends it through the
 * same swipe handler.
 */
using System;
using Xamarin.Forms;

namespace SwipeSwipeSwipe
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Offsets from the previous pan update. The completion step reads these rather than the
        /// completed event's own totals, and they are cleared to zero when a pan ends or is
        /// canceled.
        /// </summary>
        double BeforeDeltaX = 0;
        double BeforeDeltaY = 0;

        Memory Memory { get; set; }

        public MainPage()
        {
            InitializeComponent();

            // The as-cast yields null if the running application is not App, and the Memory access
            // would then throw. Memory also becomes the binding context, so bound views can show
            // the counters.
            Memory = (Xamarin.Forms.Application.Current as App).Memory;
            BindingContext = Memory;

            this.SwipeLeftImage.Source = ImageSource.FromStream(() => Util.GetResourceStream("SwipeLeft.png"));
            this.SwipeUpImage.Source = ImageSource.FromStream(() => Util.GetResourceStream("SwipeUp.png"));
            this.SwipeRightImage.Source = ImageSource.FromStream(() => Util.GetResourceStream("SwipeRight.png"));
            this.SwipeDownImage.Source = ImageSource.FromStream(() => Util.GetResourceStream("SwipeDown.png"));

            this.AdArea.Children.Add(new XamarinFormsEvtetor.Ads.XFNAdMobView(false, "ca-app-pub-0000000000000000/0000000000"));
        }

        void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            var width = ViewArea.Width;
            var height = ViewArea.Height;

            // A mask with a nonzero size has already been shown. While it sits strictly between
            // zero and the full width or height on either axis, the swipe is ignored.
            if (this.MaskView.WidthRequest != 0 &&
                this.MaskView.HeightRequest != 0)
            {
                if ((this.MaskView.TranslationX < 0 && this.MaskView.TranslationX > -width)
                    || (this.MaskView.TranslationY < 0 && this.MaskView.TranslationY > -height)
                    || (this.MaskView.TranslationX > 0 && this.MaskView.TranslationX < width)
                    || (this.MaskView.TranslationY > 0 && this.MaskView.TranslationY < height))
                {
                    return;
                }
            }

            // Swaps the colors of the page area and the dragged view. The mask takes the dragged
            // view's color, position and the full area size before it is moved away.
            var old = ViewArea.BackgroundColor;
            var current = SwipeeView.BackgroundColor;
            ViewArea.BackgroundColor = current;
            SwipeeView.BackgroundColor = old;
            MaskView.BackgroundColor = current;
            MaskView.TranslationX = SwipeeView.TranslationX;
            MaskView.TranslationY = SwipeeView.TranslationY;
            MaskView.WidthRequest = width;
            MaskView.HeightRequest = height;

            // On a 300-wide area, a left swipe sends the mask to X = -300 with zero duration and
            // increments SwipeLeft. Other directions leave only the color swap.
            switch (e.Direction)
            {
                case Xamarin.Forms.SwipeDirection.Left:
                    MaskView.TranslateTo(-width, 0, 0);
                    this.Memory.SwipeLeft++;
                    break;
                case Xamarin.Forms.SwipeDirection.Up:
                    MaskView.TranslateTo(0, -height, 0);
                    this.Memory.SwipeUp++;
                    break;
                case Xamarin.Forms.SwipeDirection.Right:
                    MaskView.TranslateTo(width, 0, 0);
                    this.Memory.SwipeRight++;
                    break;
                case Xamarin.Forms.SwipeDirection.Down:
                    MaskView.TranslateTo(0, height, 0);
                    this.Memory.SwipeDown++;
                    break;
                default:
                    break;
            }

            // Puts the dragged view back at the origin after the swap.
            SwipeeView.TranslationX = 0;
            SwipeeView.TranslationY = 0;
        }

        void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            // On end or cancel the view snaps back to the origin. Otherwise it follows the
            // cumulative pan offset.
            if (e.StatusType == GestureStatus.Completed
                || e.StatusType == GestureStatus.Canceled)
            {
                SwipeeView.TranslateTo(0, 0, 0);
            }
            else
            {
                SwipeeView.TranslationX = e.TotalX;
                SwipeeView.TranslationY = e.TotalY;
            }
        }

        /// <summary>
        /// Keeps the dragged view sized to fill the view area.
        /// </summary>
        void ViewArea_SizeChanged(object sender, EventArgs e)
        {
            SwipeeView.WidthRequest = ViewArea.Width;
            SwipeeView.HeightRequest = ViewArea.Height;
        }

        void GestureRecognizer_Reset(object sender, EventArgs e)
        {
            SwipeeView.TranslationX = 0;
            SwipeeView.TranslationY = 0;
        }

        void TestGestureRecognizer(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// For example, previous offsets of (-100, 30) on completion give 100 &gt; 64 and 100 &gt;
        /// 30, and X is negative, so the result is Left. When the two axes are equal, the vertical
        /// axis wins. The finally block updates the stored offsets even if the swipe handling
        /// throws.
        /// </summary>
        void PanAndSwipeGestureRecognizer(object sender, Xamarin.Forms.PanUpdatedEventArgs e)
        {
            try
            {
                this.PanGestureRecognizer_PanUpdated(sender, e);
                if (e.StatusType == GestureStatus.Completed)
                {
                    var absDeltaX = Math.Abs(BeforeDeltaX);
                    var absDeltaY = Math.Abs(BeforeDeltaY);

                    if (e.StatusType == GestureStatus.Completed
                        && (absDeltaX > 64 || absDeltaY > 64))
                    {
                        var direction = absDeltaX > absDeltaY ? (BeforeDeltaX < 0 ? Xamarin.Forms.SwipeDirection.Left : Xamarin.Forms.SwipeDirection.Right)
                                                              : (BeforeDeltaY < 0 ? Xamarin.Forms.SwipeDirection.Up : Xamarin.Forms.SwipeDirection.Down);
                        this.SwipeGestureRecognizer_Swiped(sender, new Xamarin.Forms.SwipedEventArgs(null, direction));
                    }
                }
            }
            finally
            {
                if (e.StatusType == GestureStatus.Completed
                    || e.StatusType == GestureStatus.Canceled)
                {
                    BeforeDeltaX = 0;
                    BeforeDeltaY = 0;
                }
                else
                {
                    BeforeDeltaX = e.TotalX;
                    BeforeDeltaY = e.TotalY;
                }
            }
        }
    }
}
