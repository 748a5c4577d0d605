using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Security.Cryptography;
using TFC_ClientApp.Models;

namespace TFC_ClientApp
{
    public partial class MainPage : PhoneApplicationPage
    {
        TFC_ClientApp.Models.User user = new TFC_ClientApp.Models.User();
        // Proxy para el servicio web
        private WebClient proxy;

        public MainPage()
        {
            InitializeComponent();
        }
      
        //Se accede al servicio para obtener el usuario con las credenciales introducidas,
        //enviadas en el cuerpo de un POST y no en la URL
        private void GetData()
        {
            string Uri = (App.Current.Resources["URI_SERVER"] as string) + "GetUser";
            string credentials = "username=" + System.Uri.EscapeDataString(textBoxUsername.Text) + "&password=" + System.Uri.EscapeDataString(textBoxPass.Password);

            proxy = new WebClient();
            proxy.Headers["Content-Type"] = "application/x-www-form-urlencoded";
            proxy.UploadStringCompleted += new UploadStringCompletedEventHandler(proxy_UploadStringCompleted);

            Uri ruri = new Uri(Uri, UriKind.Absolute);
            proxy.UploadStringAsync(ruri, "POST", credentials);

        }      
        //Cada vez que se obtiene la respuesta del servicio se llama a este eventhandler
        private void proxy_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                Stream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(e.Result));
                // Se parsea la respuesta a un objeto User
                System.Runtime.Serialization.Json.DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(typeof(TFC_ClientApp.Models.User));
                TFC_ClientApp.Models.User myUser = jsonSerializer.ReadObject(stream) as TFC_ClientApp.Models.User;
                user = myUser;
                NavigationService.Navigate(new Uri("/PivotPage1.xaml", UriKind.Relative));
                
            }

            else
            {
                // Capturamos el error y lo mostramos en un msgBox.
                MessageBox.Show("Usuario no válido", "Vuelva a intentarlo", MessageBoxButton.OK);
            }
        }
        
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            GetData();
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);

            PivotPage1 pp = e.Content as PivotPage1;

            if (pp != null)
            {
                pp.DataContext = this.user;
            }
        }
    }
}
