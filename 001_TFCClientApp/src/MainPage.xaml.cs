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
      
        //Se accede al servicio para obtener el usuario con las credenciales introducidas
        private void GetData()
        {
            string Uri = (App.Current.Resources["URI_SERVER"] as string) + "GetUser/" + System.Uri.EscapeDataString(textBoxUsername.Text) +"/" + System.Uri.EscapeDataString(textBoxPass.Password); 

            proxy = new WebClient();
            proxy.OpenReadCompleted += new OpenReadCompletedEventHandler(proxy_OpenReadCompleted);

            Uri ruri = new Uri(Uri, UriKind.Absolute);
            proxy.OpenReadAsync(ruri);

        }      
        //Cada vez que se obtiene la respuesta del servicio se llama a este eventhandler
        private void proxy_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                Stream stream = e.Result as Stream;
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
