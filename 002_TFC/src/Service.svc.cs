using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Entity;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using System.Web.Compilation;
using TFC.Context;
using TFC.Controllers;
using TFC.Models;

namespace TFC
{
    /// <summary>
    /// The REST service of the phone app (JSON); each URL is the one its pages build.
    /// </summary>
    [ServiceContract]
    public class Service
    {
        /// <summary>
        /// The credentials come in the body of a POST, as a form: username=…&amp;password=…
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetUser", ResponseFormat = WebMessageFormat.Json)]
        public User GetUser(Stream form)
        {
            NameValueCollection values = HttpUtility.ParseQueryString(new StreamReader(form).ReadToEnd());
            User user = AccountController.ValidateUser(values["username"], values["password"]);
            // 403, as forms authentication turns a 401 into a redirect to the sign-in page.
            if (user == null)
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.Forbidden;
            return user;
        }

        [OperationContract]
        [WebGet(UriTemplate = "GetTrainingByUserId/{userId}", ResponseFormat = WebMessageFormat.Json)]
        public List<Workout> GetTrainingByUserId(string userId)
        {
            int trainingId = TrainingController.FindTrainingIdByUserId(new Guid(userId));
            return GetWorkouts(w => w.TrainingID == trainingId);
        }

        /// <summary>
        /// The date comes as dd-MM-yyyy; every workout of that day is returned.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "GetWorkoutsByDateAndUserId/{userId}/{date}", ResponseFormat = WebMessageFormat.Json)]
        public List<Workout> GetWorkoutsByDateAndUserId(string userId, string date)
        {
            int trainingId = TrainingController.FindTrainingIdByUserId(new Guid(userId));
            DateTime day = DateTime.ParseExact(date, "dd-MM-yyyy", CultureInfo.InvariantCulture);
            DateTime nextDay = day.AddDays(1);
            return GetWorkouts(w => w.TrainingID == trainingId && w.Date >= day && w.Date < nextDay);
        }

        /// <summary>
        /// Stores the values edited on the phone into the workout.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "getworkout/{id}/{*values}", ResponseFormat = WebMessageFormat.Json)]
        public Workout SaveWorkout(string id, string values)
        {
            // series-load-repetitions-pause-realized, split here: Mono's UriTemplate does not match
            // several variables in one segment. The series is free text, so it is all before the
            // last four values, dashes and slashes included (Mono gives the wildcard its leading slash).
            string[] value = values.TrimStart('/').Split('-');
            int loadIndex = value.Length - 4;
            using (var db = new DataContext())
            {
                db.Configuration.ProxyCreationEnabled = false;
                Workout workout = db.Workouts.Find(int.Parse(id));
                workout.Series = string.Join("-", value, 0, loadIndex);
                workout.Load = int.Parse(value[loadIndex]);
                workout.Repetitions = int.Parse(value[loadIndex + 1]);
                workout.Pause = int.Parse(value[loadIndex + 2]);
                workout.IsRealized = bool.Parse(value[loadIndex + 3]);
                db.SaveChanges();
                return workout;
            }
        }

        private static List<Workout> GetWorkouts(Expression<Func<Workout, bool>> filter)
        {
            using (var db = new DataContext())
            {
                db.Configuration.ProxyCreationEnabled = false;
                return db.Workouts.Include(w => w.Exercice).Where(filter).OrderBy(w => w.Date).ToList();
            }
        }
    }

    /// <summary>
    /// Mono's WebServiceHostFactory does not implement CreateServiceHost(string, Uri[]); this one
    /// finds the service type by its name and builds the host from it.
    /// </summary>
    public class ServiceHostFactory : WebServiceHostFactory
    {
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            return CreateServiceHost(BuildManager.GetType(constructorString, true), baseAddresses);
        }
    }
}
