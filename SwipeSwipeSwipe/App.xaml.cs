/*
 * Creates the app's Memory and loads it before building the main page, saves it when the app goes
 * to sleep, and reloads it when the app resumes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SwipeSwipeSwipe
{
    public partial class App : Application
    {
        public string Version => "1.1";
        internal Memory Memory { get; private set; }

        public App()
        {
            InitializeComponent();
            this.Memory = new Memory();
            this.Memory.Load();
            this.MainPage = new MainPage();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
            this.Memory.Save();
        }

        protected override void OnResume()
        {
            // Loading again on resume reads back the state that OnSleep saved.
            this.Memory.Load();
        }
    }
}
