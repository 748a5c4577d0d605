/*
 * Shows a signed-in user's training days and completion rate. Once the page has loaded, it reads
 * the User placed in DataContext by the login page and requests that user's workouts by UserId. It
 * lists each distinct workout date and shows the share of workouts marked realized as a whole
 * percentage. Picking a date opens WorkoutPage with the date and user id packed into one query
 * value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using TFC_ClientApp.Models;

namespace TFC_ClientApp
{
    public partial class PivotPage1 : PhoneApplicationPage
    {
        // Proxy para el servicio web
        private WebClient proxy;
        // Lista donde almacenar el objeto obtenido del servicio web
        private List<Workout> workouts;
        
        public PivotPage1()
        {
            InitializeComponent(); 
            Loaded += (sender, e) =>
            {
                // USe el acceso a asincrono al servicio cuando se ha navegado a la página completemante
                GetData();
            };
        }
 
        // Devuelve la lista de fechas
        public List<DateTime> getDates()
        {
            // Keeps first-seen order and drops repeats by exact DateTime equality, so two workouts
            // that differ only in time of day give two entries.
            List<DateTime> dates = new List<DateTime>();
            foreach (var item in workouts)
            {
                if(!dates.Contains(item.Date)){
                    dates.Add(item.Date);
                }
            }
            return dates;
        }
        // accede al servicio
        private void GetData()
        {
            // Relies on DataContext holding a User before Loaded fires; MainPage.OnNavigatedFrom
            // sets it.
            User u = (User)this.DataContext;

            string uri = (App.Current.Resources["URI_SERVER"] as string) + "GetTrainingByUserId/" + u.UserId;

            proxy = new WebClient();
            proxy.OpenReadCompleted += new OpenReadCompletedEventHandler(proxy_OpenReadCompleted);

            Uri ruri = new Uri(uri, UriKind.Absolute);
            proxy.OpenReadAsync(ruri);

        }
        //Cada vez que se obtiene la respuesta del servicio se llama a este eventhandler
        private void proxy_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                int resultado = 0;
                Stream stream = e.Result;
                DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(typeof(List<Workout>));
                workouts = jsonSerializer.ReadObject(stream) as List<Workout>;
                stream.Close();
                this.MainListBox.ItemsSource = getDates();

                // Guards the division below; with no workouts the text stays "0 %".
                if (!workouts.Count.Equals(0))
                {
                    // Integer arithmetic rounds down: 3 realized out of 7 gives 300 / 7 = 42,
                    // shown as "42 %".
                    resultado = workouts.Where(w => (w.IsRealized.Equals(true))).Count() * 100 / workouts.Count;
                }
                textBlock13.Text = resultado.ToString() + " %";
            }

            else
            {
                MessageBox.Show("Ha ocurrido un error", "Vuelva a intentarlo", MessageBoxButton.OK);
            }

        }

        // Cuando selecciona una fecha, se cambia a la página de los ejercicios de esa fecha
        private void MainListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            User u = (User)this.DataContext;
            // Clearing the selection at the end of this method raises the event again with index
            // -1, and this return keeps that from navigating a second time. It also lets the same
            // date be picked again.
            if (MainListBox.SelectedIndex == -1)
                return;
            // The query value is "<date>|<userId>", which WorkoutPage splits on the pipe. The date
            // part is the DateTime's default string form.
            NavigationService.Navigate(new Uri("/WorkoutPage.xaml?selectedItem=" + MainListBox.SelectedValue + "|" + u.UserId, UriKind.Relative));
            // Se resetea el indice seleccionado
            MainListBox.SelectedIndex = -1;
        }

    }
}
