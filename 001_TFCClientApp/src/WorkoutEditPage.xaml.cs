using System;
using System.IO.IsolatedStorage;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Notification;
using TFC_ClientApp.Models;

namespace TFC_ClientApp
{
    public partial class WorkoutEditPage : PhoneApplicationPage
    {
        Workout workout;
        WebClient proxy;

        public WorkoutEditPage()
        {                        
            InitializeComponent();                      
        }

        
        

        private void sendData()
        {
            // The edited values are sent in the URL path, joined by dashes in the same order as
            // the form, e.g. "getworkout/12/3-40-10-60-True"; the series is free text, so it is
            // escaped.
            string URIREG = Application.Current.Resources["URI_SERVER"] as string
              + string.Format("getworkout/{0}/{1}-{2}-{3}-{4}-{5}",
              workout.WorkoutID, Uri.EscapeDataString(workout.Series), workout.Load, workout.Repetitions,
              workout.Pause, workout.IsRealized);
            proxy = new WebClient();
            proxy.OpenReadCompleted += new OpenReadCompletedEventHandler(proxy_OpenReadCompleted);
            Uri url = new Uri(URIREG, UriKind.Absolute);
            proxy.OpenReadAsync(url);
        }

        // Goes back once the server has stored the values; on an error the page stays, with them.
        private void proxy_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                e.Result.Close();
                NavigationService.GoBack();
            }
            else
            {
                button1.IsEnabled = true;
                MessageBox.Show("No se han podido guardar los cambios", "Vuelva a intentarlo", MessageBoxButton.OK);
            }
        }

        private void CheckNumericEntry(TextBox textBox)
        {
            // Strips the extra symbols the Number keyboard can type, so only digits remain for
            // int.TryParse.
            string[] textToCheck = { "*", "#", ",", "(", ")", "x", "X", "-", "+", " ", "@", "." };
            for (int i = 0; i < textToCheck.Length; i++)
            {
                textBox.Text = textBox.Text.Replace(textToCheck[i], string.Empty);
            }
            // Rewriting Text moves the caret; this puts it back at the end so typing continues
            // there.
            textBox.SelectionStart = textBox.Text.Length;
        }


        

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            
            workout.Series = textBoxSeries.Text; 
            // The key filter can leave a box blank: nothing is sent until the three are numbers.
            int load, repetitions, pause;
            if (!int.TryParse(textBoxPeso.Text, out load) || !int.TryParse(textBoxRepeticiones.Text, out repetitions) || !int.TryParse(textBoxDescanso.Text, out pause))
            {
                MessageBox.Show("Peso, repeticiones y descanso deben ser números", "Vuelva a intentarlo", MessageBoxButton.OK);
                return;
            }
            workout.Load = load;
            workout.Repetitions = repetitions;
            workout.Pause = pause;
            workout.IsRealized = checkBoxRealizado.IsChecked.Value;
            
            // Going back waits for the server's reply (proxy_OpenReadCompleted).
            button1.IsEnabled = false;
            sendData();
        }

        #region "Parameters/Query String"

        /// <summary>
        /// Occurs when the page is about to be navigated into. Reads the workout
        /// passed in the "selectedItem" parameter and fills the form with it.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            //crear el modelo workout            
            workout = new Workout();
            workout.Exercice = new Exercice();//crear el modelo ejercicio
            string selectedItem;            
            NavigationContext.QueryString.TryGetValue("selectedItem", out selectedItem);           
            // selectedItem is pipe-separated in fixed order: id|exercise
            // name|series|load|repetitions|pause|realized, e.g. "12|Press|3|40|10|60|True". Each
            // field is read by index, so a missing key or fewer than seven parts throws here.
            workout.WorkoutID = int.Parse(selectedItem.Split('|')[0]);            
            workout.Exercice.Name = selectedItem.Split('|')[1];
            // Series stays text, unlike the next three fields, so it is never parsed or filtered
            // as a number.
            workout.Series = selectedItem.Split('|')[2];
            workout.Load = int.Parse(selectedItem.Split('|')[3]);
            workout.Repetitions = int.Parse(selectedItem.Split('|')[4]);
            workout.Pause = int.Parse(selectedItem.Split('|')[5]);
            workout.IsRealized = bool.Parse(selectedItem.Split('|')[6]);
            
            textBoxSeries.Text = workout.Series;
            textBoxPeso.Text = workout.Load.ToString();
            textBoxRepeticiones.Text = workout.Repetitions.ToString();
            textBoxDescanso.Text = workout.Pause.ToString();
            checkBoxRealizado.IsChecked = workout.IsRealized;
            PageTitle.Text = workout.Exercice.Name;
            
            
        }

        #endregion 
        
        
        

        
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            string question = "Perderá los cambios si no ha guardado. Está seguro de regresar?";
            MessageBoxResult answer = MessageBox.Show(question, "Volver", MessageBoxButton.OKCancel);
            // Only Cancel stays on the page; OK lets the default back navigation go ahead.
            if (answer.Equals(MessageBoxResult.Cancel)) e.Cancel = true;
        }

        //onchange method for the text boxes.
        protected void numericalTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            CheckNumericEntry((TextBox)sender);
        }
        
    
        
        
    
    }
}
