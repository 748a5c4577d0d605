/*
 * Registration form model checked by data annotations during model binding. User name, e-mail and
 * password are required, the e-mail must look like an address, the password must be 6 to 100
 * characters, and the confirmation has to match it.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using CompareAttribute = System.Web.Mvc.CompareAttribute;

namespace TFC.Models
{
    public class Register
    {
        private string _userName;
        private string _email;
        private string _password;
        private string _confirmPassword;

        [Display(Name = "Nombre de usuario")]
        [Required]
        public string UserName
        {
            get => _userName;
            set => _userName = value;
        }

        [Display(Name = "Dirección de correo electrónico")]
        [Required]
        [EmailAddress]
        public string Email
        {
            get => _email;
            set => _email = value;
        }

        /// <summary>
        /// A 5-character password such as "abc12" fails the MinimumLength of 6; the message puts
        /// the display name in {0} and 6 in {2}.
        /// </summary>
        [DataType(DataType.Password)]
        [Required]
        [Display(Name = "Contraseña")]
        [StringLength(100, ErrorMessage = "El número de caracteres de " +
                                          "{0} debe ser al menos {2}.", MinimumLength = 6)]
        public string Password
        {
            get => _password;
            set => _password = value;
        }

        /// <summary>
        /// Compare is the MVC attribute, aliased in the usings so it does not clash with the
        /// DataAnnotations one. It finds the other value by the property name "Password", so
        /// renaming that property needs this string changed too.
        /// </summary>
        [Display(Name = "Confirmar contraseña")]
        [Compare("Password", ErrorMessage = "La contraseña y la contraseña" +
                                            " de confirmación no coinciden.")]
        [DataType(DataType.Password)]
        public string ConfirmPassword
        {
            get => _confirmPassword;
            set => _confirmPassword = value;
        }
    }
}
