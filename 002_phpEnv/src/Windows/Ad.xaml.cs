/*
 * Advert window showing a carousel of images with a countdown that closes it after sixty seconds.
 * AutoShow continues only when IsShow returns true, and then calls GetAdJson on a thread-pool
 * task. ShowAd creates a new window in the static Instance, shows it, starts the shared timer, and
 * adds one Image per entry, taking the stretch mode, picture address and click target from each
 * AdEntity. Timer_Tick updates the countdown text each second and closes Instance when the count
 * runs out.
 */
using HandyControl.Controls;
using HandyControl.Data;
using phpEnv.Const;
using phpEnv.Data.Entity;
using phpEnv.Library;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Image = System.Windows.Controls.Image;
using MessageBox = phpEnv.Library.MessageBox;

namespace phpEnv.Windows
{
    /// <summary>
    /// Ad.xaml 的交互逻辑
    /// </summary>
    public partial class Ad : HandyControl.Controls.Window
    {
        /// <summary>
        /// Holds the latest window created by ShowAd; Timer_Tick updates and closes this one.
        /// </summary>
        private static Ad Instance;

        public Ad()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }


        public static void AutoShow()
        {
            if (IsShow())
            {

            }
            else
            {
                return;
            }

            Task.Run(() =>
            {
                GetAdJson();
            });
        }

        /// <summary>
        /// 是否显示广告
        /// </summary>
        /// <returns>true：显示，false：不显示</returns>
        private static bool IsShow()
        {
            return false;
        }




        private static void GetAdJson()
        {
        }

        private static void ShowAd(List<AdEntity> jsonList)
        {
            try
            {
                Instance = new Ad();
                Instance.Show();

                timer.Interval = new TimeSpan(0, 0, 1);
                timer.Tick += Timer_Tick;
                timer.Start();

                foreach (AdEntity json in jsonList)
                {
                    Image img = new Image();

                    // Enum.Parse needs an exact Stretch member name such as Uniform; any other
                    // string throws, and the catch below ends the loop with the window already
                    // shown.
                    var imageStretch = (Stretch)Enum.Parse(typeof(Stretch), json.ImageStretch);

                    var bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.UriSource = new Uri(json.ImageUrl);
                    bitmapImage.EndInit();

                    img.Source = bitmapImage;
                    img.Stretch = imageStretch;
                    // Tag carries the entry's target address alongside the image.
                    img.Tag = json.Url;
                    img.Width = 500d;

                    Instance.Carousel.Items.Add(img);

                }


            }
            catch
            {

            }
        }


        /// <summary>
        /// The timer, the counter and the limit are static, so every Ad window shares them.
        /// </summary>
        static readonly DispatcherTimer timer = new DispatcherTimer();
        //每次tick的代码
        static int time = 0;
        static readonly int totalTime = 60; //秒
        /// <summary>
        /// Trace: time starts at 0, so the first tick shows 60 and the sixtieth shows 1; the tick
        /// where time reaches 60 stops the timer and closes Instance.
        /// </summary>
        private static void Timer_Tick(object sender, EventArgs e)
        {
            //60s自动关闭
            if (time >= totalTime)
            {
                timer.Stop();
                Instance.Close();
            }

            int s = totalTime - time;
            string tips = s.ToString() + " 秒后自动关闭！";
            Instance.AdTips.Text = tips;

            time++;
        }
    }
}
