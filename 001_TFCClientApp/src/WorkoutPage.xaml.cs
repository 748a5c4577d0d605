/*
 * Lists the workouts of one user on one day. OnNavigatedTo unpacks the date and user id sent by
 * PivotPage1 and shows the date as the title. The Loaded handler then requests that day's workouts
 * using those two fields, so the navigation step has to run first. Picking a workout opens
 * WorkoutEditPage with its fields joined by pipes in a single query value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using TFC_ClientApp.Models;

namespace TFC_ClientApp
{
    public partial class WorkoutPage : PhoneApplicationPage
    {
        // Proxy para el servicio web
        private WebClient proxy;
        // Lista donde almacenar el objeto obtenido del servicio web
        private List<Workout> workouts;

        private string userId;
        private string dateWorkout;

        public WorkoutPage()
        {
            InitializeComponent();
            Loaded += (sender, e) =>
            {
                // USe el acceso a asincrono al servicio cuando se ha navegado a la página completemante
                GetData();
            };
        }
        // Cuando navegue a la página obtener el usuario y la fecha del entrenamiento
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // The query value, shaped "<date>|<userId>", is read straight into the field. The
            // lines below then overwrite the field with its own date part.
            this.NavigationContext.QueryString.TryGetValue("selectedItem", out dateWorkout);
            // identificador del ususario
            this.userId = dateWorkout.Split('|')[1];
            // fecha del entrenamiento
            this.dateWorkout = dateWorkout.Split('|')[0];
            // Slashes become dashes and everything after the tenth character is cut, so a value
            // shaped like "dd/MM/yyyy h:mm:ss" becomes "dd-MM-yyyy" and forms a single segment of
            // the service path.
            dateWorkout = dateWorkout.Replace('/', '-').Remove(10);

            this.PageTitle.Text = dateWorkout;
        }
        // accede al servicio
        private void GetData()
        {

            string uri = (App.Current.Resources["URI_SERVER"] as string) + "/GetWorkoutsByDateAndUserId/" + userId + "/" + dateWorkout;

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
                Stream stream = e.Result;
                DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(typeof(List<Workout>));
                workouts = jsonSerializer.ReadObject(stream) as List<Workout>;
                stream.Close();
                // The parsed list is bound directly, so each list item is one Workout.
                this.MainListBox.ItemsSource = workouts;

            }

            else
            {
                MessageBox.Show("Ha ocurrido un error", "Vuelva a intentarlo", MessageBoxButton.OK);
            }

        }
        // Cuando selecciona un ejercicio, se cambia a la página de detalle del ejercicio seleccionado
        private void MainListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Clearing the selection at the end raises this event again with -1, which returns
            // here without navigating.
            if (MainListBox.SelectedIndex == -1)
                return;
            Workout w = (Workout)MainListBox.SelectedValue;
            // Fields are sent in this order: id, exercise name, series, load, repetitions, pause
            // and realized flag. A null Pause formats as an empty slot, and w.Exercice has to be
            // set for Name to be read.
            NavigationService.Navigate(new Uri(string.Format("/WorkoutEditPage.xaml?selectedItem={0}|{1}|{2}|{3}|{4}|{5}|{6}", w.WorkoutID, w.Exercice.Name, w.Series, w.Load, w.Repetitions, w.Pause, w.IsRealized), UriKind.Relative));
            // Se resetea el indice seleccionado
            MainListBox.SelectedIndex = -1;
        }
    }
}
