/*
 * Provides a page where the user picks or takes a picture, pans and pinch-zooms it inside a
 * canvas, and saves the result as JPEG files in isolated storage. OnNavigatedTo records the
 * navigation mode and the file name from the query string before the Loaded handler uses them.
 * Loaded either decodes an existing file from the shared tile folder or opens the photo chooser.
 * Gesture handlers change one shared transform's scale and translation, and FitImage resets them.
 * The Done button writes a small tile image of the canvas and a 1000 by 800 background image, then
 * navigates back.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Shell;

namespace Sticky
{
    public partial class Photo : PhoneApplicationPage
    {
        /// <summary>
        /// Photoの基本パス
        /// </summary>
        private const string TileFolder = @"/Shared/ShellContent/";

        /// <summary>
        /// Zoom開始時のScale値を保存ワーク
        /// </summary>
        private double initialScale;

        /// <summary>
        /// photoのファイル名を保存するワーク
        /// </summary>
        private string photoFilename;

        /// <summary>
        /// 画面遷移の種類 (Photo選択から戻った時は Back)
        /// </summary>
        private NavigationMode currentNavigationMode;

        public Photo()
        {
            // 言語を言語コードに従って上書きする。
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture.Name);

            // The gesture handlers are attached after InitializeComponent because imgPhoto only
            // exists once the XAML has been loaded.
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(Photo_Loaded);

            //  ダブルタップ[DoubleTap]イベントリスナを登録する。
            imgPhoto.DoubleTap += new EventHandler<System.Windows.Input.GestureEventArgs>(imgPhoto_DoubleTap);

            //  マニピュレーション開始[ManipulationStarted]イベントリスナを登録する。
            imgPhoto.ManipulationStarted += new EventHandler<ManipulationStartedEventArgs>(imgPhoto_ManipulationStarted);

            //  マニピュレーション変化[ManipulationDelta]イベントリスナを登録する。
            imgPhoto.ManipulationDelta += new EventHandler<ManipulationDeltaEventArgs>(imgPhoto_ManipulationDelta);

        }

        /// <summary>
        /// DoubleTapイベントに対する、イベントリスナです。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgPhoto_DoubleTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // A double tap discards any pan or zoom and restores the fitted view.
            this.FitImage();
        }

        void imgPhoto_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {

            //  現時点の拡大率を保存する。
            initialScale = transform.ScaleX;
        }


        /// <summary>
        /// Handles one step of a gesture on the image. A step with positive scale factors on both
        /// axes is treated as a pinch, and any other step as a drag. After either branch the
        /// translation is clamped to the canvas edges. Any exception resets the view through
        /// FitImage.
        /// </summary>
        void imgPhoto_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            try
            {
                double oldWidth;
                double oldHeight;

                double newWidth;
                double newHeight;
                double canvasWidth;
                double canvasHeight;

                if (e.DeltaManipulation.Scale.X > 0 && e.DeltaManipulation.Scale.Y > 0)
                {

                    // Height also uses ScaleX because the code always sets both axes to the same
                    // factor.
                    oldWidth = imgPhoto.ActualWidth * transform.ScaleX;
                    oldHeight = imgPhoto.ActualHeight * transform.ScaleX;

                    // The smaller factor goes on both axes to keep the aspect ratio. For example,
                    // factors X 1.2 and Y 1.1 multiply both scales by 1.1.
                    if (e.DeltaManipulation.Scale.X < e.DeltaManipulation.Scale.Y)
                    {
                        transform.ScaleX *= e.DeltaManipulation.Scale.X;
                        transform.ScaleY *= e.DeltaManipulation.Scale.X;
                    }
                    else
                    {
                        transform.ScaleX *= e.DeltaManipulation.Scale.Y;
                        transform.ScaleY *= e.DeltaManipulation.Scale.Y;
                    }

                    // The displayed size must stay between 64 and 4080 on each side. For example,
                    // ActualWidth 400 at scale 0.1 gives 40, so the scale becomes 64/400 = 0.16. A
                    // clamped step returns early, so recentering and the edge clamps are skipped
                    // for that step.
                    if (imgPhoto.ActualWidth * transform.ScaleX < 64) // Image width
                    {
                        transform.ScaleX = transform.ScaleY = 64 / imgPhoto.ActualWidth;
                        return;
                    }
                    else if (imgPhoto.ActualHeight * transform.ScaleX < 64) // Image height
                    {
                        transform.ScaleX = transform.ScaleY = 64 / imgPhoto.ActualHeight;
                        return;
                    }
                    else if (imgPhoto.ActualWidth * transform.ScaleX > 4080) // Image width
                    {
                        transform.ScaleX = transform.ScaleY = 4080 / imgPhoto.ActualWidth;
                        return;
                    }
                    else if (imgPhoto.ActualHeight * transform.ScaleX > 4080) // Image height
                    {
                        transform.ScaleX = transform.ScaleY = 4080 / imgPhoto.ActualHeight;
                        return;
                    }

                    // Shifts the image by half the size change so the zoom stays around the image
                    // centre. For example, growing from 400 to 440 wide moves TranslateX by -20.
                    newWidth = imgPhoto.ActualWidth * transform.ScaleX;
                    newHeight = imgPhoto.ActualHeight * transform.ScaleX;
                    transform.TranslateX += (oldWidth - newWidth) / 2;
                    transform.TranslateY += (oldHeight - newHeight) / 2;
                }
                else
                {
                    // The drag delta is multiplied by the current scale before it is added to the
                    // translation.
                    transform.TranslateX += e.DeltaManipulation.Translation.X * transform.ScaleX;
                    transform.TranslateY += e.DeltaManipulation.Translation.Y * transform.ScaleY;
                }

                // The image may leave the canvas by at most 10 pixels. Its right or bottom edge
                // cannot go past -10, and its left or top edge cannot go past the canvas size plus
                // 10.
                canvasWidth = cvPhoto.ActualWidth;
                canvasHeight = cvPhoto.ActualHeight;
                double imageWidth = imgPhoto.ActualWidth * transform.ScaleX; // Image width
                double imageHeight = imgPhoto.ActualHeight * transform.ScaleY; // Image height

                if ((transform.TranslateX + imageWidth) < -10d)
                {
                    transform.TranslateX = -10 - imageWidth;
                }
                if (transform.TranslateX > canvasWidth + 10d)
                {
                    transform.TranslateX = canvasWidth + 10d;
                }
                if ((transform.TranslateY + imageHeight) < -10d)
                {
                    transform.TranslateY = -10 - imageHeight;
                }
                if (transform.TranslateY > canvasHeight + 10d)
                {
                    transform.TranslateY = canvasHeight + 10d;
                }
            }
            catch
            {
                this.FitImage();
            }
        }
        /// <summary>
        /// The file name is only replaced when the query string has one; otherwise the earlier
        /// value stays.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            currentNavigationMode = e.NavigationMode;

            if (this.NavigationContext.QueryString.ContainsKey("filename"))
            {
                this.photoFilename = this.NavigationContext.QueryString["filename"];
            }
        }

        void Photo_Loaded(object sender, RoutedEventArgs e)
        {
            // Buttons are found by index, so this code relies on the order Done, Delete, Select in
            // the application bar. Their labels come from the localized resources.
            var btnDone = this.ApplicationBar.Buttons[0] as ApplicationBarIconButton;
            var btnDelete = this.ApplicationBar.Buttons[1] as ApplicationBarIconButton;
            var btnPictures = this.ApplicationBar.Buttons[2] as ApplicationBarIconButton;
            btnDone.Text = global::Sticky.Resources.AppResources.AppbarPictureDone;
            btnDelete.Text = global::Sticky.Resources.AppResources.AppbarPictureDelete;
            btnPictures.Text = global::Sticky.Resources.AppResources.AppbarPictureSelect;

            // The field comment says a return from the photo chooser arrives as Back. In that case
            // task_Completed sets the image, so reloading the stored file here would replace the
            // chosen picture.
            if (currentNavigationMode == NavigationMode.Back)
            {
                return;
            }

            try
            {
                var image = new BitmapImage();
                using (IsolatedStorageFile storageRoot = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // If a stored photo exists it is decoded and fitted. Otherwise the chooser
                    // opens so the user can supply one.
                    if (storageRoot.FileExists(TileFolder + this.photoFilename))
                    {
                        using (IsolatedStorageFileStream source = storageRoot.OpenFile(TileFolder + this.photoFilename, FileMode.Open, FileAccess.Read))
                        {
                            image.SetSource(source);
                            this.imgPhoto.Source = image;
                            this.FitImage();
                            this.imgPhoto.UpdateLayout();
                        }
                    }
                    else
                    {
                        LoadPicture();
                    }
                }
            }
            catch
            {
                // If loading fails the page navigates back when it can; otherwise it stays open
                // with no image.
                if (this.NavigationService.CanGoBack == true) this.NavigationService.GoBack();
            }
        }

        /// <summary>
        /// Opens the photo chooser, which also allows taking a new picture with the camera. The
        /// result arrives in task_Completed. Failures are shown as message text.
        /// </summary>
        private void LoadPicture()
        {
            try
            {
                PhotoChooserTask phototask = new PhotoChooserTask();
                phototask.ShowCamera = true;
                phototask.Completed += new EventHandler<PhotoResult>(task_Completed);
                phototask.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        private void task_Completed(object sender, PhotoResult e)
        {
            // A cancelled or failed choice leaves the current image as it was.
            if (e.TaskResult != TaskResult.OK) return;
            try
            {
                BitmapImage image = new BitmapImage();
                image.SetSource(e.ChosenPhoto);
                // The stream is closed once SetSource has been given it, and the image is then
                // fitted to the page.
                e.ChosenPhoto.Close();
                this.imgPhoto.Source = image;
                this.FitImage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Scales and places the image so it fills the reference rectangle along its shorter side
        /// and is centred in the canvas along its longer side. It needs imgPhoto.Source to be a
        /// BitmapImage. For example, a 600x800 image with rectBase.Width 300 gets scale 0.5, and
        /// with a canvas height of 480 its TranslateY is -200 + 240 = 40.
        /// </summary>
        private void FitImage()
        {
            int imageWidth = (this.imgPhoto.Source as BitmapImage).PixelWidth;
            int imageHeight = (this.imgPhoto.Source as BitmapImage).PixelHeight;
            // The centre point is reset to 0 so scale and translation work from the top-left
            // corner, which the translation formulas below depend on.
            this.transform.CenterX = this.transform.CenterY = 0;
            if (imageWidth < imageHeight)
            {
                this.transform.ScaleX = this.transform.ScaleY = this.rectBase.Width / imageWidth;
            }
            else
            {
                this.transform.ScaleX = this.transform.ScaleY = this.rectBase.Height / imageHeight;
            }
            if (imageWidth < imageHeight)
            {
                this.transform.TranslateX = 0;
                this.transform.TranslateY = (0 - imageHeight * this.transform.ScaleY / 2) + cvPhoto.Height / 2;
            }
            else
            {
                this.transform.TranslateX = (0 - imageWidth * this.transform.ScaleX / 2) + cvPhoto.Width / 2;
                this.transform.TranslateY = 0;
            }
        }

        /// <summary>
        /// Saves the canvas at half scale as a 173 by 173 JPEG at quality 100 under the photo file
        /// name, replacing any existing file. It then saves a 1000 by 800 render of the image to
        /// the storage root and navigates back. On an exception the message is shown and the page
        /// stays open.
        /// </summary>
        private void btnDone_Click(object sender, EventArgs e)
        {
            try
            {
                using (IsolatedStorageFile storageRoot = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    using (IsolatedStorageFileStream target = new IsolatedStorageFileStream(TileFolder + this.photoFilename,
                                    System.IO.FileMode.Create, storageRoot))
                    {

                        ScaleTransform scale = new ScaleTransform();
                        scale.ScaleX = scale.ScaleY = 0.5d;
                        var wb = new WriteableBitmap(this.cvPhoto, scale);
                        wb.SaveJpeg(target, 173, 173, 0, 100);   // 256情報に対して0.675倍の大きさ
                        target.Close();
                    }
                    using (IsolatedStorageFileStream target = new IsolatedStorageFileStream("/Background.jpg",
                                    System.IO.FileMode.Create, storageRoot))
                    {
                        // Before rendering, the image is collapsed and resized to 1000 by 800 with
                        // UniformToFill so it covers the whole bitmap. These changes are not
                        // undone afterwards.
                        this.imgPhoto.Visibility = Visibility.Collapsed;
                        this.imgPhoto.Stretch = System.Windows.Media.Stretch.UniformToFill;
                        this.imgPhoto.Width = 1000;
                        this.imgPhoto.Height = 800;
                        var wb = new WriteableBitmap(1000, 800);
                        wb.Render(this.imgPhoto, null);
                        // Invalidate makes the rendered pixels current in the bitmap before
                        // SaveJpeg reads them.
                        wb.Invalidate();
                        wb.SaveJpeg(target, 1000, 800, 0, 100);
                        target.Close();
                    }
                }
                this.NavigationService.GoBack();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Deletes the stored photo and navigates back. Any exception, including one from
        /// DeleteFile, is shown and the page stays open.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            try{
                using (IsolatedStorageFile storageRoot = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    storageRoot.DeleteFile(TileFolder + this.photoFilename);
                }
                this.NavigationService.GoBack();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Opens the chooser again so the user can replace the current picture.
        /// </summary>
        private void btnPictures_Click(object sender, EventArgs e)
        {
            this.LoadPicture();
        }
    }
}
