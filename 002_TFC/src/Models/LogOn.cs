/*
 * Sign-in form model. The user name and password are required by data annotations, the password
 * renders as a password input, and RememberMe is an optional flag that stays false unless set.
 */
using System.ComponentModel.DataAnnotations;

namespace TFC.Models
{
    public class LogOn
    {
        private string _userName;
        private string _password;
        private bool _rememberMe;

        [Required]
        [Display(Name = "Nombre de usuario")]
        public string UserName
        {
            get => _userName;
            set => _userName = value;
        }

        [Required]
        [DataType(DataType.Password)]
        [Display(Name = "Contraseña")]
        public string Password
        {
            get => _password;
            set => _password = value;
        }

        [Display(Name = "Recordar mi cuenta")]
        public bool RememberMe
        {
            get => _rememberMe;
            set => _rememberMe = value;
        }
    }
}
