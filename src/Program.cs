using System;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using System.Windows.Forms;
using System.Timers;

namespace test_selenium_mono
{
    internal class Program
    {
        static void Main(string[] args)
        {
            // Running an ApplicationContext without a form keeps a message loop alive, so the
            // process stays up with no window while the timer keeps firing.
            Application.Run(new AppContext());
        }
    }

    /// <summary>
    /// Owns the browser driver and the timer for the whole lifetime of the process.
    /// </summary>
    internal class AppContext : ApplicationContext
    {
        private IWebDriver _driver;
        private System.Timers.Timer _timer;

        public AppContext()
        {
            // Configurar ChromeDriverService sin mostrar la ventana de comandos
            var service = ChromeDriverService.CreateDefaultService();
            service.HideCommandPromptWindow = true;

            // Configurar opciones de Chrome
            var options = new ChromeOptions();
            options.AddArgument("--headless");

            // Inicializar el driver con las opciones personalizadas
            _driver = new ChromeDriver(service, options);
            _driver.Url = Environment.GetEnvironmentVariable("DOLAR_URL") ?? "https://www.google.com/search?q=dolar";

            // Configurar el temporizador para actualizar cada 5 segundos
            _timer = new System.Timers.Timer(5000);
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so UpdateValue runs off
            // the message-loop thread.
            // Un tick a la vez: el driver no admite llamadas simultáneas, UpdateValue lo vuelve a iniciar
            _timer.AutoReset = false;
            _timer.Elapsed += UpdateValue;
            _timer.Enabled = true;
            _timer.Start();
        }

        /// <summary>
        /// Reloads the page, then reads the converted amount shown on it.
        /// </summary>
        private void UpdateValue(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Actualizar la página
                _driver.Navigate().Refresh();

                // Obtener el nuevo valor y mostrarlo en la consola
                IWebElement value = _driver.FindElement(By.XPath("//*[@id=\"knowledge-currency__tgt-amount\"]"));
                Console.WriteLine(value.Text);
            }
            finally
            {
                // Volver a contar 5 segundos recién al terminar
                _timer.Start();
            }
        }

        // Detener el temporizador y cerrar el navegador y el driver
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
                _driver.Quit();
            }
            base.Dispose(disposing);
        }

    }
}
