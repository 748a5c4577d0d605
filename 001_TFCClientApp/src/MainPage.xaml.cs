/*
 * Logs the user in. The button click posts the typed username and password to the GetUser service,
 * and the completion handler parses the JSON reply into a User and moves to PivotPage1.
 * OnNavigatedFrom then hands that User to the new page as its DataContext, so the user field is
 * the only state carried from the reply to the next page.
 */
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
        User user = new User();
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
            string uri = (App.Current.Resources["URI_SERVER"] as string) + "GetUser";
            // Both values are percent-escaped so that characters like & or = cannot split the form
            // fields; for example, "a&b" is sent as "a%26b".
            string credentials = "username=" + Uri.EscapeDataString(textBoxUsername.Text) + "&password=" + Uri.EscapeDataString(textBoxPass.Password);

            proxy = new WebClient();
            proxy.Headers["Content-Type"] = "application/x-www-form-urlencoded";
            proxy.UploadStringCompleted += new UploadStringCompletedEventHandler(proxy_UploadStringCompleted);

            Uri ruri = new Uri(uri, UriKind.Absolute);
            proxy.UploadStringAsync(ruri, "POST", credentials);

        }      
        //Cada vez que se obtiene la respuesta del servicio se llama a este eventhandler
        private void proxy_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Any transport or server error, not only rejected credentials, ends in the same
            // "invalid user" message.
            if (e.Error == null)
            {
                Stream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(e.Result));
                // Se parsea la respuesta a un objeto User
                DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(typeof(User));
                user = jsonSerializer.ReadObject(stream) as User;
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

            // Only a move to PivotPage1 receives the user. It has to be set here because that page
            // reads DataContext in its Loaded handler.
            PivotPage1 pp = e.Content as PivotPage1;

            if (pp != null)
            {
                pp.DataContext = this.user;
            }
        }
    }
}
