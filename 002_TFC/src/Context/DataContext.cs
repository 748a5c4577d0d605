using System;
using System.Data.Entity;
using TFC.Models;

namespace TFC.Context
{
    [DbConfigurationType(typeof(MySql.Data.Entity.MySqlEFConfiguration))]
    public class DataContext : DbContext
    {
        static DataContext()
        {
            Database.SetInitializer(new DataContextInitializer());
        }

        public DbSet<User> Users { get; set; }
        public DbSet<Role> Roles { get; set; }
        public DbSet<Training> Training { get; set; }
        public DbSet<Exercice> Exercices { get; set; }
        public DbSet<Workout> Workouts { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The MySQL connector cannot read the utf8mb3 columns that nvarchar becomes.
            modelBuilder.Properties<string>().Configure(c => c.IsUnicode(false));
        }
    }

    /// <summary>
    /// Creates a missing database with its roles; an existing one is used as it is.
    /// </summary>
    public class DataContextInitializer : IDatabaseInitializer<DataContext>
    {
        public void InitializeDatabase(DataContext context)
        {
            if (context.Database.Exists())
                return;
            context.Database.Create();
            foreach (string name in new[] { "Administrator", "Trainer", "Client" })
                context.Roles.Add(new Role { RoleId = Guid.NewGuid(), RoleName = name });
            context.SaveChanges();
        }
    }
}
