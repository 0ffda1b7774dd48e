/*
 * Steps a single image view through a fixed list of thirteen image names, one at a time. The
 * constructor fills the list, binds the page to itself, shows the grid instead of the carousel and
 * displays the first entry. The previous and next handlers share currentIndex and wrap around at
 * both ends.
 */
using System;
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls;

namespace IxleVia
{
    public partial class MainPage : ContentPage
    {
        public ObservableCollection<string> ImageList { get; set; }

        int currentIndex = 0; // índice para NavBar

        public MainPage()
        {
            InitializeComponent();

            ImageList = new ObservableCollection<string>
            {
                "logo.png",
                "img1.jpg",
                "img2.jpg",
                "img3.jpg",
                "img4.jpg",
                "img5.jpg",
                "img6.jpg",
                "img7.jpg",
                "img8.jpg",
                "img9.jpg",
                "img10.jpg",
                "img11.jpg",
                "img12.jpg"
            };

            // Set after ImageList is assigned, because the property raises no change notification
            // and bindings would otherwise read null.
            BindingContext = this;

            ImagesCarousel.IsVisible = false;
            WindowsImageGrid.IsVisible = true;

            // Exibe a primeira imagem na NavBar
            CurrentImage.Source = ImageList[currentIndex];
        }

        private void PrevImage_Clicked(object sender, EventArgs e)
        {
            currentIndex--;
            // From index 0, stepping back gives -1, which wraps to 12 (img12.jpg).
            if (currentIndex < 0)
            {
                currentIndex = ImageList.Count - 1;
            }
            CurrentImage.Source = ImageList[currentIndex];
        }

        private void NextImage_Clicked(object sender, EventArgs e)
        {
            currentIndex++;
            // From index 12, stepping forward gives 13, which equals Count and wraps to 0
            // (logo.png).
            if (currentIndex >= ImageList.Count)
            {
                currentIndex = 0;
            }
            CurrentImage.Source = ImageList[currentIndex];
        }
    }
}
