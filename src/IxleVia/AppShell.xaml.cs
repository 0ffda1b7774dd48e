/*
 * Code-behind for the app shell: on Windows only, it hides the navigation bar and switches the
 * shell foreground color between black and white as the flyout closes and opens. The constructor
 * subscribes to the shell's own PropertyChanged, so every property change goes through one
 * handler, which acts only on FlyoutIsPresented. The other handlers serve flyout menu items: each
 * either opens an external link or shows a privacy notice, and then closes the flyout.
 */
using System;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Devices;
using System.ComponentModel;

namespace IxleVia
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
            
            if (DeviceInfo.Current.Platform == DevicePlatform.WinUI)
            {
                this.SetValue(Shell.NavBarIsVisibleProperty, false);
                // Устанавливаем начальный цвет текста меню как черный при закрытом меню
                this.SetValue(Shell.ForegroundColorProperty, Colors.Black);
            }
            
            // Добавляем обработчик изменения состояния меню
            this.PropertyChanged += AppShell_PropertyChanged;
        }
        
        /// <summary>
        /// Setting ForegroundColorProperty here raises PropertyChanged again, but with a different
        /// property name, so the filter below stops it from re-entering the color switch.
        /// </summary>
        private void AppShell_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Обработка изменения состояния меню для Windows
            if (DeviceInfo.Current.Platform == DevicePlatform.WinUI && e.PropertyName == nameof(FlyoutIsPresented))
            {
                if (this.FlyoutIsPresented)
                {
                    // Меню открыто - устанавливаем белый цвет текста
                    this.SetValue(Shell.ForegroundColorProperty, Colors.White);
                    
                    // Принудительно обновляем интерфейс
                    this.ForceLayout();
                    this.InvalidateMeasure();
                }
                else
                {
                    // Меню закрыто - возвращаем черный цвет текста
                    this.SetValue(Shell.ForegroundColorProperty, Colors.Black);
                    
                    // Принудительно обновляем интерфейс
                    this.ForceLayout();
                    this.InvalidateMeasure();
                }
            }
        }

        private async void OnTelegramClicked(object sender, EventArgs e)
        {
            try
            {
                string url = "https://messenger.example/channel/sample-channel";
                // Launcher hands the URL to the system's default handler. If it throws, the catch
                // shows an alert and skips the close step, so the flyout stays open.
                await Launcher.OpenAsync(url);
                
                // The check means the setter runs only when the flyout is actually open.
                if (FlyoutIsPresented)
                {
                    FlyoutIsPresented = false;
                }
            }
            catch (Exception)
            {
                await Shell.Current.DisplayAlert("Ошибка", "Не удалось открыть канал", "OK");
            }
        }

        private void OnMainPageClicked(object sender, EventArgs e)
        {
            // Closing the flyout is the only thing this handler does.
            FlyoutIsPresented = false;
        }

        private async void OnSettingsClicked(object sender, EventArgs e)
        {
            string privacyPolicy = "Политика конфиденциальности\n\n" +
                "Приложение \"Selbetec календарь\" не собирает и не хранит никакие личные данные пользователей. " +
                "Все функции работают локально на вашем устройстве без передачи информации. " +
                "Доступ к интернету требуется только для открытия ссылки на Telegram-канал через системный браузер. " +
                "Приложение не использует аналитику, рекламу или системы отслеживания. " +
                "Все настройки сохраняются исключительно в локальном хранилище вашего устройства.";
            
            // The dialog is awaited, so the flyout closes only after the user dismisses it.
            await Shell.Current.DisplayAlert("Настройки", privacyPolicy, "ОК");
            
            if (FlyoutIsPresented)
            {
                FlyoutIsPresented = false;
            }
        }
    }
}
